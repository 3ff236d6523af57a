/*
 * Builds a complaint form as HTML inside a WebView. The page's links are turned into commands by
 * catching each navigation. OnCreate turns every Formulario field into a WebForm field, wires the
 * combo boxes that depend on each other and loads the generated page. The nested WebViewClient
 * reads markers in each URL and then reacts to a combo change, validates, shows a charge warning
 * or a confirmation page, cancels, or hands the finished text to the SMS app. The WebView,
 * context, Formulario and WebForm live in static fields so the nested client, which holds no
 * reference to the activity, can reach them. They are assigned only in OnCreate, so the page must
 * be built before any URL is handled. Each branch that changes the form restores the user's
 * entries with ReloadFields and then re-renders the whole page from webForm.
 */
using System;

using Android.App;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using System.Web;
using System.Collections.Generic;
using Android.Views;
using Core.SmsDenuncia;
using System.Diagnostics;

namespace Metro
{
	/// <summary>
	/// Keyboard, orientation and screen-size changes are declared as handled, so rotating the
	/// device does not recreate the activity and OnCreate does not rebuild the form.
	/// </summary>
	[Activity(Label = "SMS Denúncia", Icon = "@drawable/icon", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class SmsDenunciaEnvio : Activity
    {
        /// <summary>
        /// A static readonly initializer runs once, so the base URL keeps the language that was
        /// active when the class was first used. Throughout this file idiomaId 1 selects Portuguese
        /// text and any other value selects English.
        /// </summary>
        private static readonly string baseUrl = (Core.Idioma.idiomaId == 1)?"SMS Denúncia":"SMS Complaint";
        const string CAMINHO = "informacoes";

		/// <summary>
		/// These statics are shared between the activity and its nested client. A newer instance of
		/// the activity overwrites them.
		/// </summary>
		private static WebView localWebView;
		private static Context context;
		private static Formulario formulario;
		private static WebForm webForm;

		protected override void OnCreate (Bundle bundle)
		{
			try
			{
				base.OnCreate (bundle);

				SetContentView (Resource.Layout.SmsDenunciaEnvio);

				Utils.DetectarConfiguracao(ApplicationContext);
				
				// Hardware acceleration is requested only on API levels 11 to 13.
				if (Build.VERSION.SdkInt == BuildVersionCodes.Honeycomb || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr1 || Build.VERSION.SdkInt == BuildVersionCodes.HoneycombMr2) 
				{
		    		Window.SetFlags(WindowManagerFlags.HardwareAccelerated,WindowManagerFlags.HardwareAccelerated);
				}

				context = ApplicationContext;

				localWebView = FindViewById<WebView> (Resource.Id.smsDenunciaEnvioWebView);
				// The background is first cleared to transparent and then set from a colour
				// resource.
				localWebView.SetBackgroundColor(Color.Argb(0, 0, 0, 0));
				localWebView.SetBackgroundResource(Resource.Color.fundologica);
				
				localWebView.Settings.JavaScriptEnabled = true;
				localWebView.SetWebChromeClient (new WebChromeClient ());
				localWebView.SetWebViewClient (new SmsDenunciaWebViewClient ());

				localWebView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
				localWebView.Settings.JavaScriptEnabled = true;
				localWebView.VerticalScrollBarEnabled = true;
				localWebView.HorizontalScrollBarEnabled = true;
				
				// On EclairMr1 only overview mode is turned on. On later versions the check below
				// also enables a wide viewport.
				if (Build.VERSION.SdkInt == BuildVersionCodes.EclairMr1)
				{
					localWebView.Settings.LoadWithOverviewMode = true;
				}
				// Long press is disabled above Froyo, and an empty handler is attached to the
				// LongClick event.
				if (Build.VERSION.SdkInt > BuildVersionCodes.Froyo)
				{ 
					localWebView.LongClickable = false;
					localWebView.LongClick += delegate { };
				}
				if (Build.VERSION.SdkInt > BuildVersionCodes.EclairMr1)
				{
					localWebView.Settings.LoadWithOverviewMode = true;
					localWebView.Settings.UseWideViewPort = true;
				}
				
				// Text is shrunk only on non-phone devices at hdpi density.
				if (!Utils.IsPhone() && Utils.GetDensidade(ApplicationContext) == Utils.DENSIDADE_HDPI)
				{
					localWebView.Settings.SetTextSize (WebSettings.TextSize.Smaller);
				}

				string cancelar = (Core.Idioma.idiomaId == 1)?"Cancelar":"Cancel";
				string avancar = (Core.Idioma.idiomaId == 1)?"Avançar":"Next";
				string ou = (Core.Idioma.idiomaId == 1)?"ou":"or";

				// The device type decides which WebForm layout is used. The button captions are
				// passed in the current language.
				if (Utils.IsPhone()) {
					webForm = new WebForm (WebForm.DeviceType.Phone, cancelar, avancar, ou, false);
				}
				else {
					webForm = new WebForm (WebForm.DeviceType.Tablet, cancelar, avancar, ou, false);
				}

				// The form reads the lines and occurrences from Database.Connection.
				Utils.CarregarBanco (ApplicationContext);
				// Formulario must be created after CarregarBanco, because its constructor takes
				// the form in the chosen language and reads the lines and occurrences.
				formulario = new Formulario ((Core.Idioma.idiomaId == 1)?Formulario.idioma.Pt:Formulario.idioma.En);


				// Fields are matched by exact runtime type, so a subclass of these three types
				// matches no branch and is left off the page.
				foreach (Formulario.Campo campo in formulario.Campos)
				{
					if (campo.GetType().Equals(typeof(Formulario.Campo)))
					{
						webForm.AddWebField(new WebForm.WebTextBox(campo.Id, campo.Descricao, campo.DefaultValue, campo.StartsVisible, campo.MaxLength));
					}
					else if (campo.GetType().Equals(typeof(Formulario.CampoLinhas)))
					{
						webForm.AddWebField(new WebForm.WebTextArea(campo.Id, campo.Descricao, campo.DefaultValue, campo.StartsVisible, campo.MaxLength));
					}
					else if (campo.GetType().Equals(typeof(Formulario.CampoOpcoes)))
					{
						// cmbOcorrencia and cmbLocal show or hide the same five fields, and each
						// names the other as its dependency. cmbLinha refills cmbSentido and
						// cmbEstacao. Every other option field gets no action.
						WebForm.WebComboBox.WebComboBoxAction action = null;
						if (campo.Id == "cmbOcorrencia")
						{
							action = new WebForm.WebComboBox.WebComboBoxAction(
								WebForm.WebComboBox.WebComboBoxAction.WebComboBoxActionType.ShowHideWebField, 
								new String[] { "txtNumeroCarro", "cmbLinha", "cmbSentido", "cmbEstacao", "txtDetalhes" }, 
								"cmbLocal");
						}
						if (campo.Id == "cmbLocal")
						{
							action = new WebForm.WebComboBox.WebComboBoxAction(
								WebForm.WebComboBox.WebComboBoxAction.WebComboBoxActionType.ShowHideWebField, 
								new String[] { "txtNumeroCarro", "cmbLinha", "cmbSentido", "cmbEstacao", "txtDetalhes" }, 
								"cmbOcorrencia");
						}
						if (campo.Id == "cmbLinha")
						{
							action = new WebForm.WebComboBox.WebComboBoxAction( 
								WebForm.WebComboBox.WebComboBoxAction.WebComboBoxActionType.LoadNextWebComboBox, 
								new String[] { "cmbSentido", "cmbEstacao" });
						}
						// cmbSentido and cmbEstacao stay without an action; they are only filled
						// when cmbLinha changes.
						if (campo.Id == "cmbSentido" || campo.Id == "cmbEstacao")
						{
							action = null;
						}

						webForm.AddWebField(new WebForm.WebComboBox(campo.Id, campo.Descricao, campo.DefaultValue, ((Formulario.CampoOpcoes)campo).Opcoes, action, campo.StartsVisible));
					}
				}

				// The page is loaded as a string, with baseUrl as its base and an empty history
				// URL.
				localWebView.LoadDataWithBaseURL(baseUrl, webForm.GetHtml(), "text/html", "UTF-8", "");
			}
			catch (Exception ex)
			{
				// The error text built below goes back to SmsDenuncia, which shows it in an alert.
				StackTrace trace = new StackTrace(ex, true);
				// Frame 0 is where the exception was thrown. Without debug symbols the file name
				// is null and the line number is 0.
				StackFrame frame = trace.GetFrame(0);
				int line = frame.GetFileLineNumber();

				StackTrace traceBase = new StackTrace(ex.GetBaseException(), true);
				StackFrame frameBase = traceBase.GetFrame(0);
				int lineBase = frameBase.GetFileLineNumber();
				
				string erro = "Exception: " + ex.Message + "\r\n";
				erro += "Source: " + frame.GetFileName () + ", line " + line.ToString () + "\r\n";			
				erro += "Base exception: " + ex.GetBaseException().Message + "\r\n";
				erro += "Source: " + frameBase.GetFileName() + ", line: " + lineBase.ToString () + "\r\n";

				// NewTask is required because the activity is started from the application context
				// rather than from an activity. This activity itself is not finished here.
				Intent intent = new Intent (ApplicationContext, typeof(SmsDenuncia));
				intent.AddFlags (ActivityFlags.NewTask);
				intent.PutExtra ("error", erro);
				ApplicationContext.StartActivity (intent);
			}		
		}

		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);
			// Configuration detection runs again after a restore, just as it does in OnCreate.
			Utils.DetectarConfiguracao(ApplicationContext);
		}

		public override void OnWindowFocusChanged(bool hasFocus)
		{
			base.OnWindowFocusChanged(hasFocus);
			// The tab bar is set up each time the window gains focus.
			if (hasFocus) {
				ExibirTabBar ();
			}
		}

		public override void OnBackPressed()
		{
			// Back is passed to the page's onBackPressed script, and the base method is never
			// called. The activity therefore closes only through a URL the page sends, such as
			// #cancel.
			localWebView.LoadUrl ("javascript:onBackPressed();");
		}

        /// <summary>
        /// Set once the click handlers are attached, so repeated focus changes don't attach
        /// duplicate handlers.
        /// </summary>
        private bool abasLigadas;

        protected void ExibirTabBar()
        {
            // The tab bar exists only in non-phone layouts.
            if (!Utils.IsPhone())
            {
                ImageButton ibParaOndeVoceVai = FindViewById<ImageButton>(Resource.Id.btn_Mais);
                ImageButton ibMapaRede = FindViewById<ImageButton>(Resource.Id.btn_MetroConecta);
                ImageButton ibLinhas = FindViewById<ImageButton>(Resource.Id.btn_Linhas);
                ImageButton ibDiretoDoMetro = FindViewById<ImageButton>(Resource.Id.btn_DiretoMetro);
                ImageButton ibInformacoes = FindViewById<ImageButton>(Resource.Id.btn_ParaOndeVoceVai);
                ImageButton ibMetroConecta = FindViewById<ImageButton>(Resource.Id.btn_iMobilitySmartphoneMaisMetro);

                // The pressed and focusable state is reapplied on every focus gain, before the
                // guard below.
                ibInformacoes.Pressed = true;
                ibInformacoes.Focusable = true;
                if (abasLigadas) return;
                abasLigadas = true;

                // Each button opens the activity named in its own handler, whatever resource id it
                // was found by.
                ibParaOndeVoceVai.Click += delegate
                {
                    StartActivity(typeof(ParaOndeVoceVai));
                };

                ibMapaRede.Click += delegate
                {
                    StartActivity(typeof(MapaRede));
                };

                ibLinhas.Click += delegate
                {
                    this.StartActivity(typeof(Linhas));
                };

                ibDiretoDoMetro.Click += delegate
                {
                    StartActivity(typeof(DiretoDoMetro));
                };

                ibInformacoes.Click += delegate
                {
                    StartActivity(typeof(Informacoes));
                };

                ibMetroConecta.Click += delegate
                {
                    MetroConecta.CarregaMetroConecta(this);
                };
            }
        }

		/// <summary>
		/// Interprets the page's navigations as form commands. It reads and changes the static
		/// webForm and formulario.
		/// </summary>
		class SmsDenunciaWebViewClient : WebViewClient
		{
			/// <summary>
			/// Every branch returns true, so the WebView never follows a link itself. Each page
			/// change comes from an explicit LoadDataWithBaseURL call. Markers are tested on the
			/// still-encoded URL, and the parsing is done on the decoded one.
			/// </summary>
			public override bool ShouldOverrideUrlLoading (WebView view, string encodedUrl)
			{
				if (encodedUrl.IndexOf ("open://#actionstring") > -1) {
					string url = HttpUtility.UrlDecode(encodedUrl);
					string fields = url.Substring (url.IndexOf ("#fieldsstring")).Replace ("#fieldsstring", string.Empty);
					string actions = url.Substring (url.IndexOf ("#actionstring")).Replace (fields, string.Empty).Replace ("#actionstring", string.Empty);
					string[] actionsParams = actions.Split ('#');

					string action = string.Empty;
					string sender_id = string.Empty;
					string sender_value = string.Empty;
					List<string> target_ids = new List<string> ();
					List<string> dependence_ids = new List<string> ();

					foreach (string actionParams in actionsParams)
					{
						if (actionParams.StartsWith ("s="))
						{
							// The sender piece holds an id and a value separated by ^^^. Without
							// the separator, indexing [1] throws.
							sender_id = actionParams.Replace ("s=", string.Empty).Split (new string[]{"^^^"}, StringSplitOptions.None) [0];
							sender_value = actionParams.Replace ("s=", string.Empty).Split (new string[]{"^^^"}, StringSplitOptions.None) [1];
						}
						else if (actionParams.StartsWith ("a="))
						{
							action = actionParams.Replace ("a=", string.Empty);
						}
						else if (actionParams.StartsWith ("t="))
						{
							// t= and d= pieces may repeat. Each one adds a target or a dependency,
							// in URL order.
							target_ids.Add ((actionParams.Replace ("t=", string.Empty)));
						}
						else if (actionParams.StartsWith ("d="))
						{
							dependence_ids.Add ((actionParams.Replace ("d=", string.Empty)));
						}
					}

					// sender is null when no field has sender_id.
					WebForm.WebField sender = webForm.GetFields().Find (o => o.Id == sender_id);
					string locator_value = string.Empty;

					// An empty action re-renders nothing, but the URL is still consumed.
					if (!string.IsNullOrEmpty (action)) {
						// showHide becomes false if any dependency field still holds its initial
						// placeholder value, that is, the paired combo has not been chosen yet.
						bool showHide = true;

						if (dependence_ids.Count > 0) {
							foreach (string dependence in dependence_ids) {	
								string dependence_id = dependence.Split (new string[]{"^^^"}, StringSplitOptions.None) [0];
								string dependence_value = dependence.Split (new string[]{"^^^"}, StringSplitOptions.None) [1];
								WebForm.WebField dependence_field = webForm.GetFields ().Find (o => o.Id == dependence_id);

								// locator_value always ends up as the cmbLocal value, whichever of
								// the two paired combos sent the event.
								if (dependence_id == "cmbOcorrencia" && sender_id == "cmbLocal") {
									locator_value = sender_value;
								}

								if (dependence_id == "cmbLocal" && sender_id == "cmbOcorrencia") {
									locator_value = dependence_value;
								}

								// A dependency id that matches no field gives a null dependence_field, and
								// this comparison then throws.
								if (dependence_field.InitialValue == dependence_value)
								{
									showHide = false;
								}
							}
						}

						foreach (string target_id in target_ids) {	
							// Only the part before ^^^ in a target entry is used as the field id.
							string targetItem = target_id.Split (new string[]{"^^^"}, StringSplitOptions.None) [0];
							WebForm.WebField target = webForm.GetFields ().Find (o => o.Id == targetItem);

							if (action == "loadnextcombo") {			
								if (target.GetType ().Equals(typeof(WebForm.WebComboBox))) {
									if (sender_id == "cmbLinha" && targetItem == "cmbSentido") {	
										// The new options come from formulario for the chosen
										// line. The target's initial value is inserted at index 0
										// so the placeholder stays first.
										List<string> sentidos = formulario.LoadSentido (sender_value);
										sentidos.Insert (0, target.InitialValue);
										((WebForm.WebComboBox)target).SetSource (sentidos);
									}

									if (sender_id == "cmbLinha" && targetItem == "cmbEstacao") {	
										List<string> estacoes = formulario.LoadEstacao (sender_value);
										estacoes.Insert (0, target.InitialValue);
										((WebForm.WebComboBox)target).SetSource (estacoes);
									}
								}
							} 
							else if (action == "showhidewebfield") {	
								// Targets are shown only when all dependencies are chosen and the
								// sender has moved off its own placeholder. Otherwise every target
								// is hidden.
								if (showHide && sender_value != sender.InitialValue) {
                                    // The station combo is relabelled from the chosen location's
                                    // text. The lower-cased value is checked for "estação",
                                    // "station", "trem" and "train", in that order, and the first
                                    // match wins. The change goes to three places: a script for
                                    // the rendered page, the WebForm field for later renders, and
                                    // the Formulario field in the matching language.
                                    if (targetItem == "cmbEstacao" && (sender_id == "cmbOcorrencia" || sender_id == "cmbLocal")) {
                                        System.Text.StringBuilder script = new System.Text.StringBuilder();
                                        if (locator_value.ToLower().Contains("estação")) {
											script.AppendFormat ("var label = document.getElementById(\"{0}\").getElementsByTagName(\"p\")[0];", targetItem);
											script.AppendFormat ("var element = document.getElementById(\"{0}\").getElementsByClassName(\"control\")[0];", targetItem);
											script.Append ("label.innerHTML = \"Estação\";");
											script.Append ("element.options[0].text = \"Informe a estação\";");
											script.Append ("element.setSelectedIndex(0);");
											target.Label = "Estação";
											target.InitialValue = "Informe a estação";
											// Find returns null if no field has this id in this
											// language, and setting Descricao would then throw.
											Formulario.Campo campo = formulario.Campos.Find (o => o.Id == targetItem && o.Idioma == Formulario.idioma.Pt);
											campo.Descricao = "Estação";
											campo.DefaultValue = "Informe a estação";
                                        }
                                        else if (locator_value.ToLower().Contains("station"))
                                        {
                                            script.AppendFormat("var label = document.getElementById(\"{0}\").getElementsByTagName(\"p\")[0];", targetItem);
                                            script.AppendFormat("var element = document.getElementById(\"{0}\").getElementsByClassName(\"control\")[0];", targetItem);
                                            script.Append("label.innerHTML = \"Station\";");
                                            script.Append("element.options[0].text = \"Select the station\";");
                                            script.Append("element.setSelectedIndex(0);");
                                            target.Label = "Station";
                                            target.InitialValue = "Select the station";
                                            Formulario.Campo campo = formulario.Campos.Find(o => o.Id == targetItem && o.Idioma == Formulario.idioma.En);
                                            campo.Descricao = "Station";
                                            campo.DefaultValue = "Select the station";
                                        }
                                        else if (locator_value.ToLower().Contains("trem")) {
											script.AppendFormat ("var label = document.getElementById(\"{0}\").getElementsByTagName(\"p\")[0];", targetItem);
											script.AppendFormat ("var element = document.getElementById(\"{0}\").getElementsByClassName(\"control\")[0];", targetItem);
											script.Append ("label.innerHTML = \"Próxima Estação\";");
											script.Append ("element.options[0].text = \"Informe a próxima estação\";");
											script.Append ("element.setSelectedIndex(0);");
											target.Label = "Próxima Estação";
											target.InitialValue = "Informe a próxima estação";
											Formulario.Campo campo = formulario.Campos.Find (o => o.Id == targetItem && o.Idioma == Formulario.idioma.Pt);
											campo.Descricao = "Próxima Estação";
											campo.DefaultValue = "Informe a próxima estação";
                                        }
                                        else if (locator_value.ToLower().Contains("train"))
                                        {
                                            script.AppendFormat("var label = document.getElementById(\"{0}\").getElementsByTagName(\"p\")[0];", targetItem);
                                            script.AppendFormat("var element = document.getElementById(\"{0}\").getElementsByClassName(\"control\")[0];", targetItem);
                                            script.Append("label.innerHTML = \"Next Station\";");
                                            script.Append("element.options[0].text = \"Select the next station\";");
                                            script.Append("element.setSelectedIndex(0);");
                                            target.Label = "Next Station";
                                            target.InitialValue = "Select the next station";
                                            Formulario.Campo campo = formulario.Campos.Find(o => o.Id == targetItem && o.Idioma == Formulario.idioma.En);
                                            campo.Descricao = "Next Station";
                                            campo.DefaultValue = "Select the next station";
                                        }

                                        // The script is queued on webForm and runs with the next
                                        // page render.
                                        webForm.AddScript(script.ToString());
									}

									// For a station location the car number and direction are
									// hidden and every other target is shown. For example, a
									// locator of "Estação" hides txtNumeroCarro and cmbSentido but
									// shows txtDetalhes.
									if ((targetItem == "txtNumeroCarro" || targetItem == "cmbSentido")
										&& (locator_value.ToLower ().Contains ("estação") || locator_value.ToLower ().Contains ("station")))
									{
										target.SetVisible (false);
									}
									else
									{
										target.SetVisible (true);										
									}
								}
								else {	
									target.SetVisible (false);
								}
							}
						}

						// The alert text is reset so a message from an earlier validation is not
						// shown again.
						webForm.AddScript ("alerta = \"\";");
						// The user's current entries are restored into webForm before the page is
						// rebuilt. Otherwise re-rendering would clear them.
						webForm.ReloadFields (fields);
						localWebView.LoadDataWithBaseURL (baseUrl, webForm.GetHtml (), "text/html", "UTF-8", "");
					}

					return true;
				}
				else if (encodedUrl.IndexOf ("#sendfields") > -1){
					string url = HttpUtility.UrlDecode(encodedUrl);
					string fields = url.Substring (url.IndexOf ("#fieldsstring")).Replace ("#fieldsstring", string.Empty);
					string msg = formulario.GenerateSmsString (fields, (Core.Idioma.idiomaId == 1)?Formulario.idioma.Pt:Formulario.idioma.En);

					if (msg.StartsWith ("erro#")) {
						// The message becomes the alerta value on the re-rendered form, and the
						// form keeps the entries that were sent.
						webForm.AddScript("alerta = \"" + msg.Replace("erro#",string.Empty) + "\";");
						webForm.ReloadFields (fields);
						localWebView.LoadDataWithBaseURL (baseUrl, webForm.GetHtml (), "text/html", "UTF-8", "");
					}
					else {
                        webForm.AddScript ("alerta = \"\";");
						// The confirmation page lists the fields in the current language and
						// carries the fields string forward for the next step.
						localWebView.LoadDataWithBaseURL (baseUrl, webForm.GetConfirmationHtml (formulario.GenerateHtmlList (fields, (Core.Idioma.idiomaId == 1)?Formulario.idioma.Pt:Formulario.idioma.En), 
							(Core.Idioma.idiomaId == 1)?"Cancelar":"Cancel", (Core.Idioma.idiomaId == 1)?"Enviar":"Send", fields), "text/html", "UTF-8", "");
					}
					return true;
				}
				else if (encodedUrl.IndexOf ("#cancel") > -1) {
					Intent intent = new Intent (context, typeof(SmsDenuncia));
					intent.AddFlags (ActivityFlags.NewTask);
					context.StartActivity (intent);
					((Activity)view.Context).Finish ();
					return true;
				}
				else if (encodedUrl.IndexOf ("#smscancel") > -1) {
					string url = HttpUtility.UrlDecode(encodedUrl);
					string fields = url.Substring (url.IndexOf ("#fieldsstring")).Replace ("#fieldsstring", string.Empty);

					webForm.ReloadFields (fields);
					localWebView.LoadDataWithBaseURL (baseUrl, webForm.GetHtml (), "text/html", "UTF-8", "");

					return true;
				}
				else if (encodedUrl.IndexOf ("#smsalerta") > -1) {
					string url = HttpUtility.UrlDecode(encodedUrl);
					string fields = url.Substring (url.IndexOf ("#fieldsstring")).Replace ("#fieldsstring", string.Empty);
					
					webForm.ReloadFields (fields);
					string alertaPt = "O envio do SMS não é gratuito e pode ser tarifado por sua operadora de telefonia celular de acordo com o seu plano contratado. Deseja continuar?";
					string alertaEn = "The SMS sending isn't free and can be tariffed by your cell phone operator according to your contract plan. Do you want to continue?";
					localWebView.LoadDataWithBaseURL (baseUrl, webForm.GetAlertaHtml (
						(Core.Idioma.idiomaId == 1)?"ATENÇÃO":"ATTENTION",
						(Core.Idioma.idiomaId == 1)?alertaPt:alertaEn,
						(Core.Idioma.idiomaId == 1)?"Cancelar":"Cancel",
						(Core.Idioma.idiomaId == 1)?"Continuar":"Continue",
						fields), "text/html", "UTF-8", "");

					return true;
				}
				else if (encodedUrl.IndexOf ("#smssend") > -1) {
					string url = HttpUtility.UrlDecode(encodedUrl);
					string fields = url.Substring (url.IndexOf ("#fieldsstring")).Replace ("#fieldsstring", string.Empty);
					// The SMS text is built again from the fields in the URL. No "erro#" check is
					// made at this point.
					string msg = formulario.GenerateSmsString (fields, (Core.Idioma.idiomaId == 1)?Formulario.idioma.Pt:Formulario.idioma.En);

					// SmsDenuncia is started before the SMS composer, so the composer opens on top
					// of it. This activity is then finished.
					Intent intent = new Intent (context, typeof(SmsDenuncia));
					intent.AddFlags (ActivityFlags.NewTask);
					context.StartActivity (intent);

					Android.Net.Uri uri = Android.Net.Uri.Parse ("smsto:11955550100");
				 	// ActionSendto with an smsto URI and an sms_body extra opens a messaging app
				 	// with the text filled in but not yet sent.
				 	Intent intentSms = new Intent (Intent.ActionSendto, uri);
					intentSms.PutExtra ("sms_body", msg);
					intentSms.SetFlags (ActivityFlags.NewTask);
					context.StartActivity (intentSms);
					((Activity)view.Context).Finish ();

					return true;
				}
				else {
					// Any other URL is consumed and ignored, so the page stays where it is.
					return true;
				}
			}

			/// <summary>
			/// Any load error sends the user back to SmsDenuncia and closes this activity.
			/// </summary>
			public override void OnReceivedError (WebView view, Android.Webkit.ClientError errorCode, string description, string failingUrl)
			{
				Intent intent = new Intent (context, typeof(SmsDenuncia));
				intent.AddFlags (ActivityFlags.NewTask);
				context.StartActivity (intent);
				((Activity)view.Context).Finish ();
			}
		}
    }
}
