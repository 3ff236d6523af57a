/*
 * A plain record with a tipo of type EObservacaoTipo plus titulo, textoReduzido and textoCompleto
 * strings.
 */
using SQLite;

namespace Core.Model
{
	public class trj_observacao
	{
		#region Propriedades

		public EObservacaoTipo tipo { get; set; }
		public string titulo { get; set; }
		public string textoReduzido { get; set; }
		public string textoCompleto { get; set; }

		#endregion
	}
}
