/*
 * Represents a transit line and loads lines from the SQLite database. ConsultarLinhas reads
 * language-neutral rows from trj_linha, fetches each line's text for the current language with
 * RecuperarLinha, joins the two and builds Linha objects; the Linha constructor parses the JSON
 * observation lists. ConsultarSentidos and ConsultarEstacoes find a line by the part of its stored
 * name before the first hyphen. They return station names cut at the first underscore. Points are
 * attached afterwards with AdicionarPonto.
 */
using Core.Model;
using System;
using System.Collections.Generic;
using System.Json;
using System.Text;
using System.Linq;

namespace Core
{
    public class Linha
    {
        public string Codigo
        {
            get;
            protected set;
        }

        public string Nome
        {
            get;
            protected set;
        }

        public ELinhaTipo Tipo
        {
            get;
            protected set;
        }

        public decimal CustoEmbarque
        {
            get;
            protected set;
        }

        public List<Ponto> Pontos
        {
            get;
            protected set;
        }

        /// <summary>
        /// Stays null rather than empty when the constructor got a null or empty JSON string;
        /// Ponto's getters check both null and Count before falling back to these lists.
        /// </summary>
        public List<trj_observacao> ObservacoesEmbarque
        {
            get;
            protected set;
        }

        public List<trj_observacao> ObservacoesBaldeacao
        {
            get;
            protected set;
        }

        public string Numero
        {
            get;
            protected set;
        }

        public ELinhaEmpresa Empresa
        {
            get
            {
                // Line numbers "4" and "5" map to fixed operators. Every other line, or one
                // without a number, maps its ELinhaTipo to the ELinhaEmpresa with the same
                // underlying value.
                if (!String.IsNullOrEmpty(Numero))
                {
                    if (Numero.Equals("4"))
                        return ELinhaEmpresa.ViaQuatro;

                    if (Numero.Equals("5"))
                        return ELinhaEmpresa.ViaMobilidade;
                }
                return (ELinhaEmpresa)Tipo;
            }
        }

        public Linha(string codigo, string nome, ELinhaTipo tipo, decimal custoEmbarque, string observacoesEmbarque, string observacoesBaldeacao,string numero)
        {
            Codigo = codigo;
            Nome = nome;
            Tipo = tipo;
            CustoEmbarque = custoEmbarque;
            Pontos = new List<Ponto>();
            
            if (!String.IsNullOrEmpty(observacoesEmbarque))
                ObservacoesEmbarque = ParseJsonObservacoes(observacoesEmbarque);
           
            if (!String.IsNullOrEmpty(observacoesBaldeacao))
                ObservacoesBaldeacao = ParseJsonObservacoes(observacoesBaldeacao);

            Numero = numero;
        }

        public List<trj_observacao> ParseJsonObservacoes(string texto)
        {
            // Expects a JSON array of objects with tipo, textoReduzido and textoCompleto; a root
            // that is not an array makes the cast throw.
            JsonValue json = JsonValue.Parse(texto);

            JsonArray observacoes = (JsonArray)json;

            List<trj_observacao> itens = new List<trj_observacao>();

            if (observacoes.Count > 0)
            {
                foreach (JsonObject item in observacoes)
                {
                    trj_observacao registro = new trj_observacao();

                    // tipo is read as an integer, and the name of the resulting enum value is the
                    // Mensagem alias used for the title.
                    registro.tipo = (EObservacaoTipo)int.Parse(item["tipo"].ToString());
                    registro.titulo = Mensagem.TextoMensagem(registro.tipo.ToString());
                    // ToString on a JSON string value returns it wrapped in quotes, so dropping
                    // the first character here and the last one below leaves the bare text:
                    // "\"abc\"" becomes "abc".
                    registro.textoReduzido = item["textoReduzido"].ToString().Substring(1);
                    registro.textoCompleto = item["textoCompleto"].ToString().Substring(1);
                    registro.textoReduzido = registro.textoReduzido.Substring(0, registro.textoReduzido.Length - 1);
                    registro.textoCompleto = registro.textoCompleto.Substring(0, registro.textoCompleto.Length - 1);

                    itens.Add(registro);

                    // The title is changed after the record is added, which still takes effect
                    // because the list holds the same object. TarifaDaHora entries whose full text
                    // lacks "Tarifa da Hora" get a fixed Portuguese title instead of the looked-up
                    // one.
                    if (registro.tipo.Equals(EObservacaoTipo.TarifaDaHora) && !registro.textoCompleto.Contains("Tarifa da Hora"))
                    {
                        registro.titulo = "Horário de operação";
                    }
                 }
            }

            return itens;
        }

