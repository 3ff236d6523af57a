/*
 * Line data in two shapes. trj_linhaJSON maps serialized keys, including an array of trj_pontoJSON
 * stations. trj_linha is the plain form, whose observacoesEmbarque setter rewrites some values
 * before storing them.
 */
using System;
using System.Linq;
using System.Runtime;
using System.Runtime.Serialization;
using SQLite;

namespace Core.Model
{
	[DataContract]
	public class trj_linhaJSON
	{
		#region Propriedades

		[DataMember(Name = "linhaId")]
		public int? codigo { get; set; }
		[DataMember(Name = "nomeLinha")]
		public string nome { get; set; }

		[DataMember(Name = "estacoes")]
		public trj_pontoJSON[] estacoes { get; set; }

		#endregion

	}

	public class trj_linha
	{
		#region Properties

		public int tipo { get; set; }

		public int codigo { get; set; }

		public string nome { get; set; }

		/// <summary>
		/// The backing field for observacoesEmbarque; only the setter below writes it, so every
		/// stored value has passed through its filter.
		/// </summary>
		string ObservacoesEmbarque;

		public string observacoesEmbarque
		{ get { return ObservacoesEmbarque; }
			// A value containing the literal "tipo":2 has every occurrence of " – R$ 2,50"
			// removed, and other values, including null and empty, are stored as given. Example: a
			// value containing "tipo":2 and "Linha – R$ 2,50" is stored with "Linha" in place of
			// that text.
			set { if (!String.IsNullOrEmpty(value) && value.Contains("\"tipo\":2")) {
					ObservacoesEmbarque = value.Replace(" – R$ 2,50", string.Empty);
				} 
				else { ObservacoesEmbarque = value; }

			}
		}

		public string observacoesBaldeacao { get; set; }

		public decimal custoEmbarque { get; set; }

		public string numero { get; set; }

		#endregion

	}
}
