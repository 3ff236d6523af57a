using System;
using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// Finds the cheapest trip between two stations of a graph with Dijkstra's search, weighing the
    /// costs in the order of the given list.
    /// </summary>
    public class Resolvedor
    {
        protected Grafo grafo;

        protected List<ECustoTipo> custoTipoList;

        public Resolvedor(Grafo grafo, List<ECustoTipo> custoTipoList)
        {
            this.grafo = grafo;
            this.custoTipoList = custoTipoList;
        }

        /// <summary>
        /// Takes the codes of two station points; throws when the destination cannot be reached.
        /// </summary>
        public Trajeto Resolver(string origem, string destino)
        {
            Ponto pontoOrigem = grafo.Pontos[origem];
            Ponto pontoDestino = grafo.Pontos[destino];

            // Indexed by Ponto.Index, which the graph numbers from 0 as it adds points.
            PontoDijkstra[] pontos = new PontoDijkstra[grafo.Pontos.Count];
            pontos[pontoOrigem.Index] = new PontoDijkstra(pontoOrigem, new TrajetoCusto(custoTipoList), null);

            PontoDijkstra atual;
            while ((atual = ProximoPonto(pontos)) != null && atual.Ponto != pontoDestino)
            {
                atual.JaVisitado = true;
                // A station other than the origin is only an arrival: leaving it and entering
                // again would change lines without counting a transfer.
                if (atual.Ponto.EhEstacao && atual.Ponto != pontoOrigem) continue;
                foreach (Ligacao ligacao in atual.Ponto.Ligacoes)
                {
                    TrajetoCusto custo = atual.Custo.Somar(ligacao, CustoEmbarque(pontos, atual, ligacao));
                    PontoDijkstra proximo = pontos[ligacao.Destino.Index];
                    if (proximo == null)
                        pontos[ligacao.Destino.Index] = new PontoDijkstra(ligacao.Destino, custo, ligacao);
                    else if (!proximo.JaVisitado && custo.CompareTo(proximo.Custo) < 0)
                    {
                        proximo.Custo = custo;
                        proximo.Chegada = ligacao;
                    }
                }
            }
            if (atual == null) throw new Exception(String.Format("Trajeto não encontrado ({0}, {1}).", origem, destino));

            List<Ligacao> ligacoes = new List<Ligacao>();
            for (Ligacao chegada = atual.Chegada; chegada != null; chegada = pontos[chegada.Origem.Index].Chegada)
                ligacoes.Insert(0, chegada);

            return new Trajeto(pontoOrigem, pontoDestino, ligacoes, atual.Custo.Valores);
        }

        /// <summary>
        /// The unvisited point with the lowest cost found so far, or null when none is left.
        /// </summary>
        protected PontoDijkstra ProximoPonto(PontoDijkstra[] pontos)
        {
            PontoDijkstra menor = null;
            foreach (PontoDijkstra ponto in pontos)
            {
                if (ponto != null && !ponto.JaVisitado && (menor == null || ponto.Custo.CompareTo(menor.Custo) < 0))
                    menor = ponto;
            }
            return menor;
        }

        /// <summary>
        /// The fare of the line on the first ride of the path; every other link adds none.
        /// </summary>
        protected decimal CustoEmbarque(PontoDijkstra[] pontos, PontoDijkstra atual, Ligacao ligacao)
        {
            if (ligacao.Tipo != ELigacaoTipo.Viagem) return 0;
            for (Ligacao chegada = atual.Chegada; chegada != null; chegada = pontos[chegada.Origem.Index].Chegada)
            {
                if (chegada.Tipo == ELigacaoTipo.Viagem) return 0;
            }
            return ligacao.Origem.Linha.CustoEmbarque;
        }
    }
}
