/*
 * Tablet home screen that starts a banner flipper and loads live line status on a thread-pool
 * worker through RequisicaoWebService. When the request's event fires, the TableLayout of status
 * rows is rebuilt on the UI thread. Three panels (loading, status, no connection) are switched as
 * the load starts, succeeds or fails. A first-access notice and an update alert share the screen
 * through exibindoAlerta, exibirAvisoNovaVersao and the static jaExibiuAlert, so the update alert
 * waits while the notice is open. Navigation buttons other than MetroConecta abort a running
 * status request before starting their activity.
 */
namespace Metro
{
	using System;
	using System.Threading;
	using System.Collections.Generic;
	
	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.OS;
	using Android.Runtime;
	using Android.Views;
	using Android.Widget;
	using Android.Net.Wifi;
	using Android.Net;
	using Android.Text;
	using Android.Util;
	using Android.Graphics;
	using Android.Views.Animations;
	
	using Core;
	using Core.Status;
	
	[Activity (Label = "@string/app_name", Theme = "@android:style/Theme.NoTitleBar.Fullscreen", MainLauncher = false, NoHistory = true, WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class HomeTablet : Activity
	{	
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.HomeTablet);

			Utils.CarregarBanco (this.ApplicationContext);
			Utils.DetectarConfiguracao (this.ApplicationContext);

			ViewFlipper viewFlipper = FindViewById<ViewFlipper> (Resource.Id.viewFlipper);
			// StartFlipping cycles the flipper's children automatically.
			viewFlipper.StartFlipping ();

			viewCarregandoDiretoDoMetro = FindViewById<RelativeLayout> (Resource.Id.viewCarregandoDiretoDoMetro);
			viewDiretoDoMetro = FindViewById<RelativeLayout> (Resource.Id.viewDiretoDoMetro);
			viewSemConexao = FindViewById<RelativeLayout> (Resource.Id.viewSemConexao);
			imgCarregandoDiretoDoMetro = FindViewById<ImageView> (Resource.Id.imgCarregandoDiretoDoMetro);

			ImageButton btnAtualizarDiretoDoMetro = FindViewById<ImageButton> (Resource.Id.btnAtualizarDiretoDoMetro);
			ImageButton btnAtualizarDiretoDoMetroSemConexao = FindViewById<ImageButton> (Resource.Id.btnAtualizarDiretoDoMetroSemConexao);
			ImageButton btn_paraonde = FindViewById<ImageButton> (Resource.Id.btn_paraonde);
			ImageButton btn_mapa = FindViewById<ImageButton> (Resource.Id.btn_mapa);
			ImageButton btn_linhas = FindViewById<ImageButton> (Resource.Id.btn_linhas);
			ImageButton btn_informacoes = FindViewById<ImageButton> (Resource.Id.btn_informacoes);
			ImageButton btn_metroconecta = FindViewById<ImageButton> (Resource.Id.btn_metroconecta);

			// Starts the status load as soon as the screen is built; the two refresh buttons below
			// call the same method.
			PrepararCarregarDiretoDoMetro ();
			ExibirAvisoPrimeiroAcessoSeNecessario ();

			// exibirAvisoNovaVersao is 0 on a new instance, so the version check is queued unless
			// jaExibiuAlert, which is static and outlives this activity, records that the update
			// alert was already shown.
			if (exibirAvisoNovaVersao == 0) {
				if (!jaExibiuAlert) {
					// Runs off the UI thread because it checks connectivity and asks
					// GerenciadorVersaoAndroid whether an update exists.
					ThreadPool.QueueUserWorkItem (o => ExibirAvisoNovaVersaoSeNecessario ());
				}
			} else if (exibirAvisoNovaVersao == 1) {
				ExibirAlertaNovaVersao ();
			}

			// Each of these handlers aborts the status request before leaving for another screen.
			btn_paraonde.Click += delegate(object sender, EventArgs e) {
				CancelarDiretoDoMetro ();
				StartActivity(typeof(ParaOndeVoceVai));
			};
			btn_mapa.Click += delegate(object sender, EventArgs e) {
				CancelarDiretoDoMetro ();
				StartActivity(typeof(MapaRede));
			};
			btn_linhas.Click += delegate(object sender, EventArgs e) {
				CancelarDiretoDoMetro ();
				StartActivity(typeof(Linhas));
			};
			btn_informacoes.Click += delegate {
				CancelarDiretoDoMetro ();
				StartActivity(typeof(Informacoes));
			};
			// Both refresh buttons, on the status panel and on the no-connection panel, restart
			// the whole load.
			btnAtualizarDiretoDoMetro.Click += delegate {
				PrepararCarregarDiretoDoMetro();
			};
			btnAtualizarDiretoDoMetroSemConexao.Click += delegate {
				PrepararCarregarDiretoDoMetro();
			};
			// The only navigation button here that leaves a running status request alone.
			btn_metroconecta.Click += delegate {
				MetroConecta.CarregaMetroConecta(this);
			};
		}
		
		protected override void OnDestroy() {
			base.OnDestroy ();
			// Aborts any request still running when the activity goes away.
			CancelarDiretoDoMetro ();
		}

		protected override void OnRestoreInstanceState (Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState (savedInstanceState);
			Utils.DetectarConfiguracao (this.ApplicationContext);
		}

		public override void OnBackPressed ()
		{
			base.OnBackPressed ();
			// After the default back handling, the whole task is moved to the background.
			MoveTaskToBack (true);		
		}

		protected void ExibirAvisoPrimeiroAcessoSeNecessario()
		{	
			// Works as a re-entry guard: while a dialog is marked open, no notice is built.
			if (!exibindoAlerta) {
				exibindoAlerta = true;

				// The notice appears until the user taps OK once; after that the preference is
				// true and later launches only clear the flag.
				if (!Utils.GetSharedPreferences (Android.App.Application.Context, "AvisoTelaInicial", "avisoInicial")) {
					AlertDialog.Builder builder = new AlertDialog.Builder (this);

					// Not cancelable, so OK is the only button that dismisses it and writes the
					// preference.
					builder.SetCancelable (false);
					builder.SetTitle (Resource.String.aviso_titulo);
					builder.SetIcon (0);
					builder.SetMessage (GetText (Resource.String.aviso_conteudo_primeiro_acesso));
					builder.SetPositiveButton (GetText (Resource.String.aviso_botao_ok), (s, ev) =>
                    {
						Utils.PutSharedPreferences (Android.App.Application.Context, "AvisoTelaInicial", "avisoInicial", true);
						builder.Dispose ();
						exibindoAlerta = false;
						// With the notice gone, an update alert deferred by the version check
						// (flag 1) is shown now; otherwise this call does nothing.
						ExibirAlertaNovaVersao ();
					});
					builder.Show();

				} else {
					exibindoAlerta = false;
				}
			}
		}
		
		/// <summary>
		/// Runs on a thread-pool worker. Without a connection nothing changes and the flag stays 0;
		/// with no update it becomes -1.
		/// </summary>
		protected void ExibirAvisoNovaVersaoSeNecessario() {
			if (Utils.VerificarConexao((ConnectivityManager) Application.Context.GetSystemService (Context.ConnectivityService))) {
				GerenciadorVersaoAndroid gerenciadorVersaoAndroid = new GerenciadorVersaoAndroid (Android.App.Application.Context);
				
				if (gerenciadorVersaoAndroid.VerificarAtualizacao ()) {
					// When the first-access notice is open, the update alert is deferred by
					// setting the flag to 1. The notice's OK handler then shows it, or the call
					// posted below does if OK was tapped before the flag was set.
					if (!exibindoAlerta) {
						// The dialog is posted to the UI thread because this method runs on a
						// worker.
						RunOnUiThread(() => AlertDialogCustom.ExibirAlertDialog (this, GetText (Resource.String.api_nova_versao_titulo), GetText(Resource.String.api_nova_versao_conteudo), GetText(Resource.String.btnNao), GetText(Resource.String.btnSim), false, false, null, new Intent(this, typeof(Atualizacao))));
						exibirAvisoNovaVersao = -1;
						jaExibiuAlert = true;
					} else {
						exibirAvisoNovaVersao = 1;
						RunOnUiThread (() => ExibirAlertaNovaVersao ());
					}
				} else {
					exibirAvisoNovaVersao = -1;
				}
			}
		}

		/// <summary>
		/// Shows the update alert only when no dialog is marked open and one is pending (flag 1);
		/// setting the flag to -1 makes a second call do nothing.
		/// </summary>
		protected void ExibirAlertaNovaVersao() {
			if (!exibindoAlerta && exibirAvisoNovaVersao == 1) {
				jaExibiuAlert = true;
				exibindoAlerta = true;
				exibirAvisoNovaVersao = -1;
				AlertDialogCustom.ExibirAlertDialog (this, GetText (Resource.String.api_nova_versao_titulo), GetText(Resource.String.api_nova_versao_conteudo), GetText(Resource.String.btnNao), GetText(Resource.String.btnSim), false, false, null, new Intent(this, typeof(Atualizacao)));
			}
		}

		//Direto do Metro
		protected void PrepararCarregarDiretoDoMetro () {
			// Every load starts with only the loading panel visible; the worker or the callback
			// later swaps it for the status or no-connection panel.
			viewCarregandoDiretoDoMetro.Visibility = ViewStates.Visible;
			viewDiretoDoMetro.Visibility = ViewStates.Gone;
			viewSemConexao.Visibility = ViewStates.Gone;
			
			// The request runs on a worker; CarregarDiretoDoMetro posts its UI changes back with
			// RunOnUiThread.
			ThreadPool.QueueUserWorkItem (o => CarregarDiretoDoMetro());
			
			Animation rotate = AnimationUtils.LoadAnimation (Android.App.Application.Context, Resource.Animator.progress);
			imgCarregandoDiretoDoMetro.StartAnimation (rotate);

			ImageButton btnCancelarDiretoDoMetro = (ImageButton) FindViewById (Resource.Id.btnCancelarDiretoDoMetro);
			// Cancelling aborts the request and shows the no-connection panel, which holds the
			// retry button. Every refresh comes here, so the handler is added on the first only.
			if (cancelarLigado) return;
			cancelarLigado = true;
			btnCancelarDiretoDoMetro.Click += delegate {
				CancelarDiretoDoMetro();
				imgCarregandoDiretoDoMetro.ClearAnimation();
				viewCarregandoDiretoDoMetro.Visibility = ViewStates.Gone;
				viewSemConexao.Visibility = ViewStates.Visible;
			};
		}

		/// <summary>
		/// Runs on a thread-pool worker. Each call replaces RequisicaoStatusLinhas with a fresh
		/// request and subscribes CarregouDiretoDoMetro, so later cancels reach only the newest
		/// one.
		/// </summary>
		protected void CarregarDiretoDoMetro() {
			if (Utils.VerificarConexao((ConnectivityManager) GetSystemService (Context.ConnectivityService))) {
				RequisicaoStatusLinhas = new RequisicaoWebService();
				RequisicaoStatusLinhas.OnCarregouStatusLinhas += CarregouDiretoDoMetro;
				RequisicaoStatusLinhas.IniciarRequisicao ();
			} else {
				// Without a connection no request is made and the no-connection panel, which has
				// the retry button, is shown.
				RunOnUiThread (() => {
					imgCarregandoDiretoDoMetro.ClearAnimation ();
					viewCarregandoDiretoDoMetro.Visibility = ViewStates.Gone;
					viewSemConexao.Visibility = ViewStates.Visible;
				});
			}
		}

		protected void CancelarDiretoDoMetro() {
			// Null until the first request is created, hence the check.
			if (RequisicaoStatusLinhas != null) RequisicaoStatusLinhas.AbortarRequisicao ();
		}

		/// <summary>
		/// Reads RequisicaoStatusLinhas, the most recently started request, and posts every view
		/// change through RunOnUiThread.
		/// </summary>
		protected void CarregouDiretoDoMetro() {
			if (!RequisicaoStatusLinhas.Erro) {
				RunOnUiThread (() => {
					imgCarregandoDiretoDoMetro.ClearAnimation ();
				
					viewCarregandoDiretoDoMetro.Visibility = ViewStates.Gone;
					viewSemConexao.Visibility = ViewStates.Gone;
					viewDiretoDoMetro.Visibility = ViewStates.Visible;
					
					List<StatusLinha> lstMetro = RequisicaoStatusLinhas.GetStatusLinhas ();
					
					TableLayout tLDiretoDoMetro = FindViewById<TableLayout> (Resource.Id.tLDiretoDoMetro);
					// Cleared each time so a refresh doesn't append a second copy of the rows.
					tLDiretoDoMetro.RemoveAllViews();

					// Sizes in dp (font in sp) by screen: extra-large gives table 10, font 16,
					// type text 8, type image 8, row 4, minimum height 20; other hdpi screens give
					// 6, 10, 4, 4, 3, 15; all others 10, 10, 2, 2, 2, 20.
					if (Utils.IsXLarge ()) {
						PADDING_TABLE = 10;
						FONT_SIZE = 16;
						PADDING_TEXTO_TIPO = 8;
						PADDING_IMAGEM_TIPO = 8;
						PADDING_ROW = 4;
						MINIMUM_HEIGHT_ROW = 20;
					}  else {
						if (Utils.GetDensidade(this.ApplicationContext) == Utils.DENSIDADE_HDPI) {
							PADDING_TABLE = 6;
							FONT_SIZE = 10;
							PADDING_TEXTO_TIPO = 4;
							PADDING_IMAGEM_TIPO = 4;
							PADDING_ROW = 3;
							MINIMUM_HEIGHT_ROW = 15;
						} else {
							PADDING_TABLE = 10;
							FONT_SIZE = 10;
							PADDING_TEXTO_TIPO = 2;
							PADDING_IMAGEM_TIPO = 2;
							PADDING_ROW = 2;
							MINIMUM_HEIGHT_ROW = 20;
						}
					}

					// Left padding is 0; top, right and bottom all use PADDING_TABLE converted to
					// pixels.
					tLDiretoDoMetro.SetPadding (0, Utils.DPToPixels (this.ApplicationContext, PADDING_TABLE), Utils.DPToPixels (this.ApplicationContext, PADDING_TABLE), Utils.DPToPixels (this.ApplicationContext, PADDING_TABLE));
					
					// Full width and 1 pixel high; every divider line below uses it.
					LinearLayout.LayoutParams layoutView = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.MatchParent, 1);
					
					// Columns get weight 1 each; the situation image column is also right-aligned.
					TableRow.LayoutParams layoutLinha = new TableRow.LayoutParams (TableRow.LayoutParams.WrapContent, TableRow.LayoutParams.WrapContent);
					layoutLinha.Gravity = GravityFlags.CenterVertical;
					layoutLinha.Weight = 1;
					
					TableRow.LayoutParams layoutSituacao = new TableRow.LayoutParams (TableRow.LayoutParams.WrapContent, TableRow.LayoutParams.WrapContent);
					layoutSituacao.Gravity = GravityFlags.CenterVertical | GravityFlags.Right;
					layoutSituacao.Weight = 1;
					
					TextView txtFonteData = new TextView (this);
					// The header takes the source and date from the first record, so an empty list
					// fails here on index 0.
					txtFonteData.Text = lstMetro[0].FonteEDataAtualizacao;
					txtFonteData.SetTextColor (Color.White);
					txtFonteData.SetTextSize (ComplexUnitType.Sp, FONT_SIZE);
					txtFonteData.SetPadding (0, 0, 0, Utils.DPToPixels (this.ApplicationContext, PADDING_TEXTO_TIPO));
					tLDiretoDoMetro.AddView (txtFonteData);
					
					// Per record: a divider, then by Tipo either a lone metro row, or for VIA
					// MOBILIDADE and any other type a source/date heading, divider, row and
					// closing divider. E.g. two metro records then one other give header, divider,
					// row, divider, row, divider, heading, divider, row, divider.
					foreach(var registro in lstMetro) {
						
						View divider = new View(this);
						divider.SetBackgroundResource(Resource.Color.about_divider);
						tLDiretoDoMetro.AddView (divider, layoutView);
					
						// These views are built for every record whichever branch follows; on
						// small screens the type image is never added.
						ImageView imgTipoLinha = new ImageView(this);
						imgTipoLinha.SetPadding (0, Utils.DPToPixels (this.ApplicationContext, PADDING_IMAGEM_TIPO), Utils.DPToPixels (this.ApplicationContext, PADDING_IMAGEM_TIPO), Utils.DPToPixels (this.ApplicationContext, PADDING_IMAGEM_TIPO));
						
						TextView txtNome = new TextView(this);
						txtNome.SetTextColor (Color.White);
						txtNome.SetTextSize (ComplexUnitType.Sp, FONT_SIZE);
						txtNome.SetTypeface(null, TypefaceStyle.Bold);
						
						ImageView imgSituacao = new ImageView(this);
						imgSituacao.SetPadding (0, 0, Utils.DPToPixels (this.ApplicationContext, PADDING_ROW), 0);
						
						TextView txtSituacao = new TextView(this);
						txtSituacao.SetTextColor (Color.White);
						txtSituacao.SetTextSize (ComplexUnitType.Sp, FONT_SIZE);
						txtSituacao.SetMaxWidth (Utils.DPToPixels (this.ApplicationContext, 100));
						
						if (registro.Tipo == StatusLinha.TIPO_METRO) {
							TableRow row = new TableRow(this);
							// The row id is the record's Codigo, which the click handler uses to
							// find the record again.
							row.Id = registro.Codigo;
							row.SetMinimumHeight(Utils.DPToPixels (this.ApplicationContext, MINIMUM_HEIGHT_ROW));
							row.SetPadding (0, Utils.DPToPixels(this.ApplicationContext, PADDING_ROW), 0,Utils.DPToPixels(this.ApplicationContext, PADDING_ROW));
							
							if (!Utils.IsSmall()) {
								imgTipoLinha.SetImageResource(Resource.Drawable.tipoLinhaMetro);
								row.AddView(imgTipoLinha, layoutLinha);
							}
								
							txtNome.Text = registro.Nome;
							row.AddView (txtNome, layoutLinha);

							// The situation image is looked up by drawable name from
							// SituacaoImagem; GetIdentifier returns 0 when no drawable has that
							// name.
							int id = Resources.GetIdentifier(registro.SituacaoImagem, "drawable", ApplicationInfo.PackageName);
							imgSituacao.SetImageResource(id);
							row.AddView(imgSituacao, layoutSituacao);
							
							txtSituacao.Text = registro.SituacaoNome;
							row.AddView(txtSituacao, layoutLinha);

							tLDiretoDoMetro.AddView (row, new TableLayout.LayoutParams (TableLayout.LayoutParams.MatchParent, TableLayout.LayoutParams.WrapContent));
							
							row.Click += delegate (object sender, EventArgs e) {
								//pegando a posição da linha pelo seu código, o id da linha na tabela
								int i = lstMetro.FindIndex(o => o.Codigo == row.Id);
								// FindIndex returns the first record with that Codigo, so with
								// duplicate codes the first one's description is shown. The dialog
								// title is the first record's source and date, and nothing opens
								// when the description is empty.
								if (!string.IsNullOrEmpty (lstMetro[i].SituacaoDescricao)) {
									AlertDialogCustom.ExibirAlertDialog (this, lstMetro[0].FonteEDataAtualizacao, lstMetro[i].SituacaoDescricao, null, GetText(Resource.String.btnOK), false, false, null, null);
								}
							};
						} else if (registro.Tipo == StatusLinha.TIPO_VIA_MOBILIDADE) {
							TextView txtFonteDataViaMobilidade = new TextView (this);
							txtFonteDataViaMobilidade.Text = registro.FonteEDataAtualizacao;
							txtFonteDataViaMobilidade.SetTextColor (Color.White);
							txtFonteDataViaMobilidade.SetTextSize (ComplexUnitType.Sp, FONT_SIZE);
							txtFonteDataViaMobilidade.SetPadding (0, Utils.DPToPixels (this.ApplicationContext, PADDING_TEXTO_TIPO), 0, Utils.DPToPixels (this.ApplicationContext, PADDING_TEXTO_TIPO));
							tLDiretoDoMetro.AddView (txtFonteDataViaMobilidade);
							
							View viewViaMobilidade = new View(this);
							viewViaMobilidade.SetBackgroundResource(Resource.Color.about_divider);
							tLDiretoDoMetro.AddView (viewViaMobilidade, layoutView);
							
							TableRow rowViaMobilidade = new TableRow(this);
							rowViaMobilidade.Id = registro.Codigo;
							rowViaMobilidade.SetMinimumHeight(Utils.DPToPixels (this.ApplicationContext, MINIMUM_HEIGHT_ROW));
							rowViaMobilidade.SetPadding (0, Utils.DPToPixels (this.ApplicationContext, PADDING_ROW), 0, Utils.DPToPixels (this.ApplicationContext, PADDING_ROW));
							
							if (!Utils.IsSmall()) {
								imgTipoLinha.SetImageResource(Resource.Drawable.tipoLinhaMobilidade);
								rowViaMobilidade.AddView(imgTipoLinha, layoutLinha);
							}
							
							txtNome.Text = registro.Nome;
							rowViaMobilidade.AddView(txtNome, layoutLinha);

							int id = Resources.GetIdentifier(registro.SituacaoImagem, "drawable", ApplicationInfo.PackageName);
							imgSituacao.SetImageResource(id);
							rowViaMobilidade.AddView(imgSituacao, layoutSituacao);
							
							txtSituacao.Text = registro.SituacaoNome;
							rowViaMobilidade.AddView(txtSituacao, layoutLinha);

							tLDiretoDoMetro.AddView (rowViaMobilidade, new TableLayout.LayoutParams (TableLayout.LayoutParams.MatchParent, TableLayout.LayoutParams.WrapContent));
							
							View viewViaMobilidade2 = new View(this);
							viewViaMobilidade2.SetBackgroundResource(Resource.Color.about_divider);
							tLDiretoDoMetro.AddView (viewViaMobilidade2, layoutView);
							
							// Captures registro, a fresh variable on each foreach iteration, so
							// each row shows its own record's description.
							rowViaMobilidade.Click += delegate (object sender, EventArgs e){
								if (!string.IsNullOrEmpty (registro.SituacaoDescricao)) {
									AlertDialogCustom.ExibirAlertDialog (this, registro.FonteEDataAtualizacao, registro.SituacaoDescricao, null, GetText(Resource.String.btnOK), false, false, null, null);
								}
							};

						} else {
							
							// Any Tipo other than metro and VIA MOBILIDADE lands here and is laid
							// out the same way with the CPTM type image.
							TextView txtFonteDataCPTM = new TextView (this);
							txtFonteDataCPTM.Text = registro.FonteEDataAtualizacao;
							txtFonteDataCPTM.SetTextColor (Color.White);
							txtFonteDataCPTM.SetTextSize (ComplexUnitType.Sp, FONT_SIZE);
							txtFonteDataCPTM.SetPadding (0, Utils.DPToPixels (this.ApplicationContext, PADDING_TEXTO_TIPO), 0, Utils.DPToPixels (this.ApplicationContext, PADDING_TEXTO_TIPO));
							tLDiretoDoMetro.AddView (txtFonteDataCPTM);
							
							
							View viewCPTM = new View(this);
							viewCPTM.SetBackgroundResource(Resource.Color.about_divider);
							tLDiretoDoMetro.AddView (viewCPTM, layoutView);
							
							TableRow rowCPTM = new TableRow(this);
							rowCPTM.Id = registro.Codigo;
							rowCPTM.SetMinimumHeight(Utils.DPToPixels (this.ApplicationContext, MINIMUM_HEIGHT_ROW));
							rowCPTM.SetPadding (0, Utils.DPToPixels (this.ApplicationContext, PADDING_ROW), 0, Utils.DPToPixels (this.ApplicationContext, PADDING_ROW));
							
							if (!Utils.IsSmall()) {
								imgTipoLinha.SetImageResource(Resource.Drawable.tipoLinhaCPTM);
								rowCPTM.AddView(imgTipoLinha, layoutLinha);
							}

							txtNome.Text = registro.Nome;
							rowCPTM.AddView(txtNome, layoutLinha);

							int id = Resources.GetIdentifier(registro.SituacaoImagem, "drawable", ApplicationInfo.PackageName);
							imgSituacao.SetImageResource(id);
							rowCPTM.AddView(imgSituacao, layoutSituacao);
							
							txtSituacao.Text = registro.SituacaoNome;
							rowCPTM.AddView(txtSituacao, layoutLinha);

							tLDiretoDoMetro.AddView (rowCPTM, new TableLayout.LayoutParams (TableLayout.LayoutParams.MatchParent, TableLayout.LayoutParams.WrapContent));
							
							View viewCPTM2 = new View(this);
							viewCPTM2.SetBackgroundResource(Resource.Color.about_divider);
							tLDiretoDoMetro.AddView (viewCPTM2, layoutView);
							
							rowCPTM.Click += delegate (object sender, EventArgs e){
								if (!string.IsNullOrEmpty (registro.SituacaoDescricao)) {
									AlertDialogCustom.ExibirAlertDialog (this, registro.FonteEDataAtualizacao, registro.SituacaoDescricao, null, GetText(Resource.String.btnOK), false, false, null, null);
								}
							};
						} 
					}
				});
			} else {
				// When the request reports an error, the spinner stops and the no-connection panel
				// replaces the loading one.
				RunOnUiThread (() => {
					imgCarregandoDiretoDoMetro.ClearAnimation();
					viewCarregandoDiretoDoMetro.Visibility = ViewStates.Gone;
					viewSemConexao.Visibility = ViewStates.Visible;
				});
			}
		}

