/*
 * Turns stored opening-hours data into display text. HorarioDaEstacao picks the culture kept in
 * the static formato field and fetches rows for a point through RecuperaHorarioDaEstacao. For each
 * row it appends a label, then the ToShortString of each Horario the row yields. Each Horario
 * holds weekdays parsed from a dash-separated string plus a free-text hours string, and
 * ToShortString renders them with abbreviated day names in formato's culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Core
{
    public class Horario
    {
        /// <summary>
        /// Every instance shares this field, and it stays null until HorarioDaEstacao assigns it,
        /// so ToShortString needs that call to have run first.
        /// </summary>
        static CultureInfo formato;
        public DayOfWeek[] DiasDaSemana
        {
            get;
            protected set;
        }

        public string HorarioFuncionamento
        {
            get;
            protected set;
        }

        public Horario(string diasdasemana, string horaminuto)
        {
            // Each dash-separated part is a DayOfWeek number where 0 is Sunday, so "1-5" gives
            // Monday and Friday; a non-numeric part makes int.Parse throw.
            string[] values = diasdasemana.Split('-');

            DiasDaSemana = new DayOfWeek[values.Length];

            for (int i = 0; i < values.Length; i++)
                DiasDaSemana[i] = (DayOfWeek)int.Parse(values[i]);

            HorarioFuncionamento = horaminuto;

        }

        public string ToShortString()
        {
            StringBuilder texto = new StringBuilder();

            if (DiasDaSemana.Length == 1)
                texto.Append(GetLocalizedAbbreviatedWeekdayName(DiasDaSemana[0]));
            else if (DiasDaSemana.Length >= 2)
            {
                // When the first and second days are equal, only the round-the-clock message is
                // returned, without the hours text; days after the second are never shown.
                if (DiasDaSemana[0] == DiasDaSemana[1])
                {
                    return Mensagem.TextoMensagem("vinteQuatroHoras");
                }
                else
                {
                    texto.Append(GetLocalizedAbbreviatedWeekdayName(DiasDaSemana[0]));
                    texto.Append(Mensagem.TextoMensagem("horarioA")).Append(GetLocalizedAbbreviatedWeekdayName(DiasDaSemana[1]));
                }
            }
                

            texto.Append(": ").Append(HorarioFuncionamento);

            return texto.ToString();
        }

        static string GetLocalizedAbbreviatedWeekdayName(DayOfWeek weekday)
        {
            // Lower-casing first makes ToTitleCase capitalise only the first letter, because
            // ToTitleCase leaves all-capital words unchanged.
            return formato.TextInfo.ToTitleCase(formato.DateTimeFormat.AbbreviatedDayNames[(int)weekday].ToLower());
        }

        public static List<HorarioTempFuncionamento> RecuperaHorarioDaEstacao(int pontoId, int idioma)
        {
            SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand(Core.Database.Connection);

            StringBuilder sql = new StringBuilder();
            sql.Append(" SELECT l.tipo tipo , l.linhaNumero numeroLinha, estacaoIdioma.horario horario FROM trj_ponto estacao ");
            sql.Append(" INNER JOIN trj_linha l ON l.linhaId = estacao.linhaId ");
            sql.Append(" INNER JOIN trj_ponto_idioma estacaoIdioma ON estacaoIdioma.pontoId = estacao.pontoId ");
            sql.AppendFormat(" WHERE estacaoIdioma.idiomaId = {0} AND ", idioma);
            // Rows come from the point itself plus every point reached from it through a
            // trj_ligacao row of tipo 2, all in the requested language.
            sql.Append(" (estacao.pontoId in ( SELECT ponto.pontoId FROM trj_ponto ponto ");
            sql.Append(" LEFT JOIN trj_ligacao lig ON lig.destinoId = ponto.pontoId and lig.tipo = 2 ");
            sql.AppendFormat(" WHERE  lig.origemId = {0} )", pontoId);
            sql.AppendFormat(" OR estacao.pontoId = {0} )", pontoId);
            // Grouping by tipo and horario folds repeated type-and-hours pairs into one row.
            sql.Append(" GROUP BY tipo , horario");

            cmd.CommandText = sql.ToString();



            List<HorarioTempFuncionamento> retorno = cmd.ExecuteQuery<HorarioTempFuncionamento>();

            cmd = null;
            sql = null;

            return retorno;
        }

        public static String HorarioDaEstacao(int pontoId)
        {

            var idioma = Core.Idioma.idiomaId;

            // Language 1 selects pt-BR day names; any other id falls back to en-US.
            if (idioma == 1)
            {
                formato = new CultureInfo("pt-BR");
            }
            else
            {
                formato = new CultureInfo("en-US");
            }

            var lista = RecuperaHorarioDaEstacao(pontoId,idioma);
            var horarios = "";
            foreach (var item in lista)
            {
                // Each row adds a blank line and its name line, followed by one line per Horario.
                horarios = horarios + "\n" + item.RecuperarNome() + "\n";
                foreach (var horario in item.RecuperarHorario())
                {
                    horarios = horarios + horario.ToShortString() + "\n";
                }
            }

            return horarios;
        }

    }

}
