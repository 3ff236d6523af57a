using System;
using System.Json;
using System.Diagnostics;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.Util;
using Android.Webkit;
using Android.Content.PM;
using Android.Net;

//Activity para "Informações"
namespace Metro {
	[Activity(Label = "Informacoes" ,Theme = "@android:style/Theme.Holo.NoActionBar" )]
	public class Informacoes : Activity {
		WebView localWebView;
		/// <summary>
		/// Folder key passed to Utils.MontarCaminhoHTML; the returned text is joined to the asset
		/// prefix and the file name when the page loads.
		/// </summary>
		private const string CAMINHO = "informacoes";
		/// <summary>
		/// Static so the nested client, which has no outer instance, can start activities; each new
		/// instance's OnCreate overwrites it.
		/// </summary>
		private static Context context;
		/// <summary>
		/// The terms dialog is built on this activity rather than on the application context,
		/// because a dialog needs an activity window to show in.
		/// </summary>
		private static Activity activity;

		protected override void OnCreate(Bundle bundle) {
			base.OnCreate(bundle);

			// Create your application here
			SetContentView(Resource.Layout.Informacoes);
			Utils.DetectarConfiguracao(this.ApplicationContext);

			// Hardware acceleration is requested only on API 11–13; other versions keep the
			// default.
			if(Build.VERSION.SdkInt == BuildVersionCodes.Honeycomb || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr1 || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr2) {
				Window.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
			}

			context = ApplicationContext;
			activity = this;

			localWebView = FindViewById<WebView>(Resource.Id.webkit);
			// The colour is cleared first so the drawable set on the next line shows behind the
			// page.
			localWebView.SetBackgroundColor(Android.Graphics.Color.Argb(0, 0, 0, 0));
			localWebView.SetBackgroundResource(Resource.Drawable.bg_listview);
			localWebView.Settings.JavaScriptEnabled = true;
			localWebView.SetWebChromeClient(new WebChromeClient());

			localWebView.SetWebViewClient(new TelefoneWebViewClient());

			localWebView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;

			if(Build.VERSION.SdkInt == BuildVersionCodes.EclairMr1) {
				// no android 2 para funcionar em alguns aparelhos em que estava com a tela borrada
				localWebView.Settings.LoadWithOverviewMode = true;
			}

			if(Build.VERSION.SdkInt > BuildVersionCodes.Froyo) {
				// contornar o bug do Honeycomb em que não desabilitava o modo de long press
				localWebView.LongClickable = false;
				localWebView.LongClick += delegate(object b, View.LongClickEventArgs e) {
				};
			}

			// Combined with the EclairMr1 branch above, API 7 gets only overview mode, and every
			// version after it gets both overview mode and a wide viewport.
			if(Build.VERSION.SdkInt > BuildVersionCodes.EclairMr1) {
				localWebView.Settings.LoadWithOverviewMode = true;
				localWebView.Settings.UseWideViewPort = true;
			}

			//Tablet de 7" tela large sem dpi customizado reduzir a fonte do conteúdo para caber mais na tela
			if(!Utils.IsPhone() && Utils.GetDensidade(this.ApplicationContext) == Utils.DENSIDADE_HDPI) {
				// Applies only to non-phone devices at HDPI density; phones and other densities
				// keep the default text size.
				localWebView.Settings.SetTextSize(WebSettings.TextSize.Smaller);
			}
			localWebView.LoadUrl("file:///android_asset/" + Utils.MontarCaminhoHTML(CAMINHO) + "informacoes.html");
		}
		
		protected override void OnRestoreInstanceState(Bundle savedInstanceState) {
			// checa em toda recriação da activity por se o usuario deslizou manualmente a tela alterando a orientação/configuração enquanto a activity estava pausada
			base.OnRestoreInstanceState(savedInstanceState);
			Utils.DetectarConfiguracao(this.ApplicationContext);
		}

