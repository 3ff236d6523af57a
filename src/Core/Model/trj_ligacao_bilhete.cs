/*
 * A plain record pairing a bilheteId with an origemId and a destinoId.
 */
using SQLite;

namespace Core.Model
{
	public class trj_ligacao_bilhete
	{
		#region Propriedades

		public int bilheteId { get; set; }
		public int origemId { get; set; }
		public int destinoId { get; set; }

		#endregion
	}
}
