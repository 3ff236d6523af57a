/*
 * The row shape that Ocorrencia's queries map onto: an ocorrenciaId, an idiomaId and a descricao.
 */
using SQLite;

namespace Core.Model
{
	public class trj_ocorrencia
	{

		#region Propriedades

		public int ocorrenciaId { get; set; }
		public int idiomaId { get; set; }
		public string descricao { get; set; }
		#endregion


	}
}
