/*
 * Represents a stop or station with its observations, location, owning line and outgoing links,
 * plus database queries that build Ponto objects. Observation lists are stored per point when
 * given as JSON; otherwise they are borrowed from the Entrada point or from the Linha. Every read
 * goes through ParseObservacoes, which returns fresh copies with the station name and station-type
 * wording substituted into the full text. Links are created through AdicionarLigacao, which wraps
 * Ligacao. The static queries read trj_ponto and related tables and build points with no Linha.
 */
using Core.Model;
using System;
using System.Collections.Generic;
using System.Json;
using System.Text;
using System.Linq;

namespace Core
{
    public class Ponto
    {
        protected string _nome;

        /// <summary>
        /// Null means the point has no observations of its own, which lets the getter fall back to
        /// Entrada or Linha.
        /// </summary>
        protected List<trj_observacao> observacoesEmbarque;

        protected List<trj_observacao> observacoesBaldeacao;

        public int Index
        {
            get;
            protected set;
        }

        public string Codigo
        {
            get;
            protected set;
        }

        public string Nome
        {
            get
            {
                return this._nome;
            }
            protected set
            {
                this._nome = value;
                // Setting Nome also recomputes NomeSemAcento: the name goes through
                // Extensions.RemoveAccents, hyphens become spaces and the result is upper-cased,
                // so "a-b" gives "A B".
                NomeSemAcento = Extensions.RemoveAccents(_nome).Replace("-"," ").ToUpper();
            }
        }

        public string NomeSemAcento
        {
            get;
            protected set;
        }

        public bool EhEstacao
        {
            get;
            protected set;
        }

        public List<Horario> HorariosFuncionamento
        {
            get;
            protected set;
        }

        public List<trj_observacao> ObservacoesEmbarque
        {
            get
            {
                // Without a list of its own, the point uses Entrada's non-empty list first, then
                // the line's. Entrada's getter has already put Entrada's name into its copies, so
                // those are returned unchanged, while the line's list is personalised here. With
                // neither available, the result is null.
                if (this.observacoesEmbarque == null)
                {
                    if (this.Entrada != null && this.Entrada.ObservacoesEmbarque != null && this.Entrada.ObservacoesEmbarque.Count > 0)
                        return this.Entrada.ObservacoesEmbarque;
                    if (this.Linha != null && this.Linha.ObservacoesEmbarque != null && this.Linha.ObservacoesEmbarque.Count > 0)
                        return ParseObservacoes(this.Linha.ObservacoesEmbarque);
                }
                return ParseObservacoes(this.observacoesEmbarque);
            }
            protected set
            {
                this.observacoesEmbarque = value;
            }
        }

        public List<trj_observacao> ObservacoesBaldeacao
        {
            get
            {
                // Uses the same fallback order as ObservacoesEmbarque, applied to the transfer
                // observations.
                if (this.observacoesBaldeacao == null)
                {
                    if (this.Entrada != null && this.Entrada.ObservacoesBaldeacao != null && this.Entrada.ObservacoesBaldeacao.Count > 0)
                        return this.Entrada.ObservacoesBaldeacao;
                    if (this.Linha != null && this.Linha.ObservacoesBaldeacao != null && this.Linha.ObservacoesBaldeacao.Count > 0)
                        return ParseObservacoes(this.Linha.ObservacoesBaldeacao);
                }
                return ParseObservacoes(this.observacoesBaldeacao);
            }
            protected set
            {
                this.observacoesBaldeacao = value;
            }
        }

        public decimal Latitude
        {
            get;
            protected set;
        }

        public decimal Longitude
        {
            get;
            protected set;
        }

        public Linha Linha
        {
            get;
            protected set;
        }

        public List<Ligacao> Ligacoes
        {
            get;
            protected set;
        }

        /// <summary>
        /// Has a public setter; points that are not stations rely on it for their displayed station
        /// name and for borrowed observations.
        /// </summary>
        public Ponto Entrada
        {
            get;
            set;
        }

        public Ponto(string codigo, string nome, bool ehEstacao, Linha linha, int index)
        {
            Index = index;
            Codigo = codigo;
            Nome = nome;
            EhEstacao = ehEstacao;
            Linha = linha;
            Ligacoes = new List<Ligacao>();
            HorariosFuncionamento = new List<Horario>();
            Entrada = null;
        }