		public override void OnWindowFocusChanged(bool hasFocus) {
			base.OnWindowFocusChanged(hasFocus);

			if(hasFocus == true) {
				ExibirTabBar();
			}
		}

		public override void OnBackPressed() {
			// Any URL that contains "informacoes.html" counts as the main page. The base method is
			// not called, so this activity is not finished; the home screen is started on top of
			// it.
			if(localWebView.Url.Contains("informacoes.html")) {
				if(Utils.IsPhone()) {
					StartActivity(typeof(Home));
				} else {
					StartActivity(typeof(HomeTablet));
				}
			} else {
				localWebView.GoBack();
			}
		}

		/// <summary>
		/// OnWindowFocusChanged runs on every focus gain, so this flag stops the Click handlers
		/// from being added again and firing more than once per tap.
		/// </summary>
		private bool abasLigadas;

		//exibir a tab bar nos tablets
		protected void ExibirTabBar() {
			///primeiro verificar se é tablet, e mostrar os botões, isso porque não tem como alterar o layout para versões tablets pelo layout relativo
			if(Utils.IsPhone() == false)
			{
				ImageButton p_paraOndeVoceVai = this.FindViewById<ImageButton>(Resource.Id.tabPonto);
				ImageButton p_mapaRede = this.FindViewById<ImageButton>(Resource.Id.tabMapa);
				ImageButton p_linhas = this.FindViewById<ImageButton>(Resource.Id.tabLinhas);
				ImageButton p_diretoDoMetro = this.FindViewById<ImageButton>(Resource.Id.tabDireto);
				ImageButton p_informacoes = this.FindViewById<ImageButton>(Resource.Id.tabInfo);
				ImageButton p_conecta = this.FindViewById<ImageButton>(Resource.Id.tabConecta);

				// The highlight is set again on each focus gain, before the flag check, because
				// the pressed state does not persist between focus changes.
				p_informacoes.Pressed = true;
				p_informacoes.Focusable = true;

				if(abasLigadas) return;
				abasLigadas = true;

				p_paraOndeVoceVai.Click += delegate(object b, EventArgs e) {
					StartActivity(typeof(ParaOndeVoceVai));
				};
				p_mapaRede.Click += delegate(object b, EventArgs e) {
					StartActivity(typeof(MapaRede));
				};
				p_linhas.Click += delegate(object b, EventArgs e) {
					StartActivity(typeof(Linhas));
				};
				p_diretoDoMetro.Click += delegate(object b, EventArgs e) {
					StartActivity(typeof(DiretoDoMetro));
				};
				p_informacoes.Click += delegate(object b, EventArgs e) {
					StartActivity(typeof(Informacoes));
				};
				p_conecta.Click += delegate(object b, EventArgs e) {
					MetroConecta.CarregaMetroConecta(this);
				};
			}
		}
	
		/// <summary>
		/// Returning true stops the WebView from loading the URL; false lets it load the URL
		/// itself.
		/// </summary>
		class TelefoneWebViewClient : WebViewClient {
			
