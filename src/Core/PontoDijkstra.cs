/*
 * Holds mutable per-point search state: the Ponto, a TrajetoCusto, the Ligacao stored as Chegada,
 * and a JaVisitado flag that every new instance starts as false.
 */
using Core;

namespace Core
{
    public class PontoDijkstra
    {
        public Ponto Ponto
        {
            get;
            set;
        }

        public TrajetoCusto Custo
        {
            get;
            set;
        }

        public Ligacao Chegada
        {
            get;
            set;
        }

        public bool JaVisitado
        {
            get;
            set;
        }

        public PontoDijkstra(Ponto ponto, TrajetoCusto custo, Ligacao chegada)
        {
            this.Ponto = ponto;
            this.Custo = custo;
            this.Chegada = chegada;
            this.JaVisitado = false;
        }
    }
}
