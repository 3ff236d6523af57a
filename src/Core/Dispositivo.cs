/*
 * Holds a process-wide phone-or-tablet flag and turns it into the HTML folder suffix.
 */
using System;

namespace Core
{
    public static class Dispositivo
    {
        public const String PATH_PHONE = "phone";
        public const String PATH_TABLET = "tablet";

        public static bool isPhone
        {
            get;
            set;
        }

        public static void DefinirDispositivo(bool ehPhone)
        {
            isPhone = ehPhone;
        }

        public static String SufixoPastaHtmls()
        {
            // The flag defaults to false, so tablet is returned until a phone is declared.
            if (!isPhone)
            {
                return PATH_TABLET;
            }
            return PATH_PHONE;
        }
    }
}
