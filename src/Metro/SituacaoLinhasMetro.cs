using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Metro.apps.valvivo.com.br
{
    /// <summary>
    /// Proxy da referência web do serviço de situação das linhas (SOAP 1.1).
    /// </summary>
    [WebServiceBinding(Name = "SituacaoLinhasMetroSoap", Namespace = "http://status.linhas.example/")]
    public class SituacaoLinhasMetro : SoapHttpClientProtocol
    {
        /// <summary>
        /// Devolve o XML da situação de todas as linhas.
        /// </summary>
        [SoapDocumentMethod("http://status.linhas.example/GetSituacaoTodasLinhas", RequestNamespace = "http://status.linhas.example/", ResponseNamespace = "http://status.linhas.example/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetSituacaoTodasLinhas(Guid appId)
        {
            object[] resultados = this.Invoke("GetSituacaoTodasLinhas", new object[] { appId });
            return (string)resultados[0];
        }
    }
}
