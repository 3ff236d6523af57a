using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Graphics;
using Android.Webkit;
using Android.Net;
using Android.Views;
using System.Json;
using System.Threading;
using Core;

namespace Metro
{
	/// <summary>
	/// Classe que retorna a página de Detalhe de Estações
	/// </summary>	
	[Activity(ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, HardwareAccelerated=false)]
	public class DetalheEstacao : Activity
	{
		/// <summary>
		/// Static and written from a thread-pool thread in VerificarConexao, so the map link sees
		/// whatever the last check stored. It stays false until the first check completes.
		/// </summary>
		private static bool conexao = false;
		private WebView localWebView;
		private static Context context;

		private int pontoId;
		private int linhaId;

		private const string CAMINHO = "linhas_estacoes";

		private class MapaArredoresWebViewClient : WebViewClient
		{
			/// <summary>
			/// The nested client has no reference to the activity instance, so it gets its own copy
			/// of the id at construction. The static conexao and context fields, by contrast, are
			/// read directly.
			/// </summary>
			internal int pontoId;
			public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
			{
				string url = request.Url.ToString();

				// The match uses Contains, so any URL holding this text, with any prefix or
				// suffix, opens the map. All other URLs return false and the WebView loads them
				// itself.
				if (url.Contains("abrir://mapaarredores"))
				{
					if(conexao) {
						// The point is looked up again by the pontoId of this page's instance.
						var ponto = LinhaEstacoes.DetalharPonto(pontoId);
						Utils.CarregarMapaArredores(context, ponto.latitude, ponto.longitude);						
					}
					else {
						Toast.MakeText(context, context.GetText(Resource.String.sem_arredores_msg), ToastLength.Short).Show();
					}

					return true;
				}
				else
					return false;
			}
	
			/// <summary>
			/// This string overload does the same work as the request overload above, for SDKs that
			/// call this older signature.
			/// </summary>
			public override bool ShouldOverrideUrlLoading(WebView view, String url)
			{
				if (url.Contains("abrir://mapaarredores"))
				{
					if(conexao){
                        var ponto = LinhaEstacoes.DetalharPonto(pontoId);
						Utils.CarregarMapaArredores(context, ponto.latitude, ponto.longitude);						
					}
					else{
						Toast.MakeText(context, context.GetText(Resource.String.sem_arredores_msg), ToastLength.Short).Show();
					}

					return true;
				}
				else
					return false;
			}
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.detalhe_estacao);

			//Se eh Tablet, verica se eh 7 ou 10"
		    Utils.DetectarConfiguracao(ApplicationContext);

			//Se for Android 3.x habilita a aceleracao por hardware na janela
			if (Build.VERSION.SdkInt == BuildVersionCodes.Honeycomb || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr1 || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr2)
			{
				Window.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
			}

			// Stored statically so the nested WebViewClient can start the map and show toasts. It
			// is set before LoadUrl, so a link click always finds it set.
			context = this.ApplicationContext;

			// GetIntExtra returns 0 when the extra is missing, so DetalharPonto is then asked for
			// point 0.
			pontoId = this.Intent.GetIntExtra("pontoId", 0);
			linhaId = this.Intent.GetIntExtra("linhaId", 0);

      Utils.CarregarBanco(ApplicationContext);
			// The JSON is built and stored before LoadUrl at the end of OnCreate, so it is already
			// set when the page starts loading.
			String json = JSONHelper.PontoToJSON(LinhaEstacoes.DetalharPonto(pontoId));
			JSONHelper.SetJson(json);

			localWebView = FindViewById<WebView>(Resource.Id.webView1);
			localWebView.SetBackgroundColor(Color.Argb(0, 0, 0, 0));
			localWebView.SetBackgroundResource(Resource.Drawable.webView_background);

			localWebView.Settings.JavaScriptEnabled = true;
			localWebView.SetWebChromeClient(new WebChromeClient());
			localWebView.SetWebViewClient(new MapaArredoresWebViewClient { pontoId = this.pontoId });
			localWebView.AddJavascriptInterface(new JSCS(this), "JSCS");

			localWebView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;

			// Version checks stack: on EclairMr1 only overview mode is set. On Froyo, the branch
			// at 120 also turns on the wide viewport, but long-click stays enabled. Above Froyo,
			// all three blocks apply.
			if (Build.VERSION.SdkInt == BuildVersionCodes.EclairMr1) {
				localWebView.Settings.LoadWithOverviewMode = true;
			}

