/*
 * Reads one line's station list and one point's detail-page data from the SQLite database through
 * Database.Connection, using the current Idioma.idiomaId for translated text. DetalharPonto ties
 * the helpers together. It reads the base point and its translated hours and address, finds the
 * station whose integrations and resources to show, and turns those into HTML fragments with
 * MontarListaIntegracoes and MontarListaRecursos. Names are shortened at the first underscore by
 * CorrigirNome before they are returned.
 */
using System;
using SQLite;
using System.Text;
using Core.Model;
using System.Linq;
using System.Text.RegularExpressions;

namespace Core {
    public class LinhaEstacoes {

		/// <summary>
		/// Takes the name from trj_linha_idioma for the current language; First() throws
		/// InvalidOperationException when that row is missing. Stations are then loaded separately
		/// and attached.
		/// </summary>
		public static trj_linhaJSON CarregarLinha(int linhaId)
		{		
			int idioma = Idioma.idiomaId;

			var CommandLinha = new SQLiteCommand (Database.Connection);

			StringBuilder sb = new StringBuilder();
			sb.Append(" SELECT linhaId as codigo, nome FROM trj_linha_idioma ");
			sb.AppendFormat(" WHERE linhaId = {0} ", linhaId);
			sb.AppendFormat(" AND idiomaId = {0} ", idioma);

			CommandLinha.CommandText = sb.ToString();
			var linha = CommandLinha.ExecuteQuery<trj_linhaJSON>().First();
			linha.estacoes = CarregarPontos(Database.Connection, linhaId);

			CommandLinha = null;
			sb = null;

			return linha;
		}

		/// <summary>
		/// Returns the line's points in ordemLinha order, with names cut by CorrigirNome. A line
		/// with no points gives an empty array.
		/// </summary>
		public static trj_pontoJSON[] CarregarPontos(SQLiteConnection conn, int linhaId)
		{
			var CommandPontos = new SQLiteCommand (conn);

			StringBuilder sb = new StringBuilder();
			sb.Append(" SELECT pontoId AS codigo, nome FROM trj_ponto ");
			sb.AppendFormat(" WHERE linhaId = {0} ", linhaId);
			sb.Append(" ORDER BY ordemLinha ");

			CommandPontos.CommandText = sb.ToString();
			trj_pontoJSON[] lstPontos = CommandPontos.ExecuteQuery<trj_pontoJSON>().ToArray();

			foreach (trj_pontoJSON p in lstPontos)
			{
				p.nome = CorrigirNome(p.nome);
			}

			CommandPontos = null;
			sb = null;

			return lstPontos;
		}

		/// <summary>
		/// The base row comes from trj_ponto, and the translated hours and address come from
		/// trj_ponto_idioma. Integrations and resources are read for the main station found by
		/// RecuperarEstacaoPrincipal rather than for pontoId itself.
		/// </summary>
		public static trj_ponto DetalharPonto(int pontoId)
		{
			int idioma = Idioma.idiomaId;

			var CommandPonto = new SQLiteCommand (Database.Connection);

			StringBuilder sb = new StringBuilder();
			sb.Append(" SELECT linhaId AS linhaCodigo, pontoId AS codigo, nome, latitude, longitude, banner FROM trj_ponto ");
			sb.AppendFormat(" WHERE pontoId = {0} ", pontoId);
			
			CommandPonto.CommandText = sb.ToString();
			var ponto = CommandPonto.ExecuteQuery<trj_ponto>().FirstOrDefault();

			var pontoExtra = RecuperarPonto(pontoId, idioma);

			int estacaoId = RecuperarEstacaoPrincipal(Database.Connection, pontoId);
			// RecuperarPonto returns null when no row exists for this language; the page then has
			// no hours and no address.
			string[] horariosPonto = SepararHorario(pontoExtra?.horario, idioma);

			ponto.nome = CorrigirNome(ponto.nome);
			ponto.integracao = BuscarIntegracoes(Database.Connection, estacaoId);
			// Index 0 takes the "0-5" part and index 1 the "6" part, or both take the "0-6" part.
			// Both stay null when neither marker is present.
			ponto.horario05 = horariosPonto[0];
			ponto.horario6 = horariosPonto[1];
			ponto.endereco = pontoExtra?.endereco;
			ponto.recurso = BuscarRecursos(Database.Connection, estacaoId, idioma);
			// Accessibility is "S" whenever the resource HTML contains "elevador" anywhere,
			// whether in an image path or a translated name.
			ponto.acessibilidade = ponto.recurso.Contains("elevador")? "S" : "N";

			CommandPonto = null;
			sb = null;

			return ponto;
		}

