/*
 * A plain record joining origemCodigo to destinoCodigo under a sentidoCodigo and a tipo, with two
 * decimal costs, custoTempo and custoFinanceiro.
 */
using System.Runtime;
using SQLite;

namespace Core.Model
{
	public class trj_ligacao
	{
		#region Properties

		public int tipo { get; set; }
		public int origemCodigo { get; set; }
		public int destinoCodigo { get; set; }
		public int sentidoCodigo { get; set; }
		public decimal custoTempo { get; set; }
		public decimal custoFinanceiro { get; set; }

		#endregion
	}
}
