// Stands in for Android: Android.Content (context, intents, shared preferences),
// Android.Content.PM (package manager, activity attribute enums) and Android.Content.Res
// (resources, configuration, assets).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using AndroidStandIn;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    [Flags]
    public enum ActivityFlags
    {
        ReorderToFront = 0x20000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }

    /// <summary>
    /// A context of the app. The stand-in has one device at a time, so every context reads the
    /// package, resources, storage and services of Device.Current.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";

        public Context ApplicationContext
        {
            get { return Device.Current.Aplicacao; }
        }

        public string PackageName
        {
            get { return Device.Current.App.Pacote; }
        }

        public ApplicationInfo ApplicationInfo
        {
            get { return new ApplicationInfo { PackageName = PackageName }; }
        }

        public PackageManager PackageManager
        {
            get { return new PackageManager(); }
        }

        public Resources Resources
        {
            get { return new Resources(); }
        }

        public AssetManager Assets
        {
            get { return new AssetManager(); }
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            // Only the connectivity service is known and any other name gives null. Android
            // returns the service the name refers to, such as the window or location manager.
            return name == ConnectivityService ? new Android.Net.ConnectivityManager() : null;
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return Device.Current.Preferencias(name);
        }

        public Java.IO.File GetDatabasePath(string name)
        {
            return new Java.IO.File(Path.Combine(Device.Current.Options.DataFolder, "databases", name));
        }

        public string GetText(int resId)
        {
            return Device.Current.App.Texto(resId);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        /// <summary>
        /// Outside an activity Android refuses a start without NewTask, as it does since API 28.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            if ((intent.Flags & ActivityFlags.NewTask) == 0)
                throw new Android.Util.AndroidRuntimeException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            Device.Current.PedirInicio(intent, null, -1);
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSendto = "android.intent.action.SENDTO";

        private readonly Bundle extras = new Bundle();

        public Intent()
        {
        }

        public Intent(Context packageContext, Type type)
        {
            Componente = type;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public ActivityFlags Flags { get; set; }

        /// <summary>The activity class of the app this intent names, if any.</summary>
        internal Type Componente { get; set; }

        /// <summary>The package of another app (launch intents).</summary>
        public string Package { get; internal set; }

        internal IEnumerable<KeyValuePair<string, object>> ListaExtras
        {
            get { return extras.Valores; }
        }

        public Bundle Extras
        {
            get
            {
                if (extras.Valores.Count == 0)
                    return null;
                var copia = new Bundle();
                foreach (var par in extras.Valores)
                    copia.Valores[par.Key] = par.Value;
                return copia;
            }
        }

        public Intent PutExtra(string name, string value)
        {
            extras.Valores[name] = value;
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            extras.Valores[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras.GetString(name);
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            object valor;
            return extras.Valores.TryGetValue(name, out valor) && valor is int ? (int)valor : defaultValue;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }
    }

    public interface ISharedPreferences
    {
        bool GetBoolean(string key, bool defValue);
        string GetString(string key, string defValue);
        float GetFloat(string key, float defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        bool Commit();
    }

    /// <summary>
    /// One preferences file, kept as Android keeps it: data/shared_prefs/&lt;name&gt;.xml.
    /// </summary>
    internal class Preferencias : ISharedPreferences
    {
        private readonly string arquivo;
        private readonly Dictionary<string, object> valores = new Dictionary<string, object>();

        public Preferencias(string arquivo)
        {
            this.arquivo = arquivo;
            if (!File.Exists(arquivo))
                return;
            // Only boolean, float and string entries are loaded, though Android also keeps int,
            // long and string-set entries. Commit writes back only the loaded values, so such
            // entries leave the file on the next commit here.
            foreach (var e in XDocument.Load(arquivo).Root.Elements())
            {
                string nome = (string)e.Attribute("name");
                if (e.Name == "boolean")
                    valores[nome] = (string)e.Attribute("value") == "true";
                else if (e.Name == "float")
                    valores[nome] = float.Parse((string)e.Attribute("value"), CultureInfo.InvariantCulture);
                else if (e.Name == "string")
                    valores[nome] = e.Value;
            }
        }

        private T Ler<T>(string key, T defValue)
        {
            lock (valores)
            {
                object valor;
                return valores.TryGetValue(key, out valor) && valor is T ? (T)valor : defValue;
            }
        }

        public bool GetBoolean(string key, bool defValue)
        {
            return Ler(key, defValue);
        }

        public string GetString(string key, string defValue)
        {
            return Ler(key, defValue);
        }

        public float GetFloat(string key, float defValue)
        {
            return Ler(key, defValue);
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        private class Editor : ISharedPreferencesEditor
        {
            private readonly Preferencias prefs;
            private readonly Dictionary<string, object> mudancas = new Dictionary<string, object>();

            public Editor(Preferencias prefs)
            {
                this.prefs = prefs;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value)
            {
                mudancas[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                mudancas[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutFloat(string key, float value)
            {
                mudancas[key] = value;
                return this;
            }

            /// <summary>
            /// The file is written at once and true is returned. A failed write throws here, where
            /// Android's commit returns false.
            /// </summary>
            public bool Commit()
            {
                lock (prefs.valores)
                {
                    foreach (var par in mudancas)
                    {
                        if (par.Value == null)
                            prefs.valores.Remove(par.Key);
                        else
                            prefs.valores[par.Key] = par.Value;
                    }
                    var map = new XElement("map", prefs.valores.Select(par =>
                        par.Value is bool ? new XElement("boolean", new XAttribute("name", par.Key), new XAttribute("value", (bool)par.Value ? "true" : "false"))
                        : par.Value is float ? new XElement("float", new XAttribute("name", par.Key), new XAttribute("value", ((float)par.Value).ToString("R", CultureInfo.InvariantCulture)))
                        : new XElement("string", new XAttribute("name", par.Key), par.Value)));
                    Directory.CreateDirectory(Path.GetDirectoryName(prefs.arquivo));
                    using (var escritor = XmlWriter.Create(prefs.arquivo, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                        new XDocument(new XDeclaration("1.0", "utf-8", "yes"), map).Save(escritor);
                }
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    [Flags]
    public enum ConfigChanges
    {
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public int VersionCode { get; internal set; }
        public string VersionName { get; internal set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
    }

    /// <summary>
    /// Knows the app's own package (from its manifest) and the packages the device was told are
    /// installed; any other package is not found, as on Android.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }

        private static bool Instalado(string packageName)
        {
            var device = Device.Current;
            return packageName == device.App.Pacote || device.Options.InstalledPackages.Contains(packageName);
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (!Instalado(packageName))
                throw new NameNotFoundException(packageName);
            var app = Device.Current.App;
            if (packageName == app.Pacote)
                return new PackageInfo { PackageName = packageName, VersionCode = app.VersaoCodigo, VersionName = app.VersaoNome };
            // Any other installed package reports the fixed version code 1 and name 1.0. The flags
            // argument is not read at all.
            return new PackageInfo { PackageName = packageName, VersionCode = 1, VersionName = "1.0" };
        }

        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            if (!Instalado(packageName))
                throw new NameNotFoundException(packageName);
            return new ApplicationInfo { PackageName = packageName };
        }

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            if (!Instalado(packageName))
                return null;
            // Android's launch intent names the launcher activity and carries the NewTask flag.
            // This one sets no flag, so starting it from a context that is not an activity throws
            // here, and for another package it names no activity.
            var intent = new Intent { Action = Intent.ActionMain, Package = packageName };
            if (packageName == Device.Current.App.Pacote)
                intent.Componente = Device.Current.App.Lancador;
            return intent;
        }
    }
}

namespace Android.Content.Res
{
    [Flags]
    public enum ScreenLayout
    {
        SizeUndefined = 0,
        SizeSmall = 1,
        SizeNormal = 2,
        SizeLarge = 3,
        SizeXlarge = 4,
        SizeMask = 15
    }

    public class Configuration : Java.Lang.Object
    {
        public ScreenLayout ScreenLayout
        {
            // Only the size bits are set: xlarge for a tablet, normal otherwise. Android also
            // fills the long-screen and layout-direction bits.
            get { return Device.Current.Options.Tablet ? ScreenLayout.SizeXlarge : ScreenLayout.SizeNormal; }
        }
    }

    public class Resources : Java.Lang.Object
    {
        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }

        public Configuration Configuration
        {
            get { return new Configuration(); }
        }

        public Android.Util.DisplayMetrics DisplayMetrics
        {
            // Only Density is set here, fixed by the tablet option at 1.0 or 2.0.
            get { return new Android.Util.DisplayMetrics { Density = Device.Current.Options.Tablet ? 1.0f : 2.0f }; }
        }

        /// <summary>The constant named <paramref name="name"/> in the app's Resource class, 0 when there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // The defPackage argument is not read. A full name such as package:type/name is not
            // parsed as Android parses it, so it gives 0.
            return Device.Current.App.Identificador(name, defType);
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(Device.Current.App.Pasta, "Assets", fileName));
        }
    }
}
