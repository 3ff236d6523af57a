/*
 * Loads the transit graph from SQLite tables in three passes: lines, then points, then
 * connections, because each pass looks up codes added by the previous one. Language-specific text
 * comes from one extra lookup per row, using the current Idioma.idiomaId. The result can be kept
 * in a static singleton so later calls reuse it instead of querying again.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace Core
{
	public class GrafoFabricaSqLite
	{
		/// <summary>
		/// Set only by Fabricar with criarSingleton true. The Singleton getter throws until that
		/// has happened.
		/// </summary>
		protected static Grafo singleton = null;

		public static Grafo Singleton
		{
			get { if (singleton == null) throw new Exception( "Grafo não foi construído." ); return singleton; }
			protected set { singleton = value; }
		}

		// CONVENCOES E CONSIDERAÇÕES:
		// Primeiro as linhas; depois os pontos, que são linkados às linhas; depois as ligações entre pontos.
		public static Grafo Fabricar(SQLiteConnection conn, bool criarSingleton)
		{
			// With criarSingleton true and an existing graph, the connection is not read at all.
			// With criarSingleton false, a fresh graph is always built and the singleton is left
			// as it is.
			if ((criarSingleton) && (singleton != null)) return Singleton;
			else
			{
				Grafo grafo = new Grafo();
				CarregarLinhas( grafo, conn );
				CarregarPontos( grafo, conn );
				CarregarLigacoes( grafo, conn );
				if (criarSingleton) Singleton = grafo;
				return grafo;
			}
		}

		protected static void CarregarLinhas(Grafo g, SQLiteConnection conn)
		{
			int idioma = Idioma.idiomaId;
			var cmd = new SQLiteCommand (conn);
			cmd.CommandText = "SELECT CAST(linhaId AS VARCHAR(50)) AS codigo, tipo, custoEmbarque, linhaNumero AS numero FROM trj_linha ORDER BY linhaId";
			List<Core.Model.trj_linha> linhas = cmd.ExecuteQuery<Core.Model.trj_linha>();
			List<Core.Model.trj_linha> linhasIdioma = new List<Core.Model.trj_linha>();
			foreach (Core.Model.trj_linha l in linhas)
			{
				// One translated lookup per line; linhasIdioma stays index-aligned with linhas for the
				// loop below.
				linhasIdioma.Add(Linha.RecuperarLinha(l.codigo, idioma));
			}
			// When a line has no row for the current language, the null-conditional passes null
			// for the name and notes instead of failing.
			for (int i = 0; i < linhas.Count; i++)
				g.AdicionarLinha( linhas[i].codigo.ToString(), linhasIdioma[i]?.nome, (ELinhaTipo) linhas[i].tipo, linhas[i].custoEmbarque, linhasIdioma[i]?.observacoesEmbarque, linhasIdioma[i]?.observacoesBaldeacao, linhas[i].numero);
			cmd = null;
		}
		protected static void CarregarPontos(Grafo g, SQLiteConnection conn)
		{
			int idioma = Idioma.idiomaId;
			var cmd = new SQLiteCommand (conn);
			cmd.CommandText = "SELECT CAST(pontoId AS VARCHAR(50)) AS codigo, nome, ehEstacao, CAST(linhaId AS VARCHAR(50)) AS linhaCodigo, latitude , longitude FROM trj_ponto ORDER BY pontoId";
			List<Core.Model.trj_ponto> pontos = cmd.ExecuteQuery<Core.Model.trj_ponto>();
			List<Core.Model.trj_ponto> pontosIdioma = new List<Core.Model.trj_ponto>();
			foreach (Core.Model.trj_ponto p in pontos)
			{
				pontosIdioma.Add(Ponto.RecuperarPonto(p.codigo, idioma));
			}
			string linhaCodigo;
			for (int i = 0; i < pontos.Count; i++)
			{
				linhaCodigo = null;
				// A point with a null linhaId is added without a line. Its ehEstacao column counts
				// as a station only when it equals "S".
				if (pontos[i].linhaCodigo.HasValue) linhaCodigo = pontos[i].linhaCodigo.Value.ToString();
				g.AdicionarPonto( pontos[i].codigo.ToString(), pontos[i].nome, pontos[i].ehEstacao == "S", linhaCodigo, pontosIdioma[i]?.horario, pontosIdioma[i]?.observacoesEmbarque, pontosIdioma[i]?.observacoesBaldeacao, pontos[i].latitude, pontos[i].longitude);
			}
			cmd = null;
		}
		/// <summary>
		/// Runs after points are loaded because AdicionarLigacao resolves origin, destination and
		/// direction codes through Pontos. A direction code of "0" gives no direction point.
		/// </summary>
		protected static void CarregarLigacoes(Grafo g, SQLiteConnection conn)
		{
			var cmd = new SQLiteCommand (conn);
			cmd.CommandText = "SELECT CAST(origemId AS VARCHAR(50)) AS origemCodigo, CAST(destinoId AS VARCHAR(50)) AS destinoCodigo, CAST(sentidoId AS VARCHAR(50)) AS sentidoCodigo, tipo, custoTempo, custoFinanceiro FROM trj_ligacao ORDER BY origemId, destinoId";
			List<Core.Model.trj_ligacao> lista = cmd.ExecuteQuery<Core.Model.trj_ligacao>();
			for (int i = 0; i < lista.Count; i++)
				g.AdicionarLigacao( lista[i].origemCodigo.ToString(), lista[i].destinoCodigo.ToString(), lista[i].sentidoCodigo.ToString(), (ELigacaoTipo) lista[i].tipo, lista[i].custoTempo, lista[i].custoFinanceiro);
			cmd = null;
		}
	}
}
