// Stands in for the phone's screen and touch: the plain-text screen of the top activity and the
// typed commands (tap, item, type, key, link, js, dialog, cancel, back, screen).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace AndroidStandIn
{
    internal static class Tela
    {
        // ---- the screen ----

        public static string Desenhar(Device device, string erro, bool marcarEventos = false)
        {
            string corpo = device.Invocar(() => Corpo(device));
            var texto = new StringBuilder();
            if (erro != null)
                texto.AppendLine("error: " + erro);
            texto.Append(corpo);
            foreach (string evento in device.Eventos(marcarEventos))
                texto.AppendLine(evento);
            return texto.ToString().TrimEnd('\n', '\r');
        }

        private static string Corpo(Device device)
        {
            var texto = new StringBuilder();
            Activity topo = device.Topo;
            if (topo == null)
                return "== (no activity: the app is closed) ==\n";
            if (device.EmSegundoPlano)
                return "== (launcher: the app is in the background) ==\n";
            Type tipo = topo.GetType();
            texto.AppendFormat("== {0} ({1}) [{2}] ==\n", tipo.Name, tipo.FullName, device.Rotulo(topo));
            View(device, topo.Conteudo, texto, "  ");
            foreach (var dialogo in topo.Dialogos.Where(d => d.Mostrando))
            {
                var alerta = dialogo as AlertDialog;
                if (alerta != null)
                {
                    texto.Append("dialog: \"" + Uma(alerta.Titulo) + "\" / \"" + Uma(alerta.Mensagem) + "\"");
                    foreach (var botao in alerta.Botoes)
                        texto.Append(" [" + NomeDoBotao(botao.Key) + ": " + botao.Value.Item1 + "]");
                    texto.Append('\n');
                }
                else
                {
                    texto.Append("dialog: " + dialogo.GetType().Name + "\n");
                    if (dialogo.Conteudo != null)
                        View(device, dialogo.Conteudo, texto, "    ");
                }
            }
            return texto.ToString();
        }

        private static string NomeDoBotao(int which)
        {
            return which == AlertDialog.Positivo ? "positive" : which == AlertDialog.Negativo ? "negative" : "neutral";
        }

        /// <summary>Text on one line: a line break shows as \n.</summary>
        private static string Uma(string texto)
        {
            return (texto ?? "").Replace("\r", "").Replace("\n", "\\n");
        }

        private static string Nome(Device device, View v)
        {
            return v.NomeId ?? (v.Id != 0 ? device.App.NomeDe("Id", v.Id) : null);
        }

        private static void View(Device device, View v, StringBuilder texto, string recuo)
        {
            if (v == null || v.Visibility != ViewStates.Visible)
                return;
            string nome = Nome(device, v);
            string prefixo = recuo + (nome != null ? nome + ": " : "");
            if (v is WebView)
            {
                var web = (WebView)v;
                texto.Append(prefixo + "webview " + (web.Url ?? "(blank)") + "\n");
                foreach (string linha in web.Resumo())
                    texto.Append(recuo + "  " + linha + "\n");
            }
            else if (v is ListView)
            {
                var lista = (ListView)v;
                texto.Append(prefixo + "list" + (lista.Adapter == null ? " (empty)" : "") + "\n");
                if (lista.Adapter != null)
                {
                    for (int i = 0; i < lista.Adapter.Count; i++)
                        texto.Append(recuo + "  " + i + ": " + Celulas(lista.Adapter.GetView(i, null, lista)) + "\n");
                }
            }
            else if (v is TableRow)
            {
                texto.Append(prefixo + "row: " + Celulas(v) + "\n");
            }
            else if (v is ViewFlipper)
            {
                var flipper = (ViewFlipper)v;
                View(device, flipper.GetChildAt(flipper.DisplayedChild), texto, recuo);
            }
            else if (v is ViewGroup)
            {
                if (nome != null && v.TemClick)
                    texto.Append(prefixo + v.GetType().Name + "\n");
                foreach (var filho in ((ViewGroup)v).Filhos)
                    View(device, filho, texto, recuo);
            }
            else if (v is EditText)
            {
                texto.Append(prefixo + "EditText \"" + Uma(((EditText)v).Text) + "\"\n");
            }
            else if (v is Button)
            {
                texto.Append(prefixo + "Button \"" + Uma(((Button)v).Text) + "\"\n");
            }
            else if (v is TextView)
            {
                string t = ((TextView)v).Text;
                if (t != "" || nome != null)
                    texto.Append(prefixo + "\"" + Uma(t) + "\"\n");
            }
            else if (v is ImageButton)
            {
                var botao = (ImageButton)v;
                texto.Append(prefixo + "ImageButton" + (botao.NomeImagem != null ? " [" + botao.NomeImagem + "]" : "") + (botao.Pressed ? " (pressed)" : "") + "\n");
            }
            else if (v is ImageView)
            {
                var imagem = (ImageView)v;
                if (nome != null || imagem.NomeImagem != null)
                    texto.Append(prefixo + "image [" + (imagem.NomeImagem ?? "") + "]" + (imagem.Animacao != null ? " (animating)" : "") + "\n");
            }
            else if (nome != null && v.TemClick)
            {
                texto.Append(prefixo + "View\n");
            }
        }

        /// <summary>The texts and images inside a row or a list item, in order.</summary>
        private static string Celulas(View v)
        {
            var partes = new List<string>();
            foreach (var visivel in Visiveis(v))
            {
                if (visivel is TextView && ((TextView)visivel).Text != "")
                    partes.Add("\"" + Uma(((TextView)visivel).Text) + "\"");
                else if (visivel is ImageView && ((ImageView)visivel).NomeImagem != null)
                    partes.Add("[" + ((ImageView)visivel).NomeImagem + "]");
            }
            return string.Join(" ", partes);
        }

        /// <summary>The view and its visible descendants, in screen order.</summary>
        private static IEnumerable<View> Visiveis(View v)
        {
            if (v == null || v.Visibility != ViewStates.Visible)
                yield break;
            yield return v;
            if (v is ViewFlipper)
            {
                var flipper = (ViewFlipper)v;
                foreach (var x in Visiveis(flipper.GetChildAt(flipper.DisplayedChild)))
                    yield return x;
            }
            else if (v is ViewGroup && !(v is ListView))
            {
                foreach (var filho in ((ViewGroup)v).Filhos.ToList())
                    foreach (var x in Visiveis(filho))
                        yield return x;
            }
        }

        public static string DescreverIntent(Intent intent)
        {
            var texto = new StringBuilder(intent.Action ?? "");
            if (intent.Data != null)
                texto.Append(" " + intent.Data);
            if (intent.Package != null)
                texto.Append(" package " + intent.Package);
            var extras = intent.ListaExtras.ToList();
            if (extras.Count > 0)
                texto.Append(" extras: " + string.Join(", ", extras.Select(e => e.Key + "=" + Uma(Convert.ToString(e.Value)))));
            return texto.ToString();
        }

        // ---- the commands ----

        public static void Executar(Device device, string linha)
        {
            linha = (linha ?? "").Trim();
            int espaco = linha.IndexOf(' ');
            string comando = (espaco < 0 ? linha : linha.Substring(0, espaco)).ToLowerInvariant();
            string argumento = espaco < 0 ? "" : linha.Substring(espaco + 1).Trim();
            if (comando == "" || comando == "screen")
                return;

            Activity topo = device.Topo;
            if (topo == null || device.EmSegundoPlano)
                throw new ErroDeComando("the app is not on the screen");
            Dialog dialogo = device.DialogoAberto;

            switch (comando)
            {
                case "tap":
                    Tocar(device, topo, dialogo, Exigir(argumento, "tap <id name or visible text>"));
                    break;
                case "item":
                    {
                        SemDialogo(dialogo);
                        int n;
                        if (!int.TryParse(argumento, out n))
                            throw new ErroDeComando("usage: item <n>");
                        var lista = Visiveis(topo.Conteudo).OfType<ListView>().FirstOrDefault();
                        if (lista == null || lista.Adapter == null)
                            throw new ErroDeComando("no list on the screen");
                        if (n < 0 || n >= lista.Adapter.Count)
                            throw new ErroDeComando("the list has " + lista.Adapter.Count + " items (0 to " + (lista.Adapter.Count - 1) + ")");
                        lista.ExecutarItemClick(n);
                        break;
                    }
                case "type":
                    {
                        SemDialogo(dialogo);
                        string[] partes = Exigir(argumento, "type <id> <text>").Split(new[] { ' ' }, 2);
                        var campo = PorNome(device, topo.Conteudo, partes[0]) as EditText;
                        if (campo == null)
                            throw new ErroDeComando("no visible text field " + partes[0]);
                        // The whole text is set at once, so TextChanged fires once with the final
                        // text, while typing on Android raises it for each key.
                        campo.Text = partes.Length > 1 ? partes[1] : "";
                        break;
                    }
                case "key":
                    {
                        SemDialogo(dialogo);
                        string[] partes = Exigir(argumento, "key <id> del|back").Split(new[] { ' ' }, 2);
                        var view = PorNome(device, topo.Conteudo, partes[0]);
                        if (view == null)
                            throw new ErroDeComando("no visible view " + partes[0]);
                        string tecla = partes.Length > 1 ? partes[1].Trim().ToLowerInvariant() : "";
                        if (tecla != "del" && tecla != "back")
                            throw new ErroDeComando("usage: key <id> del|back");
                        Tecla(topo, view, tecla == "del" ? Keycode.Del : Keycode.Back);
                        break;
                    }
                case "link":
                    SemDialogo(dialogo);
                    WebViewVisivel(topo).NavegarPelaPagina(Exigir(argumento, "link <url>"));
                    break;
                case "js":
                    {
                        SemDialogo(dialogo);
                        string chamada = Exigir(argumento, "js <Name>.<Method>");
                        int ponto = chamada.IndexOf('.');
                        if (ponto <= 0)
                            throw new ErroDeComando("usage: js <Name>.<Method>");
                        string nome = chamada.Substring(0, ponto);
                        string metodo = chamada.Substring(ponto + 1).TrimEnd('(', ')', ' ');
                        var web = WebViewVisivel(topo);
                        if (!web.Interfaces.ContainsKey(nome))
                            throw new ErroDeComando("the page has no JavaScript interface named " + nome);
                        // Android calls these on a thread of its own, not on the UI thread.
                        ThreadPool.QueueUserWorkItem(o =>
                        {
                            try
                            {
                                object resultado = web.ChamarInterface(nome, metodo);
                                device.Registrar("js " + nome + "." + metodo + "() -> " + (resultado == null ? "null" : "\"" + resultado + "\""));
                            }
                            catch (ArgumentException ex)
                            {
                                device.Registrar("error: " + ex.Message);
                            }
                            catch (Exception ex)
                            {
                                device.RegistrarExcecao(ex);
                            }
                        });
                        break;
                    }
                case "dialog":
                    {
                        var alerta = dialogo as AlertDialog;
                        if (alerta == null)
                            throw new ErroDeComando(dialogo == null ? "no dialog is open" : "the open dialog has no buttons; use tap or cancel");
                        string qual = argumento.ToLowerInvariant();
                        int which = qual == "positive" ? AlertDialog.Positivo : qual == "negative" ? AlertDialog.Negativo : qual == "neutral" ? AlertDialog.Neutro : 0;
                        if (which == 0)
                            throw new ErroDeComando("usage: dialog positive|negative|neutral");
                        if (!alerta.Botoes.ContainsKey(which))
                            throw new ErroDeComando("the dialog has no " + qual + " button");
                        alerta.Clicar(which);
                        break;
                    }
                case "cancel":
                    if (dialogo == null)
                        throw new ErroDeComando("no dialog is open");
                    if (!dialogo.Cancelavel)
                        throw new ErroDeComando("the dialog cannot be cancelled");
                    dialogo.Cancel();
                    break;
                case "back":
                    // Back closes a cancelable dialog first; a dialog that is not cancelable keeps it.
                    if (dialogo != null)
                    {
                        if (dialogo.Cancelavel)
                            dialogo.Cancel();
                    }
                    else
                    {
                        topo.OnBackPressed();
                    }
                    break;
                default:
                    throw new ErroDeComando("unknown command " + comando + " (tap, item, type, key, link, js, dialog, cancel, back, screen, quit)");
            }
        }

        private static string Exigir(string argumento, string uso)
        {
            if (argumento == "")
                throw new ErroDeComando("usage: " + uso);
            return argumento;
        }

        private static void SemDialogo(Dialog dialogo)
        {
            if (dialogo != null)
                throw new ErroDeComando("a dialog is open: answer it first (dialog, tap, cancel or back)");
        }

        private static WebView WebViewVisivel(Activity topo)
        {
            var web = Visiveis(topo.Conteudo).OfType<WebView>().FirstOrDefault();
            if (web == null)
                throw new ErroDeComando("no web view on the screen");
            return web;
        }

        private static bool Igual(string a, string b)
        {
            return string.Equals(Uma(a).Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static View PorNome(Device device, View raiz, string alvo)
        {
            return Visiveis(raiz).FirstOrDefault(v => { string nome = Nome(device, v); return nome != null && (nome == alvo || nome == alvo.TrimStart('@')); });
        }

        /// <summary>By id name, else by the text shown, else by the image shown.</summary>
        private static View Procurar(Device device, View raiz, string alvo)
        {
            return PorNome(device, raiz, alvo)
                ?? Visiveis(raiz).FirstOrDefault(v => v is TextView && Igual(((TextView)v).Text, alvo))
                ?? Visiveis(raiz).FirstOrDefault(v => v is ImageView && ((ImageView)v).NomeImagem == alvo);
        }

        private static void Tocar(Device device, Activity topo, Dialog dialogo, string alvo)
        {
            if (dialogo != null)
            {
                var alerta = dialogo as AlertDialog;
                if (alerta != null)
                {
                    foreach (var botao in alerta.Botoes)
                    {
                        if (Igual(botao.Value.Item1, alvo))
                        {
                            alerta.Clicar(botao.Key);
                            return;
                        }
                    }
                    throw new ErroDeComando("a dialog is open; its buttons: " + string.Join(", ", alerta.Botoes.Values.Select(b => b.Item1)));
                }
                View naJanela = Procurar(device, dialogo.Conteudo, alvo);
                if (naJanela == null)
                    throw new ErroDeComando("no view " + alvo + " in the open dialog");
                Clicar(naJanela);
                return;
            }
            View view = Procurar(device, topo.Conteudo, alvo);
            if (view == null)
                throw new ErroDeComando("no visible view " + alvo);
            Clicar(view);
        }

        /// <summary>A touch goes to the view, or to the nearest view around it that takes clicks.</summary>
        private static void Clicar(View view)
        {
            View alvo = view;
            while (!alvo.TemClick && alvo.Parent != null)
                alvo = alvo.Parent;
            (alvo.TemClick ? alvo : view).ExecutarClick();
        }

        /// <summary>
        /// A key pressed in a view: its listener sees the press and the release; a Del it leaves
        /// unhandled deletes the last character, a Back it leaves unhandled goes to the activity.
        /// </summary>
        private static void Tecla(Activity topo, View view, Keycode tecla)
        {
            bool desceu = view.ExecutarTecla(tecla, KeyEventActions.Down);
            var campo = view as EditText;
            if (!desceu && tecla == Keycode.Del && campo != null && campo.Text.Length > 0)
                campo.Text = campo.Text.Substring(0, campo.Text.Length - 1);
            bool subiu = view.ExecutarTecla(tecla, KeyEventActions.Up);
            if (!desceu && !subiu && tecla == Keycode.Back)
                topo.OnBackPressed();
        }
    }
}
