using System;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Android.Content;
using Android.Net;
using Android.Views;
using Android.Graphics;
using Core;

namespace Metro
{
	/// <summary>
	/// Classe que retorna a página de Tarifas
	/// </summary>
	[Activity(ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, HardwareAccelerated=true)]
	public class Tarifas : Activity
	{
		private WebView localWebView;
		private static Context context;
		public ProgressDialogCustom progress;
		/// <summary>
		/// Written from the UI-thread dialog callback and read by the worker thread only after the
		/// AutoResetEvent is signalled, which orders the two.
		/// </summary>
		public bool concordouConsumo = false;
		private const string CAMINHO = "informacoes";
		
		private class SobreWebViewClient : WebViewClient
		{
			public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
			{
				string url = request.Url.ToString();
				if(url.Equals("abrir://sobre")){

					// The application context is not an Activity, so NewTask is required to start
					// Sobre from it.
					Intent sobre = new Intent (Tarifas.context, typeof(Metro.Sobre)).AddFlags(ActivityFlags.NewTask);
					context.StartActivity (sobre);
					return true;
				}
				return false;
			}
			
			public override bool ShouldOverrideUrlLoading(WebView view, String url)
			{
				if (url.Equals("abrir://sobre")){

					Intent sobre = new Intent (Tarifas.context, typeof(Sobre)).AddFlags(ActivityFlags.NewTask);
					context.StartActivity (sobre);
					return true;
				}
				return false;
			}
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.tarifas);

			//Se eh Tablet, verica se eh 7 ou 10"
			Utils.DetectarConfiguracao(ApplicationContext);

			ConfigurarWebview();

			//Se for Android 3.x habilita a aceleracao por hardware na janela
			if (Build.VERSION.SdkInt == BuildVersionCodes.Honeycomb || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr1 || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr2)
			{
				Window.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
			}

			context = this.ApplicationContext;


			// Idioma.idiomaId 1 picks the Portuguese page; any other value picks the English one.
			String target = Idioma.idiomaId == 1 ? 
				"http://www.transporte.example/m/sua-viagem/tarifas.aspx?isApp=1":
				"http://www.transporte.example/m/en/your-trip/fares.aspx?isApp=1";
			
			progress = new ProgressDialogCustom(this);
			// The connection check and consent wait block, so they run on a pool thread; all UI
			// work is sent back with RunOnUiThread.
			ThreadPool.QueueUserWorkItem(o => CarregarTarifas(target));

			// Handler added after the worker is queued; it still attaches before the dialog can be
			// shown because Show is posted to the UI thread, which is busy running this method.
			progress.CancelEvent += (object b, EventArgs e) => {
				progress.Dismiss();
				CancelarTarifas();

				//Seta a activity que chamou o progress de cancelamento de acordo com o tipo de dispositivo
				if(Utils.IsPhone()){
					StartActivity (typeof(Informacoes));
				}else{
					progress.Dismiss();

					Intent semInternet = new Intent(this, typeof(SemConexao));
					semInternet.PutExtra("source", "sem_conexao_tarifas");
					this.StartActivity(semInternet);
				}
			};
		}

		protected void CarregarTarifas(String target){

			//Verifica se está conectado mesmo
			var conexao = Utils.VerificarConexao ((ConnectivityManager)this.GetSystemService(Context.ConnectivityService));
			// With no connection the user goes to SemConexao with source "sem_conexao_tarifas" and
			// no request is made.
			if(conexao){

				if(Utils.IsPhone())
				{
					// The consent prompt is shown only on phones and only until the user accepts
					// once; tablets skip it.
					if (!Utils.GetSharedPreferences (Android.App.Application.Context, "AvisoConsumoDados_tarifas", "consumoDados_tarifas"))
					{   
						AutoResetEvent respostaRecebida = new AutoResetEvent(false); 
						RunOnUiThread (() => {
							AlertConcordarConsumoDados((concordou) =>
							                           {
								concordouConsumo = concordou;
								respostaRecebida.Set();                                                           
							});
						});

						// wait for the alert dialog to be dismissed before returning;
						respostaRecebida.WaitOne();

						// If the user refused, nothing loads here; the negative button already
						// opens Informacoes.
						if (concordouConsumo){
							RunOnUiThread (() => {
								RealizarRequisicaoTarifas(target);
							});             
						}
					}
					else
					{
						RunOnUiThread (() => {
							RealizarRequisicaoTarifas(target);
						});    
					}
				}else{
					RunOnUiThread (() => {
						RealizarRequisicaoTarifas(target);
					});
				}
			}else{
				RunOnUiThread(() => {
					Intent semInternet = new Intent (this, typeof(SemConexao));
					semInternet.PutExtra("source", "sem_conexao_tarifas");
					this.StartActivity (semInternet);
				});
			}
		}

		private void ConfigurarWebview(){

			//Localiza a Webview na activity
			localWebView = FindViewById<WebView>(Resource.Id.webView1);
			localWebView.SetBackgroundColor(Color.Argb(0, 0, 0, 0));
			localWebView.SetBackgroundResource(Resource.Drawable.webView_background);

			//Habilita o javascript e coloca a Chromium como Client
			localWebView.Settings.JavaScriptEnabled = true;
			localWebView.SetWebChromeClient(new WebChromeClient());
			localWebView.SetWebViewClient(new SobreWebViewClient());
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
		}

		protected void RealizarRequisicaoTarifas(String target){
			// The webview argument is not stored by the client; it uses only the activity.
			TarifasWebClient client = new TarifasWebClient(this, localWebView);
			localWebView.SetWebViewClient(client);
			
			// The progress dialog is dismissed by CarregouTarifas when the page finishes or by the
			// cancel handler.
			progress.Show();
			//Carrega a página web no curso
			localWebView.LoadUrl(target);
		}

		protected void CancelarTarifas(){
			//Desfaz o dialog; a tela seguinte é aberta pelo handler de cancelamento
			progress.Dismiss();
		}

		public void CarregouTarifas(){
			//Caso o site salte sem retornar Erro, a tela de progress tb é desfeita
			progress.Dismiss();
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

		public override void OnBackPressed ()
		{
			//Volta para a mesma página que foi chamada
			StartActivity (typeof(Informacoes));
		}
		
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

		protected void AlertConcordarConsumoDados(System.Action <Boolean> callback)
		{
			Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
			
			builder.SetTitle (Resource.String.alert_concordar_consumo_titulo);	
			builder.SetIcon (0);	
			builder.SetMessage(GetText(Resource.String.alert_concordar_consumo_msg));
			builder.SetCancelable (false);
			builder.SetNegativeButton(GetText(Resource.String.alert_concordar_consumo_nao), delegate(object s, DialogClickEventArgs ev) { 
				// The callback fires before Informacoes starts, releasing the waiting worker
				// thread with false.
				callback(false);
				builder.Dispose(); 
				StartActivity(typeof(Informacoes));
			});
			builder.SetPositiveButton(GetText(Resource.String.alert_concordar_consumo_sim), delegate(object s, DialogClickEventArgs ev) { 
				callback(true);
				builder.Dispose(); 
				// Saving the flag means later visits on phones skip the prompt and load directly.
				Utils.PutSharedPreferences (Android.App.Application.Context, "AvisoConsumoDados_tarifas", "consumoDados_tarifas", true);
			});
			var alert = builder.Create ();
			alert.Show ();

		}

	}
}
