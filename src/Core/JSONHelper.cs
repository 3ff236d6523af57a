/*
 * Hand-builds JSON strings for a line with its stations and for a point's detail. It also holds
 * one JSON string for a web page to fetch through GetJson.
 */
using System.Text;
using Core.Model;

namespace Core {
    public static class JSONHelper {

		/// <summary>
		/// Shared by both serializers. Each call clears it first, and the returned ToString copy is
		/// unaffected by later calls.
		/// </summary>
		static StringBuilder sbAuxJSON = new StringBuilder();
		static string json;

		public static string LinhaToJSON(trj_linhaJSON linha)
		{
			sbAuxJSON.Clear();

			sbAuxJSON.Append("{");
			sbAuxJSON.AppendFormat("\"linhaId\":{0}", linha.codigo);
			sbAuxJSON.AppendFormat(",\"nomeLinha\":\"{0}\"", linha.nome);
			sbAuxJSON.AppendFormat(",\"estacoes\":[", linha.nome);
			for (int i = 0; i < linha.estacoes.Length; i++) {
				sbAuxJSON.Append("{");
				sbAuxJSON.AppendFormat("\"nome\":\"{0}\"", linha.estacoes[i].nome);
				sbAuxJSON.AppendFormat(",\"pontoId\":{0}", linha.estacoes[i].codigo);
				sbAuxJSON.Append("}");
				// A comma goes between objects but not after the last, so two stations give
				// [{...},{...}].
				if (!(i == linha.estacoes.Length - 1)) 
					{ sbAuxJSON.Append(","); }
			}
			sbAuxJSON.Append("]}");

			return sbAuxJSON.ToString();
		}

		public static string PontoToJSON(trj_ponto ponto)
		{
			sbAuxJSON.Clear();

			sbAuxJSON.Append("{");
			sbAuxJSON.AppendFormat("\"pontoId\":{0}", ponto.codigo);
			sbAuxJSON.AppendFormat(",\"nome\":\"{0}\"", ponto.nome);
			sbAuxJSON.AppendFormat(",\"banner\":\"{0}\"", ponto.banner);
			sbAuxJSON.AppendFormat(",\"integracao\":\"{0}\"", ponto.integracao);
			sbAuxJSON.AppendFormat(",\"horario05\":\"{0}\"", ponto.horario05);
			sbAuxJSON.AppendFormat(",\"horario6\":\"{0}\"", ponto.horario6);
			// Replacing ',' with '.' keeps a decimal point in cultures that format decimals with a
			// comma. Coordinates are emitted as quoted strings.
			sbAuxJSON.AppendFormat(",\"latitude\":\"{0}\"", ponto.latitude.ToString().Replace(",", "."));
			sbAuxJSON.AppendFormat(",\"longitude\":\"{0}\"", ponto.longitude.ToString().Replace(",", "."));
			sbAuxJSON.AppendFormat(",\"endereco\":\"{0}\"", ponto.endereco);
			sbAuxJSON.AppendFormat(",\"acessibilidade\":\"{0}\"", ponto.acessibilidade);
			sbAuxJSON.AppendFormat(",\"recurso\":\"{0}\"", ponto.recurso);
			sbAuxJSON.Append("}");

			return sbAuxJSON.ToString();
		}

		public static string GetJson()
		{
			return json;
		}

		public static void SetJson(string value)
		{
			json = value;
		}

	}
}
