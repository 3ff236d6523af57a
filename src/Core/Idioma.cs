/*
 * Keeps the current language code and its numeric id in static properties, which DefinirIdioma
 * sets together and SufixoPastaHtmls reads.
 */
using System;

namespace Core
{
    public static class Idioma
    {
        public const String IDIOMA_PT = "pt";

        public static int idiomaId
        {
            get;
            set;
        }

        public static string idiomaSigla
        {
            get;
            set;
        }

        public static void DefinirIdioma(String idioma)
        {
            idiomaSigla = idioma;
            // Any code other than the exact, case-sensitive "pt" gets id 2, so "PT" and "en" both
            // map to 2.
            idiomaId = 2;
            if (idiomaSigla == IDIOMA_PT)
            {
                idiomaId = 1;
            }
            new Mensagem();
        }

        public static String SufixoPastaHtmls()
        {
            // Stays null, not an empty string, for any language other than pt.
            string sufixo = null;
            if(idiomaSigla == IDIOMA_PT)
            {
                sufixo = "-pt";
            }
            return sufixo;
        }
    }
}
