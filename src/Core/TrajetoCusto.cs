using System;
using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// Cost of a path so far, one value per cost type, compared type by type in the order of the
    /// list it was built with.
    /// </summary>
    public class TrajetoCusto : IComparable<TrajetoCusto>
    {
        protected List<ECustoTipo> custoTipoList;

        public Dictionary<ECustoTipo, decimal> Valores
        {
            get;
            protected set;
        }

        public TrajetoCusto(List<ECustoTipo> custoTipoList)
        {
            this.custoTipoList = custoTipoList;
            // Every cost type starts at zero, so each one can be read even when it is not compared.
            Valores = new Dictionary<ECustoTipo, decimal>();
            foreach (ECustoTipo custoTipo in Enum.GetValues(typeof(ECustoTipo)))
                Valores[custoTipo] = 0;
        }

        /// <summary>
        /// A new cost with the link's costs added to these, plus the given boarding fare.
        /// </summary>
        public TrajetoCusto Somar(Ligacao ligacao, decimal custoEmbarque)
        {
            TrajetoCusto soma = new TrajetoCusto(custoTipoList);
            foreach (ECustoTipo custoTipo in Valores.Keys)
                soma.Valores[custoTipo] = Valores[custoTipo] + ligacao.GetCusto(custoTipo);
            soma.Valores[ECustoTipo.Financeiro] += custoEmbarque;
            return soma;
        }

        public int CompareTo(TrajetoCusto outro)
        {
            foreach (ECustoTipo custoTipo in custoTipoList)
            {
                int comparacao = Valores[custoTipo].CompareTo(outro.Valores[custoTipo]);
                if (comparacao != 0) return comparacao;
            }
            return 0;
        }
    }
}
