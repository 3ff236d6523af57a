using System;
using System.Json;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.Webkit;
using Android.Content.PM;

//Activity shown in case of inconsistencies while connecting to the API or some other connectivity inconsistency
namespace Metro {
	[Activity(Label = "Sem Conexão" ,Theme = "@android:style/Theme.Holo.NoActionBar" )]
	public class SemConexao : Activity {

		//Source parameter that indicates whether the error happened in the Times or Fares API call
		private string source = string.Empty;

		protected override void OnCreate(Bundle bundle) {
			// voltar is the screen that retry reopens. null means the retry goes through
			// MetroConecta.CarregaMetroConecta instead.
			Type voltar;

			base.OnCreate(bundle);

			// Get the source that triggered this API alert
			source = Intent.GetStringExtra("source") ?? string.Empty;

			// Create your application here
			if(source == "sem_conexao") {
				SetContentView(Resource.Layout.SemConexao);
				voltar = typeof(DiretoDoMetro);
			} else if(source == "sem_conexao_tarifas") {
				SetContentView(Resource.Layout.SemConexaoTarifas);
				voltar = typeof(Tarifas);
			} else if(source == "sem_conexao_metroconecta") {
				// A MetroConecta failure has no activity to return to, so the retry reloads
				// through MetroConecta.
				SetContentView(Resource.Layout.SemConexaoMetroConecta);
				voltar = null;
			} else {
				SetContentView(Resource.Layout.SemConexao);
				voltar = typeof(DiretoDoMetro);
			}

			Utils.DetectarConfiguracao(this.ApplicationContext);

			ImageButton tentarNovamente = this.FindViewById<ImageButton>(Resource.Id.tentarnovamente);
			// voltar is captured by this closure, so the choice made above is fixed for this
			// instance.
			tentarNovamente.Click += delegate(object b, EventArgs e) {
				if(voltar != null) {
					StartActivity(voltar);
				} else {
					MetroConecta.CarregaMetroConecta(this);
				}
			};
		} // on create

		// Rebuscar o flag em toda recriação da activity por se o usuario deslizou manualmente a tela alterando a orientação/configuração enquanto a activity estava pausada
		protected override void OnRestoreInstanceState(Bundle savedInstanceState) {
			base.OnRestoreInstanceState(savedInstanceState);
			// Da um refresh para verificar se a pessoa trocou da visualização normal e lupa, ou trocou o dpi pelas configurações
			Utils.DetectarConfiguracao(this.ApplicationContext);
		}

		public override void OnWindowFocusChanged(bool hasFocus) {
			base.OnWindowFocusChanged(hasFocus);

			if(hasFocus == true) {
				ExibirTabBar();
			}
		}

		//voltar
		public override void OnBackPressed() {
			// Back always goes to home, never to the screen that failed. This activity is not
			// finished here.
			Intent irProMapaHome = new Intent();
			if(Utils.IsPhone() == true) {
				irProMapaHome = new Intent(this, typeof(Home));
			} else {
				irProMapaHome = new Intent(this, typeof(HomeTablet));
			}
			this.StartActivity(irProMapaHome);
		} // on back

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

				// This highlight is overwritten below by the source-specific branch.
				p_diretoDoMetro.Pressed = true;
				p_diretoDoMetro.Focusable = true;

				if(source == "sem_conexao") {
					p_diretoDoMetro.Pressed = true;
					p_diretoDoMetro.Focusable = true;
					p_informacoes.Pressed = false;
					p_informacoes.Focusable = false;
				} else if(source == "sem_conexao_tarifas") {
					p_diretoDoMetro.Pressed = false;
					p_diretoDoMetro.Focusable = false;
					p_informacoes.Pressed = true;
					p_informacoes.Focusable = true;
				} else {
					p_diretoDoMetro.Pressed = true;
					p_diretoDoMetro.Focusable = true;
					p_informacoes.Pressed = false;
					p_informacoes.Focusable = false;
				}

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
	}//fim SEM CONEXÃO
} //fim namespace
