/*
 * Lets the user pick one station from a searchable list and hands its id back to the activity that
 * started this one for a result. The list uses EstacoesAdapter in PARA_ONDE_VOCE_VAI mode with the
 * same search wiring as Estacoes. A tap sets a Result.Ok intent carrying pontoId, then finishes.
 * LaunchMode Multiple gives each request its own instance.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Widget;
using System;
using Core.Model;
using System.Collections.Generic;
using Android.Views;

namespace Metro
{
    [Activity(Label = "Metro.DF", ConfigurationChanges = Global.AndroidConfigurationChanges, WindowSoftInputMode = Global.AndroidWindowSoftInputMode, LaunchMode = Android.Content.PM.LaunchMode.Multiple)]
    public class SelecionarEstacao : ListActivity
    {
        private Metro.EstacoesAdapter adapter;
        /// <summary>
        /// Adapter mode 0; Estacoes passes 1.
        /// </summary>
        private static int PARA_ONDE_VOCE_VAI = 0;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.SelecionarEstacao);

            Utils.DetectarConfiguracao(this.ApplicationContext);

            EditText edtBuscar = FindViewById<EditText>(Resource.Id.edtBuscar);

            ImageButton btnAtivaEditText = FindViewById<ImageButton>(Resource.Id.btnAtivarEditText);

            ListView listViewEstacoesMetro = FindViewById<ListView>(Android.Resource.Id.List);

            adapter = new EstacoesAdapter(this, PARA_ONDE_VOCE_VAI);
            listViewEstacoesMetro.Adapter = adapter;

            listViewEstacoesMetro.TextFilterEnabled = true;

            listViewEstacoesMetro.ItemClick += (sender, args) =>
            {
                int pontoId = Convert.ToInt32(args.Id);

                Intent intent = new Intent(this, typeof(ParaOndeVoceVai));
                intent.PutExtra("pontoId", pontoId);
                // The id travels only in the extras of the result intent, and finishing right
                // after this delivers it to the caller.
                SetResult(Result.Ok, intent);
                Finish();
            };

            edtBuscar.Click += (b, e) => adapter.FiltrarEstacoes(edtBuscar.Text + "");

            btnAtivaEditText.Click += (b, e) => adapter.FiltrarEstacoes(edtBuscar.Text + "");

            edtBuscar.KeyPress += (sender, e) =>
            {
                e.Handled = false;
                if (e.KeyCode == Keycode.Del) //backspace
                {
                    adapter.FiltrarEstacoes(edtBuscar.Text + "");
                    e.Handled = false;
                }

                if (e.KeyCode == Keycode.Back) //back
                {
                    e.Handled = false;
                    // Back from the search box finishes without SetResult, so the caller gets the
                    // default canceled result and no pontoId.
                    Finish();
                }
            };

            edtBuscar.TextChanged += (sender, e) =>
            {
                // The filter is reset with an empty string and then applied with the box's text; +
                // "" turns a null Text into an empty string.
                adapter.FiltrarEstacoes("");
                adapter.FiltrarEstacoes(edtBuscar.Text + "");
            };

        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            Utils.DetectarConfiguracao(this.ApplicationContext);
        }
    }
}
