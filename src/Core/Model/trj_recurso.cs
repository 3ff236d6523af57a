/*
 * A DataContract record where nome is read from the key recurso and pictograma from its own key;
 * id has no DataMember and is not serialized.
 */
using System.Runtime.Serialization;

namespace Core.Model
{
	[DataContract]
	public class trj_recurso
	{
		public int id { get; set; }
		[DataMember(Name = "recurso")]
		public string nome { get; set; }
		[DataMember(Name = "pictograma")]
		public string pictograma { get; set; }
	}
}
