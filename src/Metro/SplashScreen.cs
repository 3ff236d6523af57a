/*
 * Launcher activity that runs the Utils detection steps for language, resolution and OS version,
 * starts Home on phones or HomeTablet otherwise, then calls UpdateDB, which builds the local
 * Metro.db from the bundled asset and stores the current app version name under the UltimaVersao
 * preference.
 */
namespace Metro
{
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Core;

/// <summary>
/// NoHistory keeps the splash out of the back stack, so backing out of the home screen does not
/// return here.
/// </summary>
[Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
public class SplashScreen : Activity
{
    protected override void OnCreate(Bundle bundle)
    {

        base.OnCreate(bundle);

        Utils.DetectarIdioma();

        Utils.DetectarResolucao(ApplicationContext);

        Utils.DetectarVersaoSO();

        if(Utils.IsPhone()){
            StartActivity(typeof(Home));

		} else {
			StartActivity(typeof(HomeTablet));
		}

        // StartActivity only queues the launch, so this database step still runs here on the UI
        // thread.
        UpdateDB();
    }

    public void UpdateDB(){
            GerenciadorVersaoAndroid gerenciadorVersaoAndroid = new GerenciadorVersaoAndroid(Application.Context);
            string versaoNomeAtual = gerenciadorVersaoAndroid.VersaoNomeAplicativo;
            string versaoNomeAntiga = Utils.GetSharedPreferencesString(Application.Context, "UltimaVersao", "UltimaVersao");
            bool versaoDiferente = true;
			


			#region No primeiro acesso ou em atualização do db, cria novamente as bases
			//Cria a base de dados local
			Core.Database db = new Core.Database(Application.Context.GetDatabasePath("Metro.db").AbsolutePath, Application.Context.Assets.Open("Data/Metro.db"), versaoDiferente);
			#endregion

			//Atualizar a variável de controle de verificação de DB
			Utils.PutSharedPreferencesString(Application.Context, "UltimaVersao", "UltimaVersao", versaoNomeAtual);

		}

}
}
