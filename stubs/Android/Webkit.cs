// Stands in for Android: Android.Webkit (the web view, its settings and clients). Pages come from
// the app's Assets (file:///android_asset/...), from HTTP (HttpWebRequest on a pool thread, which
// honours http_proxy under Mono) or from LoadDataWithBaseURL. No script runs: the screen shows a
// page's text, links, form fields and the texts its scripts set, and the device's `link` command is
// a tap on a link.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidStandIn;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }

    public enum ClientError
    {
        Unknown = -1,
        HostLookup = -2,
        Connect = -6,
        Timeout = -8,
        UnsupportedScheme = -10,
        FileNotFound = -14
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    internal class PedidoWeb : IWebResourceRequest
    {
        public Android.Net.Uri Url { get; set; }
    }

    public class WebChromeClient : Java.Lang.Object
    {
    }

    public class WebViewClient : Java.Lang.Object
    {
        /// <summary>What API 24 and later call; its base asks the older overload.</summary>
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return ShouldOverrideUrlLoading(view, request.Url.ToString());
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return false;
        }

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
        {
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public enum TextSize
        {
            Smallest,
            Smaller,
            Normal,
            Larger,
            Largest
        }

        public enum ZoomDensity
        {
            Far,
            Medium,
            Close
        }

        /// <summary>
        /// The flag is kept but nothing reads it, so no script runs whether it is true or false;
        /// Android runs a page's scripts only when it is true.
        /// </summary>
        public bool JavaScriptEnabled { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public ZoomDensity DefaultZoom { get; set; }

        /// <summary>
        /// The zoom setting is ignored here, whereas on Android passing false stops both the user
        /// and the built-in controls from zooming the page.
        /// </summary>
        public void SetSupportZoom(bool support)
        {
        }

        /// <summary>
        /// The size is ignored here, while Android scales the page's text by it.
        /// </summary>
        public void SetTextSize(TextSize t)
        {
        }
    }

    public class WebView : ViewGroup
    {
        private const string PREFIXO_ASSETS = "file:///android_asset/";

        private WebViewClient cliente;
        private readonly List<Tuple<string, string>> historico = new List<Tuple<string, string>>();
        private int navegacao;

        internal readonly Dictionary<string, Java.Lang.Object> Interfaces = new Dictionary<string, Java.Lang.Object>();

        public WebView(Context context) : base(context)
        {
            Settings = new WebSettings();
        }

        public WebSettings Settings { get; private set; }

        public string Url { get; private set; }

        /// <summary>The page now shown (null while the first one loads).</summary>
        internal string Html { get; private set; }

        public void SetWebViewClient(WebViewClient client)
        {
            cliente = client;
        }

        /// <summary>
        /// The chrome client is dropped, so none of its callbacks (title, progress, script dialogs)
        /// are ever made, whereas Android delivers them to the client set here.
        /// </summary>
        public void SetWebChromeClient(WebChromeClient client)
        {
        }

        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName)
        {
            Interfaces[interfaceName] = obj;
        }

        public void LoadUrl(string url)
        {
            if (url.StartsWith("javascript:"))
            {
                ExecutarChamada(url.Substring("javascript:".Length));
                return;
            }
            Navegar(url, null);
        }

        /// <summary>
        /// The mimeType, encoding and historyUrl arguments are ignored, and the history entry is
        /// made under baseUrl; Android files the page under historyUrl. Turning a null baseUrl into
        /// about:blank matches Android.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Navegar(baseUrl ?? "about:blank", data ?? "");
        }

        public bool CanGoBack()
        {
            return historico.Count > 1;
        }

        public void GoBack()
        {
            if (!CanGoBack())
                return;
            historico.RemoveAt(historico.Count - 1);
            var anterior = historico[historico.Count - 1];
            historico.RemoveAt(historico.Count - 1);
            Navegar(anterior.Item1, anterior.Item2);
        }

        /// <summary>
        /// A navigation: the URL shows at once, the client hears OnPageStarted, the page loads
        /// (assets and data at once, HTTP on a pool thread), then OnReceivedError if it failed and
        /// OnPageFinished, all posted to the UI thread.
        /// </summary>
        private void Navegar(string url, string dados)
        {
            int esta = ++navegacao;
            Url = url;
            historico.Add(Tuple.Create(url, dados));
            var device = Device.Current;
            device.Postar(() =>
            {
                if (esta == navegacao && cliente != null)
                    cliente.OnPageStarted(this, url, null);
            });
            Action<string, ClientError?, string> terminar = (html, erro, descricao) => device.Postar(() =>
            {
                if (esta != navegacao)
                    return;
                Html = html;
                if (erro != null && cliente != null)
                    cliente.OnReceivedError(this, erro.Value, descricao, url);
                if (cliente != null)
                    cliente.OnPageFinished(this, url);
            });
            if (dados != null)
            {
                terminar(dados, null, null);
            }
            else if (url.StartsWith(PREFIXO_ASSETS))
            {
                string arquivo = Path.Combine(device.App.Pasta, "Assets", Uri.UnescapeDataString(url.Substring(PREFIXO_ASSETS.Length).Split('?', '#')[0]));
                if (File.Exists(arquivo))
                    terminar(File.ReadAllText(arquivo), null, null);
                else
                    terminar(PaginaDeErro("net::ERR_FILE_NOT_FOUND"), ClientError.FileNotFound, "net::ERR_FILE_NOT_FOUND");
            }
            else if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                ThreadPool.QueueUserWorkItem(o => Baixar(url, terminar));
            }
            else
            {
                terminar(PaginaDeErro("net::ERR_UNKNOWN_URL_SCHEME"), ClientError.UnsupportedScheme, "net::ERR_UNKNOWN_URL_SCHEME");
            }
        }

        private static void Baixar(string url, Action<string, ClientError?, string> terminar)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 15000;
                using (var response = (HttpWebResponse)request.GetResponse())
                    terminar(Ler(response), null, null);
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    // An HTTP error status still shows its page, as a browser does.
                    terminar(Ler((HttpWebResponse)ex.Response), null, null);
                    return;
                }
                ClientError erro = ex.Status == WebExceptionStatus.NameResolutionFailure || ex.Status == WebExceptionStatus.ProxyNameResolutionFailure ? ClientError.HostLookup
                    : ex.Status == WebExceptionStatus.Timeout ? ClientError.Timeout
                    : ex.Status == WebExceptionStatus.ConnectFailure ? ClientError.Connect
                    : ClientError.Unknown;
                terminar(PaginaDeErro(ex.Message), erro, ex.Message);
            }
            catch (Exception ex)
            {
                terminar(PaginaDeErro(ex.Message), ClientError.Unknown, ex.Message);
            }
        }

        private static string Ler(HttpWebResponse response)
        {
            Encoding codificacao = Encoding.UTF8;
            try
            {
                if (!string.IsNullOrEmpty(response.CharacterSet))
                    codificacao = Encoding.GetEncoding(response.CharacterSet);
            }
            catch (ArgumentException)
            {
            }
            using (var leitor = new StreamReader(response.GetResponseStream(), codificacao))
                return leitor.ReadToEnd();
        }

        private static string PaginaDeErro(string descricao)
        {
            return "<html><body><h2>Webpage not available</h2><p>" + WebUtility.HtmlEncode(descricao) + "</p></body></html>";
        }

        /// <summary>
        /// A navigation the page asks for (a tapped link): the client decides; when it declines,
        /// the web view loads the URL. Without a client, Android hands links to another app.
        /// </summary>
        internal void NavegarPelaPagina(string url)
        {
            url = Resolver(url);
            if (cliente == null)
            {
                Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)).AddFlags(Android.Content.ActivityFlags.NewTask));
                return;
            }
            if (!cliente.ShouldOverrideUrlLoading(this, new PedidoWeb { Url = Android.Net.Uri.Parse(url) }))
                Navegar(url, null);
        }

        private string Resolver(string url)
        {
            if (Regex.IsMatch(url, @"^[a-zA-Z][a-zA-Z0-9+.\-]*:"))
                return url;
            Uri baseUri;
            if (Url != null && Uri.TryCreate(Url, UriKind.Absolute, out baseUri))
                return new Uri(baseUri, url).ToString();
            return url;
        }

        /// <summary>
        /// No script engine here: a "javascript:f();" call is followed only as far as the first
        /// URL literal in the body of the page's function f, taken as the navigation it asks for.
        /// </summary>
        private void ExecutarChamada(string codigo)
        {
            var chamada = Regex.Match(codigo, @"^\s*([A-Za-z_$][\w$]*)\s*\(\s*\)\s*;?\s*$");
            if (!chamada.Success || Html == null)
                return;
            var funcao = Regex.Match(Html, @"function\s+" + Regex.Escape(chamada.Groups[1].Value) + @"\s*\([^)]*\)\s*\{(?<corpo>[^}]*)\}");
            if (!funcao.Success)
                return;
            var literal = Regex.Match(funcao.Groups["corpo"].Value, "([\"'])(?<url>[a-zA-Z][a-zA-Z0-9+.\\-]*:[^\"']*)\\1");
            if (literal.Success)
                NavegarPelaPagina(literal.Groups["url"].Value);
        }

        /// <summary>Calls a method of an interface the page could call; Android runs these off the UI thread.</summary>
        internal object ChamarInterface(string nome, string metodo)
        {
            Java.Lang.Object objeto;
            if (!Interfaces.TryGetValue(nome, out objeto))
                throw new ArgumentException("no JavaScript interface named " + nome);
            // Only public methods that take no parameters are found, whereas Android also lets a
            // page call marked methods that take arguments.
            MethodInfo m = objeto.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == metodo && x.GetParameters().Length == 0 && x.IsDefined(typeof(JavascriptInterfaceAttribute), true));
            if (m == null)
                throw new ArgumentException(nome + " has no method " + metodo + "() marked [JavascriptInterface]");
            return m.Invoke(objeto, null);
        }

        private static readonly Regex Token = new Regex(@"<!--.*?-->|<[!?][^>]*>|<(?<fim>/?)(?<tag>[a-zA-Z][\w:-]*)(?<atributos>(?:[^>""']|""[^""]*""|'[^']*')*)>|(?<texto>[^<]+)|<", RegexOptions.Singleline);
        private static readonly Regex Atributo = new Regex(@"(?<nome>[\w:-]+)\s*(?:=\s*(?:""(?<valor>[^""]*)""|'(?<valor>[^']*)'|(?<valor>[^\s>]+)))?");
        private static readonly HashSet<string> Vazios = new HashSet<string> { "input", "br", "img", "meta", "link", "hr", "area", "base", "col", "param", "source", "wbr" };
        private static readonly HashSet<string> Blocos = new HashSet<string> { "p", "div", "br", "li", "tr", "h1", "h2", "h3", "h4", "h5", "h6", "table", "ul", "ol", "section", "header", "footer" };

        /// <summary>
        /// What the screen shows of the page: its links, its visible text (no scripts, nothing
        /// under display:none) and its form fields.
        /// </summary>
        internal List<string> Resumo()
        {
            var linhas = new List<string>();
            if (Html == null)
            {
                linhas.Add("(loading)");
                return linhas;
            }
            var links = new List<string>();
            var texto = new StringBuilder();
            var campos = new List<string>();
            var pilha = new List<Elemento>();
            string campoAberto = null;
            List<string> opcoes = null;
            StringBuilder textoCampo = null;
            bool opcaoSelecionada = false;
            int selecionada = -1;
            string aoMudar = null;

            // No script runs, so a page's script lines that set a variable to a text are shown.
            foreach (Match s in Regex.Matches(Html, @"<script\b[^>]*>(.*?)</script\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
                foreach (Match v in Regex.Matches(s.Groups[1].Value, @"^\s*(?:var\s+)?\w+\s*=\s*""[^""]+"";\s*$", RegexOptions.Multiline))
                    linhas.Add("script: " + v.Value.Trim());
            string html = Regex.Replace(Html, @"<(script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            foreach (Match m in Token.Matches(html))
            {
                bool oculto = pilha.Count > 0 && pilha[pilha.Count - 1].Oculto;
                if (m.Groups["texto"].Success)
                {
                    string t = WebUtility.HtmlDecode(m.Groups["texto"].Value);
                    if (textoCampo != null)
                        textoCampo.Append(t);
                    else if (!oculto && campoAberto == null)
                        texto.Append(t);
                    continue;
                }
                if (!m.Groups["tag"].Success)
                    continue;
                string tag = m.Groups["tag"].Value.ToLowerInvariant();
                if (m.Groups["fim"].Value == "/")
                {
                    if (tag == "option" && textoCampo != null)
                    {
                        if (opcaoSelecionada)
                            selecionada = opcoes.Count;
                        opcoes.Add(Limpar(textoCampo.ToString()));
                        textoCampo = null;
                    }
                    else if (tag == "select" && opcoes != null)
                    {
                        campos.Add(campoAberto + ": select " + string.Join(" | ", opcoes.Select((o, i) => (i == Math.Max(selecionada, 0) ? "*" : "") + "\"" + o + "\""))
                            + (aoMudar != null ? " ; onchange: " + aoMudar : ""));
                        campoAberto = null;
                        opcoes = null;
                    }
                    else if (tag == "textarea" && textoCampo != null)
                    {
                        campos.Add(campoAberto + ": textarea \"" + textoCampo.ToString().Trim() + "\"");
                        campoAberto = null;
                        textoCampo = null;
                    }
                    int i = pilha.FindLastIndex(p => p.Tag == tag);
                    if (i >= 0)
                        pilha.RemoveRange(i, pilha.Count - i);
                    if (Blocos.Contains(tag))
                        texto.Append('\n');
                    continue;
                }
                var atributos = new Dictionary<string, string>();
                foreach (Match a in Atributo.Matches(m.Groups["atributos"].Value))
                    atributos[a.Groups["nome"].Value.ToLowerInvariant()] = WebUtility.HtmlDecode(a.Groups["valor"].Value);
                string estilo;
                bool ocultoAqui = oculto || tag == "head" || tag == "title" || atributos.ContainsKey("hidden")
                    || (atributos.TryGetValue("style", out estilo) && Regex.IsMatch(estilo, @"display\s*:\s*none"));
                if (Blocos.Contains(tag))
                    texto.Append('\n');
                else if (tag == "td" || tag == "th")
                    texto.Append(' ');
                string href;
                if ((tag == "a" || tag == "area") && atributos.TryGetValue("href", out href) && !ocultoAqui && href != "")
                    links.Add(href);
                string nomeCampo = ocultoAqui ? null : NomeDoCampo(pilha, atributos);
                if (tag == "select" && nomeCampo != null)
                {
                    campoAberto = nomeCampo;
                    opcoes = new List<string>();
                    selecionada = -1;
                    atributos.TryGetValue("onchange", out aoMudar);
                }
                else if (tag == "option" && opcoes != null)
                {
                    textoCampo = new StringBuilder();
                    opcaoSelecionada = atributos.ContainsKey("selected");
                }
                else if (tag == "textarea" && nomeCampo != null)
                {
                    campoAberto = nomeCampo;
                    textoCampo = new StringBuilder();
                }
                else if (tag == "input" && nomeCampo != null)
                {
                    string tipo, valor;
                    atributos.TryGetValue("type", out tipo);
                    atributos.TryGetValue("value", out valor);
                    if (tipo != "hidden")
                        campos.Add(nomeCampo + ": input" + (tipo != null && tipo != "text" ? " " + tipo : "") + " \"" + valor + "\"");
                }
                string id;
                atributos.TryGetValue("id", out id);
                if (!Vazios.Contains(tag) && !m.Value.EndsWith("/>"))
                    pilha.Add(new Elemento { Tag = tag, Oculto = ocultoAqui, Id = id });
            }

            string visivel = Limpar(texto.ToString());
            if (visivel.Length > 600)
                visivel = visivel.Substring(0, 600) + "...";
            if (links.Count > 0)
                linhas.Add("links: " + string.Join(" , ", links));
            linhas.Add("text: " + visivel);
            foreach (string campo in campos)
                linhas.Add("field " + campo);
            return linhas;
        }

        private class Elemento
        {
            public string Tag;
            public bool Oculto;
            public string Id;
        }

        /// <summary>A field is named by its own id or name, else by the id of the element around it.</summary>
        private static string NomeDoCampo(List<Elemento> pilha, Dictionary<string, string> atributos)
        {
            string nome;
            if (atributos.TryGetValue("id", out nome) || atributos.TryGetValue("name", out nome))
                return nome;
            var comId = pilha.LastOrDefault(p => !string.IsNullOrEmpty(p.Id));
            return comId != null ? comId.Id : "(field)";
        }

        private static string Limpar(string texto)
        {
            return Regex.Replace(Regex.Replace(texto, @"[ \t\r\f\v\u00a0]+", " "), @"\s*\n\s*", " / ").Trim(' ', '/');
        }
    }
}
