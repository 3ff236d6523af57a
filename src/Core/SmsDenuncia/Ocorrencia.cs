/*
 * Reads rows of the trj_ocorrencia table through the shared Database.Connection and returns only
 * their descricao texts, in ocorrenciaId order. One method returns every row, the other only the
 * rows of one idiomaId. Both methods build the SQL with a StringBuilder, map rows onto
 * trj_ocorrencia with ExecuteQuery and copy the descriptions into a new list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SQLite;
using Core.Model;

namespace Core.SmsDenuncia
{
	public class Ocorrencia
	{
		#region Métodos

		/// <summary>
		/// MÉTODO que consulta as ocorrências.
		/// </summary>
		/// <returns>Retorna uma lista de ocorrências.</returns>
		public static List<string> ConsultarOcorrencias()
		{
			SQLiteCommand cmd = new SQLiteCommand(Database.Connection);

			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT ocorrenciaId, idiomaId, descricao ");
			sql.Append("FROM trj_ocorrencia ");
			sql.Append("ORDER BY ocorrenciaId ");

			
			cmd.CommandText = sql.ToString();
			// ExecuteQuery maps each selected column onto the trj_ocorrencia property of the same
			// name; the other two columns are read only so the row maps fully.
			var listaOcorrencia = cmd.ExecuteQuery<trj_ocorrencia>();
			var listaOcorrenciaText = new List<string>();

			foreach (trj_ocorrencia ocorrencia in listaOcorrencia)
			{
				// Only descricao is kept, so the returned list loses the ids; its order alone ties
				// each text to its ocorrenciaId.
				listaOcorrenciaText.Add(ocorrencia.descricao);
			}

			return listaOcorrenciaText;

		}
		#endregion

		#region Métodos
		/// <summary>
		/// MÉTODO que consulta as ocorrências por idioma.
		/// </summary>
		/// <returns>Retorna uma lista de ocorrências.</returns>
		public static List<string> ConsultarOcorrenciasPorIdioma(int idiomaId)
		{
			SQLiteCommand cmd = new SQLiteCommand(Database.Connection);

			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT ocorrenciaId, idiomaId, descricao ");
			sql.Append("FROM trj_ocorrencia ");
			// idiomaId is an int, so the formatted value is only digits; for idiomaId 2 the clause
			// reads WHERE idiomaId = 2, and no match gives an empty list.
			sql.AppendFormat("WHERE idiomaId = {0} ", idiomaId.ToString());
			sql.Append("ORDER BY ocorrenciaId ");


			cmd.CommandText = sql.ToString();
			var listaOcorrencia = cmd.ExecuteQuery<trj_ocorrencia>();
			var listaOcorrenciaText = new List<string>();

			foreach (trj_ocorrencia ocorrencia in listaOcorrencia)
			{
				listaOcorrenciaText.Add(ocorrencia.descricao);
			}

			return listaOcorrenciaText;

		}
		#endregion


	}
}
