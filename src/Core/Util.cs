using System.Globalization;

namespace Core
{
    /// <summary>
    /// Drawable names and labels for trip steps and line operators, and coordinates for map URLs.
    /// </summary>
    public static class Util
    {
        public static string ImagemTipoPasso(ELigacaoTipo tipo)
        {
            switch (tipo)
            {
                case ELigacaoTipo.Entrada:
                    return "img_embarque";
                case ELigacaoTipo.Baldeacao:
                    return "img_transferencia";
                case ELigacaoTipo.Saida:
                    return "img_desembarque";
            }
            return "img_caminhada";
        }

        public static string ImagemTipoEmpresa(ELinhaEmpresa empresa)
        {
            switch (empresa)
            {
                case ELinhaEmpresa.ViaQuatro:
                    return "logo_viaquatro_pqn";
                case ELinhaEmpresa.ViaMobilidade:
                    return "via_mobilidade_pqn";
                case ELinhaEmpresa.CPTM:
                    return "logo_cptm_pqn";
                case ELinhaEmpresa.EMTU:
                    return "logo_emtu_pqn";
            }
            return "logo_metro_pqn";
        }

        /// <summary>
        /// The operator's name in the current language, written before a station name.
        /// </summary>
        public static string NomeTipoEmpresa(ELinhaEmpresa empresa)
        {
            return Mensagem.TextoMensagem(empresa.Description()) + " - ";
        }

        /// <summary>
        /// A coordinate with '.' as the decimal separator whatever the device culture.
        /// </summary>
        public static string TratarLocalizacao(decimal coordenada)
        {
            return coordenada.ToString(CultureInfo.InvariantCulture);
        }
    }
}
