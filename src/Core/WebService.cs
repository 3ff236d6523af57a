/*
 * Creates an HttpWebRequest for a web service call and writes the given body into it as UTF-8
 * before returning it. The caller then gets the response from the returned request, for example
 * through GetResponse.
 */
using System.IO;
using System.Json;
using System.Net;
using System.Text;

namespace Core
{
    public class WebService
    {
        public static HttpWebRequest CriarRequisicaoWebService(string URL, string postDados, string method, RetornoDadosWebService retornoWebService)
        {

            //Setar tipo de de método que será utilizado -> POST/GET
            HttpWebRequest requisicao = (HttpWebRequest)WebRequest.Create(URL);
            requisicao.Method = method;

            //O formato que será retornado
            switch (retornoWebService)
            {
                // JSON sends a JSON content type, and a value matching neither case leaves
                // ContentType unset.
                case RetornoDadosWebService.JSON:
                    requisicao.ContentType = "application/json;";
                    break;
                case RetornoDadosWebService.XML:
                    requisicao.ContentType = "application/x-www-form-urlencoded";
                    break;
            }

            //Coisas para funcionar
            requisicao.ServicePoint.Expect100Continue = false;
            requisicao.AllowWriteStreamBuffering = true;
            requisicao.ProtocolVersion = HttpVersion.Version11;
            requisicao.AllowAutoRedirect = true;

            //Escrever o corpo da postagem
            byte[] dados = Encoding.UTF8.GetBytes(postDados);
            // The length is in bytes, not characters, so "ã" counts as two bytes in UTF-8.
            requisicao.ContentLength = dados.Length;

            // Headers are fixed once this stream is opened, so all request properties are set
            // before this line.
            Stream corpo = requisicao.GetRequestStream();
            corpo.Write(dados, 0, dados.Length);
            corpo.Close();

            return requisicao;
        }
    }
}
