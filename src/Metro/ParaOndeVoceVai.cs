/*
 * Lets the user pick a boarding and an alighting station and then go on to the route screen. Each
 * picker button starts SelecionarEstacao for a result with its own request code. OnActivityResult
 * stores the returned pontoId as a string in origem or destino, shows the station name and its
 * opening hours, and calls HabilitarAvancar once both are chosen. The advance button checks the
 * pair again and starts Trajeto with both ids as extras. On non-phone screens, each gain of window
 * focus highlights the tab bar, and its handlers are attached only once.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;

using Core;

namespace Metro
{
    [Activity(Label = "Onde Encontrar")]
    public class ParaOndeVoceVai : Activity
    {
        private ImageButton btnAvancar;

        /// <summary>
        /// "0" means no station chosen yet; the checks compare these strings against "0".
        /// </summary>
        private string origem = "0";
        private string destino = "0";

        private Button spnEmbarque;
        private Button spnDesembarque;

        /// <summary>
        /// Request codes that tell OnActivityResult which picker returned.
        /// </summary>
        private static int EMBARQUE = 0;
        private static int DESEMBARQUE = 1;

        private TextView txtHorarioFuncionamento;
        private TextView txtHorarioFuncionamento2;
        private TextView txtHorarioFuncionamentoEmbarque;
        private TextView txtHorarioFuncionamentoDesembarque;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ParaOndeVoceVai);

            Utils.DetectarConfiguracao(this.ApplicationContext);

            spnEmbarque = FindViewById<Button>(Resource.Id.spnEmbarque);
            spnDesembarque = FindViewById<Button>(Resource.Id.spnDesembarque);

            txtHorarioFuncionamento = FindViewById<TextView>(Resource.Id.txtHorarioFuncionamento);
            txtHorarioFuncionamento2 = FindViewById<TextView>(Resource.Id.txtHorarioFuncionamento2);
            txtHorarioFuncionamentoEmbarque = FindViewById<TextView>(Resource.Id.txtHorarioFuncionamentoEmbarque);
            txtHorarioFuncionamentoDesembarque = FindViewById<TextView>(Resource.Id.txtHorarioFuncionamentoDesembarque);

            btnAvancar = FindViewById<ImageButton>(Resource.Id.btnAvancar);

            spnEmbarque.Click += (b, e) =>
                {
                    // The chosen station comes back as the "pontoId" extra, which OnActivityResult
                    // reads.
                    StartActivityForResult(typeof(SelecionarEstacao), EMBARQUE);
                };

            spnDesembarque.Click += (b, e) =>
                {
                    StartActivityForResult(typeof(SelecionarEstacao), DESEMBARQUE);
                };

            btnAvancar.Click += (sender, e) =>
                {
                    // Checks the pair again on every tap; a rejected pair shows an alert and does
                    // not navigate.
                    if (VerificarOrigemDestino(origem, destino))
                    {
                        var intent = new Intent(this, typeof(Trajeto));

                        // The ids are sent as strings, the same form in which they are stored
                        // here.
                        intent.PutExtra("origem", origem);
                        intent.PutExtra("destino", destino);

                        StartActivity(intent);
                    } 
                };
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            Utils.DetectarConfiguracao(this.ApplicationContext);
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);

            // This also runs when the window regains focus after a picker closes, so the tab
            // highlight is restored each time.
            if (hasFocus)
            {
                ExibirTabBar();
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == ParaOndeVoceVai.EMBARQUE)
            {
                if (resultCode == Result.Ok)
                {
                    // A missing extra defaults to 0, which becomes "0" and counts as unselected.
                    origem = data.GetIntExtra("pontoId", 0).ToString();
                    spnEmbarque.SetBackgroundResource(Resource.Drawable.campobranco);
                    spnEmbarque.Text = Ponto.DetalharPonto(data.GetIntExtra("pontoId", 0)).Nome;
                    txtHorarioFuncionamento.Visibility = ViewStates.Visible;
                    txtHorarioFuncionamentoEmbarque.Visibility = ViewStates.Visible;
                    txtHorarioFuncionamentoEmbarque.Text = null;
                    // Shows the opening hours for the chosen station under the boarding picker.
                    txtHorarioFuncionamentoEmbarque.Text = Horario.HorarioDaEstacao(data.GetIntExtra("pontoId", 0));
                    

                    // Runs only when both ends are set, so the first selection alone never shows
                    // an alert.
                    if (!origem.Equals("0") && !destino.Equals("0"))
                    {
                        HabilitarAvancar(origem, destino);
                    }
                }
            }
            else if (requestCode == ParaOndeVoceVai.DESEMBARQUE)
            {
                if (resultCode == Result.Ok)
                {
                    destino = data.GetIntExtra("pontoId", 0).ToString();

                    spnDesembarque.SetBackgroundResource(Resource.Drawable.campobranco);
                    spnDesembarque.Text = Ponto.DetalharPonto(data.GetIntExtra("pontoId", 0)).Nome;
                    txtHorarioFuncionamento2.Visibility = ViewStates.Visible;
                    txtHorarioFuncionamentoDesembarque.Visibility = ViewStates.Visible;
                    txtHorarioFuncionamentoDesembarque.Text = null;
                    txtHorarioFuncionamentoDesembarque.Text = Horario.HorarioDaEstacao(data.GetIntExtra("pontoId", 0));
                    

                    // Same rule as the boarding branch: validation runs only once origem is also
                    // set.
                    if (!destino.Equals("0") && !origem.Equals("0"))
                    {
                        HabilitarAvancar(origem, destino);
                    }
                }
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the first test rejects the pair "50"/"214" in
        /// either order with its own alert. Equal ids get a different alert. For example,
        /// ("50","214") returns false, ("12","12") returns false and ("12","30") returns true. Each
        /// rejection also displays its dialog.
        /// </summary>
        private bool VerificarOrigemDestino(string embarque, string desembarque)
        {
            if (embarque.Equals("50") && desembarque.Equals("214") || embarque.Equals("214") && desembarque.Equals("50"))
            {
                AlertDialogCustom.ExibirAlertDialog(this, GetText(Resource.String.atencao), GetText(Resource.String.origem_favor_culturgest), null, GetText(Resource.String.ok), false, false, null, null);
                return false;
            }
            else if (embarque == desembarque)
            {
                AlertDialogCustom.ExibirAlertDialog(this, GetText(Resource.String.atencao), GetText(Resource.String.origem_destino_iguais), null, GetText(Resource.String.ok), false, false, null, null);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// An invalid pair hides the button and, through VerificarOrigemDestino, also shows the
        /// alert.
        /// </summary>
        private void HabilitarAvancar(string embarque, string desembarque)
        {
            if (VerificarOrigemDestino(embarque, desembarque))
            {
                btnAvancar.Visibility = ViewStates.Visible;
            }
            else 
            {
                btnAvancar.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Ensures the tab handlers are attached only once; without it, every focus gain would add
        /// another handler and a single tap would start several activities.
        /// </summary>
        private bool abasLigadas;

        protected void ExibirTabBar()
        {
            // Only non-phone layouts have the tab bar.
            if (!Utils.IsPhone())
            {
                var btnTabHome = FindViewById<ImageButton>(Resource.Id.btnTabHome);
                var btnTabMapa = FindViewById<ImageButton>(Resource.Id.btnTabMapa);
                var btnTabLinhas = FindViewById<ImageButton>(Resource.Id.btnTabLinhas);
                var btnTabMetroaovivo = FindViewById<ImageButton>(Resource.Id.btnTabMetroaovivo);
                var btnTabSoftware = FindViewById<ImageButton>(Resource.Id.btnTabSoftware);
                var btnTabConecta = FindViewById<ImageButton>(Resource.Id.btnTabConecta);

                // Set on every call, before the guard below, so the home tab stays highlighted
                // after each focus change.
                btnTabHome.Pressed = true;
                btnTabHome.Focusable = true;

                if (abasLigadas) return;
                abasLigadas = true;

                btnTabHome.Click += (b, e) =>
                {
                    StartActivity(typeof(ParaOndeVoceVai));
                };

                btnTabMapa.Click += (b, e) =>
                {
                    StartActivity(typeof(MapaRede));
                };

                btnTabLinhas.Click += (b, e) =>
                {
                    StartActivity(typeof(Linhas));
                };

                btnTabMetroaovivo.Click += (b, e) =>
                {
                    StartActivity(typeof(DiretoDoMetro));
                };

                btnTabSoftware.Click += (b, e) =>
                {
                    StartActivity(typeof(Informacoes));
                };

                btnTabConecta.Click += (b, e) =>
                {
                    // The last tab hands off to MetroConecta with this activity.
                    MetroConecta.CarregaMetroConecta(this);
                };
            }
        }
    }
}