		public static trj_ponto RecuperarPonto(int pontoId, int idioma)
		{
			var CommandPontoUnico = new SQLiteCommand (Database.Connection);

			StringBuilder sb = new StringBuilder();
			sb.Append(" SELECT horario, endereco FROM trj_ponto_idioma ");
			sb.AppendFormat(" WHERE pontoId = {0} ", pontoId);
			sb.AppendFormat(" AND idiomaId = {0} ", idioma);

			CommandPontoUnico.CommandText = sb.ToString();
			var pontoUnico = CommandPontoUnico.ExecuteQuery<trj_ponto>().FirstOrDefault();

			CommandPontoUnico = null;
			sb = null;

			return pontoUnico;
		}

		/// <summary>
		/// Looks for a connection into pontoId whose origin is a station and whose tipo column is
		/// 2, and returns that origin's id.
		/// </summary>
		public static int RecuperarEstacaoPrincipal(SQLiteConnection conn, int pontoId)
		{ //pega a primeira estacao da lista de ligacao
			var CommandEstacao = new SQLiteCommand (conn);

			StringBuilder sb = new StringBuilder();
			sb.Append(" SELECT lig.origemId FROM trj_ligacao lig ");
			sb.Append(" INNER JOIN trj_ponto origem ON origem.pontoId = lig.origemId ");
			sb.Append(" AND origem.ehEstacao = 'S' ");
			sb.AppendFormat(" WHERE lig.destinoId = {0} and lig.tipo = 2 ", pontoId);

			CommandEstacao.CommandText = sb.ToString();
			var estacaoId = CommandEstacao.ExecuteScalar<int>();
			// ExecuteScalar yields 0 when no row matches, so the point is treated as its own main
			// station.
			if (estacaoId == 0) estacaoId = pontoId;

			CommandEstacao = null;
			sb = null;

			return estacaoId;
		}

		public static string BuscarRecursos(SQLiteConnection conn, int pontoId, int idioma)
		{
			var CommandPontoRecurso = new SQLiteCommand (conn);

			StringBuilder sb = new StringBuilder();
			sb.Append(" SELECT recursoId as id FROM trj_ponto_recurso ");
			sb.AppendFormat(" WHERE pontoId = {0} ", pontoId);

			CommandPontoRecurso.CommandText = sb.ToString();
			// Only the resource ids are read here; MontarListaRecursos turns them into translated
			// HTML.
			int[] lstRecursoPonto = CommandPontoRecurso.ExecuteQuery<trj_recurso>().Select(r => r.id).ToArray();

			CommandPontoRecurso = null;
			sb = null;

			return MontarListaRecursos(conn, lstRecursoPonto, idioma);
		}

		public static string BuscarIntegracoes(SQLiteConnection conn, int pontoId)
		{

			var CommandPontoIntegracoes = new SQLiteCommand (conn);

			StringBuilder sb = new StringBuilder();
			sb.Append(" SELECT integracaoId as id FROM trj_ponto_integracao ");
			sb.AppendFormat(" WHERE pontoId = {0} ", pontoId);

			CommandPontoIntegracoes.CommandText = sb.ToString();
			int[] lstIntegracoesPonto = CommandPontoIntegracoes.ExecuteQuery<trj_integracao>().Select(i => i.id).ToArray();

			CommandPontoIntegracoes = null;
			sb = null;

			return MontarListaIntegracoes(lstIntegracoesPonto);
		}

		/// <summary>
		/// Keeps the text before the first underscore: "Luz_2" becomes "Luz", and a name without an
		/// underscore is returned whole.
		/// </summary>
		public static string CorrigirNome(string nome)
		{
			return nome.Split('_')[0];
		}

		/// <summary>
		/// Returns two slots. "0-6/A" gives "A" in both; "0-5/A;6/B" gives "A" and "B"; null or any
		/// other text leaves both null. "0-6" is checked first, so it wins if both markers appear.
		/// </summary>
		public static string[] SepararHorario(string horario, int idioma)
		{
			string[] horariosSplit = null;
			string[] horariosPonto = new string[2];

			if (horario != null) {
				if (horario.Contains ("0-6")) {
					//Trazer horario de 0-6:/
					horariosSplit = Regex.Split (horario, "0-6/");
					horariosPonto [0] = horariosSplit [1];
					horariosPonto [1] = horariosPonto [0];
				} else if (horario.Contains ("0-5")) {
					//Trazer horario de 0-5:/ e 6:/
					horariosSplit = Regex.Split (horario, "0-5/");
					horariosSplit = Regex.Split (horariosSplit [1], ";6/");
					horariosPonto [0] = horariosSplit [0];
					horariosPonto [1] = horariosSplit [1];
				}
			}
			return horariosPonto;
		}
			
