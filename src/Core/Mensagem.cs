/*
 * Looks up user-facing texts by alias in trj_mensagem for one language and caches them in a static
 * dictionary. Constructing a Mensagem resets that cache and rereads Idioma.idiomaId. One must
 * therefore be built before the first TextoMensagem call, and again after the language changes.
 */
using Core.Model;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace Core 
{
    public class Mensagem
    {
        protected static int idioma;
        protected static Dictionary<string, string> mensagem;

        public Mensagem()
        {
            mensagem = new Dictionary<string, string>();
            idioma = Core.Idioma.idiomaId;
        }

        /* 
         * Exibe o texto da mensagem
         */
        public static string TextoMensagem(string alias)
        {
            // Each alias hits the database only once; an alias with no row is cached as its own
            // text, so callers get the alias itself back.
            if (!mensagem.ContainsKey(alias))
            {
                SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand(Core.Database.Connection);

                StringBuilder sql = new StringBuilder();

                sql.Append(" SELECT alias, texto FROM trj_mensagem ");
                sql.Append(" WHERE alias = ? ");
                sql.AppendFormat(" AND idiomaId = {0} ", idioma);

                cmd.CommandText = sql.ToString();
                cmd.Bind(alias);

                trj_mensagem retorno = cmd.ExecuteQuery<trj_mensagem>().FirstOrDefault();

                if (retorno == null)
                {
                    retorno = new trj_mensagem() { alias = alias, texto = alias };
                }
                mensagem.Add(retorno.alias, retorno.texto);

                //Liberar recursos
                cmd = null;
                sql = null;
            }

            return mensagem[alias];
        }          
   }
}