        public void AdicionarPonto(Ponto ponto)
        {
            // Contains uses reference equality here, because Ponto does not override Equals: the
            // same instance is never added twice, but a separate Ponto with equal data can be.
            if (!Pontos.Contains(ponto))
                Pontos.Add(ponto);
        }

        #region Metodos de Consulta
        public static List<string> ConsultarSentidos(string nomeLinha)
        {
            SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand(Database.Connection);

            StringBuilder sql = new StringBuilder();
            
            sql.Append("SELECT l.nome nome, ");
            sql.Append("l.idiomaId idioma, ");
            // This SQLite idiom keeps the part of a name before its first underscore. For "A_B",
            // ltrim strips every leading non-underscore character, leaving "_B", and replacing
            // that with nothing leaves "A". A name with no underscore comes back whole, since
            // SQLite's replace with an empty pattern returns the input unchanged.
            sql.Append("replace(p2.nome, ltrim(p2.nome, replace(p2.nome, '_', '' ) ), '') primeiraEstacao, ");
            sql.Append("replace(p3.nome, ltrim(p3.nome, replace(p3.nome, '_', '' ) ), '') ultimaEstacao ");
            sql.Append("FROM ");
            // For each line, the smallest and largest non-zero ordemLinha mark its end stations;
            // orders 1 to 18 give the stations at 1 and 18.
            sql.Append("(SELECT linhaId, Min(ordemLinha) primeiraEstacao, Max(ordemLinha) ultimaEstacao ");
            sql.Append("FROM trj_ponto ");
            sql.Append("WHERE ordemLinha <> 0 AND (linhaId IS NOT NULL) ");
            sql.Append("GROUP BY linhaId) sentidos ");
            sql.Append("JOIN trj_ponto p2 ON (p2.linhaId = sentidos.linhaId AND p2.ordemLinha = sentidos.primeiraEstacao) ");
            sql.Append("JOIN trj_ponto p3 ON (p3.linhaId = sentidos.linhaId AND p3.ordemLinha = sentidos.ultimaEstacao) ");
            sql.Append("JOIN trj_linha_idioma l ON l.linhaId = sentidos.linhaId ");
            // The same idiom with '-': the line name is compared by its text before the first
            // hyphen against the value bound to the ? placeholder.
            sql.Append("WHERE replace(l.nome, ltrim(l.nome, replace(l.nome, '-', '' ) ), '') = ? ");
            sql.Append("ORDER BY sentidos.linhaId ");
            
            

            cmd.CommandText = sql.ToString();
            cmd.Bind(nomeLinha);

            List<sentidos> registros = cmd.ExecuteQuery<sentidos>();

            //Possui apenas um sentido
            List<string> retorno = new List<string>();

            // Only the first row, the one with the lowest linhaId, is used, giving its first and
            // last station names; no match returns an empty list.
            if (registros.Count > 0)
            {
                retorno.Add(registros.FirstOrDefault().primeiraEstacao);
                retorno.Add(registros.FirstOrDefault().ultimaEstacao);
            }

            return retorno;
        }

