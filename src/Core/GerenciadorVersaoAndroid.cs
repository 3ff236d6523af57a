using System;
using Android.Content;
using Android.Content.PM;
using Android;
using System.Globalization;

namespace Core
{
    /// <summary>
    /// Stores the last known version in the private "Home" SharedPreferences.
    /// </summary>
    public class GerenciadorVersaoAndroid : GerenciadorVersao
    {
        #region Propriedades

        /// <summary>
        /// Contexto atual do aplicativo
        /// </summary>
        Context contextoAplicacao;

        protected PackageInfo InformacaoAplicacao
        {
            get { return infoAplicacao; }
        }

        //Guid da aplicação no servidor
        protected override Guid AppId
        {
            get { return appId; }
        }

        #region Versões do Aplicativo

        public ISharedPreferences Settings
        {
            get
            {
                // Created lazily, so the context must stay valid until the first read.
                if (settings == null) settings = contextoAplicacao.GetSharedPreferences("Home", FileCreationMode.Private);
                return settings;
            }
        }
        private ISharedPreferences settings;

        /// <summary>
        /// Versão do aplicativo no aparelho de acordo com o arquivo androidManifest.xml.
        /// </summary>
        public override decimal VersaoAplicativo
        {
            get
            {
                //O que me retornar é versão do aplicativo -> 2
                return InformacaoAplicacao.VersionCode;
            }
        }

        /// <summary>
        /// Versão do nome do aplicativo
        /// </summary>
        public String VersaoNomeAplicativo
        {
            get
            {
                //O que me retornar é versão do aplicativo-> 2.0
                return InformacaoAplicacao.VersionName;
            }
        }

        /// <summary>
        /// Última versão conhecida do aplicativo no aparelho
        /// </summary>
        public override decimal UltimaVersaoConhecida
        {
            get
            {
                // When nothing is stored, the default is the installed version. Float storage can
                // lose precision, so 2.1 may read back close to 2.1 but not equal to it.
                return Convert.ToDecimal(Settings.GetFloat(keyUltimaVersaoConhecida, (float)VersaoAplicativo));
            }
        }

        /// <summary>
        /// Última versão conhecida do aplicativo formatada com 2 casas decimais
        /// </summary>
        public String UltimaVersaoConhecidaFormatado
        {
            get
            {
                // Example: 2 is shown as "2.00" on every locale.
                return UltimaVersaoConhecida.ToString("0.00", CultureInfo.InvariantCulture);
            }
        }
        #endregion

        #endregion

        #region Globais
        Guid appId = Guid.Empty;
        PackageInfo infoAplicacao = null;
        #endregion

        /// <summary>
        /// Popular informações da aplicação.
        /// </summary>
        public GerenciadorVersaoAndroid(Context contexto)
        {
            //Appid do produto no servidor
            appId = new Guid("00000000-0000-0000-0000-000000000000");
            //No contexto estamos usando o activity atual onde esta classe está sendo usada.
            contextoAplicacao = contexto;
            //Populando a informação da aplicação
            infoAplicacao = contextoAplicacao.PackageManager.GetPackageInfo(contextoAplicacao.PackageName, 0);
        }
        #region Métodos
        protected override void GravarUltimaVersaoConhecida(decimal versao)
        {
            ISharedPreferencesEditor editor = Settings.Edit();
            editor.PutFloat(keyUltimaVersaoConhecida, (float)versao);
            // Commit writes synchronously and blocks the calling thread.
            editor.Commit();
        }
        #endregion
    }
}
