/*
 * Builds an in-memory transit graph keyed by string codes, with lines in Linhas, points in Pontos,
 * and connections stored on their origin point. Points find their line, and connections find their
 * endpoints, through the dictionary indexers, so lines must be added before points and points
 * before connections. Re-adding an existing code returns the stored object unchanged and only
 * writes a mismatch warning to standard error. Estacoes is a cached filter of Pontos built on
 * first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core
{
	public class Grafo
	{
		public Dictionary<string, Ponto> Pontos;
		public Dictionary<string, Linha> Linhas;
		/// <summary>
		/// Cache for Estacoes. It is filled on first access and never rebuilt, so points added
		/// afterwards do not appear in it.
		/// </summary>
		protected List<Ponto> estacoes = null;

		public List<Ponto> Estacoes
		{
			get
			{
				if (estacoes == null)
				{
					estacoes = new List<Ponto>( Pontos.Values );
					estacoes = estacoes.Where( p => p.EhEstacao ).ToList();
				}
				return estacoes;
			}
		}

        public Grafo()
        {
            Pontos = new Dictionary<string, Ponto>();
            Linhas = new Dictionary<string, Linha>();
		}

		public Linha AdicionarLinha(string codigo, string nome, ELinhaTipo tipo, decimal custoEmbarque, string observacoesEmbarque, string observacoesBaldeacao, string numero)
		{
			Linha retorno;
			if (Linhas.ContainsKey( codigo ))
			{
				retorno = Linhas[codigo];
				if (retorno.Nome != nome) Console.Error.WriteLine("ERRO: Adicionando linha: nome diferente do atual ({0}).", retorno.Codigo);
			}
			else
			{
				retorno = new Linha( codigo, nome, tipo, custoEmbarque, observacoesEmbarque, observacoesBaldeacao, numero );
				Linhas.Add( codigo, retorno );
			}
			return retorno;
		}

		public Ponto AdicionarPonto(string codigo, string nome, bool ehEstacao, string linhaCodigo, string horario, string observacoesEmbarque, string observacoesBaldeacao, decimal latitude, decimal longitude)
		{
			// A non-null code must already be in Linhas, otherwise the indexer throws
			// KeyNotFoundException. Null creates a point with no line.
			if (linhaCodigo != null) return AdicionarPonto( codigo, nome, ehEstacao, Linhas[linhaCodigo], horario, observacoesEmbarque, observacoesBaldeacao, latitude, longitude );
			else return AdicionarPonto( codigo, nome, ehEstacao, (Linha) null, horario, observacoesEmbarque, observacoesBaldeacao, latitude, longitude );
		}

		public Ponto AdicionarPonto(string codigo, string nome, bool ehEstacao, Linha linha, string horario, string observacoesEmbarque, string observacoesBaldeacao, decimal latitude, decimal longitude)
		{
			Ponto retorno;
			if (Pontos.ContainsKey( codigo ))
			{
				retorno = Pontos[codigo];
				if ((retorno.Nome != nome) || (retorno.EhEstacao != ehEstacao) || (retorno.Linha != linha)) Console.Error.WriteLine("ERRO: Adicionando ponto: informações novas diferentes das atuais ({0}).", retorno.Codigo);
			}
			else
			{
				// Pontos.Count gives each new point the next sequential index: 0 for the first, 1
				// for the second.
				retorno = new Ponto( codigo, nome, ehEstacao, observacoesEmbarque, observacoesBaldeacao, horario, linha, Pontos.Count );
				retorno.SetLocalizacao( latitude, longitude );
				Pontos.Add( codigo, retorno );
				if (linha != null) linha.AdicionarPonto( retorno );
			}
			return retorno;
		}

		public Ligacao AdicionarLigacao(string origemCodigo, string destinoCodigo, string sentidoCodigo, ELigacaoTipo tipo, decimal custoTempo, decimal custoFinanceiro)
		{
			Ponto origem = Pontos[origemCodigo];
			Ponto destino = Pontos[destinoCodigo];
			Ponto sentido;
            // The string "0" means the connection has no direction point.
            if (!"0".Equals(sentidoCodigo)) sentido = Pontos[sentidoCodigo];
			else sentido = null;
			Ligacao retorno = origem.AdicionarLigacao( destino, sentido, tipo, ECustoTipo.Tempo, custoTempo );
            // Every connection gets a time cost. A financial cost is added only when positive, and
            // transfers also carry one transfer unit.
            if (custoFinanceiro > 0) retorno.AdicionarCusto(ECustoTipo.Financeiro, custoFinanceiro);
            if (tipo == ELigacaoTipo.Baldeacao) retorno.AdicionarCusto(ECustoTipo.Baldeacao, 1);
			if (retorno.Tipo == ELigacaoTipo.Entrada) destino.Entrada = origem;
			return retorno;
		}
	}
}