        public static List<string> ConsultarEstacoes(string nomeLinha)
        {
            SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand(Database.Connection);

            StringBuilder sql = new StringBuilder();

            // Points come back in ordemLinha order, with names cut at the first underscore and the
            // line matched by its name's text before the first hyphen, as in ConsultarSentidos.
            sql.Append("SELECT replace(p.nome, ltrim(p.nome, replace(p.nome, '_', '' ) ), '') nome ");
            sql.Append("FROM trj_ponto p ");
            sql.Append("JOIN trj_linha_idioma li ON li.linhaId = p.linhaId ");
            sql.Append("WHERE replace(li.nome, ltrim(li.nome, replace(li.nome, '-', '' ) ), '') = ? ");
            sql.Append("ORDER BY p.ordemLinha ");
            
            cmd.CommandText = sql.ToString();
            cmd.Bind(nomeLinha);

            List<proximaEstacao> proximasEstacoes = cmd.ExecuteQuery<proximaEstacao>();

            List<string> retorno = new List<string>();

            foreach (proximaEstacao proximo in proximasEstacoes)
            {
                retorno.Add(proximo.nome);
                
            }

            return retorno;
        }

        public static List<Linha> ConsultarLinhas(ELinhaTipo? tipo)
        {
            int idioma = Core.Idioma.idiomaId;

            SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand(Database.Connection);

            StringBuilder sql = new StringBuilder();
            sql.Append(" SELECT CAST(linhaId AS VARCHAR(50)) AS codigo, tipo, custoEmbarque, linhaNumero AS numero FROM trj_linha ");

            // A null tipo loads every line; otherwise the enum's integer value is written into the
            // WHERE clause.
            if (tipo.HasValue)
            {
                sql.AppendFormat(" WHERE tipo = {0} ", (int)tipo.Value);            
            }

            sql.Append(" ORDER BY linhaNumero ");

            cmd.CommandText = sql.ToString();

            List<trj_linha> linhasBase = cmd.ExecuteQuery<trj_linha>();

            List<trj_linha> linhasIdioma = new List<trj_linha>();

            // This costs one extra query per line, all for the language read at the start of the
            // call.
            foreach (trj_linha item in linhasBase)
            {
                // A line with no row in the current language gives null here; the join below
                // leaves it out.
                linhasIdioma.Add(RecuperarLinha(item.codigo, idioma));
            }

            List<Linha> linhas = new List<Linha>();

            // The join keeps the order of linhasBase, so lines stay sorted by linhaNumero. Name
            // and observations come from the language row, and everything else from the base row.
            var listaLinha = (from linhaBase in linhasBase
                             join linhaIdioma in linhasIdioma.Where(l => l != null)
                             on linhaBase.codigo equals linhaIdioma.codigo
                             select new
                             {
                                 codigo = linhaBase.codigo,
                                 nome = linhaIdioma.nome,
                                 tipo = linhaBase.tipo,
                                 custoEmbarque = linhaBase.custoEmbarque,
                                 observacoesEmbarque = linhaIdioma.observacoesEmbarque,
                                 observacoesBaldeacao = linhaIdioma.observacoesBaldeacao,
                                 numero = linhaBase.numero
                             }).ToList();

            foreach (var l in listaLinha)
            {
                linhas.Add(new Linha(l.codigo.ToString(), l.nome, (ELinhaTipo)l.tipo, l.custoEmbarque, l.observacoesEmbarque, l.observacoesBaldeacao, l.numero));
            }

            cmd = null;
            sql = null;

            return linhas;
        }
     
        public static trj_linha RecuperarLinha(int linhaId, int idioma)
        {
            SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand(Database.Connection);

            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT CAST(linhaId AS VARCHAR(50)) AS codigo, nome, observacoesEmbarque, observacoesBaldeacao FROM trj_linha_idioma ");
            sql.AppendFormat(" WHERE linhaId = {0} ", linhaId);
            sql.AppendFormat(" AND idiomaId = {0} ", idioma);

            cmd.CommandText = sql.ToString();

            // Returns null when the line has no row for that language.
            trj_linha linhaIdioma = cmd.ExecuteQuery<trj_linha>().FirstOrDefault();

            cmd = null;
            sql = null;

            return linhaIdioma;
        }
        #endregion
    }
}
