/*
 * Shows a searchable list from EstacoesAdapter in LINHAS_ESTACAO mode and sends taps on it to
 * other screens. OnCreate binds the adapter to the list. It then wires the search box and its
 * button so that each edit, click or backspace re-runs the adapter's filter with the current text.
 * Tapping a row opens DetalheEstacao for that row's id. Each window focus gain calls ExibirTabBar.
 * On Back, the activity finishes and opens the phone or tablet home screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System;
using Core.Model;
using System.Collections.Generic;

namespace Metro
{
    [Activity(Label = "Metro.DF", ConfigurationChanges = Global.AndroidConfigurationChanges, WindowSoftInputMode = Global.AndroidWindowSoftInputMode, LaunchMode = Android.Content.PM.LaunchMode.SingleInstance)]
    public class Estacoes : ListActivity
    {
        /// <summary>
        /// Kept in a field so the search handlers, which outlive OnCreate, filter the same adapter
        /// the list shows.
        /// </summary>
        private Metro.EstacoesAdapter adapter;
        /// <summary>
        /// Mode value passed to EstacoesAdapter; SelecionarEstacao builds the same adapter with 0
        /// instead.
        /// </summary>
        private static int LINHAS_ESTACAO = 1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.Estacoes);

            Utils.DetectarConfiguracao(this.ApplicationContext);

            // Hardware acceleration is set on the window only for API levels 11 to 13; other
            // versions keep their default.
            if (Build.VERSION.SdkInt == BuildVersionCodes.Honeycomb || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr1 || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr2)
            {
                this.Window.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
            }

            ImageButton btnParaOndeVaiPontosMetro = FindViewById<ImageButton>(Resource.Id.btnListaParaOndeVaiPontos);
            // Marks this button as the active one in the layout's button bar.
            btnParaOndeVaiPontosMetro.Pressed = true;
            btnParaOndeVaiPontosMetro.Focusable = true;

            ImageButton btnMapaRedePontosMetro = FindViewById<ImageButton>(Resource.Id.btnListaMapaRedePontos);

            EditText edtBuscar = FindViewById<EditText>(Resource.Id.edtBuscar);

            ImageButton btnAtivaEditText = FindViewById<ImageButton>(Resource.Id.btnAtivarEditText);

            ListView listViewEstacoesMetro = FindViewById<ListView>(Android.Resource.Id.List);

            adapter = new EstacoesAdapter(this, LINHAS_ESTACAO);
            listViewEstacoesMetro.Adapter = adapter;

            listViewEstacoesMetro.TextFilterEnabled = true;

            listViewEstacoesMetro.ItemClick += (sender, args) =>
            {
                // The adapter's row id is passed on as pontoId, and a fixed linhaId of 0 goes with
                // it to DetalheEstacao.
                int pontoId = Convert.ToInt32(args.Id);

                Intent intent = new Intent(this, typeof(DetalheEstacao));
                intent.PutExtra("pontoId", pontoId);
                intent.PutExtra("linhaId", 0);
                StartActivity(intent);
            };

            btnParaOndeVaiPontosMetro.Click += (b, e) =>
            {
                StartActivity(typeof(Linhas));
            };

            // Appending an empty string turns a null Text into "", so the filter always receives a
            // string.
            edtBuscar.Click += (b, e) => adapter.FiltrarEstacoes(edtBuscar.Text + "");

            btnAtivaEditText.Click += (b, e) => adapter.FiltrarEstacoes(edtBuscar.Text + "");

            edtBuscar.KeyPress += (sender, e) =>
            {
                // Handled stays false so every key, backspace included, still reaches the
                // EditText; TextChanged then filters again with the edited text.
                e.Handled = false;
                if (e.KeyCode == Keycode.Del) //backspace
                {
                    adapter.FiltrarEstacoes(edtBuscar.Text + "");
                    e.Handled = false;
                }

                // Back pressed while typing calls Finish directly, which skips OnBackPressed and
                // so opens no home screen.
                if (e.KeyCode == Keycode.Back) //back
                {
                    e.Handled = false;
                    Finish();
                }
            };

            edtBuscar.TextChanged += (sender, e) =>
            {
                // The filter is reset with an empty string before the current text is applied.
                adapter.FiltrarEstacoes("");
                adapter.FiltrarEstacoes(edtBuscar.Text + "");
            };
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // Configuration is detected again after a restore, as in OnCreate.
            Utils.DetectarConfiguracao(this.ApplicationContext);
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);

            if (hasFocus)
                this.ExibirTabBar();
        }

        public override void OnBackPressed()
        {
            // The base call finishes this activity; the home screen for the device type is then
            // started in its place.
            base.OnBackPressed();

            if (Utils.IsPhone())
                StartActivity(typeof(Home));
            else
                StartActivity(typeof(HomeTablet));
        }

        private bool abasLigadas;

        /// <summary>
        /// Tablets only; the buttons are wired on the first focus gain only.
        /// </summary>
        protected void ExibirTabBar()
        {
            if (!Utils.IsPhone())
            {
                var btnParaOndeVaiListaEstacao = FindViewById<ImageButton>(Resource.Id.btnParaOndeVaiListaEstacao);
                var btnMapaRedeListaEstacao = FindViewById<ImageButton>(Resource.Id.btnMapaRedeListaEstacao);
                var btnLinhasListaEstacao = FindViewById<ImageButton>(Resource.Id.btnLinhasListaEstacao);
                var btnDiretoDoMetroListaEstacao = FindViewById<ImageButton>(Resource.Id.btnDiretoDoMetroListaEstacao);
                var btnInformacoesListaEstacao = FindViewById<ImageButton>(Resource.Id.btnInformacoesListaEstacao);
                var btnMetroConectaListaEstacao = FindViewById<ImageButton>(Resource.Id.btnMetroConectaListaEstacao);

                btnLinhasListaEstacao.Pressed = true;
                btnLinhasListaEstacao.Focusable = true;

                // Click uses +=, so wiring on every focus gain would stack handlers and one tap
                // would start a screen several times. The flag lets the pressed state above be
                // reapplied on each call while the handlers are added only once.
                if (abasLigadas) return;
                abasLigadas = true;

                btnParaOndeVaiListaEstacao.Click += (b, e) =>
                {
                    StartActivity(typeof(ParaOndeVoceVai));
                };
                btnMapaRedeListaEstacao.Click += (b, e) =>
                {
                    StartActivity(typeof(MapaRede));
                };

                btnLinhasListaEstacao.Click += (b, e) =>
                {
                    StartActivity(typeof(Linhas));
                };

                btnDiretoDoMetroListaEstacao.Click += (b, e) =>
                {
                    StartActivity(typeof(DiretoDoMetro));
                };
                btnInformacoesListaEstacao.Click += (b, e) =>
                {
                    StartActivity(typeof(Informacoes));
                };
                btnMetroConectaListaEstacao.Click += (b, e) =>
                {
                    MetroConecta.CarregaMetroConecta(this);
                };
            }
        }
    }
}
