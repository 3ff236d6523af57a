/*
 * Holds static helpers shared by the activities. DetectarConfiguracao records language, screen
 * size class and SDK level in static state here and in Dispositivo and Idioma. IsPhone, IsSmall,
 * IsXLarge and MontarCaminhoHTML read that state, so activities call it in OnCreate and again in
 * OnRestoreInstanceState. The other helpers cover a blocking connectivity test, boolean and string
 * shared-preference access, dp-to-pixel conversion, database preparation and opening a map
 * location.
 */
using System;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Web.Services.Protocols;
using System.Net;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Net;
using Android.Util;
using Android.OS;
using Android.Content.PM;
using Android.Webkit;
using Android.Widget;

using Core;
using Core.Model;

namespace Metro
{
    public static class Utils
    {
        public const string HTML_PATH = "www";
        public const string SEPARADOR_PATH = "/";
        public const int FONT_SIZE_SMALL = 14;
        public const int FONT_SIZE_MEDIUM = 16;

        public const float DENSIDADE_LDPI = 0.75f;
        public const float DENSIDADE_MDPI = 1.0f;
        public const float DENSIDADE_HDPI = 1.5f;
        public const float DENSIDADE_XHDPI = 2.0f;
        public const float DENSIDADE_XXHDPI = 3.0f;
        public const float DENSIDADE_XXXHDPI = 4.5f;

        /// <summary>
        /// Set to true by DetectarResolucao for small and extra-large screen buckets.
        /// </summary>
        private static bool smallScreen = false;
        private static bool xLargeScreen = false;
        public static int versaoSO = 0;

        public static void DetectarConfiguracao(Context context)
        {
            DetectarIdioma();
            DetectarResolucao(context);
            DetectarVersaoSO();
        }

        public static void DetectarIdioma()
        {
            // Concatenating "" turns a null language into an empty string before it is passed to
            // Idioma.
            string idioma = Java.Util.Locale.Default.Language + "";
            Idioma.DefinirIdioma(idioma);
        }

