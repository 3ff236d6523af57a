/*
 * Opens the package named below when Utils.VerificarConexao reports a connection: it launches the
 * package if Utils.isPackageInstalled finds it, and otherwise opens its store listing in a viewer.
 * Without a connection it starts SemConexao instead.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Metro
{
    public class MetroConecta
    {
        public static void CarregaMetroConecta(Activity context)
        {
            // The ConnectivityManager comes from the application context rather than the passed
            // activity. Only the activity is used to start the next screen.
            if (Utils.VerificarConexao((ConnectivityManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.ConnectivityService)))
            {
                const string packageName = "br.com.valvivo.metroconecta";
                var pm = context.PackageManager;
                //application is installed
                if (Utils.isPackageInstalled(packageName, pm))
                {
                    Intent i = pm.GetLaunchIntentForPackage(packageName);
                    context.StartActivity(i);
                }
                else//application not available
                {
                    Android.Net.Uri linkLoja = Android.Net.Uri.Parse("https://play.google.com/store/apps/developer?id=Companhia%20do%20Metropolitano%20de%20S%C3%A3o%20Paulo%20-%20Metr%C3%B4&hl=pt-BR");
                    // ActionView hands the store address to whichever installed app resolves it.
                    Intent irLoja = new Intent(Intent.ActionView, linkLoja);
                    context.StartActivity(irLoja);
                }
            }
            else
            {
                Intent intentAviso = new Intent(context, typeof(SemConexao));
                // The "source" extra labels this launch as coming from the MetroConecta path.
                intentAviso.PutExtra("source", "sem_conexao_metroconecta");
                context.StartActivity(intentAviso);
            }
        }
    }
}
