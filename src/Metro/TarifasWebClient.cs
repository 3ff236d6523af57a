using Android.App;
using Android.Webkit;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Metro
{
	/// <summary>
	/// WebClient responsavel por verificar problemas no carregamento do webclient
	/// </summary>
	public class TarifasWebClient : WebViewClient
	{
        /// <summary>
        /// Stays null; the page callbacks pass it to the base methods instead of the view they
        /// receive.
        /// </summary>
        private WebView currentWebView = null;
        private Activity currentActivity = null;

		public TarifasWebClient(Activity activity, WebView webview) {
			currentActivity = activity;
		}

		public override void OnPageStarted(WebView view, string url, Bitmap favicon)  {
			base.OnPageStarted(currentWebView, url, favicon);
		}

		public override void OnPageFinished(WebView view, string url)  {
			base.OnPageFinished(currentWebView, url);

			(currentActivity as Tarifas).CarregouTarifas();
		}
	
		// Mensagem exibida na webview
		public override void OnReceivedError (WebView view, ClientError errorCode, string description, string failingUrl)
		{
			// Chama a activity de mensagem de falta de conexao
			currentActivity.RunOnUiThread(() => {
				Intent semInternet = new Intent (currentActivity, typeof(SemConexao));
				semInternet.PutExtra("source", "sem_conexao_tarifas");
				currentActivity.StartActivity (semInternet);
			});
		}
	}
}
