/*
 * Shows a live status board for transit lines, fetched from a web service after a connectivity
 * check and, on phones, a one-time data-usage consent. OnCreate shows a cancellable progress
 * dialog and queues CarregarDiretoDoMetro on a thread-pool thread. That thread may block until the
 * consent dialog, run on the UI thread, reports the user's answer. It then starts
 * RequisicaoWebService, whose completion event runs CarregouDiretoDoMetro. That method builds the
 * table on the UI thread, or shows an error dialog aimed at the home screen. Cancelling, or
 * destroying the activity, aborts the request still held in RequisicaoStatusLinhas.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Threading;
using Core.Status;

namespace Metro
{
    [Activity(Label = "@string/app_name", Theme = "@style/CustomActionBarTheme")]            
    public class DiretoDoMetro : Activity
    {
        /// <summary>
        /// Created in OnCreate and dismissed from several paths: cancel, no connection, consent
        /// refused, and a successful load.
        /// </summary>
        public ProgressDialogCustom progress;
        /// <summary>
        /// Written by the consent callback on the UI thread and read by the worker thread after the
        /// AutoResetEvent is signalled. The Set/WaitOne pair orders the write before the read.
        /// </summary>
        public bool concordouConsumo = false;
        /// <summary>
        /// Holds the request in flight so that CancelarDiretoDoMetro can abort it. It stays null
        /// until RealizarRequisicaoDiretoDoMetro runs.
        /// </summary>
        public RequisicaoWebService RequisicaoStatusLinhas { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Runs before any layout decision, because later branches rely on Utils.IsPhone,
            // IsSmall and GetDensidade, which are presumably filled in here.
            Utils.DetectarConfiguracao(this.ApplicationContext);      
            
            progress = new ProgressDialogCustom(this);
                    
            progress.Show();

            // Loading runs off the UI thread because CarregarDiretoDoMetro may block on WaitOne
            // while waiting for the consent dialog. Blocking the UI thread there would deadlock,
            // since the dialog needs the UI thread to show and respond.
            ThreadPool.QueueUserWorkItem(o => CarregarDiretoDoMetro());

            // The handler is attached after the work item is queued. Cancelling aborts any request
            // already started and leaves the screen. Phones return to Home, while tablets go to
            // SemConexao with source "sem_conexao".
            progress.CancelEvent += delegate
            {
                progress.Dismiss();

                CancelarDiretoDoMetro();
                if (Utils.IsPhone())
                {
                    StartActivity(typeof(Home));
                }
                else
                {
                    Intent i = new Intent(this, typeof(SemConexao));
                    i.PutExtra("source", "sem_conexao");
                    this.StartActivity(i);
                }

            };
        }

        /// <summary>
        /// Runs on a thread-pool thread. Without a connection it goes straight to SemConexao. On a
        /// tablet, or on a phone whose saved consent flag is already true, it requests at once. On
        /// a phone with no saved consent it first asks the user and requests only if they agree.
        /// </summary>
        protected void CarregarDiretoDoMetro()
        {
            if (Utils.VerificarConexao((ConnectivityManager)GetSystemService(Context.ConnectivityService)))
            {
                if (Utils.IsPhone())
                {
                    // The flag is stored under preference file "AvisoConsumoDados" with key
                    // "consumoDados_direto". It is set to true only by the positive button in
                    // AlertConcordarConsumoDados, so after one agreement the question is skipped.
                    if (!Utils.GetSharedPreferences(global::Android.App.Application.Context, "AvisoConsumoDados", "consumoDados_direto"))

                    {
                        // Starts unsignalled, so WaitOne below blocks until the dialog callback
                        // calls Set.
                        var respostaRecebida = new AutoResetEvent(false);

                        RunOnUiThread(() =>
                        {
                            AlertConcordarConsumoDados((concordou) =>
                            {
                                this.concordouConsumo = concordou;
                                respostaRecebida.Set();
                            });
                        });

                        // Blocks this worker thread until the user presses a dialog button. The
                        // dialog is not cancelable, so only one of the two buttons can release it.
                        respostaRecebida.WaitOne();

                        // On refusal nothing more happens here. The negative button has already
                        // dismissed the progress dialog and opened Home.
                        if (concordouConsumo)
                        {
                            RealizarRequisicaoDiretoDoMetro();
                        }
                    }
                    else
                        RealizarRequisicaoDiretoDoMetro();
                }
                else
                    RealizarRequisicaoDiretoDoMetro();
            }
            else
            {
                // Starting activities and dismissing the dialog must happen on the UI thread, and
                // this method runs on a worker thread.
                RunOnUiThread(() =>
                {
                    progress.Dismiss();
                    Intent i = new Intent(this, typeof(SemConexao));
                    i.PutExtra("source", "sem_conexao");
                    this.StartActivity(i);
                });
            }
        }

        /// <summary>
        /// A new request object replaces any earlier one. Only the latest can then be aborted by
        /// CancelarDiretoDoMetro. The handler is attached before IniciarRequisicao so that a quick
        /// completion is not missed.
        /// </summary>
        protected void RealizarRequisicaoDiretoDoMetro()
        {
            RequisicaoStatusLinhas = new RequisicaoWebService();
            RequisicaoStatusLinhas.OnCarregouStatusLinhas += delegate { this.CarregouDiretoDoMetro(); };

            RequisicaoStatusLinhas.IniciarRequisicao();
        }

        /// <summary>
        /// A null request means nothing was started yet, for example while the consent dialog is
        /// still open. In that case there is nothing to abort.
        /// </summary>
        protected void CancelarDiretoDoMetro()
        {
            if (RequisicaoStatusLinhas != null)
                RequisicaoStatusLinhas.AbortarRequisicao();
        }

        /// <summary>
        /// These two are static, so their values are shared by every instance and persist across
        /// activities in the process. Only the non-phone branch below assigns them. On a phone they
        /// keep their default of zero unless set earlier, and they are still used in the metro
        /// rows' status padding.
        /// </summary>
        private static int PADDING_TEXTO;
        private static int MINIMUM_HEIGHT_ROW;
        /// <summary>
        /// Runs when the request raises OnCarregouStatusLinhas, and marshals all view work onto the
        /// UI thread. On success it replaces the content view and fills the table. It adds one
        /// header text with the first item's source and date, then one block per item according to
        /// its Tipo. Each block is made of rows and 1-pixel white separators.
        /// </summary>
        protected void CarregouDiretoDoMetro()
        {            
            // The error branch does not read the status list at all. It only builds a home Intent
            // by device type and hands it to the alert helper.
            if(!RequisicaoStatusLinhas.Erro)
                RunOnUiThread(() =>
                          {
                              SetContentView(Resource.Layout.DiretoDoMetroLayout);
                    
                              // The layout must be set before ExibirTabBar, because that method
                              // looks up the tab buttons with FindViewById.
                              ExibirTabBar();

                              progress.Dismiss();

                              // The list is used as non-empty: element 0 supplies the header text
                              // and the dialog title for metro rows. Indexing an empty List
                              // throws.
                              var lstMetro = RequisicaoStatusLinhas.GetStatusLinhas();

                              if (!Utils.IsPhone()) {
                                  // HDPI tablets get 16 dp text padding and 80 dp minimum row
                                  // height. Other tablet densities get 42 dp and 100 dp. Both are
                                  // later converted to pixels by DPToPixels.
                                  if (Utils.GetDensidade(this.ApplicationContext) == Utils.DENSIDADE_HDPI)
                                  {
                                      PADDING_TEXTO = 16;
                                      MINIMUM_HEIGHT_ROW = 80;
                                  }
                                  else
                                  {
                                      PADDING_TEXTO = 42;
                                      MINIMUM_HEIGHT_ROW = 100;
                                  }
                              }

                              TableLayout tableLayout = FindViewById<TableLayout>(Resource.Id.tableLayoutDiretoDoMetro);
                              tableLayout.SetPadding(Utils.DPToPixels(ApplicationContext, 12),
                                                    Utils.DPToPixels(ApplicationContext, 6),
                                                    Utils.DPToPixels(ApplicationContext, 12),
                                                    Utils.DPToPixels(ApplicationContext, 12));

                              // The height of 1 is in raw pixels, not dp. Every separator line
                              // added with these params is therefore one pixel tall at any
                              // density.
                              LinearLayout.LayoutParams lParams = new LinearLayout.LayoutParams(
                                  LinearLayout.LayoutParams.MatchParent, 1);                              

                              // Left and right params both have weight 1, so the TableRow shares
                              // any extra width between the views that use them. The right params
                              // add right gravity, which pushes the status image toward the
                              // trailing edge of its share.
                              TableRow.LayoutParams lParamsLeft = new TableRow.LayoutParams(
                                  TableRow.LayoutParams.WrapContent, TableRow.LayoutParams.WrapContent);
                              lParamsLeft.Gravity = GravityFlags.CenterVertical;
                              lParamsLeft.Weight = 1;

                              TableRow.LayoutParams lParamsRight = new TableRow.LayoutParams(
                                  TableRow.LayoutParams.WrapContent, TableRow.LayoutParams.WrapContent);
                              lParamsRight.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                              lParamsRight.Weight = 1;

                              TextView lastUpdate = new TextView(this);
                              lastUpdate.Text = lstMetro[0].FonteEDataAtualizacao;
                              lastUpdate.SetTextColor(Color.White);
                              lastUpdate.SetTextSize(Android.Util.ComplexUnitType.Sp, 16f);
                              if (!Utils.IsPhone())
                              {
                                  lastUpdate.SetPadding(Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), 0, Utils.DPToPixels(ApplicationContext, PADDING_TEXTO));
                              }
                              else
                              {
                                  lastUpdate.SetPadding(0, 0, 0, Utils.DPToPixels(ApplicationContext, 7));
                              }

                              tableLayout.AddView(lastUpdate);

                              // Views are created fresh for each item, because a view can have
                              // only one parent. The icon view is created even when IsSmall leaves
                              // it unused.
                              foreach (var registro in lstMetro)
                              {
                                  // Every item starts with a separator above it. For the non-metro
                                  // types this is followed by a source and date line and a second
                                  // separator of their own.
                                  View horizontalline = new View(this);
                                  horizontalline.SetBackgroundResource(Resource.Color.White);

                                  tableLayout.AddView(horizontalline, lParams);

                                  ImageView table_image = new ImageView(this);
                                  table_image.SetPadding(0, Utils.DPToPixels(ApplicationContext, 7), Utils.DPToPixels(ApplicationContext, 7), Utils.DPToPixels(ApplicationContext, 7));
                                  
                                  TextView table_nome = new TextView(this);
                                  TextView table_Situacao = new TextView(this);

                                  table_nome.SetTextSize(Android.Util.ComplexUnitType.Sp, 16f);
                                  table_nome.SetTextColor(Color.White);
                                  table_nome.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

                                  table_Situacao.SetTextSize(Android.Util.ComplexUnitType.Sp, 16f);

                                  if (!Utils.IsPhone())
                                  {
                                      table_Situacao.SetPadding(0, 0, Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), 0);
                                  }

                                  // The status image sits between the name and the status text.
                                  // Its right padding keeps it off the text that follows.
                                  ImageView table_sitImg = new ImageView(this);
                                  table_sitImg.SetPadding(0, 0, Utils.DPToPixels(ApplicationContext, 7), 0);
                                  table_Situacao.SetTextColor(Color.White);

                                  if (registro.Tipo == StatusLinha.TIPO_METRO) {
                                      

                                      TableRow registroMetro = new TableRow(this);
                                      // The row Id takes the item's Codigo. The click handler
                                      // below uses it to find the item again in lstMetro.
                                      registroMetro.Id = registro.Codigo;
                                      if (Utils.IsPhone()) {
                                          registroMetro.SetMinimumHeight(Utils.DPToPixels(ApplicationContext, 50));
                                          registroMetro.SetPadding(0, Utils.DPToPixels(ApplicationContext, 7), 0, 
                                                                   Utils.DPToPixels(ApplicationContext, 7));                                         
                                      }
                                      else
                                      {
                                          registroMetro.SetMinimumHeight(Utils.DPToPixels(ApplicationContext, MINIMUM_HEIGHT_ROW));
                                          registroMetro.SetPadding(Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), 0, 
                                                                   Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), 0);
                                      }

                                      // Small screens drop the leading line icon to save width.
                                      // The name then becomes the first cell.
                                      if (!Utils.IsSmall())
                                      {
                                          table_image.SetImageResource(Resource.Drawable.icons_health_status_3_line);
                                          registroMetro.AddView(table_image, lParamsLeft);
                                      }

                                      table_nome.Text = registro.Nome;
                                      registroMetro.AddView(table_nome, lParamsLeft);

                                      // The drawable is looked up by the name sent in
                                      // SituacaoImagem. Resources.GetIdentifier returns 0 when the
                                      // package has no drawable of that name.
                                      int drawableResourceId = this.Resources.GetIdentifier(registro.SituacaoImagem, "drawable", this.ApplicationInfo.PackageName);

                                      table_sitImg.SetImageResource(drawableResourceId);
                                      registroMetro.AddView(table_sitImg, lParamsRight);

                                      table_Situacao.Text = registro.SituacaoNome;
                                      // This applies PADDING_TEXTO on phones too, unlike the
                                      // tablet-only padding above. On a phone it uses whatever
                                      // value the static field currently holds.
                                      table_Situacao.SetPadding(0, 0, Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), 0);
                                      registroMetro.AddView(table_Situacao, lParamsLeft);

                                      tableLayout.AddView(registroMetro, new TableLayout.LayoutParams(
                                          TableLayout.LayoutParams.MatchParent, TableLayout.LayoutParams.WrapContent));
                                      // The handler searches by Codigo instead of capturing
                                      // registro, and FindIndex returns the first match. If two
                                      // items shared a Codigo, both rows would open the first
                                      // one's description. The dialog title is the header source
                                      // and date from item 0, not the item's own. Empty or null
                                      // descriptions open nothing.
                                      registroMetro.Click += delegate {
                                          int index = lstMetro.FindIndex(o => o.Codigo == registroMetro.Id);
                                          if (!string.IsNullOrEmpty(lstMetro[index].SituacaoDescricao))
                                          {
                                              AlertDialogCustom.ExibirAlertDialog(this, lstMetro[0].FonteEDataAtualizacao, lstMetro[index].SituacaoDescricao, null, GetText(Resource.String.btn_fechar), false, false);
                                          }
                                      };

                                  }
                                  else if (registro.Tipo == StatusLinha.TIPO_VIA_MOBILIDADE)
                                  {
                                      TextView fonteData = new TextView(this);
                                      View horizontalline2 = new View(this);
                                      TableRow registroViaMobilidade = new TableRow(this);
                                      View horizontalline3 = new View(this);

                                      fonteData.Text = registro.FonteEDataAtualizacao;
                                      fonteData.SetTextColor(Color.White);
                                      fonteData.SetTextSize(Android.Util.ComplexUnitType.Sp, 16f);
                                      if (!Utils.IsPhone())
                                      {
                                          fonteData.SetPadding(Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), 0, Utils.DPToPixels(ApplicationContext, PADDING_TEXTO));
                                          registroViaMobilidade.SetMinimumHeight(Utils.DPToPixels(ApplicationContext, MINIMUM_HEIGHT_ROW));
                                          registroViaMobilidade.SetPadding(Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), 0, 
                                                                  Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), 0);
                                      }
                                      else {
                                          fonteData.SetPadding(0, Utils.DPToPixels(ApplicationContext, 7), 0, Utils.DPToPixels(ApplicationContext, 7));
                                          registroViaMobilidade.SetMinimumHeight(Utils.DPToPixels(ApplicationContext, 50));
                                          registroViaMobilidade.SetPadding(0, Utils.DPToPixels(ApplicationContext, 7), 0, 
                                                                  Utils.DPToPixels(ApplicationContext, 7));
                                      }
                                      tableLayout.AddView(fonteData);

                                      horizontalline2.SetBackgroundResource(Resource.Color.White);

                                      tableLayout.AddView(horizontalline2, lParams);

                                      registroViaMobilidade.Id = registro.Codigo;
                                      if (!Utils.IsSmall())
                                      {
                                          table_image.SetImageResource(Resource.Drawable.icons_health_status_3_trem);
                                          registroViaMobilidade.AddView(table_image, lParamsLeft);
                                      }

                                      table_nome.Text = registro.Nome;
                                      registroViaMobilidade.AddView(table_nome, lParamsLeft);

                                      int drawableResourceId = this.Resources.GetIdentifier(registro.SituacaoImagem, "drawable", this.ApplicationInfo.PackageName);

                                      table_sitImg.SetImageResource(drawableResourceId);
                                      registroViaMobilidade.AddView(table_sitImg, lParamsRight);

                                      table_Situacao.Text = registro.SituacaoNome;
                                      registroViaMobilidade.AddView(table_Situacao, lParamsLeft);

                                      tableLayout.AddView(registroViaMobilidade, new TableLayout.LayoutParams(
                                          TableLayout.LayoutParams.MatchParent, TableLayout.LayoutParams.WrapContent));

                                      horizontalline3.SetBackgroundResource(Resource.Color.White);

                                      tableLayout.AddView(horizontalline3, lParams);
                                      // Unlike metro rows, this handler captures registro
                                      // directly. The dialog therefore uses this item's own source
                                      // and date as its title.
                                      registroViaMobilidade.Click += delegate
                                      {
                                          if (!string.IsNullOrEmpty(registro.SituacaoDescricao))
                                          {
                                              AlertDialogCustom.ExibirAlertDialog(this, registro.FonteEDataAtualizacao, registro.SituacaoDescricao, null, GetText(Resource.String.btn_fechar), false, false);
                                          }
                                      };
                                  }
                                  else
                                  {
                                      TextView fonteData = new TextView(this);
                                      View horizontalline2 = new View(this);
                                      TableRow registroCPTM = new TableRow(this);
                                      View horizontalline3 = new View(this);

                                      fonteData.Text = registro.FonteEDataAtualizacao;
                                      fonteData.SetTextColor(Color.White);
                                      fonteData.SetTextSize(Android.Util.ComplexUnitType.Sp, 16f);
                                      if (!Utils.IsPhone())
                                      {
                                          fonteData.SetPadding(Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), 0, Utils.DPToPixels(ApplicationContext, PADDING_TEXTO));
                                          registroCPTM.SetMinimumHeight(Utils.DPToPixels(ApplicationContext, MINIMUM_HEIGHT_ROW));
                                          registroCPTM.SetPadding(Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), 0, 
                                                                  Utils.DPToPixels(ApplicationContext, PADDING_TEXTO), 0);
                                      }
                                      else
                                      {
                                          fonteData.SetPadding(0, Utils.DPToPixels(ApplicationContext, 7), 0, Utils.DPToPixels(ApplicationContext, 7));
                                          registroCPTM.SetMinimumHeight(Utils.DPToPixels(ApplicationContext, 50));
                                          registroCPTM.SetPadding(0, Utils.DPToPixels(ApplicationContext, 7), 0, 
                                                                  Utils.DPToPixels(ApplicationContext, 7));
                                      }
                                      tableLayout.AddView(fonteData);

                                      horizontalline2.SetBackgroundResource(Resource.Color.White);

                                      tableLayout.AddView(horizontalline2, lParams);

                                      registroCPTM.Id = registro.Codigo;
                                      if (!Utils.IsSmall())
                                      {
                                          table_image.SetImageResource(Resource.Drawable.icons_lines_1_cptm);
                                          registroCPTM.AddView(table_image, lParamsLeft);

                                      }

                                      table_nome.Text = registro.Nome;
                                      registroCPTM.AddView(table_nome, lParamsLeft);

                                      int drawableResourceId = this.Resources.GetIdentifier(registro.SituacaoImagem, "drawable", this.ApplicationInfo.PackageName);

                                      table_sitImg.SetImageResource(drawableResourceId);
                                      registroCPTM.AddView(table_sitImg, lParamsRight);

                                      table_Situacao.Text = registro.SituacaoNome;
                                      registroCPTM.AddView(table_Situacao, lParamsLeft);

                                      tableLayout.AddView(registroCPTM, new TableLayout.LayoutParams(
                                          TableLayout.LayoutParams.MatchParent, TableLayout.LayoutParams.WrapContent));

                                      horizontalline3.SetBackgroundResource(Resource.Color.White);

                                      tableLayout.AddView(horizontalline3, lParams);

                                      // As with the previous type, the captured item supplies the
                                      // title and description, and rows with no description do
                                      // nothing when tapped.
                                      registroCPTM.Click += delegate
                                      {
                                          if (!string.IsNullOrEmpty(registro.SituacaoDescricao))
                                          {
                                              AlertDialogCustom.ExibirAlertDialog(this, registro.FonteEDataAtualizacao, registro.SituacaoDescricao, null, GetText(Resource.String.btn_fechar), false, false);
                                          }
                                      };
                                  }

                              }
        
        });
            else
            {
                // The Intent is rebuilt for the device type and passed to the alert helper, along
                // with the generic trouble title and message.
                Intent intent = new Intent();
                if (Utils.IsPhone())
                {
                    intent = new Intent(this, typeof(Home));
                }
                else
                {
                    intent = new Intent(this, typeof(HomeTablet));
                } 
                RunOnUiThread(() => AlertDialogCustom.ExibirAlertDialog(
                    this, 
                    GetText(Resource.String.genericTroubleTitle), 
                    GetText(Resource.String.genericTroubleMessage), 
                    null, 
                    GetText(Resource.String.btn_ok), 
                    false, 
                    false, 
                    null, 
                    intent));
            }

        }

        /// <summary>
        /// Asks for data-usage consent on the UI thread and reports the choice through callback.
        /// Each button calls callback before doing anything else. This releases the worker thread
        /// blocked in CarregarDiretoDoMetro. Refusing also dismisses progress and opens Home.
        /// Agreeing saves the preference flag so the question is not shown again.
        /// </summary>
        protected void AlertConcordarConsumoDados(Action<bool> callback)
        {
            var builder = new AlertDialog.Builder(this);

            builder.SetTitle(Resource.String.genericTroubleTitle);
            builder.SetIcon(0);
            builder.SetMessage(GetText(Resource.String.msgPowerSave));
            // Because the dialog cannot be dismissed without a button, one of the two callbacks
            // always fires and the waiting worker thread is always released.
            builder.SetCancelable(false);
            builder.SetNegativeButton(GetText(Resource.String.genericCancel), (s, ev) =>
            {
                callback(false);
                builder.Dispose();
                progress.Dismiss();                
                StartActivity(typeof(Home));
            });
            builder.SetPositiveButton(GetText(Resource.String.genericOk), (s, ev) =>
            {
                callback(true);
                builder.Dispose();
                // The flag is saved only after the callback has run. The worker thread may already
                // be starting the request by the time it is written.
                Utils.PutSharedPreferences(global::Android.App.Application.Context, "AvisoConsumoDados", "consumoDados_direto", true);
            });

            var alert = builder.Create();
            alert.Show();

        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // Detection is repeated after a restore, so the layout branches see the current
            // configuration.
            Utils.DetectarConfiguracao(this.ApplicationContext);
        }

        /// <summary>
        /// The base call finishes this activity. The matching home screen for the device type is
        /// then started explicitly, instead of relying on whatever activity lies below in the back
        /// stack.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Intent intent = new Intent();
            if (Utils.IsPhone())
            {
                intent = new Intent(this, typeof(Home));
            }
            else
            {
                intent = new Intent(this, typeof(HomeTablet));
            }   
            StartActivity(intent);            
        }

        /// <summary>
        /// Aborts any request still running, so its completion handler does not build views for a
        /// destroyed activity.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            CancelarDiretoDoMetro();            
        }

		/// <summary>
		/// Set only by ExibirTabBar on tablets. It tells focus changes to re-apply the tab bar
		/// state.
		/// </summary>
		public bool tabBarVisible = false;
		/// <summary>
		/// Regaining focus calls ExibirTabBar again. This re-marks the Direto button as pressed,
		/// while the abasLigadas guard keeps the click handlers from being attached twice.
		/// </summary>
		public override void OnWindowFocusChanged(bool hasFocus)
		{
			base.OnWindowFocusChanged (hasFocus);
			if (hasFocus && tabBarVisible)
			{
				ExibirTabBar ();
			}
		}

        /// <summary>
        /// Becomes true after the first call wires up the tab buttons. Later calls only refresh the
        /// pressed state and return early.
        /// </summary>
        private bool abasLigadas;

        /// <summary>
        /// Tablet-only tab bar setup. Phones skip it entirely, so tabBarVisible stays false and
        /// focus changes do nothing.
        /// </summary>
        protected void ExibirTabBar()
        {
            if (!Utils.IsPhone())
            {
                tabBarVisible = true;
                ImageButton buttonAqui = FindViewById<ImageButton>(Resource.Id.btnAqui);
                ImageButton buttonMapa = FindViewById<ImageButton>(Resource.Id.btnMapa);
                ImageButton buttonLinhas = FindViewById<ImageButton>(Resource.Id.btnLinhas);
                ImageButton buttonDireto = FindViewById<ImageButton>(Resource.Id.btnDireto);
                ImageButton buttonInformacoes = FindViewById<ImageButton>(Resource.Id.btnInformacoes);
                ImageButton buttonMetroConecta = FindViewById<ImageButton>(Resource.Id.btnMetroConecta);

                // Marks this screen's tab as selected. It runs before the early return so that the
                // pressed state is restored on every call.
                buttonDireto.Pressed = true;
                buttonDireto.Focusable = true;

                if (abasLigadas) return;
                abasLigadas = true;

                buttonAqui.Click += delegate
                {
                    StartActivity(typeof(ParaOndeVoceVai));
                };

                buttonMapa.Click += delegate
                {
                    StartActivity(typeof(MapaRede));

                };

                buttonLinhas.Click += delegate
                {
                    StartActivity(typeof(Linhas));
                };

                // Tapping the current screen's tab starts a new instance of this activity, which
                // repeats the whole loading flow.
                buttonDireto.Click += delegate
                {
                    StartActivity(typeof(DiretoDoMetro));
                };

                buttonInformacoes.Click += delegate
                {
                    StartActivity(typeof(Informacoes));
                };

                buttonMetroConecta.Click += delegate
                {
                    MetroConecta.CarregaMetroConecta(this);
                };
            }
        }
    }
}