			/// <summary>
			/// Overload that receives a request object, used by newer Android versions. It holds
			/// the same mapping as the string overload below, so any change to the links must be
			/// made in both.
			/// </summary>
			public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, Android.Webkit.IWebResourceRequest request) {
				String url = request.Url.ToString();

				if(url.Equals("abrir://sobre")) {
					// NewTask is required because the activity is started from the application
					// context, not from an activity.
					Intent intent = new Intent(context, typeof(Sobre)).AddFlags(ActivityFlags.NewTask);
					context.StartActivity(intent);
					return true;
				} else if(url.Equals("abrir://tarifas")) {
					Intent intent = new Intent(context, typeof(Tarifas)).AddFlags(ActivityFlags.NewTask);
					context.StartActivity(intent);
					return true;
				} else if(url.Equals("abrir://sms-denuncia")) {
					Intent intent = new Intent(context, typeof(SmsDenuncia)).AddFlags(ActivityFlags.NewTask);
					context.StartActivity(intent);
					return true;
				} else if(url.Equals("abrir://termo-de-uso")) {
					new AlertDialog.Builder(activity)
						.SetTitle(Resource.String.especificacao_titulo)
						.SetMessage(Resource.String.especificacao_conteudo)
						.SetNeutralButton(Resource.String.botao_neutro_especificacao, delegate(object sender, DialogClickEventArgs e) { }).Show();
					return true;
				} else if(url.Equals("abrir://site")) {
					LoadExternalURL("http://www.transit-operator.example/");
					return true;
				} else if(url.Equals("abrir://facebook")) {
					LoadExternalURL("https://www.facebook.com/transitoperator");
					return true;
				} else if(url.Equals("abrir://twitter")) {
					LoadExternalURL("https://twitter.com/transitoperator");
					return true;
				} else if(url.Equals("abrir://youtube")) {
					LoadExternalURL("https://www.youtube.com/user/TransitOperator");
					return true;
				} else if(url.Equals("abrir://flickr")) {
					LoadExternalURL("https://www.flickr.com/photos/transitoperator/");
					return true;
				} else if(url.IndexOf("tel:") > -1) {
					Android.Net.Uri uri = Android.Net.Uri.Parse(url);
					Intent intent = new Intent(Intent.ActionDial, uri).AddFlags(ActivityFlags.NewTask);
					context.StartActivity(intent);
					return true;
				}

				return false;
			}

			/// <summary>
			/// String overload, used by older Android versions. It maps the same URLs with the same
			/// results as the overload above.
			/// </summary>
			public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url) {
				if(url.Equals("abrir://sobre")) {
					Intent intent = new Intent(context, typeof(Sobre)).AddFlags(ActivityFlags.NewTask);
					context.StartActivity(intent);
					return true;
				} else if(url.Equals("abrir://tarifas")) {
					Intent intent = new Intent(context, typeof(Tarifas)).AddFlags(ActivityFlags.NewTask);
					context.StartActivity(intent);
					return true;
				} else if(url.Equals("abrir://sms-denuncia")) {
					Intent intent = new Intent(context, typeof(SmsDenuncia)).AddFlags(ActivityFlags.NewTask);
					context.StartActivity(intent);
					return true;
				} else if(url.Equals("abrir://termo-de-uso")) {
					new AlertDialog.Builder(activity)
						.SetTitle(Resource.String.especificacao_titulo)
						.SetMessage(Resource.String.especificacao_conteudo)
						.SetNeutralButton(Resource.String.botao_neutro_especificacao, delegate(object sender, DialogClickEventArgs e) { }).Show();
					return true;
				} else if(url.Equals("abrir://site")) {
					LoadExternalURL("http://www.transit-operator.example/");
					return true;
				} else if(url.Equals("abrir://facebook")) {
					LoadExternalURL("https://www.facebook.com/transitoperator");
					return true;
				} else if(url.Equals("abrir://twitter")) {
					LoadExternalURL("https://twitter.com/transitoperator");
					return true;
				} else if(url.Equals("abrir://youtube")) {
					LoadExternalURL("https://www.youtube.com/user/TransitOperator");
					return true;
				} else if(url.Equals("abrir://flickr")) {
					LoadExternalURL("https://www.flickr.com/photos/transitoperator/");
					return true;
				} else if(url.IndexOf("tel:") > -1) {
					Android.Net.Uri uri = Android.Net.Uri.Parse(url);
					Intent intent = new Intent(Intent.ActionDial, uri).AddFlags(ActivityFlags.NewTask);
					context.StartActivity(intent);
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Opens the address in whatever app handles an ACTION_VIEW of that URI. SetFlags replaces
		/// all existing flags with NewTask, which the application-context start requires.
		/// </summary>
		private static void LoadExternalURL(string url) {
			var uri = Android.Net.Uri.Parse(url);
			var intent = new Intent(Intent.ActionView, uri);
			intent.SetFlags(ActivityFlags.NewTask);
			context.StartActivity(intent);
		}
	} //class informacoes
} //namespace