		//Atributos
		private static bool jaExibiuAlert = false;
		/// <summary>
		/// Marks a dialog from this screen as open, so the update alert waits instead of opening
		/// over the first-access notice.
		/// </summary>
		private bool exibindoAlerta = false;
		/// <summary>
		/// Set once the cancel button's handler is attached, so repeated loads don't attach it
		/// again.
		/// </summary>
		private bool cancelarLigado = false;
		/// <summary>
		/// Update alert state: 0 not yet checked, 1 update found but deferred, -1 shown or nothing
		/// to show.
		/// </summary>
		private int exibirAvisoNovaVersao = 0;
		private RelativeLayout viewCarregandoDiretoDoMetro;
		private RelativeLayout viewDiretoDoMetro;
		private RelativeLayout viewSemConexao;
		/// <summary>
		/// Static, so every instance shares them; CarregouDiretoDoMetro sets them on each render
		/// before building any row.
		/// </summary>
		private static int PADDING_TABLE;
		private static int FONT_SIZE;
		private static int PADDING_TEXTO_TIPO;
		private static int PADDING_IMAGEM_TIPO;
		private static int PADDING_ROW;
		private static int MINIMUM_HEIGHT_ROW;
		private ImageView imgCarregandoDiretoDoMetro;
		/// <summary>
		/// The latest status request; replaced on every load and read by the callback and by
		/// CancelarDiretoDoMetro.
		/// </summary>
		private RequisicaoWebService RequisicaoStatusLinhas { get; set; }
	}
}