		public static string MontarListaRecursos(SQLiteConnection conn, int[] lstRecursoPonto, int idioma)
		{
			var Command = new SQLiteCommand (conn);

			StringBuilder sb = new StringBuilder();
			sb.Append(" SELECT pictograma FROM trj_recurso ");
			sb.AppendFormat(" WHERE recursoId in ({0}) ", string.Join(",", lstRecursoPonto));

			Command.CommandText = sb.ToString();
			// Pictograms and translated names come from two separate IN queries and are paired by
			// position i, so both must return rows in the same order. The loop runs over the name
			// count.
			string[] pictogramas = Command.ExecuteQuery<trj_recurso>().Select(r => r.pictograma).ToArray();

			sb.Clear();
			sb.Append(" SELECT nome FROM trj_recurso_idioma ");
			sb.AppendFormat(" WHERE recursoId in ({0}) ", string.Join(",", lstRecursoPonto));
			sb.AppendFormat(" AND idiomaId = {0}", idioma);

			Command.CommandText = sb.ToString();
			string[] nomesIdiomas = Command.ExecuteQuery<trj_recurso>().Select(r => r.nome).ToArray();

			//Monta String
			String recursos = "";
			String imagemAtual = "";
			for(int i = 0; i < nomesIdiomas.Count(); i++)
			{
				imagemAtual = "../images/" + pictogramas[i] + ".png";

				// When Metro.Utils.IsSmall() is true, the "_menor" image variant replaces the
				// normal one.
				if (Metro.Utils.IsSmall())
				{
					imagemAtual = "../images/" + pictogramas[i] + "_menor.png";
				}

				// Each resource becomes an <li> with its image, the translated name as alt text,
				// and the name again as a caption.
				recursos = recursos + "<li><img src='" + imagemAtual + "' alt='" + nomesIdiomas[i] + "'/><p>" + nomesIdiomas[i] + "</p></li>";
			}

			Command = null;
			sb = null;

			return recursos;
		}
			
		/// <summary>
		/// Builds integration badges in three steps. First, a Metrô group when ids 3, 4, 5 or 15
		/// appear, with one badge per matching id in array order. Then ids 6, 7 and 14 each close
		/// the list and open a new group, while 1 and 2 add items to the current one. Last, a CPTM
		/// group for ids 8 to 13. For [3, 8] the result is the Metrô header with a linhaAzul badge,
		/// then &lt;/ul&gt;&lt;ul&gt;, the CPTM header with a linhaRubi badge, and a closing
		/// &lt;/ul&gt;.
		/// </summary>
		public static string MontarListaIntegracoes(int[] integracao)
		{
			String html = "";

			if(integracao.Contains(3) || integracao.Contains(4) || integracao.Contains(5) || integracao.Contains(15))
			{
				html += "<ul><li id='metro' class='ir resize'>Metrô</li>";

				for(int i = 0; i < integracao.Count(); i++){
					if(integracao[i].Equals(3)){html += "<li class='numeroLinha linhaAzul resize'></li>";}
					if(integracao[i].Equals(4)){html += "<li class='numeroLinha linhaVerde resize'></li>";}
					if(integracao[i].Equals(5)){html += "<li class='numeroLinha linhaVermelha resize'></li>";}
					if(integracao[i].Equals(15)){html += "<li class='numeroLinha linhaPrata resize'></li>";}
				}
			}

			//Modais
			for(int i = 0; i < integracao.Count(); i++){
				if(integracao[i].Equals(6)){html += "</ul><ul><li id='viaQuatro' class='ir resize'>Via Quatro</li><li class='numeroLinha linhaAmarela'></li>";}
				if(integracao[i].Equals(7)){html += "</ul><ul><li id='viaMobilidade' class='ir resize'>Via Mobilidade</li><li class='numeroLinha linhaLilas'></li>";}
				if(integracao[i].Equals(14)){html += "</ul><ul><li id='emtu' class='ir resize'>EMTU</li>";}
				if(integracao[i].Equals(1)){html += "<li id='zoologico' class='ir resize'>Zoológico</li>";}
				if(integracao[i].Equals(2)){html += "<li id='expressoTuristico' class='ir resize'>Expresso Turístico</li>";}
			}

			if(integracao.Contains(8) || integracao.Contains(9) || integracao.Contains(10) || integracao.Contains(11) || integracao.Contains(12) || integracao.Contains(13))
			{
				html += "</ul><ul><li id='cptm' class='ir resize'>CPTM</li>";

				for(int i = 0; i < integracao.Count(); i++){
					if(integracao[i].Equals(8)){html += "<li class='numeroLinha linhaRubi resize'></li>";}
					if(integracao[i].Equals(9)){html += "<li class='numeroLinha linhaDiamante resize'></li>";}
					if(integracao[i].Equals(10)){html += "<li class='numeroLinha linhaEsmeralda resize'></li>";}
					if(integracao[i].Equals(11)){html += "<li class='numeroLinha linhaTurquesa resize'></li>";}
					if(integracao[i].Equals(12)){html += "<li class='numeroLinha linhaCoral resize'></li>";}
					if(integracao[i].Equals(13)){html += "<li class='numeroLinha linhaSafira resize'></li>";}
				}
			}

			html += "</ul>";

			return html;
		}

	}
}
