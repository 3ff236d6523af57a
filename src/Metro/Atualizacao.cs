/*
 * Shows the app's version history and offers a link to the app's store listing. OnCreate prepares
 * the database, takes the version list from GerenciadorVersaoAndroid, sorts it newest first and
 * adds two TableRows per version: a "version X.XX:" header and the change description. OnStart
 * queues a connectivity check on a thread-pool thread, and that check stores its result in the
 * conexao field. The btnVoltar click handler reads conexao to choose between opening the store
 * listing and showing a no-connection toast.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Core;

using Core.Model;

namespace Metro
{
    [Activity(Label = "Novidades")]
    public class Atualizacao : Activity
    {
        /// <summary>
        /// Set to the application context in OnCreate; the offline branch of the click handler uses
        /// it for its toast.
        /// </summary>
        private static Context context;
        /// <summary>
        /// Stays false until the background check in OnStart finishes, so a tap before then takes
        /// the no-connection branch.
        /// </summary>
        private bool conexao = false;
        
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Atualizacao);

            // Sets language, screen size class and SDK level; it must run before Utils.IsPhone is
            // read in the loop below.
            Utils.DetectarConfiguracao(this.ApplicationContext);

            context = this.ApplicationContext;

            var listaAtualizacoes = FindViewById<TableLayout>(Resource.Id.listaAtualizacoes);

            // Prepares the database before the version manager reads from it; CarregarBanco
            // swallows its own exceptions.
            Utils.CarregarBanco(this.ApplicationContext);
            GerenciadorVersaoAndroid gerenciador = new GerenciadorVersaoAndroid(Android.App.Application.Context);

            var botaoVoltar = FindViewById<ImageButton>(Resource.Id.btnVoltar);
            var titulo = FindViewById<TextView>(Resource.Id.txtTitulo);
            var versao = FindViewById<TextView>(Resource.Id.txtVersao);

            titulo.Text = gerenciador.VersaoNomeAplicativo;
            versao.Text = gerenciador.UltimaVersaoConhecidaFormatado;

            // Highest number first, e.g. 2.10, 2.05, 1.00.
            List<trj_versao> listagem = gerenciador.ListagemVersoes.OrderByDescending(v => v.numeroVersao).ToList(); 

            foreach (var item in listagem) 
            {
                TableRow trNumeroVersao = new TableRow(this);

                TextView txtNumeroVersao = new TextView(this);
                txtNumeroVersao.SetTextColor(Android.Graphics.Color.White);

                if (Utils.IsPhone())
                    txtNumeroVersao.SetTextSize(Android.Util.ComplexUnitType.Sp, Utils.FONT_SIZE_SMALL);
                else
                    txtNumeroVersao.SetTextSize(Android.Util.ComplexUnitType.Sp, Utils.FONT_SIZE_MEDIUM);

                // The invariant "0.00" format always uses a dot and two decimals, so 2.1 becomes
                // "2.10" on any device locale; the colon follows.
                txtNumeroVersao.Text = GetText(Resource.String.versao) + item.numeroVersao.ToString("0.00",CultureInfo.InvariantCulture) + ":";
                // Converts 5 dp of top and bottom padding to pixels for the current screen
                // density.
                txtNumeroVersao.SetPadding(0, Utils.DPToPixels(this.ApplicationContext, 5), 0, Utils.DPToPixels(this.ApplicationContext, 5) );

                trNumeroVersao.SetMinimumHeight(Utils.DPToPixels(this.ApplicationContext, 20));
                
                trNumeroVersao.SetVerticalGravity(GravityFlags.CenterVertical);
                trNumeroVersao.AddView(txtNumeroVersao);

                listaAtualizacoes.AddView(trNumeroVersao);

                // The second row of each pair holds the change text and has a taller minimum
                // height (50 dp) than the header row.
                TableRow trAtualizacao = new TableRow(this);

                TextView txtAtualizacao = new TextView(this);
                txtAtualizacao.SetTextColor(Android.Graphics.Color.White);

                if (Utils.IsPhone())
                    txtAtualizacao.SetTextSize(Android.Util.ComplexUnitType.Sp, Utils.FONT_SIZE_SMALL);
                else
                    txtAtualizacao.SetTextSize(Android.Util.ComplexUnitType.Sp, Utils.FONT_SIZE_MEDIUM);

                txtAtualizacao.Text = item.descricaoAlteracao;
                txtAtualizacao.SetPadding(0, Utils.DPToPixels(this.ApplicationContext, 10), 0, Utils.DPToPixels(this.ApplicationContext, 10)); 
                
                trAtualizacao.SetMinimumHeight(Utils.DPToPixels(this.ApplicationContext, 50));
                trAtualizacao.SetVerticalGravity(GravityFlags.CenterVertical);
                trAtualizacao.AddView(txtAtualizacao);
                listaAtualizacoes.AddView(trAtualizacao);
            }

            botaoVoltar.Click += btnVoltar_Click;
        }

        /// <summary>
        /// Called from the thread pool in OnStart, because Utils.VerificarConexao blocks on an HTTP
        /// request for up to 20 seconds.
        /// </summary>
        protected void VerificarConexao()
        {
            var connectivityManager = (ConnectivityManager)GetSystemService(ConnectivityService);

            conexao = Utils.VerificarConexao(connectivityManager);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Runs again each time the activity becomes visible, so conexao reflects the most
            // recent check.
            ThreadPool.QueueUserWorkItem(o => VerificarConexao());
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            Utils.DetectarConfiguracao(this.ApplicationContext);
        }
        
        /// <summary>
        /// Online, this opens the market URI for the package. If no app can handle the intent,
        /// StartActivity throws, and the catch shows a toast and logs the error.
        /// </summary>
        void btnVoltar_Click(object sender, EventArgs e)
        {
            if (conexao)
            {
                try
                {
                    // Builds the URI from this app's own package name, so it points at this app's
                    // listing.
                    Android.Net.Uri uri = Android.Net.Uri.Parse(String.Format("market://details?id={0}", ApplicationContext.PackageName));
                    Intent intent = new Intent(Intent.ActionView, uri);
                    StartActivity(intent);
                }
                catch (Exception ex)
                {
                    Toast.MakeText(this, GetText(Resource.String.erro_playstore), ToastLength.Short).Show();
                    Log.Error("Atualização", ex.Message);
                }
            }
            else
            {
                Toast.MakeText(context, context.GetText(Resource.String.sem_conexao_atualizar), ToastLength.Short).Show(); 
                return;
            }
        }
    }
}
