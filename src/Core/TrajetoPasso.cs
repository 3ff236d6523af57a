using Core.Model;
using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// One step of a trip: boarding (Entrada), transfer (Baldeacao) or alighting (Saida), with its
    /// text and the notices of the platform where the rider boards.
    /// </summary>
    public class TrajetoPasso
    {
        public ELigacaoTipo Tipo
        {
            get;
            protected set;
        }

        public string Texto
        {
            get;
            protected set;
        }

        /// <summary>
        /// Null when the step has no notices.
        /// </summary>
        public List<trj_observacao> Observacoes
        {
            get;
            protected set;
        }

        public TrajetoPasso(ELigacaoTipo tipo, string texto, List<trj_observacao> observacoes)
        {
            Tipo = tipo;
            Texto = texto;
            Observacoes = observacoes;
        }
    }
}
