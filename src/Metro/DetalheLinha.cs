/*
 * Shows one line's detail page in a WebView. OnCreate reads the line id from the intent and loads
 * the database. It turns that line and its stations into JSON for JSONHelper, configures the
 * WebView and loads the local detalhe-linha.html asset. Links the page follows are caught by the
 * nested WebViewClient, which opens the station detail or the network map using the static context
 * and line id that OnCreate fills.
 */
namespace Metro
{
    using System;
    using System.Linq;
	using System.Text.RegularExpressions;
	using System.Runtime.Serialization.Json;

	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.Graphics;
	using Android.Net;
	using Android.OS;
	using Android.Runtime;
	using Android.Util;
	using Android.Views;
	using Android.Views.InputMethods;
	using Android.Webkit;
	using Android.Widget;

	using Core;

	[Activity (Label = "@string/app_name", Theme = "@android:style/Theme.NoTitleBar.Fullscreen", MainLauncher = false, NoHistory = true, WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class DetalheLinha : Activity
	{
		private WebView localWebView;
		/// <summary>
		/// Static so the nested client, which holds no reference to the activity, can reach them;
		/// each OnCreate overwrites both.
		/// </summary>
		private static Context context;
		private static int linhaId;
		private const string CAMINHO = "linhas_estacoes";

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.DetalheLinha);
			
			Utils.DetectarConfiguracao (this.ApplicationContext);

			if (Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr1 || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr2 || Build.VERSION.SdkInt == BuildVersionCodes.Honeycomb) {
				Window.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
			}
			
			context = this.ApplicationContext;
			// A missing extra yields 0, which is passed to CarregarLinha unchanged.
			linhaId = Intent.GetIntExtra ("linhaId", 0);

			Utils.CarregarBanco (context);
			string json = JSONHelper.LinhaToJSON (LinhaEstacoes.CarregarLinha (linhaId));
				
			// The JSON is stored before LoadUrl below, so it is already set when the page starts
			// loading.
			JSONHelper.SetJson (json);
			localWebView = FindViewById<WebView> (Resource.Id.webView1);
			localWebView.SetBackgroundColor (Color.Argb (0, 0, 0, 0));
			localWebView.SetBackgroundResource (Resource.Color.azulBackgroudTabela);
			localWebView.Settings.JavaScriptEnabled = true;
			localWebView.SetWebChromeClient (new WebChromeClient ());
			localWebView.SetWebViewClient (new MapaRedeWebViewClient());
			localWebView.AddJavascriptInterface (new JSCS(this), "JSCS");
			
			localWebView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
			
			// With the check below, API 7 gets overview mode only, every later level also gets the
			// wide viewport, and older levels keep the defaults.
			if (Build.VERSION.SdkInt == BuildVersionCodes.EclairMr1) {
				localWebView.Settings.LoadWithOverviewMode = true;
			}
			
			// From API 9 up, long presses are disabled and an empty handler absorbs any that still
			// arrive.
			if (Build.VERSION.SdkInt > BuildVersionCodes.Froyo) {
				localWebView.LongClickable = false;
				localWebView.LongClick += delegate(object b, Android.Views.View.LongClickEventArgs e) {
					
				}; 
			}
			
			if (Build.VERSION.SdkInt > BuildVersionCodes.EclairMr1) {
				localWebView.Settings.LoadWithOverviewMode = true;
				localWebView.Settings.UseWideViewPort = true;
			}

			// Only tablets at hdpi density get the smaller text size.
			if (!Utils.IsPhone() && Utils.GetDensidade(this.ApplicationContext) == Utils.DENSIDADE_HDPI) {
				localWebView.Settings.SetTextSize(WebSettings.TextSize.Smaller);
			}	
			
			// MontarCaminhoHTML's result is joined directly to the page name, so it has to end
			// with a path separator.
			localWebView.LoadUrl ("file:///android_asset/" + Utils.MontarCaminhoHTML(CAMINHO) + "detalhe-linha.html");
		}

		protected override void OnRestoreInstanceState (Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState (savedInstanceState);
			Utils.DetectarConfiguracao (this.ApplicationContext);
		}

		/// <summary>
		/// The tab bar is shown on each focus gain; its buttons are wired on the first one.
		/// </summary>
		public override void OnWindowFocusChanged (bool hasFocus)
		{
			base.OnWindowFocusChanged (hasFocus);

			if (hasFocus) {
				ExibirTabBar ();
			}
		}

		/// <summary>
		/// Per instance: repeated focus gains on the same activity don't add duplicate click
		/// handlers.
		/// </summary>
		private bool abasLigadas;

		protected void ExibirTabBar () {
			if (!Utils.IsPhone()) {
				ImageButton btn_paraonde = FindViewById<ImageButton> (Resource.Id.btn_paraonde);
				ImageButton btn_mapa = FindViewById<ImageButton> (Resource.Id.btn_mapa);
				ImageButton btn_linhas = FindViewById<ImageButton> (Resource.Id.btn_linhas);
				ImageButton btn_informacoes = FindViewById<ImageButton> (Resource.Id.btn_informacoes);
				ImageButton btn_estacoes = FindViewById<ImageButton> (Resource.Id.btn_estacoes);
				ImageButton btn_metroconecta = FindViewById<ImageButton> (Resource.Id.btn_metroconecta);

				// Set before the guard so the lines tab is marked pressed again on every focus
				// gain.
				btn_linhas.Pressed = true;
				btn_linhas.Focusable = true;

				if (abasLigadas) return;
				abasLigadas = true;

				btn_paraonde.Click += delegate {
					StartActivity(typeof(ParaOndeVoceVai));
				};
				btn_mapa.Click += delegate {
					StartActivity(typeof(MapaRede));
				};
				btn_linhas.Click += delegate {
					StartActivity(typeof(Linhas));
				};
				btn_estacoes.Click += delegate {
					StartActivity(typeof(DiretoDoMetro));
				};
				btn_informacoes.Click += delegate {
					StartActivity(typeof(Informacoes));
				};
				btn_metroconecta.Click += delegate {
					MetroConecta.CarregaMetroConecta(this);
				};
			}
		}

		private class MapaRedeWebViewClient : WebViewClient
		{
			/// <summary>
			/// Returning true keeps the WebView from loading the URL itself; false lets it load
			/// normally.
			/// </summary>
			public override bool ShouldOverrideUrlLoading (WebView view, IWebResourceRequest request)
			{		
				string url = request.Url.ToString ();
				
				if (url.Contains ("pontoId")) {
					// The text after the last "pontoId=" must be a whole integer, e.g.
					// "?pontoId=42" gives 42; Convert.ToInt32 throws on anything else.
					string[] partes = Regex.Split (url, "pontoId=");
					
					// NewTask is needed because the start comes from the application context, not
					// from an Activity.
					Intent intent = new Intent (context, typeof(DetalheEstacao)).AddFlags (ActivityFlags.NewTask);
					intent.PutExtra ("pontoId", Convert.ToInt32(partes[partes.Length - 1]));
					intent.PutExtra ("linhaId", linhaId);
					context.StartActivity (intent);
					return true;
					
				} else if (url.Equals("abrir://mapadarede")) {
					Intent intent = new Intent (context, typeof(MapaRede)).AddFlags (ActivityFlags.NewTask);
					context.StartActivity (intent);
					return true;
				}
				return false;
			}
			
			/// <summary>
			/// Same rules as the request overload; a change to URL handling has to be made in both.
			/// </summary>
			public override bool ShouldOverrideUrlLoading (WebView view, string url)
			{
				if (url.Contains ("pontoId")) {
					string[] partes = Regex.Split (url, "pontoId=");
					
					Intent intent = new Intent (context, typeof(DetalheEstacao)).AddFlags (ActivityFlags.NewTask);
					intent.PutExtra ("pontoId", Convert.ToInt32(partes[partes.Length - 1]));
					intent.PutExtra ("linhaId", linhaId);
					context.StartActivity (intent);
					return true;
					
				} else if (url.Equals("abrir://mapadarede")) {
					Intent intent = new Intent (context, typeof(MapaRede)).AddFlags (ActivityFlags.NewTask);
					context.StartActivity (intent);
					return true;
				}
				return false;
			}
		}
	}
}
