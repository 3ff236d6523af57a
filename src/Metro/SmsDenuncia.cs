using System;
using Android.App;
using Android.Webkit;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Net;
using Android.Views;
using Android.Graphics;

namespace Metro
{
	/// <summary>
	/// Classe que retorna a página de SmsDenuncia
	/// </summary>
	[Activity(ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, HardwareAccelerated=true)]			
	public class SmsDenuncia : Activity
	{
		private WebView localWebView;
		/// <summary>
		/// Static so the nested client can reach it without an activity instance. It holds the
		/// application context, not the activity.
		/// </summary>
		private static Context context;
		private const string CAMINHO = "informacoes";

		private class TelefoneWebViewClient : WebViewClient
		{
			/// <summary>
			/// Every branch, including the final else, returns true. The WebView therefore never
			/// navigates by itself, and any other link is silently ignored.
			/// </summary>
			public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
			{
				string url = request.Url.ToString();
				
				// se clicou no enviar
				if(url.Equals("abrir://sms-denuncia-botao")){
					// NewTask is required because an activity is started from the application
					// context rather than from an Activity.
					Intent denunciaEnvio = new Intent (SmsDenuncia.context, typeof(Metro.SmsDenunciaEnvio)).AddFlags(ActivityFlags.NewTask);
					SmsDenuncia.context.StartActivity (denunciaEnvio);
					return true;
				} else if (url.Equals("abrir://sms-denuncia-cancelar")){ // se clicou em cancelar
					Intent info = new Intent (SmsDenuncia.context, typeof(Informacoes)).AddFlags(ActivityFlags.NewTask);
					SmsDenuncia.context.StartActivity (info);
					return true;
				} else if (url.Equals("abrir://sms-denuncia-numero")){ // se clicou no numero de telefone

					// An exception from starting the messaging app, such as
					// ActivityNotFoundException when none is installed, is swallowed. The click is
					// still reported as handled.
					try
					{
						// An ActionSendto intent with an smsto URI opens a message composer
						// addressed to that number. It does not send anything by itself.
						var uri = Android.Net.Uri.Parse("smsto:11955550100");
						var sendIntent = new Intent (Intent.ActionSendto, uri);
						sendIntent.SetFlags(ActivityFlags.NewTask);
						SmsDenuncia.context.StartActivity(sendIntent);
					}
					catch {
					}
					return true;				
				} else {
					return true;
				}
			}
			
			/// <summary>
			/// This string overload repeats the three link checks above for SDKs that call the
			/// older signature. Unknown URLs are likewise consumed.
			/// </summary>
			public override bool ShouldOverrideUrlLoading(WebView view, String url)
			{
				if (url.Equals("abrir://sms-denuncia-botao")){
					Intent denunciaEnvio = new Intent (SmsDenuncia.context, typeof(Metro.SmsDenunciaEnvio)).AddFlags(ActivityFlags.NewTask);
					SmsDenuncia.context.StartActivity (denunciaEnvio);
					return true;
				} else if (url.Equals("abrir://sms-denuncia-cancelar")){
					Intent info = new Intent (SmsDenuncia.context, typeof(Informacoes)).AddFlags(ActivityFlags.NewTask);
					SmsDenuncia.context.StartActivity (info);
					return true;
				} else if (url.Equals("abrir://sms-denuncia-numero")){ // se clicou no numero de telefone

					try
					{
						var uri = Android.Net.Uri.Parse("smsto:11955550100");
						var sendIntent = new Intent (Intent.ActionSendto, uri);
						sendIntent.SetFlags(ActivityFlags.NewTask);
						SmsDenuncia.context.StartActivity(sendIntent);
					}
					catch {
					}

					return true;				
				}else {
					return true;
				}
			}
		}
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.sms_denuncia);

			//Se eh Tablet, verica se eh 7 ou 10"
			Utils.DetectarConfiguracao(ApplicationContext);

			//Se for Android 3.x habilita a aceleracao por hardware na janela
			if (Build.VERSION.SdkInt == BuildVersionCodes.Honeycomb || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr1 || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr2)
			{
				Window.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
			}

			// Set before LoadUrl, so a link click cannot reach the client while the context is
			// still null.
			context = this.ApplicationContext;
			
			//Localiza a Webview na activity
			localWebView = FindViewById<WebView>(Resource.Id.webView1);
			localWebView.SetBackgroundColor(Color.Argb(0, 0, 0, 0));
			localWebView.SetBackgroundResource(Resource.Drawable.webView_background);

			//Habilita o javascript e coloca a Chromium como Client
			localWebView.Settings.JavaScriptEnabled = true;
			localWebView.SetWebChromeClient(new WebChromeClient());
			localWebView.SetWebViewClient(new TelefoneWebViewClient());
			localWebView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
			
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
			
			//Carrega a página web no curso
			localWebView.LoadUrl("file:///android_asset/" + Utils.MontarCaminhoHTML (CAMINHO) +"sms-denuncia.html");

			// Extras are null when the activity starts without any. If extras exist but lack
			// "error", GetString returns null and showError does nothing. For example, with
			// error="timeout" a dialog shows "timeout".
			Bundle extras = Intent.Extras;

			if (extras != null)
			{
				String error = extras.GetString("error");
				showError(error);
			}
		}

		/// <summary>
		/// Null or empty messages show nothing. Otherwise an alert with a single OK button is
		/// built.
		/// </summary>
		private void showError(string message)
		{
			if (!string.IsNullOrEmpty (message)) {
				AlertDialog.Builder alert = new AlertDialog.Builder(this);
		
				alert.SetTitle("Error");	
				alert.SetMessage(message);
				alert.SetNeutralButton ("OK", (senderAlert, args) => {  							 
					(senderAlert as AlertDialog).Dismiss ();
				});
				
				// When called from OnCreate this already runs on the UI thread, where
				// RunOnUiThread runs the action at once. The wrapper matters only for callers on
				// other threads.
				RunOnUiThread(() => { alert.Show(); });
			}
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
		/// base.OnBackPressed is never called, so back never just finishes this activity. For
		/// example, a URL ending in "sms-denuncia.html" starts Informacoes, while any other page
		/// goes back one step in the WebView history.
		/// </summary>
		public override void OnBackPressed ()
		{	
			//Se esta na página inicial do webiew, volta para a activity de informacoes
			if(localWebView.Url.Contains("sms-denuncia.html")){
				StartActivity (typeof(Informacoes));
			}else{
				localWebView.GoBack();
			}		
		}
		
		/// <summary>
		/// Keeps click handlers from being added again each time the window regains focus.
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
				
				// Highlights the Informacoes tab. It is set on each focus gain, before the early
				// return.
				ibInformacoes.Pressed = true;
				ibInformacoes.Focusable = true;
				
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
					MetroConecta.CarregaMetroConecta(this);
				};
				
			}
		}
		
		/// <summary>
		/// Opens the URL in whatever app handles ActionView. NewTask is required because the static
		/// application context starts the activity.
		/// </summary>
		private static void LoadExternalURL(string url){
			var uri = Android.Net.Uri.Parse(url);
			var intent = new Intent(Intent.ActionView, uri);
			intent.SetFlags(ActivityFlags.NewTask);
			context.StartActivity(intent);
		}
	}
}
