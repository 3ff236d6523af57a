/*
 * Gets the status of every line from a SOAP web service on a background task. It parses the XML
 * reply into StatusLinha objects sorted by Ordem and then raises OnCarregouStatusLinhas. The call
 * chain is IniciarRequisicao, CarregarStatusLinhas, RecuperarStatusLinhas, ParsearStatusLinhas.
 * Network and parse errors are caught on the way, so a failure shows up as an empty list and a
 * true Erro, not as an exception. Callers read the results through GetStatusLinhas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Net;
using System.Web.Services.Protocols;
using Metro.apps.valvivo.com.br;


namespace Core.Status
{
	public class RequisicaoWebService
	{
		public delegate void D_CarregouStatusLinhas();

		/// <summary>
		/// Carries no data; handlers read GetStatusLinhas and Erro. It fires after failed loads
		/// too, because those errors are caught and the task still completes.
		/// </summary>
		public event D_CarregouStatusLinhas OnCarregouStatusLinhas;

		protected List<StatusLinha> lstStatusLinha = new List<StatusLinha>();

		/// <summary>
		/// True whenever the list is empty: before any load finishes, after a failed call or parse,
		/// and also for a reply with no linha elements.
		/// </summary>
		public bool Erro
		{
			get { return lstStatusLinha.Count == 0; }		
		}

		private System.Threading.CancellationTokenSource cancellationTokenSourceRequisicao;
		private System.Threading.CancellationToken cancellationTokenRequisicao;

		/// <summary>
		/// Each call creates a new token source, so AbortarRequisicao cancels only the latest
		/// request. The token goes to both the task and its continuation. Cancelling after loading
		/// has begun does not stop the load, because the loading code never reads the token, but
		/// the event is then skipped.
		/// </summary>
		public void IniciarRequisicao()
		{
			//Criando a requisição
			cancellationTokenSourceRequisicao = new System.Threading.CancellationTokenSource();

			//Get the cancellation token.
			cancellationTokenRequisicao = cancellationTokenSourceRequisicao.Token;

			//Verifyig that the current SynchronizationContext is not null
			if (System.Threading.SynchronizationContext.Current == null)
			{
				// FromCurrentSynchronizationContext below throws when Current is null. A plain
				// SynchronizationContext posts its work to the thread pool, so in that case the
				// event handler runs on a pool thread.
				System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Threading.SynchronizationContext());
			}

			//Iniciando a requisição assíncrona
			System.Threading.Tasks.Task.Factory.StartNew(() => CarregarStatusLinhas(), cancellationTokenRequisicao)
				.ContinueWith((t) => CarregouStatusLinhas(),
				              cancellationTokenRequisicao, TaskContinuationOptions.OnlyOnRanToCompletion, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
		}

		public void AbortarRequisicao()
		{
			// Requires an earlier IniciarRequisicao, since the token source is only created there.
			cancellationTokenSourceRequisicao.Cancel();
		}

		/// <summary>
		/// Returns the field itself, not a copy. Each parse assigns a new list to the field, so a
		/// reference taken earlier keeps the older results.
		/// </summary>
		public List<StatusLinha> GetStatusLinhas()
		{
			return lstStatusLinha;
		}

		protected void CarregouStatusLinhas()
		{
			if (OnCarregouStatusLinhas != null)
				OnCarregouStatusLinhas();
		}

		protected void CarregarStatusLinhas()
		{
			this.ParsearStatusLinhas(this.RecuperarStatusLinhas("00000000-0000-0000-0000-000000000000"));
		}

		/// <summary>
		/// Returns the service's reply, or String.Empty on any exception, such as a malformed
		/// appId, a timeout or a SOAP fault, so the caller cannot tell these apart.
		/// </summary>
		protected string RecuperarStatusLinhas(string appId)
		{
			string retorno = String.Empty;
			try
			{
                SituacaoLinhasMetro webService = new SituacaoLinhasMetro();
				webService.Url = "http://status.linhas.example/api/diretodometro/v1/SituacaoLinhasMetro.asmx"; 

				// The timeout is in milliseconds, which gives the synchronous call a 20-second
				// limit.
				webService.Timeout = 20000;

				// ServicePointManager settings are static, so this turns off the Expect:
				// 100-continue handshake for the whole process, not only for this call.
				System.Net.ServicePointManager.Expect100Continue = false;
				retorno = webService.GetSituacaoTodasLinhas(new Guid(appId));

            }
			catch (System.Net.WebException)
			{

			}
			catch (Exception)
			{

			}

			return retorno;
		}

		protected void ParsearStatusLinhas(string xmlString)
		{
			lstStatusLinha = new List<StatusLinha>();
			try
			{
				if (!string.IsNullOrEmpty(xmlString))
				{
					var doc = XElement.Load(new StringReader(xmlString));

					// Reads only the linha elements under a linhas child of the root element;
					// linhas elements nested deeper are not read.
					var linhas = doc.Elements("linhas").Elements("linha");

					//variáveis para identificar a última atualização do status de cada linha (alterado em set/2017)
					string dataUltimaAtualizacaoBusca = null;
					string atualizacao = null;
					string atualizacaoVia4 = null;
					string atualizacaoViaMob = null;
					string dataGeracao = null;

					// First throws when the element is absent. Each lookup has its own empty
					// catch, so a missing timestamp leaves only that variable null. A null later
					// reaches ParseExact in StatusLinha for any line that uses it.
					try
					{
						atualizacao = doc.Descendants("atualizacao").First()?.Value;
					}
					catch { }
					try
					{
						atualizacaoVia4 = doc.Descendants("atualizacaoViaQuatro").First()?.Value;
					}
					catch { }
					try
					{
						atualizacaoViaMob = doc.Descendants("atualizacaoViaMobilidade").First()?.Value;
					}
					catch { }
					try
					{
						dataGeracao = doc.Descendants("geracao").First()?.Value;
					}
					catch { }

					// dataUltimaAtualizacaoBusca is declared outside the loop, so a tipo matching
					// none of the three constants reuses the previous line's timestamp, or null
					// for the first line.
					foreach (var linha in linhas)
					{
						//busca a última atualização referente à linha em questão
						if (linha.Element("tipo").Value.Trim() == StatusLinha.TIPO_METRO)
							dataUltimaAtualizacaoBusca = atualizacao;
						else if (linha.Element("tipo").Value.Trim() == StatusLinha.TIPO_VIA4)
							dataUltimaAtualizacaoBusca = atualizacaoVia4;
						else if (linha.Element("tipo").Value.Trim() == StatusLinha.TIPO_VIA_MOBILIDADE)
							dataUltimaAtualizacaoBusca = atualizacaoViaMob;

						StatusLinha statusLinha = new StatusLinha(Convert.ToInt16(linha.Element("codigo").Value.Trim()),
							linha.Element("nome").Value.Trim(),
								(linha.Element("nome").Value.Trim() == "Linha 5-Lilás" || linha.Element("nome").Value.Trim() == "Linha 5 - Lilás")
								? StatusLinha.TIPO_VIA_MOBILIDADE : linha.Element("tipo").Value.Trim(),
							linha.Element("situacao").Value.Trim(), linha.Element("descricao").Value.Trim(), dataUltimaAtualizacaoBusca, dataGeracao);

						// A missing child element or a bad date throws here, and the outer catch
						// drops the whole list, so Erro reports the failure.
						lstStatusLinha.Add(statusLinha);
					}

					// The sort follows Ordem as set by StatusLinha: METRO lines by Codigo, then
					// the 9998 group, then the 9999 group. OrderBy is stable, so lines with equal
					// Ordem keep their feed order.
					lstStatusLinha = lstStatusLinha.OrderBy(o => o.Ordem).ToList();
				}
			}
			catch (Exception ex) {
				// The message goes only to the console; callers learn of the failure only through
				// Erro.
				Console.WriteLine(ex.Message);
				lstStatusLinha.Clear();
			}
		}
	}
}
