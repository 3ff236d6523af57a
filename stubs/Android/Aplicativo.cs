// Stands in for the phone's package installer and resource system: what the device knows of the
// app, read at run time from beside Metro.dll (Properties/AndroidManifest.xml, Resources/layout,
// Resources/values, Assets) and from the app's generated Resource class, found by reflection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidStandIn
{
    internal class Aplicativo
    {
        private static readonly XNamespace NS_ANDROID = "http://schemas.android.com/apk/res/android";

        private readonly DeviceOptions options;
        private readonly Type resource;
        private readonly Dictionary<string, string> textos = new Dictionary<string, string>();
        private readonly Dictionary<string, Dictionary<int, string>> nomes = new Dictionary<string, Dictionary<int, string>>();
        private readonly Dictionary<string, Type> tiposDeView;

        public Aplicativo(DeviceOptions options)
        {
            this.options = options;
            string caminho = Path.GetFullPath(options.AppAssembly);
            Pasta = Path.GetDirectoryName(caminho);
            string nome = AssemblyName.GetAssemblyName(caminho).Name;
            // In a test the app may be loaded already; the same assembly must be used.
            Assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == nome) ?? Assembly.LoadFrom(caminho);

            Type[] tipos;
            try
            {
                tipos = Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                tipos = ex.Types.Where(t => t != null).ToArray();
            }
            resource = tipos.FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            if (resource == null)
                throw new InvalidOperationException("no Resource class (with a nested Layout class) in " + caminho);
            Lancador = tipos.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            if (Lancador == null)
                throw new InvalidOperationException("no activity with [Activity(MainLauncher = true)] in " + caminho);

            CarregarTextos(Path.Combine(Pasta, "Resources", "values", "strings.xml"));
            CarregarTextos(Path.Combine(Pasta, "Resources", "values-" + options.Language, "strings.xml"));

            var manifesto = XDocument.Load(Path.Combine(Pasta, "Properties", "AndroidManifest.xml")).Root;
            Pacote = (string)manifesto.Attribute("package");
            VersaoCodigo = (int?)manifesto.Attribute(NS_ANDROID + "versionCode") ?? 1;
            VersaoNome = (string)manifesto.Attribute(NS_ANDROID + "versionName");
            var application = manifesto.Element("application");
            Rotulo = ResolverTexto(application == null ? null : (string)application.Attribute(NS_ANDROID + "label"));

            tiposDeView = typeof(View).Assembly.GetTypes()
                .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic)
                .ToDictionary(t => t.Name, t => t);
        }

        public string Pasta { get; private set; }
        public Assembly Assembly { get; private set; }
        public string Pacote { get; private set; }
        public int VersaoCodigo { get; private set; }
        public string VersaoNome { get; private set; }
        public string Rotulo { get; private set; }
        public Type Lancador { get; private set; }

        private void CarregarTextos(string arquivo)
        {
            if (!File.Exists(arquivo))
                return;
            foreach (var e in XDocument.Load(arquivo).Root.Elements("string"))
            {
                string valor = e.Value;
                if (valor.Length >= 2 && valor.StartsWith("\"") && valor.EndsWith("\""))
                    valor = valor.Substring(1, valor.Length - 2);
                else
                    valor = Regex.Replace(valor, @"\s+", " ").Trim();
                textos[(string)e.Attribute("name")] = Desescapar(valor);
            }
        }

        private static string Desescapar(string valor)
        {
            return Regex.Replace(valor, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value);
        }

        /// <summary>The nested class of Resource for a resource type: "drawable" is Resource.Drawable.</summary>
        private Type Classe(string tipo)
        {
            return resource.GetNestedTypes().FirstOrDefault(t => string.Equals(t.Name, tipo, StringComparison.OrdinalIgnoreCase));
        }

        public int Identificador(string nome, string tipo)
        {
            Type classe = nome == null ? null : Classe(tipo);
            FieldInfo campo = classe == null ? null : classe.GetField(nome, BindingFlags.Public | BindingFlags.Static);
            return campo == null ? 0 : Convert.ToInt32(campo.GetValue(null));
        }

        /// <summary>The name of a resource constant, null when the class has none with that value.</summary>
        public string NomeDe(string tipo, int valor)
        {
            lock (nomes)
            {
                Dictionary<int, string> porValor;
                if (!nomes.TryGetValue(tipo, out porValor))
                {
                    porValor = new Dictionary<int, string>();
                    Type classe = Classe(tipo);
                    if (classe != null)
                    {
                        foreach (var campo in classe.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        {
                            int v = (int)campo.GetValue(null);
                            if (!porValor.ContainsKey(v))
                                porValor[v] = campo.Name;
                        }
                    }
                    nomes[tipo] = porValor;
                }
                string nome;
                return porValor.TryGetValue(valor, out nome) ? nome : null;
            }
        }

        public string Texto(int resId)
        {
            string nome = NomeDe("String", resId);
            string texto;
            if (nome == null || !textos.TryGetValue(nome, out texto))
                throw new Android.Content.Res.Resources.NotFoundException(string.Format("String resource ID #0x{0:x}{1}", resId, nome == null ? "" : " (" + nome + ")"));
            return texto;
        }

        /// <summary>"@string/x" is the string x; anything else is literal text.</summary>
        public string ResolverTexto(string valor)
        {
            if (valor == null)
                return null;
            string texto;
            // A @string/ reference whose string is not loaded falls through and is shown as
            // literal text. Android's resource build stops with an error instead.
            if (valor.StartsWith("@string/") && textos.TryGetValue(valor.Substring(8), out texto))
                return texto;
            return Desescapar(valor);
        }

        private string ArquivoLayout(string nome)
        {
            // Only the tablet option picks the folders. Android also weighs density, orientation,
            // language and other qualifiers.
            var pastas = options.Tablet ? new[] { "layout-xlarge", "layout-large", "layout" } : new[] { "layout" };
            foreach (string pasta in pastas)
            {
                string arquivo = Path.Combine(Pasta, "Resources", pasta, nome + ".xml");
                if (File.Exists(arquivo))
                    return arquivo;
            }
            throw new Android.Content.Res.Resources.NotFoundException("layout " + nome + ": no Resources/layout/" + nome + ".xml");
        }

        public View Inflar(int layoutId, Context context)
        {
            string nome = NomeDe("Layout", layoutId);
            if (nome == null)
                throw new Android.Content.Res.Resources.NotFoundException(string.Format("Layout resource ID #0x{0:x}", layoutId));
            var views = CriarViews(XDocument.Load(ArquivoLayout(nome)).Root, context).ToList();
            // Android reports a <merge> root inflated without a parent with an InflateException,
            // but here it is an InvalidOperationException.
            if (views.Count != 1)
                throw new InvalidOperationException("layout " + nome + " must have one root view (<merge> needs a parent)");
            return views[0];
        }

        private IEnumerable<View> CriarViews(XElement e, Context context)
        {
            string tag = e.Name.LocalName;
            // Android gives focus to the parent view for this tag, but here the tag is dropped.
            if (tag == "requestFocus")
                return Enumerable.Empty<View>();
            if (tag == "merge")
                return e.Elements().SelectMany(filho => CriarViews(filho, context)).ToList();
            if (tag == "include")
            {
                string layout = (string)e.Attribute("layout") ?? "";
                var incluidas = CriarViews(XDocument.Load(ArquivoLayout(layout.Substring(layout.IndexOf('/') + 1))).Root, context).ToList();
                if (incluidas.Count == 1)
                    Atributos(incluidas[0], e);
                return incluidas;
            }

            Type tipo;
            if (!tiposDeView.TryGetValue(tag.Substring(tag.LastIndexOf('.') + 1), out tipo))
            {
                // A tag naming no known view class becomes a plain ViewGroup when it has children
                // and a View otherwise. Android's inflater throws an InflateException instead.
                tipo = Assembly.GetTypes().FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && string.Equals(t.FullName, tag, StringComparison.OrdinalIgnoreCase))
                    ?? (e.HasElements ? typeof(ViewGroup) : typeof(View));
            }
            var view = (View)Activator.CreateInstance(tipo, context);
            Atributos(view, e);
            var grupo = view as ViewGroup;
            if (grupo != null)
            {
                foreach (var filho in e.Elements())
                    foreach (var v in CriarViews(filho, context))
                        grupo.AddView(v);
            }
            return new[] { view };
        }

        /// <summary>
        /// Only id, text, src, visibility and clickable are read. Android's inflater also applies
        /// the view's other attributes, such as layout sizes and margins.
        /// </summary>
        private void Atributos(View view, XElement e)
        {
            string id = (string)e.Attribute(NS_ANDROID + "id");
            if (id != null)
            {
                string nome = id.Substring(id.IndexOf('/') + 1);
                if (id.StartsWith("@android:id/"))
                {
                    var campo = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => string.Equals(f.Name, nome, StringComparison.OrdinalIgnoreCase));
                    view.Id = campo == null ? 0 : (int)campo.GetValue(null);
                    view.NomeId = "android:id/" + nome;
                }
                else
                {
                    view.Id = Identificador(nome, "id");
                    view.NomeId = nome;
                }
            }
            string texto = (string)e.Attribute(NS_ANDROID + "text");
            if (texto != null && view is TextView)
                ((TextView)view).Text = ResolverTexto(texto);
            string src = (string)e.Attribute(NS_ANDROID + "src");
            if (src != null && view is ImageView)
                ((ImageView)view).NomeImagem = src.Substring(src.IndexOf('/') + 1);
            string visibilidade = (string)e.Attribute(NS_ANDROID + "visibility");
            if (visibilidade == "gone")
                view.Visibility = ViewStates.Gone;
            else if (visibilidade == "invisible")
                view.Visibility = ViewStates.Invisible;
            else if (visibilidade == "visible")
                view.Visibility = ViewStates.Visible;
            if ((string)e.Attribute(NS_ANDROID + "clickable") == "true")
                view.Clickable = true;
        }
    }
}
