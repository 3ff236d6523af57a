using System;
using System.Json;
using System.Diagnostics;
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
using SQLite;

//Activity para "Linhas"
namespace Metro {
	[Activity (Label = "Lista de linhas", Theme = "@android:style/Theme.Holo.NoActionBar")]			
	public class Linhas : Activity {
		
		protected override void OnCreate (Bundle bundle){
			base.OnCreate (bundle);
			// Create your application here
			SetContentView (Resource.Layout.Linhas);

			//verificar se esta no tamanho xlarge e setar a densidade
			Utils.DetectarConfiguracao(this.ApplicationContext);

			if(Build.VERSION.SdkInt == BuildVersionCodes.Honeycomb || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr1 || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr2) {
				Window.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
			}
			
			//linhas
			ImageButton bLinhas = this.FindViewById<ImageButton>(Resource.Id.header);
			//estações
			ImageButton bEstacoes = this.FindViewById<ImageButton>(Resource.Id.font);

			// Highlights the stations button in the header of the lines list.
			bEstacoes.Pressed = true;
			bEstacoes.Focusable = true;

			var listview = FindViewById<ListView>(Resource.Id.listviewLinhas);
			// true: the lines are ordered by number.
			LinhasAdapter adapter = new LinhasAdapter(this, true);
			listview.Adapter = adapter;
			listview.TextFilterEnabled = true;
			listview.ItemClick += (sender, args) => {
				// The adapter's item id is narrowed to Int16 and sent as "linhaId". Ids outside
				// -32768..32767 throw OverflowException.
				int linhaId = Convert.ToInt16(args.Id);
				var detalheLinha = new Intent(this, typeof(DetalheLinha));
                detalheLinha.PutExtra("linhaId", linhaId);
				StartActivity(detalheLinha);
			};
			//fim listview

			bEstacoes.Click += delegate(object b, EventArgs e) {
				StartActivity(typeof(Estacoes));
			};
		} //fim oncreate

		// Rebuscar o flag em toda recriação da activity por se o usuario deslizou manualmente a tela alterando a orientação/configuração enquanto a activity estava pausada
		protected override void OnRestoreInstanceState(Bundle savedInstanceState) {
			base.OnRestoreInstanceState(savedInstanceState);
			// Da um refresh para verificar se a pessoa trocou da visualização normal e lupa, ou trocou o dpi pelas configurações
			Utils.DetectarConfiguracao(this.ApplicationContext);
		}

		protected override void OnStop() {
			base.OnStop();
		}

		public override void OnWindowFocusChanged(bool hasFocus) {
			base.OnWindowFocusChanged(hasFocus);

			if(hasFocus == true) {
				ExibirTabBar();
			}
		}

		//voltar
		public override void OnBackPressed() {
			// base.OnBackPressed finishes this activity before home is started, so Linhas is not
			// left under home on the stack.
			base.OnBackPressed();
			if(Utils.IsPhone() == true) {
				StartActivity(typeof(Home));
			} else {
				StartActivity(typeof(HomeTablet));
			}
		}

		private bool abasLigadas;

		//exibir a tab bar nos tablets
		protected void ExibirTabBar() {
			//primeiro verificar se é tablet, e mostrar os botões, isso porque não tem como alterar o layout para versões tablets pelo layout relativo
			if(Utils.IsPhone() == false)
			{
				ImageButton p_paraOndeVoceVai = this.FindViewById<ImageButton>(Resource.Id.tabPonto);
				ImageButton p_mapaRede = this.FindViewById<ImageButton>(Resource.Id.tabMapa);
				ImageButton p_linhas = this.FindViewById<ImageButton>(Resource.Id.tabLinhas);
				ImageButton p_diretoDoMetro = this.FindViewById<ImageButton>(Resource.Id.tabDireto);
				ImageButton p_informacoes = this.FindViewById<ImageButton>(Resource.Id.tabInfo);
				ImageButton p_conecta = this.FindViewById<ImageButton>(Resource.Id.tabConecta);

				// Marks the lines tab as the current one on tablets.
				p_linhas.Pressed = true;
				p_linhas.Focusable = true;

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
 	}//fim Linhas
} //fim namespace
