using System;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;

namespace Core
{
    public static class Extensions
    {
        /// <summary>
        /// Separates base letters from accent marks with FormD, keeps every character except
        /// non-spacing marks, then recombines with FormC. Example: "ação" becomes "acao". Throws on
        /// null.
        /// </summary>
        public static String RemoveAccents(this String s)
        {
            //
            // Normalize the string to separate each character into its own Unicode code pointvalue.
            //
            String normalized = s.Normalize(NormalizationForm.FormD);
            StringBuilder stringBuilder = new StringBuilder();

            //
            // Remove all non spacing marks, such as accent marks, that are left over from thenormalization
            //
            for (int i = 0; i < normalized.Length; i++)
            {
                System.Globalization.UnicodeCategory uc = CharUnicodeInfo.GetUnicodeCategory(normalized[i]);
                if (uc != UnicodeCategory.NonSpacingMark)
                    stringBuilder.Append(normalized[i]);
            }
            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// Obtém a descrição através do valor do enum.
        /// </summary>
        /// <param name="value">Valor do enum.</param>
        /// <returns>Descrição do valor do Enum.</returns>
        public static String Description(this Enum value)
        {
            // Looks up the field named by ToString, so a combined flags value or an undefined
            // number finds no field and GetField returns null.
            var enumType = value.GetType();
            var field = enumType.GetField(value.ToString());
            var attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Falls back to the member name when no Description attribute is present.
            return attributes.Length == 0 ? value.ToString() : ((DescriptionAttribute)attributes[0]).Description;
        }
    }
}
