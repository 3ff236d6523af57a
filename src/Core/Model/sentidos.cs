/*
 * Holds a direction of travel and a next station, each in two shapes. The DataContract classes set
 * the serialized keys through their DataMember names. The plain classes carry only string
 * properties. In the contract classes nome is a nullable int, so a missing key leaves it null,
 * while the plain classes keep nome as text.
 */
using System.Runtime.Serialization;
using SQLite;

namespace Core.Model
{
    [DataContract]
    public class sentidosJSON
    {
        #region Propriedades

        [DataMember(Name = "nome")]
        public int? nome { get; set; }
        [DataMember(Name = "idioma")]
        public string idioma { get; set; }
        [DataMember(Name = "primeiraEstacao")]
        public string primeiraEstacao { get; set; }
        [DataMember(Name = "ultimaEstacao")]
        public string ultimaEstacao { get; set; }

        #endregion

    }

    public class sentidos
    {
        #region Propriedades

        public string nome { get; set; }
        public string idioma { get; set; }
        public string primeiraEstacao { get; set; }
        public string ultimaEstacao { get; set; }

        #endregion
    }

    [DataContract]
    public class proximaEstacaoJSON
    {
        #region Propriedades

        [DataMember(Name = "nome")]
        public int? nome { get; set; }

        #endregion

    }

    public class proximaEstacao
    {
        #region Propriedades

        public string nome { get; set; }

        #endregion
    }
}