        public Ponto(string codigo, string nome, bool ehEstacao, string _observacoesEmbarque, string _observacoesBaldeacao, string horario, Linha linha, int index)
            : this(codigo, nome, ehEstacao, linha, index)
        {
            // Observations go through the property setters, so a null or empty string leaves the
            // backing field null and the getters fall back.
            if (!String.IsNullOrEmpty(_observacoesEmbarque))
            {
                //Desserealizar string para lista
                ObservacoesEmbarque = ParseJsonObservacoes(_observacoesEmbarque);
            }
            if (!String.IsNullOrEmpty(_observacoesBaldeacao))
            {
                //Desserealizar string para lista
                ObservacoesBaldeacao = ParseJsonObservacoes(_observacoesBaldeacao);
            }
        }

        /// <summary>
        /// Parses the same way as Linha.ParseJsonObservacoes, including stripping the quotes that
        /// JSON ToString leaves around strings, but without the TarifaDaHora title change.
        /// </summary>
        public List<trj_observacao> ParseJsonObservacoes(string texto)
        {
            JsonValue json = JsonValue.Parse(texto);

            JsonArray observacoes = (JsonArray)json;

            List<trj_observacao> itens = new List<trj_observacao>();            

            if (observacoes.Count > 0)
            {

                foreach (JsonObject item in observacoes)
                {
                    trj_observacao registro = new trj_observacao();

                    registro.tipo =(EObservacaoTipo) int.Parse(item["tipo"].ToString());
                    registro.titulo = Mensagem.TextoMensagem(registro.tipo.ToString());
                    registro.textoReduzido = item["textoReduzido"].ToString().Substring(1);
                    registro.textoCompleto = item["textoCompleto"].ToString().Substring(1);
                    registro.textoReduzido = registro.textoReduzido.Substring(0, registro.textoReduzido.Length - 1);
                    registro.textoCompleto = registro.textoCompleto.Substring(0, registro.textoCompleto.Length - 1);

                    itens.Add(registro);
                }

            }

            return itens;
        }

