/*
 * A DataContract record in which id is read from the key integracao and pictograma from its own
 * key, while nome has no DataMember and is skipped by the serializer.
 */
using System.Runtime.Serialization;

namespace Core.Model
{
	[DataContract]
	public class trj_integracao
	{
		#region Propriedades

		[DataMember(Name = "integracao")]
		public int id { get; set; }
		public string nome { get; set; }
		[DataMember(Name = "pictograma")]
		public string pictograma { get; set; }

		#endregion
	}
}
