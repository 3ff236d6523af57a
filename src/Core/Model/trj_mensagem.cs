/*
 * A plain record holding an alias string and its texto, with no logic.
 */
using SQLite;

namespace Core.Model
{
	public class trj_mensagem
	{
		#region Propriedades

		public string alias { get; set; }

		public string texto { get; set; }

		#endregion
	}
}