			if (Build.VERSION.SdkInt > BuildVersionCodes.Froyo)
			{
				localWebView.LongClickable = false;
				localWebView.LongClick += (object b, View.LongClickEventArgs e) => {};
			}

			//if Sdk is greater than and eclair
			if (Build.VERSION.SdkInt > BuildVersionCodes.EclairMr1)
			{
				localWebView.Settings.LoadWithOverviewMode = true;
				localWebView.Settings.UseWideViewPort = true;
			}

			/* CORRECAO 10PT
			 * Android - 10 polegadas - Orientacao paisagem; 7 polegadas - Orientacao retrato
			 * Android - 7 polegadas - Orientacao paisagem; 10 polegadas - Orientacao retrato
			 * Como a imagens estao voltando menores nas orientacoes acima, ai eh mudado para WebSettings.TextSize.Smaller
			 */
			if (!Utils.IsPhone() && Utils.GetDensidade(ApplicationContext) == Utils.DENSIDADE_HDPI) {
				localWebView.Settings.SetTextSize(Android.Webkit.WebSettings.TextSize.Smaller);
			}

			localWebView.LoadUrl("file:///android_asset/"+Utils.MontarCaminhoHTML (CAMINHO)+"detalhe-estacao.html");
		}

		protected void VerificarConexao() {
			// Runs on a thread-pool thread queued from OnStart. It writes the shared static flag
			// rather than returning a value.
			conexao = Utils.VerificarConexao((ConnectivityManager)this.GetSystemService(Context.ConnectivityService));
		}

		protected override void OnStart() {
			base.OnStart ();
			// Queued so the connectivity query stays off the UI thread. OnStart returns before
			// conexao is updated.
			ThreadPool.QueueUserWorkItem(o => VerificarConexao());
		}

		protected override void OnRestoreInstanceState (Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState (savedInstanceState);
			//Se eh Tablet, verica se eh 7 ou 10"
			Utils.DetectarConfiguracao(ApplicationContext);
		}

		public override void OnWindowFocusChanged (bool hasFocus)
		{
			base.OnWindowFocusChanged (hasFocus);
			//Ao receber o foco, exibe o menu tabbar
			if (hasFocus)
			{
				ExibirTabBar();
			}
		}

		/// <summary>
		/// OnWindowFocusChanged fires on every focus gain. This flag makes click handlers attach
		/// only once per activity instance, so one tap never starts the same screen twice.
		/// </summary>
		private bool abasLigadas;

		protected void ExibirTabBar() {
			//Se eh tablet, exibe o menu tabbar
			if (!Utils.IsPhone())
			{
				ImageButton ibParaOndeVoceVai = 	(ImageButton)FindViewById(Resource.Id.bt_nav_para_onde_voce_vai);
				ImageButton ibMapaRede =			(ImageButton)FindViewById (Resource.Id.bt_nav_mapa_rede);
				ImageButton ibLinhas = 				(ImageButton)FindViewById (Resource.Id.bt_nav_linhas);
				ImageButton ibDiretoDoMetro = 		(ImageButton)FindViewById (Resource.Id.bt_nav_direto_do_metro);
				ImageButton ibInformacoes = 		(ImageButton)FindViewById (Resource.Id.bt_nav_informacoes);
				ImageButton ibMetroConecta = 		(ImageButton)FindViewById (Resource.Id.bt_nav_metro_conecta);
				
				// Re-applied on every focus gain, before the early return, so the Lines tab stays
				// highlighted after focus comes back.
				ibLinhas.Pressed = true;
				ibLinhas.Focusable = true;
				
				if (abasLigadas) return;
				abasLigadas = true;

				ibParaOndeVoceVai.Click += (object b, EventArgs e) => {
					StartActivity (typeof(ParaOndeVoceVai));
				};
				
				ibMapaRede.Click += (object b, EventArgs e) => {
					StartActivity (typeof(MapaRede));
				};
				
				ibLinhas.Click += (object b, EventArgs e) => {
					StartActivity (typeof(Linhas));
				};
				
				ibDiretoDoMetro.Click += (object b, EventArgs e) => {
					StartActivity (typeof(DiretoDoMetro));
				};
				
				
				ibInformacoes.Click += (object b, EventArgs e) => {
					StartActivity (typeof(Informacoes));
				};

				ibMetroConecta.Click += (object b, EventArgs e) => {
					// Receives the activity itself rather than the static application context.
					MetroConecta.CarregaMetroConecta(this);
				};
				
			}
		}
	}
}
