using System;
using System.Collections.Generic;
using System.Json;
using System.Linq;
using System.Net;
using Core.Model;
using SQLite;
using System.Globalization;

namespace Core
{
    /// <summary>
    /// Platform subclasses supply the app id, the installed version and where the last known
    /// version is stored.
    /// </summary>
    public abstract class GerenciadorVersao
    {
        /// <summary>
        /// Id da aplicação que está sendo pesquisada no servidor
        /// </summary>
        protected abstract Guid AppId
        {
            get;
        }

        /// <summary>
        /// Static and set only by VerificarAtualizacao, so the list is filtered by the language of
        /// the last check, or 0 before any check.
        /// </summary>
        private static int idioma;

        protected const String keyUltimaVersaoConhecida = "versaoConhecida";

        public abstract decimal VersaoAplicativo { get; }
        public abstract decimal UltimaVersaoConhecida { get; }

        protected abstract void GravarUltimaVersaoConhecida(decimal versao);

        /// <summary>
        /// Obtém Histórico de versões do aplicativo na Base de dados
        /// </summary>
        public List<trj_versao> ListagemVersoes
        {
            get
            {
                // Cached after the first read; VerificarAtualizacao resets it after its inserts.
                if (listagemVersoes == null)
                {
                    SQLiteCommand cmd = new SQLiteCommand(Database.Connection);
                    cmd.CommandText = "SELECT numeroVersao, descricaoAlteracao FROM trj_versao WHERE idiomaId = ?";
                    cmd.Bind(idioma);
                    listagemVersoes = cmd.ExecuteQuery<trj_versao>();
                }
                return listagemVersoes;
            }
        }
        private List<trj_versao> listagemVersoes;


        /// <summary>
        /// Verifica se existe nova versão do aplicativo no servidor.
        /// Caso haja alguma nova versão, grava na Base de Dados, os detalhes da atualização para uso futuro em caso negativo.
        /// </summary>
        /// <returns>Se existe nova versão do aplicativo no servidor ou não.</returns>
        public Boolean VerificarAtualizacao()
        {
            String parametroPath = "/RetornarHistoricoVersoes";
            String url = "http://apps.example/api/mobile/v1/CheckVersao.asmx" + parametroPath;

            idioma = Idioma.idiomaId;

            // Built by hand, so the values must not contain quotes. The version is formatted with
            // the invariant culture, so it always has a point.
            string postDados = "{" +
                                    "\"appId\":\"" + AppId.ToString() + "\"," +
                                    "\"versaoConhecida\":\"" + VersaoAplicativo.ToString("G", CultureInfo.InvariantCulture) + "\"," +
                                    "\"idiomaId\":\"" + idioma.ToString() + "\"" +
                                    "}";
            try
            {
                HttpWebRequest requisicao = WebService.CriarRequisicaoWebService(url, postDados, "POST", RetornoDadosWebService.JSON);
                requisicao.Timeout = 20000;

                HttpWebResponse resposta = (HttpWebResponse)requisicao.GetResponse();

                //Resposta da internet é ok?
                if (resposta.StatusCode == HttpStatusCode.OK)
                {
                    JsonValue jsonDoc = JsonValue.Load(resposta.GetResponseStream());
                    // ASP.NET asmx JSON wraps its result in "d"; a missing or non-array value
                    // throws and is swallowed below, giving false.
                    JsonArray respostaServico = (JsonArray)jsonDoc["d"];
                    if (respostaServico.Count > 0)
                    {
                        foreach (JsonObject versaoRetornada in respostaServico)
                        {
                            try
                            {
                                trj_versao versao = new trj_versao();
                                versao.idiomaId = (int)versaoRetornada["IdiomaId"];
                                // ToString on a JSON string keeps its quotes, so the first and
                                // last characters are cut off.
                                versao.descricaoAlteracao = versaoRetornada["DescricaoAlteracao"].ToString().Substring(1);
                                versao.descricaoAlteracao = versao.descricaoAlteracao.Substring(0, versao.descricaoAlteracao.Length - 1);
                                // Invariant culture parses "2.5" the same way on every device
                                // locale.
                                versao.numeroVersao = decimal.Parse(versaoRetornada["NumeroVersao"].ToString(), CultureInfo.InvariantCulture);
                                Database.Connection.Insert(versao);
                            }
                            catch (SQLiteException)
                            {
                                // An insert that fails, such as a duplicate row, is skipped so the
                                // rest still go in.
                                continue;
                            }
                        }
                        // Last() takes the final row in query order with no ORDER BY. The list is
                        // read again, so it holds the rows just inserted in the current language.
                        listagemVersoes = null;
                        GravarUltimaVersaoConhecida(ListagemVersoes.Last().numeroVersao);
                        resposta.Dispose();
                        return true;
                    }
                }

                resposta.Dispose();
                resposta = null;
                requisicao = null;
            }
            catch (WebException)
            {
                // No server communication right now, no new version :)
                return false;
            }
            catch (Exception)
            {
            }
            // Any non-OK status, empty array or other failure reports no new version.
            return false;
        }
    }
}
