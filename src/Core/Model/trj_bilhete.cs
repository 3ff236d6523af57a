/*
 * A property bag with no logic: an integer bilheteId, a nome, a decimal valor, a tipoLinhaEmbarque
 * string and an integer qtdBaldeacoesValidas.
 */
using SQLite;

namespace Core.Model
{
	public class trj_bilhete
	{
		#region Propriedades

		public int bilheteId { get; set; }
		public string nome { get; set; }
		public decimal valor { get; set; }
		public string tipoLinhaEmbarque { get; set; }
		public int qtdBaldeacoesValidas { get; set; }
		
		#endregion
	}
}
