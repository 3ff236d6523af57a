/*
 * Point data in two shapes. trj_pontoJSON holds only codigo and nome and is the element type of
 * trj_linhaJSON.estacoes. trj_ponto is the full DataContract record, where each DataMember name
 * sets the key used when the object is serialized.
 */
using System.Runtime.Serialization;
using SQLite;

namespace Core.Model
{
	[DataContract]
	public class trj_pontoJSON
	{
		#region Properties

		[DataMember(Name = "pontoId")]
		public int codigo { get; set; }

		[DataMember(Name = "nome")]
		public string nome { get; set; }

		#endregion
	}

	[DataContract]
	public class trj_ponto
	{
		#region Properties

		[DataMember(Name = "pontoId")]
		public int codigo { get; set; }

		[DataMember(Name = "linhaId")]
		public int? linhaCodigo { get; set; }

		[DataMember(Name = "nomeLinha")]
		public string nomeLinha { get; set; }

		[DataMember(Name = "nome")]
		public string nome { get; set; }

		[DataMember(Name = "banner")]
		public string banner { get; set; }

		[DataMember(Name = "integracao")]
		public string integracao { get; set; }

		/// <summary>
		/// horario, ehEstacao and the two observation texts have no DataMember, so the serializer
		/// skips them and they are filled, if at all, by other code.
		/// </summary>
		public string horario { get; set; }

		[DataMember(Name = "horario05")]
		public string horario05 { get; set; }

		[DataMember(Name = "horario6")]
		public string horario6 { get; set; }

		public string ehEstacao { get; set; }

		public string observacoesEmbarque { get; set; }

		public string observacoesBaldeacao { get; set; }

		/// <summary>
		/// latitude and longitude are non-nullable decimals, so a point whose key is absent keeps
		/// the default 0 rather than null.
		/// </summary>
		[DataMember(Name = "latitude")]
		public decimal latitude { get; set; }

		[DataMember(Name = "longitude")]
		public decimal longitude { get; set; }

		[DataMember(Name = "endereco")]
		public string endereco { get; set; }

		[DataMember(Name = "recurso")]
		public string recurso { get; set; }
		[DataMember(Name = "acessibilidade")]
		public string acessibilidade { get; set; }

		#endregion
	}
}
