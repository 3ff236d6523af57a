/*
 * Models a directed link from Origem to Destino, tagged with a Sentido point and an ELigacaoTipo,
 * carrying at most one decimal cost per ECustoTipo. Ponto.AdicionarLigacao creates these links and
 * adds costs through AdicionarCusto.
 */
using System;
using System.Collections.Generic;

namespace Core
{
    public class Ligacao
    {
        public Ponto Origem
        {
            get;
            protected set;
        }

        public Ponto Destino
        {
            get;
            protected set;
        }

        public Ponto Sentido
        {
            get;
            protected set;
        }

        public ELigacaoTipo Tipo
        {
            get;
            protected set;
        }

        protected Dictionary<ECustoTipo, decimal> Custos
        {
            get;
            set;
        }

        public Ligacao(Ponto origem, Ponto destino, Ponto sentido, ELigacaoTipo tipo)
        {
            Origem = origem;
            Destino = destino;
            Sentido = sentido;
            Tipo = tipo;
            Custos = new Dictionary<ECustoTipo, decimal>();
        }

        public Ligacao(Ponto origem, Ponto destino, Ponto sentido, ELigacaoTipo tipo, ECustoTipo ligacaoCustoTipo, decimal custo)
            : this(origem, destino, sentido, tipo)
        {
            AdicionarCusto(ligacaoCustoTipo, custo);
        }

        public void AdicionarCusto(ECustoTipo custoTipo, decimal custo)
        {
            // The first cost stored for a type wins: an equal repeat is ignored, and a different
            // one is only reported on standard error, so adding 5 then 7 keeps 5.
            if (Custos.ContainsKey(custoTipo))
            {
                if (Custos[custoTipo] != custo)
                    Console.Error.WriteLine("ERRO: Adicionando ligação: custo diferente do atual ({0}, {1}, {2}, {3}, {4}).", Origem.Codigo, Destino.Codigo, custoTipo.ToString(), Custos[custoTipo].ToString(), custo.ToString());
            }
            else
                Custos[custoTipo] = custo;
        }

        public decimal GetCusto(ECustoTipo custoTipo)
        {
            decimal custo = default(decimal);

            // A type that was never added returns 0, since TryGetValue leaves the default in
            // custo.
            Custos.TryGetValue(custoTipo, out custo);

            return custo;
        }
    }
}
