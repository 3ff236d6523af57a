/*
 * Resolves a route between two stations and lays it out as a table of steps. OnCreate reads the
 * origem and destino extras, loads the database, builds a graph from SQLite and solves it with a
 * Resolvedor using the cost kinds Tempo, Baldeacao and Financeiro. It then fills the header with
 * names and costs. Each step becomes a row with a type icon and its text, followed by one button
 * per note; tapping a note shows its full text in a dialog. The origin and destination labels call
 * Utils.CarregarMapaArredores only once VerificarConexao, queued from OnStart on the thread pool,
 * has set conexao.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Core;
using Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Metro
{
    [Activity(Label = "Metro.DF", ConfigurationChanges = Global.AndroidConfigurationChanges, WindowSoftInputMode = Global.AndroidWindowSoftInputMode)]
    public class Trajeto : Activity
    {
        /// <summary>
        /// Stays false until the background check started in OnStart has finished. The click
        /// handlers read it at tap time, so taps made before then show the toast.
        /// </summary>
        protected bool conexao = false;
        /// <summary>
        /// Holds the notes of the step being laid out and is replaced for each step that has notes.
        /// Note clicks read the arrays instead, so later replacements don't affect them.
        /// </summary>
        protected List<trj_observacao> Observacoes { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Trajeto);

            Utils.DetectarConfiguracao(this.ApplicationContext);

            // Both values arrive as strings and are passed unchanged to Resolver.
            string origem = Intent.GetStringExtra("origem");
            string destino = Intent.GetStringExtra("destino");

            TableLayout tblPasso = FindViewById<TableLayout>(Resource.Id.tblPasso);
            TextView txtOrigem = FindViewById<TextView>(Resource.Id.txtOrigem);
            TextView txtDestino = FindViewById<TextView>(Resource.Id.txtDestino);
            TextView txtCustoTempo = FindViewById<TextView>(Resource.Id.txtCustoTempo);
            TextView txtCustoFinanceiro = FindViewById<TextView>(Resource.Id.txtCustoFinanceiro);
            TextView txtCustoDetalhe = FindViewById<TextView>(Resource.Id.txtCustoDetalhe);
            TextView txtInformacoes = FindViewById<TextView>(Resource.Id.txtInformacoes);
            TextView txtEstacaoOrigem = FindViewById<TextView>(Resource.Id.txtEstacaoOrigem);
            ImageView imgEmpresaOrigem = FindViewById<ImageView>(Resource.Id.imgEmpresaOrigem);
            TextView txtEstacaoDestino = FindViewById<TextView>(Resource.Id.txtEstacaoDestino);
            ImageView imgEmpresaDestino = FindViewById<ImageView>(Resource.Id.imgEmpresaDestino);
            // Reassigned for every note. The click handlers take the button from sender, so they
            // never depend on which button this variable holds last.
            Button btnItemTrajeto = null;

            // Text cells get weight 1 and image cells weight 0, so in each row the icon keeps its
            // natural width and the text fills the rest.
            TableRow.LayoutParams paramsTexto = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            paramsTexto.Weight = 1f;
            paramsTexto.Gravity = GravityFlags.CenterVertical;

            TableRow.LayoutParams paramsImageFixed = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            paramsImageFixed.Weight = 0f;
            paramsImageFixed.Gravity = GravityFlags.CenterVertical;

            TableRow.LayoutParams paramsItemTrajeto = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            paramsItemTrajeto.Weight = 1f;
            // The 5 dp gap under each note button is converted to pixels for the screen's density.
            paramsItemTrajeto.BottomMargin = Utils.DPToPixels(this.ApplicationContext, 5);

            // The database must be loaded before the graph is built from Database.Connection.
            Utils.CarregarBanco(this.ApplicationContext);

            Core.Grafo grafo = GrafoFabricaSqLite.Fabricar(Database.Connection, true);

            // Three cost kinds are handed to the resolver in this order: Tempo, Baldeacao,
            // Financeiro.
            List<ECustoTipo> custoTipoList = new List<ECustoTipo>();
            custoTipoList.Add(ECustoTipo.Tempo);
            custoTipoList.Add(ECustoTipo.Baldeacao);
            custoTipoList.Add(ECustoTipo.Financeiro);

            Core.Resolvedor resolvedor = new Resolvedor(grafo, custoTipoList);
            Core.Trajeto trajeto = resolvedor.Resolver(origem, destino);

            txtOrigem.Text = trajeto.Origem.Nome;
            txtDestino.Text = trajeto.Destino.Nome;
            txtCustoTempo.Text = trajeto.CustoTempoFormatado;
            txtCustoFinanceiro.Text = trajeto.CustoFinanceiroFormatado;
            // The Baldeacao cost is shown raw through ToString, unlike the formatted CustoTempo
            // and CustoFinanceiro values.
            txtCustoDetalhe.Text = trajeto.Custos[ECustoTipo.Baldeacao].ToString();

            int i = 0;
            // Rows are step indexes and columns note indexes, as many as the step with the most notes.
            int maxObservacoes = trajeto.Passos.Select(p => p.Observacoes == null ? 0 : p.Observacoes.Count).DefaultIfEmpty(0).Max();
            // For example, three steps with 0, 2 and 1 notes give maxObservacoes 2 and two 3 by 2
            // arrays. DefaultIfEmpty keeps Max from throwing when there are no steps.
            string[,] tituloObservacao = new string[trajeto.Passos.Count, maxObservacoes];
            string[,] conteudoObservacao = new string[trajeto.Passos.Count, maxObservacoes];

            foreach (TrajetoPasso trajetoPasso in trajeto.Passos)
            {
                TableRow tableRow = new TableRow(this);

                ImageView imagemTipo = new ImageView(this);
                // The icon is found by drawable name, taken from the step type, at run time rather
                // than through a Resource constant.
                var imagem = Resources.GetIdentifier(Util.ImagemTipoPasso(trajetoPasso.Tipo), "drawable", this.ApplicationInfo.PackageName);
                imagemTipo.SetImageResource(imagem);
                imagemTipo.SetPadding(0, Utils.DPToPixels(this.ApplicationContext, 10), Utils.DPToPixels(this.ApplicationContext, 10), Utils.DPToPixels(this.ApplicationContext, 10));
                tableRow.AddView(imagemTipo, paramsImageFixed);

                TextView textView = new TextView(this);
                textView.Text = trajetoPasso.Texto;
                if (Utils.IsPhone())
                {
                    textView.SetTextSize(ComplexUnitType.Sp, Utils.FONT_SIZE_SMALL);
                }
                else
                {
                    textView.SetTextSize(ComplexUnitType.Sp, Utils.FONT_SIZE_MEDIUM);
                }
                textView.SetPadding(0, Utils.DPToPixels(this.ApplicationContext, 5), 0, Utils.DPToPixels(this.ApplicationContext, 5));
                textView.SetTextColor(Color.White);
                tableRow.AddView(textView, paramsTexto);

                // The step row is added before its notes so that each note button appears directly
                // under its step.
                tblPasso.AddView(tableRow, new TableLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

                if (trajetoPasso.Observacoes != null)
                {
                    // Only steps with a notes list get note rows; a null list adds nothing.
                    Observacoes = trajetoPasso.Observacoes;
                    for (int j = 0; j < Observacoes.Count; j++)
                    {
                        TableRow tableRowObservacao = new TableRow(this);

                        // An empty ImageView fills the icon column so the note button lines up
                        // with the step text above it.
                        ImageView imagemObservacao = new ImageView(this);

                        tableRowObservacao.AddView(imagemObservacao, paramsImageFixed);

                        btnItemTrajeto = new Button(this);
                        // The step index goes in Id and the note index in Tag. For example, the
                        // second note of the first step gets Id 0 and Tag 1, and the handler reads
                        // both back to index the arrays.
                        btnItemTrajeto.Id = i;
                        btnItemTrajeto.Tag = j;
                        btnItemTrajeto.Text = Observacoes[j].textoReduzido;
                        btnItemTrajeto.SetBackgroundResource(Resource.Drawable.button_informacao);

                        btnItemTrajeto.SetTextColor(Color.White);
                        if (Utils.IsPhone())
                        {
                            btnItemTrajeto.SetTextSize(ComplexUnitType.Sp, Utils.FONT_SIZE_SMALL);
                        }
                        else
                        {
                            btnItemTrajeto.SetTextSize(ComplexUnitType.Sp, Utils.FONT_SIZE_MEDIUM);
                        }
                        btnItemTrajeto.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
                        btnItemTrajeto.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                        tableRowObservacao.AddView(btnItemTrajeto, paramsItemTrajeto);

                        tblPasso.AddView(tableRowObservacao, new TableLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

                        // Title and full text are stored by step and note index for the dialog
                        // shown on tap.
                        tituloObservacao[i, j] = Observacoes[j].titulo;
                        conteudoObservacao[i, j] = Observacoes[j].textoCompleto;

                        btnItemTrajeto.Click += (sender, e) =>
                        {
                            int indicePasso = ((Button)sender).Id;
                            // Tag comes back as a Java object, so its text is parsed back into an
                            // int.
                            int indiceObservacao = Int32.Parse(((Button)sender).Tag.ToString());

                            AlertDialogCustom.ExibirAlertDialog(this, tituloObservacao[indicePasso, indiceObservacao], conteudoObservacao[indicePasso, indiceObservacao], null, GetText(Resource.String.label_ok), false, false, null, null);
                        };
                    }
                }

                // Advanced for every step, with or without notes, so i always matches the step's
                // row in the arrays.
                i++;
            }

            // The Empresa icons are looked up by drawable name, the same way as the step icons.
            var idImagemEmpresaOrigem = this.Resources.GetIdentifier(Util.ImagemTipoEmpresa(trajeto.LinhaOrigem.Empresa), "drawable", this.ApplicationInfo.PackageName);
            var idImagemEmpresaDestino = this.Resources.GetIdentifier(Util.ImagemTipoEmpresa(trajeto.LinhaDestino.Empresa), "drawable", this.ApplicationInfo.PackageName);

            // The label joins the NomeTipoEmpresa text and the station name directly, adding no
            // separator of its own.
            txtEstacaoOrigem.Text = Util.NomeTipoEmpresa(trajeto.LinhaOrigem.Empresa) + trajeto.Origem.Nome;
            imgEmpresaOrigem.SetImageResource(idImagemEmpresaOrigem);

            txtEstacaoDestino.Text = Util.NomeTipoEmpresa(trajeto.LinhaDestino.Empresa) + trajeto.Destino.Nome;
            imgEmpresaDestino.SetImageResource(idImagemEmpresaDestino);

            // Each of the four labels and icons checks conexao when tapped; when it is false, a
            // toast is shown instead of the map.
            txtEstacaoOrigem.Click += (b, e) =>
            {
                if (conexao)
                {
                    Utils.CarregarMapaArredores(Android.App.Application.Context, trajeto.Origem.Latitude, trajeto.Origem.Longitude);
                }
                else
                {
                    Toast.MakeText(this, GetText(Resource.String.aviso_mapa_internet), ToastLength.Short).Show();
                }
            };

            imgEmpresaOrigem.Click += (b, e) =>
            {
                if (conexao)
                {
                    Utils.CarregarMapaArredores(Android.App.Application.Context, trajeto.Origem.Latitude, trajeto.Origem.Longitude);
                }
                else
                {
                    Toast.MakeText(this, GetText(Resource.String.aviso_mapa_internet), ToastLength.Short).Show();
                }
            };

            txtEstacaoDestino.Click += (b, e) =>
            {
                if (conexao)
                {
                    Utils.CarregarMapaArredores(Android.App.Application.Context, trajeto.Destino.Latitude, trajeto.Destino.Longitude);
                }
                else
                {
                    Toast.MakeText(this, GetText(Resource.String.aviso_mapa_internet), ToastLength.Short).Show();
                }
            };

            imgEmpresaDestino.Click += (b, e) =>
            {
                if (conexao)
                {
                    Utils.CarregarMapaArredores(Android.App.Application.Context, trajeto.Destino.Latitude, trajeto.Destino.Longitude);
                }
                else
                {
                    Toast.MakeText(this, GetText(Resource.String.aviso_mapa_internet), ToastLength.Short).Show();
                }
            };
        }

        protected void VerificarConexao()
        {
            // Runs on a thread-pool thread queued from OnStart and only stores the result in
            // conexao.
            conexao = Utils.VerificarConexao((Android.Net.ConnectivityManager)GetSystemService(Context.ConnectivityService));
        }

        /// <summary>
        /// The tablet tab bar is shown on every focus gain; its buttons are wired on the first one.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            if (hasFocus)
                this.ExibirTabBar();
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The check runs off the UI thread, so OnStart does not wait on the connectivity
            // query. It runs again on every start, so conexao can change after the user returns to
            // the screen.
            ThreadPool.QueueUserWorkItem(o => VerificarConexao());
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            Utils.DetectarConfiguracao(this.ApplicationContext);
        }

        /// <summary>
        /// Set on the first tablet focus gain so the tab handlers below are attached once; later
        /// calls only reapply the pressed state.
        /// </summary>
        private bool abasLigadas;

        protected void ExibirTabBar()
        {
            if (!Utils.IsPhone())
            {
                var btnParaOndeVaiTrajeto = FindViewById<ImageButton>(Resource.Id.btnParaOndeVaiTrajeto);
                var btnMapaRedeTrajeto = FindViewById<ImageButton>(Resource.Id.btnMapaRedeTrajeto);
                var btnLinhasTrajeto = FindViewById<ImageButton>(Resource.Id.btnLinhasTrajeto);
                var btnDiretoDoMetroTrajeto = FindViewById<ImageButton>(Resource.Id.btnDiretoDoMetroTrajeto);
                var btnInformacoesTrajeto = FindViewById<ImageButton>(Resource.Id.btnInformacoesTrajeto);
                var btnMetroConectaTrajeto = FindViewById<ImageButton>(Resource.Id.btnMetroConectaTrajeto);

                // The ParaOndeVai tab is the one shown pressed on this screen.
                btnParaOndeVaiTrajeto.Pressed = true;
                btnParaOndeVaiTrajeto.Focusable = true;

                if (abasLigadas) return;
                abasLigadas = true;

                btnParaOndeVaiTrajeto.Click += (b, e) =>
                {
                    StartActivity(typeof(ParaOndeVoceVai));
                };

                btnMapaRedeTrajeto.Click += (b, e) =>
                {
                    StartActivity(typeof(MapaRede));
                };
                btnLinhasTrajeto.Click += (b, e) =>
                {
                    StartActivity(typeof(Linhas));
                };
                btnDiretoDoMetroTrajeto.Click += (b, e) =>
                {
                    StartActivity(typeof(DiretoDoMetro));
                };
                btnInformacoesTrajeto.Click += (b, e) =>
                {
                    StartActivity(typeof(Informacoes));
                };
                // This tab calls MetroConecta.CarregaMetroConecta with this activity instead of
                // starting an activity by type.
                btnMetroConectaTrajeto.Click += (b, e) =>
                {
                    MetroConecta.CarregaMetroConecta(this);
                };
            }
        }
    }
}
