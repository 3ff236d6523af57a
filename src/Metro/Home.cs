namespace Metro
{
	using System;
	using System.Threading;
	using Android;
	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.Database.Sqlite;
	using Android.Graphics;
	using Android.Net;
	using Android.OS;
	using Android.Preferences;
	using Android.Runtime;
	using Android.Text;
	using Android.Text.Style;
	using Android.Util;
	using Android.Views;
	using Android.Views.Animations;
	using Android.Webkit;
	using Android.Widget;
	using Core;
	using Core.Status;
	



	/// <summary>
	/// Portrait-only phone home screen; it shows the one-time welcome notice and, when online, an
	/// offer to update the route data.
	/// </summary>
	[Activity (ScreenOrientation=ScreenOrientation.Portrait)]
	public class Home:Activity
	{
        //Controle do comportamento de exibição dos avisos na home 
        private bool exibindoAlerta = false;
        /// <summary>
        /// Update-notice state: 0 means not checked yet, 1 means an update was found but a dialog
        /// was already open so the notice waits, and -1 means the notice was handled or no update
        /// exists.
        /// </summary>
        private int exibirAvisoNovaVersao = 0;
        public Core.Status.RequisicaoWebService RequisicaoStatusLinhas { get; set; }
        /// <summary>
        /// Static so that recreating the activity does not ask again in the same process.
        /// </summary>
        static bool jaExibiuAlert = false;

        public ProgressDialogCustom progress;

        protected override void OnCreate (Bundle bundle)
        {

            base.OnCreate (bundle);
            SetContentView (Resource.Layout.main);
			//Atualiza informações de densidade na instancia da classe utils
			Utils.DetectarConfiguracao(this.ApplicationContext);


			//Cria os elementos de menu e adiciona eventos
			ImageButton btnPOVV = FindViewById<ImageButton>(Resource.Id.btnParaOndeVou);
			ImageButton btnMapa = FindViewById<ImageButton>(Resource.Id.btnMapa);
			ImageButton btnLinhas = FindViewById<ImageButton>(Resource.Id.btnLinhas);
			ImageButton btnInformacoes = FindViewById<ImageButton>(Resource.Id.btnInformacoes);
			ImageButton btnDiretomero = FindViewById<ImageButton>(Resource.Id.btnDiretomero);
            ImageButton btnConecta = FindViewById<ImageButton>(Resource.Id.btnConecta);

			


            btnPOVV.Click += delegate
            {
                StartActivity(typeof(ParaOndeVoceVai));
            };

            btnMapa.Click += delegate {
                StartActivity(typeof (MapaRede));
            };

			btnLinhas.Click += delegate {
				StartActivity(typeof (Linhas));
			};

		    btnInformacoes.Click += delegate
		    {
		        StartActivity(typeof (Informacoes));
		    };

			btnDiretomero.Click += delegate
			{
				StartActivity(typeof (DiretoDoMetro));
			};

            btnConecta.Click += delegate
            {
                MetroConecta.CarregaMetroConecta(this);
            };
            // The welcome notice runs first so that exibindoAlerta is set before the background
            // check reads it.
            ExibirAvisoPrimeiroAcessoSeNecessario();

            //A exibição do aviso de nova versão em algumas situações é feita após a confirmação da exibição da
            //mensagem do primeiro acesso 
            if (exibirAvisoNovaVersao == 0)
            {
                // The check uses the network and the database, so it runs on a pool thread and
                // never on the UI thread.
                if (!jaExibiuAlert)
                {
                    ThreadPool.QueueUserWorkItem(o => ExibirAvisoNovaVersaoSeNecessario());
                }
            }
            else if (exibirAvisoNovaVersao == 1)
            {
                // Only reached when the field is already 1 at this point, which is the deferred
                // case from the background check.
                ExibirAlertaNovaVersao();
            }
        }


		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			//Notifica home que foi retornado a essa activity, para verificar o tema 
			//do device antes de renderizar a home
			base.OnRestoreInstanceState(savedInstanceState);
			Utils.DetectarConfiguracao(this.ApplicationContext);
			
		}

		public override void OnBackPressed()
		{
			// Sends the task to the background without the base handling, which would finish
			// Home, so leaving Home only puts the app in the background.
			MoveTaskToBack(true);
		}

        protected void ExibirAvisoPrimeiroAcessoSeNecessario()
        {
            // The flag blocks a second welcome dialog and tells the background check to defer its
            // own notice.
            if(!exibindoAlerta){
                exibindoAlerta = true;
                if (Utils.GetSharedPreferences(Application.Context, "AvisoTelaInicial", "avisoInicial") != true)
                {

                    AlertDialog.Builder alert = new AlertDialog.Builder(this);
                    // Not cancelable, so the preference is only written when the user taps
                    // Aceitar.
                    alert.SetCancelable(false);
                    alert.SetTitle(Resource.String.txtTelaInicialTitulo);

                    //Coloca icone transparente para que não apareça o icone da biblioteca xamarin
                    alert.SetIcon(0);

                    alert.SetMessage(GetText(Resource.String.txtTelaInicialMensagem));

                    alert.SetPositiveButton(GetText(Resource.String.txtAceitar), (s, ev) =>
                    {
                        //Ao clicar em aceitar colocar o shared preferences para fazer a exibição da mensagem apenas na primeira vez

                        Utils.PutSharedPreferences(Application.Context, "AvisoTelaInicial", "avisoInicial", true);
                        alert.Dispose();
                        exibindoAlerta = false;

                        // Shows the update notice deferred while this dialog was open; it does
                        // nothing unless the field is 1.
                        ExibirAlertaNovaVersao();
                    });

                    alert.Show();

                }
                else
                {
                    //Se a mensagem já foi exibida, libera a variável'exibindoAlerta'
                    exibindoAlerta = false;
                }
            }
            
        }

        /// <summary>
        /// Decide se deve ou não ser exibido o alerta de nova versão das Base de Dados de negócio
        /// </summary>

        private void ExibirAvisoNovaVersaoSeNecessario()
        {
            // Offline means no check, and exibirAvisoNovaVersao stays 0.
            if (Utils.VerificarConexao((ConnectivityManager)Application.Context.GetSystemService(Application.ConnectivityService)))
            {

                GerenciadorVersaoAndroid gerenciadorVersaoAndroid = new GerenciadorVersaoAndroid(Application.Context);

                //Carrega lista de bancos existentes na seguranca
                Utils.CarregarBanco(Application.Context);

                //Se a chamada de verificar atualiza  retorna resposta, deverá exibir mensagem de aviso
                if (gerenciadorVersaoAndroid.VerificarAtualizacao())
                {
                    if (!exibindoAlerta)
                    {
                        // Dialogs must be built on the UI thread, so the alert is posted there
                        // from this pool thread.
                        RunOnUiThread(() => AlertDialogCustom.ExibirAlertDialog(this, GetText(Resource.String.txtTelaInicialTitulo),
                            GetText(Resource.String.txtTelaInicialMensagemNovaVersao),
                            GetText(Resource.String.txtNao),
                            GetText(Resource.String.txtSim), false, false, null,
                            new Intent(this, typeof(Atualizacao))));
                        exibirAvisoNovaVersao = -1;
                        jaExibiuAlert = true;
                    }
                    else
                    {
                        // A dialog is still open, so the notice is deferred until the welcome
                        // dialog is accepted; the UI thread checks again in case Aceitar ran
                        // before the field was set.
                        exibirAvisoNovaVersao = 1;
                        RunOnUiThread(() => ExibirAlertaNovaVersao());
                    }
                }
                else
                {
                    exibirAvisoNovaVersao = -1;
                }
            }
          
        }

        private void ExibirAlertaNovaVersao()
        {
            // Both conditions must hold; the flags are set before showing so a second call cannot
            // open another dialog.
            if (!exibindoAlerta && exibirAvisoNovaVersao == 1)
            {
                jaExibiuAlert = true;
                exibindoAlerta = true;
                exibirAvisoNovaVersao = -1;
                AlertDialogCustom.ExibirAlertDialog(this, GetText(Resource.String.txtTelaInicialTitulo),
                        GetText(Resource.String.txtTelaInicialMensagemNovaVersao),
                        GetText(Resource.String.txtNao),
                        GetText(Resource.String.txtSim), false, false, null,
                        new Intent(this, typeof(Atualizacao)));
            }
        }

    }
}
