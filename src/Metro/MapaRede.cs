/*
 * Shows the bundled mapa.html page in a zoomable WebView. OnCreate enables JavaScript,
 * wide-viewport overview loading and the built-in zoom controls, installs CentralizarWebViewClient
 * and loads the asset. Once loading ends, that client shifts the scroll position. Each focus gain
 * calls ExibirTabBar. On tablets, that marks the MapaRede tab as pressed and wires the six tab
 * buttons on the first call only.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;

namespace Metro
{
    [Activity(Label = "Metro.DF", ConfigurationChanges = Global.AndroidConfigurationChanges, WindowSoftInputMode = Global.AndroidWindowSoftInputMode, LaunchMode = Android.Content.PM.LaunchMode.SingleInstance)]
    public class MapaRede : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.MapaRede);

            Utils.DetectarConfiguracao(this.ApplicationContext);

            var webView = FindViewById<WebView>(Resource.Id.webViewMapaRede);

            webView.Settings.JavaScriptEnabled = true;
            webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
            // LoadWithOverviewMode together with UseWideViewPort lays the page out at its own
            // width and first shows it zoomed out to fit the screen.
            webView.Settings.LoadWithOverviewMode = true;
            webView.Settings.UseWideViewPort = true;
            webView.SetWebViewClient(new CentralizarWebViewClient());
            webView.Settings.SetSupportZoom(true);
            webView.Settings.BuiltInZoomControls = true;
            // ZoomDensity.Close sets the starting zoom level of the page.
            webView.Settings.DefaultZoom = WebSettings.ZoomDensity.Close;
            webView.LoadUrl("file:///android_asset/www/mapa/mapa.html");
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            Utils.DetectarConfiguracao(this.ApplicationContext);
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            if (hasFocus)
                this.ExibirTabBar();
        }


        private bool abasLigadas;

        protected void ExibirTabBar()
        {
            if (!Utils.IsPhone())
            {
                var btnParaOndeVaiMapaRede = FindViewById<ImageButton>(Resource.Id.btnParaOndeVaiMapaRede);
                var btnMapaRedeMapaRede = FindViewById<ImageButton>(Resource.Id.btnMapaRedeMapaRede);
                var btnLinhasMapaRede = FindViewById<ImageButton>(Resource.Id.btnLinhasMapaRede);
                var btnDiretoDoMetroMapaRede = FindViewById<ImageButton>(Resource.Id.btnDiretoDoMetroMapaRede);
                var btnInformacoesMapaRede = FindViewById<ImageButton>(Resource.Id.btnInformacoesMapaRede);
                var btnMetroConectaMapaRede = FindViewById<ImageButton>(Resource.Id.btnMetroConectaMapaRede);

                btnMapaRedeMapaRede.Pressed = true;
                btnMapaRedeMapaRede.Focusable = true;

                // Handlers are attached once per instance because repeated += would stack them.
                // This activity is SingleInstance, so the same instance and flag are reused when
                // it comes back to the front.
                if (abasLigadas) return;
                abasLigadas = true;

                btnParaOndeVaiMapaRede.Click += (b, e) =>
                {
                    StartActivity(typeof(ParaOndeVoceVai));
                };

                // The MapaRede tab starts this SingleInstance activity again, which brings the
                // existing instance forward rather than creating a second one.
                btnMapaRedeMapaRede.Click += (b, e) =>
                {
                    StartActivity(typeof(MapaRede));
                };
                btnLinhasMapaRede.Click += (b, e) =>
                {
                    StartActivity(typeof(Linhas));
                };
                btnDiretoDoMetroMapaRede.Click += (b, e) =>
                {
                    StartActivity(typeof(DiretoDoMetro));
                };
                btnInformacoesMapaRede.Click += (b, e) =>
                {
                    StartActivity(typeof(Informacoes));
                };
                btnMetroConectaMapaRede.Click += (b, e) =>
                {
                    MetroConecta.CarregaMetroConecta(this);
                };
            }
        }

        /// <summary>
        /// Runs after the asset page has loaded and moves the view's scroll offset.
        /// </summary>
        class CentralizarWebViewClient : WebViewClient
        {
            public override void OnPageFinished(WebView view, String url)
            {
                base.OnPageFinished(view, url);

                // Scrolls by half the view's own size on each axis, not the page's size. For
                // example, a 1080 by 1600 view is scrolled to (540, 800).
                view.ScrollTo(view.Width / 2, view.Height / 2);
            }
        }
    }
}
