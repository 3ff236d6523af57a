using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using System;
namespace Metro
{
	/// <summary>
	/// Full-screen loading dialog with a spinning image and a cancel button; Tarifas gets its own
	/// layout.
	/// </summary>
	public class ProgressDialogCustom : Dialog
	{
        //Armazena objeto de animação da classe
        private ImageView imgCarregando;

        // Referência sobre qual activity está usando o objeto criado
        private bool isTarifas = false;

		public ProgressDialogCustom (Context context) : base(context, Android.Resource.Style.ThemeBlackNoTitleBar)
		{
            // Only an exact Tarifas context matches; subclasses or wrapped contexts get the
            // default layout.
            if (context.GetType().Equals(typeof(Tarifas)))
            {
                isTarifas = true;
            }
            else
            {
                isTarifas = false;
            }
		}

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);

            // Exibe layout de espera de acordo com sua utilização na activity 
            if (isTarifas)
            {
                SetContentView (Resource.Layout.progressdialog_layout_tarifas);
            }
            else
            {
                SetContentView (Resource.Layout.progressdialog_layout);
            }

            //Armazena elementos de interface do layout para manipulação
            imgCarregando = FindViewById<ImageView>(Resource.Id.imgCarregando);
            // Cancel lets the caller react through its cancel listener, unlike a plain dismiss.
            ImageButton btnCancelar = FindViewById<ImageButton>(Resource.Id.btnCancelar);

			btnCancelar.Click += (object sender, EventArgs e) => {
                this.Cancel();
			};

        }

		/// <summary>
		/// Show runs OnCreate first when needed, so imgCarregando is set before the animation
		/// starts.
		/// </summary>
		public override void Show()
		{
			base.Show();

			// Carrega animação do layout
			Animation animacao = AnimationUtils.LoadAnimation(Android.App.Application.Context, Resource.Animation.giro_progress_dialog);

			// Inicia a animação na imagem do layout
			imgCarregando.StartAnimation(animacao);
		}

		public override void Dismiss()
		{
			base.Dismiss();

		    imgCarregando.ClearAnimation();
		}
	}
}