        /// <summary>
        /// Two stages decide the result. First, the active network must exist and be connected or
        /// connecting. Then an HTTP GET to a fixed public site with a 20000 ms timeout must return
        /// status 200. The call blocks, so callers run it off the UI thread. Error statuses usually
        /// surface as WebException and, like any other exception, give false.
        /// </summary>
        public static bool VerificarConexao(ConnectivityManager connectivityManager)
        {
            NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;

            if ((activeConnection != null) && activeConnection.IsConnectedOrConnecting)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://www.google.com");
                    request.Timeout = 20000;

                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // Closes the response in both status branches so its connection is
                        // released.
                        response.Close();
                        Log.Info("Status da conexão", "Conexão disponível");
                        return true;
                    }
                    else
                    {
                        response.Close();
                        Log.Info("Status da conexão", "Conexão indisponível");
                        return false;
                    }
                }
                catch (WebException ex)
                {
                    Log.Error("Status da conexão", ex.Message);

                    return false;
                }
                catch (Exception ex)
                {
                    Log.Error("Status da conexão", ex.Message);

                    return false;
                }
            }
            else
            {
                Log.Info("Status da conexão", "Sem conexão");

                return false;
            }
        }

        public static bool isPackageInstalled(string packageName, PackageManager packageManager)
        {
            try
            {
                // GetPackageInfo throws when the package is not installed, and the bare catch
                // turns that into false.
                packageManager.GetPackageInfo(packageName, 0);

                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool GetSharedPreferences(Context context, string sharedPreferences, string key)
        {
            ISharedPreferences prefs = context.GetSharedPreferences(sharedPreferences, FileCreationMode.Private);
            // Returns false when the key is absent.
            return prefs.GetBoolean(key, false);
        }

        public static void PutSharedPreferences(Context context, string sharedPreferences, string key, bool value)
        {
            ISharedPreferences prefs = context.GetSharedPreferences(sharedPreferences, FileCreationMode.Private);
            ISharedPreferencesEditor editor = prefs.Edit();
            editor.PutBoolean(key, value);
            // Commit writes synchronously before returning.
            editor.Commit();
        }

        public static string GetSharedPreferencesString(Context context, string sharedPreferences, string key)
        {
            ISharedPreferences prefs = context.GetSharedPreferences(sharedPreferences, FileCreationMode.Private);
            // Returns null when the key is absent.
            return prefs.GetString(key, null);
        }

        public static void PutSharedPreferencesString(Context context, string sharedPreferences, string key, string value)
        {
            ISharedPreferences prefs = context.GetSharedPreferences(sharedPreferences, FileCreationMode.Private);
            ISharedPreferencesEditor editor = prefs.Edit();
            editor.PutString(key, value);
            editor.Commit();
        }

        public static int DPToPixels(Context context, int dp)
        {
            float densidade = context.Resources.DisplayMetrics.Density;
            // Adding 0.5 before truncating rounds to the nearest pixel; for example, 5 dp at
            // density 1.5 gives 7.5 + 0.5 = 8 pixels.
            return (int)(dp * densidade + 0.5f);
        }

        public static void DetectarResolucao(Context context)
        {
            bool isPhone = true;

            int screenSize;

            // Maps the configuration's size bucket to a number: above large gives 4, large 3,
            // normal 2, small 1, and an undefined bucket defaults to 2.
            if ((context.Resources.Configuration.ScreenLayout & Android.Content.Res.ScreenLayout.SizeMask) > Android.Content.Res.ScreenLayout.SizeLarge)
                screenSize = 4;
            else if ((context.Resources.Configuration.ScreenLayout & Android.Content.Res.ScreenLayout.SizeMask) == Android.Content.Res.ScreenLayout.SizeLarge)
                screenSize = 3;
            else if ((context.Resources.Configuration.ScreenLayout & Android.Content.Res.ScreenLayout.SizeMask) == Android.Content.Res.ScreenLayout.SizeNormal)
                screenSize = 2;
            else if ((context.Resources.Configuration.ScreenLayout & Android.Content.Res.ScreenLayout.SizeMask) == Android.Content.Res.ScreenLayout.SizeSmall)
                screenSize = 1;
            else
                screenSize = 2;

            if (screenSize == 1)
                smallScreen = true;
            else if (screenSize == 4)
                xLargeScreen = true;

            // Large and extra-large buckets (3 and 4) are treated as tablets.
            if (screenSize >= 3)
                isPhone = false;

            // Stores the result in Dispositivo, which IsPhone reads.
            Dispositivo.DefinirDispositivo(isPhone);
        }

        public static float GetDensidade(Context context)
        {
            return context.Resources.DisplayMetrics.Density;
        }

        public static bool IsPhone()
        {
            return Dispositivo.isPhone;
        }

        public static bool IsSmall()
        {
            return smallScreen;
        }

        public static bool IsXLarge()
        {
            return xLargeScreen;
        }

        public static void DetectarVersaoSO()
        {
            versaoSO = (int)Android.OS.Build.VERSION.SdkInt;
        }

        public static void CarregarBanco(Context context)
        {
            try
            {
                // Builds a Database from the device path for "Metro.db" and a stream of the
                // bundled asset. Any exception is caught and ignored, so callers continue whether
                // or not this succeeded.
                Database db = new Database(context.GetDatabasePath("Metro.db").AbsolutePath, context.Assets.Open("Data/Metro.db"));
            }
            catch (Exception)
            {
            }
        }

        public static string MontarCaminhoHTML(string caminho)
        {
            // With device suffix S and language suffix L, "mapa" becomes "www/S/mapaL/", always
            // with a trailing slash.
            return "www/" + Dispositivo.SufixoPastaHtmls() + "/" + caminho + Idioma.SufixoPastaHtmls() + "/";
        }

        public static void CarregarMapaArredores(Context context, decimal lat, decimal lon)
        {
            try
            {
                Android.Net.Uri geoUri;

                // Uses a geo: URI, with the point repeated as the query, when the maps app is
                // installed and the SDK is above EclairMr1. Otherwise it uses a web maps URL.
                if(Utils.GoogleMapsInstalado(context) && Android.OS.Build.VERSION.SdkInt > BuildVersionCodes.EclairMr1)
                    geoUri = Android.Net.Uri.Parse(string.Format("geo:{0},{1}?q={2},{3}", Util.TratarLocalizacao(lat), Util.TratarLocalizacao(lon), Util.TratarLocalizacao(lat), Util.TratarLocalizacao(lon)));
                else
                    geoUri = Android.Net.Uri.Parse(string.Format("http://maps.google.com/maps?q={0},{1}", Util.TratarLocalizacao(lat), Util.TratarLocalizacao(lon)));

                // NewTask is needed because the caller may pass a non-Activity context, such as
                // the application context.
                var intent = new Intent(Intent.ActionView, geoUri).AddFlags(ActivityFlags.NewTask);

                context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                // Any failure, including no app handling the URI, shows a toast and logs the
                // message.
                Toast.MakeText(context, context.GetText(Resource.String.mapas_google_nao_instalado), ToastLength.Short).Show();
                
                Log.Error("Trajeto/MapaArredores ou DetalheEstacao/VerNoMapa", ex.Message);
            }
        }

        public static bool GoogleMapsInstalado(Context context)
        {
            try
            {
                // GetApplicationInfo throws when the package is absent; the catch logs that and
                // returns false.
                ApplicationInfo ai = context.PackageManager.GetApplicationInfo("com.google.android.apps.maps", 0);

                return true;
            }
            catch(Exception ex)
            {
                Log.Error("Trajeto/MapaArredores ou DetalheEstacao/VerNoMapa", ex.Message);

                return false;
            }
        }
    }
}
