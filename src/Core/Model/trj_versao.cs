/*
 * A plain record with a decimal numeroVersao, an idiomaId and a descricaoAlteracao text.
 */
using SQLite;

namespace Core.Model
{
	public class trj_versao
	{
		#region Propriedades

		public decimal numeroVersao { get; set; }

		public int idiomaId { get; set; }

		public string descricaoAlteracao { get; set; }

		#endregion
	}
}