        public Ponto(string codigo, string nome, bool ehEstacao, string _observacoesEmbarque, string _observacoesBaldeacao, string horario, Linha linha, int index, decimal latitude, decimal longitude)
            : this(codigo, nome, ehEstacao, _observacoesEmbarque, _observacoesBaldeacao, horario, linha, index)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public void SetLocalizacao(decimal latitude, decimal longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public Ligacao AdicionarLigacao(Ponto destino, Ponto sentido, ELigacaoTipo tipo)
        {
            // The new link always has this point as Origem and is appended to Ligacoes, so each
            // call adds an entry even for a destination that is already linked.
            Ligacao ligacao = new Ligacao(this, destino, sentido, tipo);
            Ligacoes.Add(ligacao);

            return ligacao;
        }

        public Ligacao AdicionarLigacao(Ponto destino, Ponto sentido, ELigacaoTipo tipo, ECustoTipo custoTipo, decimal custo)
        {
            Ligacao ligacao = AdicionarLigacao(destino, sentido, tipo);
            // The cost follows Ligacao.AdicionarCusto's rules; on a fresh link it is simply
            // stored.
            ligacao.AdicionarCusto(custoTipo, custo);

            return ligacao;
        }

        public string RecuperarNomeEstacao()
        {
            // A point that is not a station needs Entrada set, or reading Entrada.Nome throws.
            if (EhEstacao) return Nome;
            else return Entrada.Nome;
        }

        /// <summary>
        /// Copies every record so that substitutions never alter the stored list; null in gives
        /// null out. In textoCompleto, {$nomeEstacao} becomes RecuperarNomeEstacao(), and
        /// {$tipoEstacao} becomes the "noTerminal" message for EMTU lines or the "naEstacao"
        /// message otherwise, including when Linha is null.
        /// </summary>
        protected List<trj_observacao> ParseObservacoes(List<trj_observacao> lstObservacoes)
        {
            if (lstObservacoes != null)
            {
                trj_observacao[] copias = new trj_observacao[lstObservacoes.Count];
                for (int i = 0; i < lstObservacoes.Count; i++)
                {
                    copias[i] = new trj_observacao();
                    copias[i].tipo = lstObservacoes[i].tipo;
                    copias[i].titulo = lstObservacoes[i].titulo;
                    copias[i].textoReduzido = lstObservacoes[i].textoReduzido;
                    copias[i].textoCompleto = lstObservacoes[i].textoCompleto;
                    // Empty full texts are copied as they are, with no message lookups.
                    if (!String.IsNullOrEmpty(copias[i].textoCompleto))
                    {
                        copias[i].textoCompleto = copias[i].textoCompleto.Replace("{$nomeEstacao}", RecuperarNomeEstacao());
                        if (this.Linha != null && this.Linha.Tipo == ELinhaTipo.EMTU)
                            copias[i].textoCompleto = copias[i].textoCompleto.Replace("{$tipoEstacao}", Core.Mensagem.TextoMensagem("noTerminal"));
                        else
                            copias[i].textoCompleto = copias[i].textoCompleto.Replace("{$tipoEstacao}", Core.Mensagem.TextoMensagem("naEstacao"));
                    } 
                }

                return copias.ToList<trj_observacao>();
            }
            else
                return null;
        }

        #region Metodos de Consulta
        public static List<Ponto> ConsultarEstacoes(ELinhaTipo? tipoLinha = null, int? idLinha = null)
        {
            SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand(Core.Database.Connection);

            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT	CAST(pontoId AS VARCHAR(50)) AS codigo, nome, ehEstacao ");
            sql.Append(" FROM	trj_ponto estacao ");
            // A station qualifies through its own line or through the line of any point it links
            // to by a tipo 2 trj_ligacao row. The LEFT JOINs let a station without such a link
            // still match on its own line.
            sql.Append(" WHERE	pontoId in ( ");
            sql.Append(" SELECT	ponto.pontoId ");
            sql.Append(" FROM	trj_ponto ponto ");
            sql.Append(" LEFT JOIN trj_ligacao lig ON lig.origemId = ponto.pontoId and lig.tipo = 2 ");
            sql.Append(" LEFT JOIN trj_ponto destino ON destino.pontoId = lig.destinoId ");
            sql.Append(" WHERE	ponto.ehEstacao = 'S'  ");

            if (idLinha.HasValue)
                sql.AppendFormat(" AND (ponto.linhaId = {0} or destino.linhaId = {0}) ", idLinha.Value);

            if (tipoLinha.HasValue)
            {
                sql.Append(" AND EXISTS (  ");
                sql.Append(" SELECT	NULL  ");
                sql.Append(" FROM	trj_linha ");
                // Keeps stations where the station's own line or a linked point's line has the
                // requested tipo.
                sql.AppendFormat(" WHERE	tipo = {0} and linhaId in (ponto.linhaId, destino.linhaId) ", (int)tipoLinha.Value);            
                sql.Append(" ) ");
            }

            sql.Append(" ) ");         

            sql.Append(" ORDER BY nome ");

            cmd.CommandText = sql.ToString();

            List<trj_ponto> registros = cmd.ExecuteQuery<trj_ponto>();

            // Only codigo, nome and ehEstacao are selected, so the other trj_ponto fields stay at
            // their defaults. The numeric codigo also becomes Index, Linha stays null, and only
            // "S" counts as a station.
            var estacoes = registros.Select(registro => new Ponto(registro.codigo.ToString(), registro.nome, registro.ehEstacao == "S", registro.observacoesEmbarque, registro.observacoesBaldeacao, registro.horario, null, registro.codigo, registro.latitude, registro.longitude)).ToList();

            cmd = null;
            sql = null;

            return estacoes;

        }

        public static Ponto DetalharPonto(int idPonto)
        {
            SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand(Core.Database.Connection);

            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT CAST(pontoId AS VARCHAR(50)) AS codigo, nome, ehEstacao, latitude , longitude FROM trj_ponto ");

            sql.AppendFormat(" WHERE pontoId = {0} ", idPonto);

            sql.Append(" ORDER BY pontoId ");

            cmd.CommandText = sql.ToString();

            // An id with no row leaves registro null, and the constructor call below then throws.
            // Observations and horario are not selected, so the point gets none of its own.
            trj_ponto registro = cmd.ExecuteQuery<trj_ponto>().FirstOrDefault();

            Ponto ponto = new Ponto(registro.codigo.ToString(), registro.nome, registro.ehEstacao == "S", registro.observacoesEmbarque, registro.observacoesBaldeacao, registro.horario, null, registro.codigo, registro.latitude, registro.longitude);

            cmd = null;
            sql = null;

            return ponto;
        }

        public static trj_ponto RecuperarPonto(int idPonto, int idioma)
        {
            SQLite.SQLiteCommand cmd = new SQLite.SQLiteCommand(Core.Database.Connection);

            StringBuilder sql = new StringBuilder();

            // Reads the language-specific fields of a point; the result is null when there is no
            // row for that language.
            sql.Append(" SELECT horario, endereco, observacoesEmbarque, observacoesBaldeacao FROM trj_ponto_idioma ");
            sql.AppendFormat(" WHERE pontoId = {0} ", idPonto);
            sql.AppendFormat(" AND idiomaId = {0} ", idioma);

            cmd.CommandText = sql.ToString();

            trj_ponto retorno = cmd.ExecuteQuery<trj_ponto>().FirstOrDefault();

            cmd = null;
            sql = null;

            return retorno;
        }
        #endregion
    }
}
