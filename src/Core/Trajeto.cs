using Core.Model;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Core
{
    /// <summary>
    /// A trip found by the resolver: its stations, total costs and the steps told to the rider.
    /// </summary>
    public class Trajeto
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

        public Dictionary<ECustoTipo, decimal> Custos
        {
            get;
            protected set;
        }

        /// <summary>
        /// Minutes, e.g. "25 min", or hours and minutes, e.g. "1h 05min".
        /// </summary>
        public string CustoTempoFormatado
        {
            get
            {
                int minutos = (int)Math.Round(Custos[ECustoTipo.Tempo]);
                if (minutos < 60) return minutos + " min";
                return String.Format("{0}h {1:00}min", minutos / 60, minutos % 60);
            }
        }

        /// <summary>
        /// In reais with a decimal comma, e.g. "R$ 4,40".
        /// </summary>
        public string CustoFinanceiroFormatado
        {
            get
            {
                return "R$ " + Custos[ECustoTipo.Financeiro].ToString("F2", new CultureInfo("pt-BR"));
            }
        }

        public List<TrajetoPasso> Passos
        {
            get;
            protected set;
        }

        public Linha LinhaOrigem
        {
            get;
            protected set;
        }

        public Linha LinhaDestino
        {
            get;
            protected set;
        }

        /// <summary>
        /// Builds the steps from the links of the path: a boarding step at the first ride, a
        /// transfer step at the first ride after each transfer, an alighting step at the exit.
        /// </summary>
        public Trajeto(Ponto origem, Ponto destino, List<Ligacao> ligacoes, Dictionary<ECustoTipo, decimal> custos)
        {
            Origem = origem;
            Destino = destino;
            Custos = custos;
            Passos = new List<TrajetoPasso>();

            Ligacao anterior = null;
            foreach (Ligacao ligacao in ligacoes)
            {
                if (ligacao.Tipo == ELigacaoTipo.Viagem)
                {
                    Ponto plataforma = ligacao.Origem;
                    if (anterior == null || anterior.Tipo != ELigacaoTipo.Viagem)
                    {
                        if (LinhaOrigem == null)
                        {
                            LinhaOrigem = plataforma.Linha;
                            Passos.Add(new TrajetoPasso(ELigacaoTipo.Entrada, String.Format(Mensagem.TextoMensagem("passoEmbarque"), plataforma.RecuperarNomeEstacao(), plataforma.Linha.Nome, ligacao.Sentido.RecuperarNomeEstacao()), SemVazio(plataforma.ObservacoesEmbarque)));
                        }
                        else
                        {
                            Passos.Add(new TrajetoPasso(ELigacaoTipo.Baldeacao, String.Format(Mensagem.TextoMensagem("passoBaldeacao"), plataforma.RecuperarNomeEstacao(), plataforma.Linha.Nome, ligacao.Sentido.RecuperarNomeEstacao()), SemVazio(plataforma.ObservacoesBaldeacao)));
                        }
                    }
                    LinhaDestino = plataforma.Linha;
                }
                else if (ligacao.Tipo == ELigacaoTipo.Saida)
                {
                    Passos.Add(new TrajetoPasso(ELigacaoTipo.Saida, String.Format(Mensagem.TextoMensagem("passoDesembarque"), ligacao.Destino.RecuperarNomeEstacao()), null));
                }
                anterior = ligacao;
            }
        }

        protected static List<trj_observacao> SemVazio(List<trj_observacao> observacoes)
        {
            if (observacoes != null && observacoes.Count > 0) return observacoes;
            return null;
        }
    }
}
