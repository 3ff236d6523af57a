namespace Metro
{
	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.Content.Res;
	using Android.OS;
	using Android.Runtime;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
    using Core;
	
	/// <summary>
	/// Portrait-only screen that shows the app version name; on tablets it also wires the shared
	/// tab bar with the Informacoes tab marked as current.
	/// </summary>
	[Activity (ScreenOrientation=ScreenOrientation.Portrait)]
	public class Sobre:Activity
	{
        
        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);
            SetContentView (Resource.Layout.sobre_layout);
			//Atualiza informações de densidade na instancia da classe utils
            Utils.DetectarConfiguracao(this.ApplicationContext);
			GerenciadorVersaoAndroid gerenciadorVersaoAndroid= new GerenciadorVersaoAndroid(Application.Context);

			//Exibe a versão atual do aplicativo 
			TextView txtVersao = FindViewById<TextView>(Resource.Id.txtVersaoApp);
			txtVersao.Text = gerenciadorVersaoAndroid.VersaoNomeAplicativo;
		}


		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			//Notifica home que foi retornado a essa activity, para verificar o tema 
			//do device antes de renderizar a activity nova.
			base.OnRestoreInstanceState(savedInstanceState);
			Utils.DetectarConfiguracao(this.ApplicationContext);
			
		}
        /// <summary>
        /// The tab bar is shown here rather than in OnCreate; its buttons are wired on the first
        /// focus gain only.
        /// </summary>
        public override void OnWindowFocusChanged (bool hasFocus)
	    {
	      base.OnWindowFocusChanged(hasFocus);
	      if (hasFocus)
	      {
	        ExibirTabBar();
	      }
	    }


		private bool abasLigadas;

		protected void ExibirTabBar()
		{
			// Phones have no tab bar in this layout, so nothing is looked up or wired there.
			if (!Utils.IsPhone())
			{
				ImageButton btnHome = FindViewById<ImageButton>(Resource.Id.btnHome);
				ImageButton btnMapa = FindViewById<ImageButton>(Resource.Id.btnMapa);
				ImageButton btnLinhas = FindViewById<ImageButton>(Resource.Id.btnLinhas);
				ImageButton btnDiretomero = FindViewById<ImageButton>(Resource.Id.btnDiretomero);
				ImageButton btnInformacoes = FindViewById<ImageButton>(Resource.Id.btnInformacoes);
				ImageButton btnConecta = FindViewById<ImageButton>(Resource.Id.btnConecta);

				// Marks the Informacoes tab as the active one, since this screen is reached from
				// it.
				btnInformacoes.Pressed = true;
				btnInformacoes.Focusable = true;

				if (abasLigadas) return;
				abasLigadas = true;

				btnHome.Click += delegate
				{
					StartActivity(typeof (ParaOndeVoceVai));
				};

				btnMapa.Click += delegate
				{
					StartActivity(typeof (MapaRede));
				};

				btnLinhas.Click += delegate
				{
					StartActivity(typeof (Linhas));
				};

				btnDiretomero.Click += delegate
				{
					StartActivity(typeof (DiretoDoMetro));
				};

				btnInformacoes.Click += delegate
				{
					StartActivity(typeof (Informacoes));
				};

                btnConecta.Click += delegate
                {
                    MetroConecta.CarregaMetroConecta(this);
                };
			}

		}
       
	}
}
