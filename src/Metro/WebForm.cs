using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Metro
{
    /// <summary>
    /// Builds the pages of the SMS report (the form, its confirmation and the charge warning).
    /// The pages answer SmsDenunciaEnvio only by navigating to "open://#..." URLs, which its
    /// WebViewClient parses; the form's values travel in them as the fields string that
    /// Core.SmsDenuncia.Formulario reads: "i=id###t=label###v=value" entries joined by "^^^".
    /// </summary>
    public class WebForm
    {
        public enum DeviceType
        {
            Phone,
            Tablet
        }

        private const string ESTILO =
            "body { font-family: sans-serif; font-size: 16px; margin: 12px; }\n" +
            "body.tablet { font-size: 22px; }\n" +
            "p, h1 { font-size: 1em; margin: 10px 0 4px 0; }\n" +
            ".campo p, h1.title { font-weight: bold; }\n" +
            "h1.value { font-weight: normal; margin-top: 0; }\n" +
            ".control { width: 100%; font-size: 1em; }\n" +
            "textarea.control { height: 5em; }\n" +
            "#mensagemAlerta { color: #c00000; font-weight: bold; }\n" +
            ".botoes { margin-top: 20px; text-align: center; }\n" +
            ".botao { padding: 6px 14px; border: 1px solid #808080; color: #000000; text-decoration: none; }\n";

        /// <summary>
        /// The form page's script. The values are read from the page at the moment of the click,
        /// so hidden fields travel too, in the fields' order (the line before direction and
        /// station, which the English translation in Formulario needs).
        /// </summary>
        private const string SCRIPT_FORMULARIO =
            "function valor(id) {\n" +
            "    var controle = document.getElementById(id).getElementsByClassName(\"control\")[0];\n" +
            "    if (controle.tagName.toLowerCase() == \"select\") {\n" +
            "        return (controle.selectedIndex < 0) ? \"\" : controle.options[controle.selectedIndex].text;\n" +
            "    }\n" +
            "    return controle.value;\n" +
            "}\n" +
            "function fieldsString() {\n" +
            "    var lista = [];\n" +
            "    for (var i = 0; i < campos.length; i++) {\n" +
            "        var label = document.getElementById(campos[i]).getElementsByTagName(\"p\")[0].textContent;\n" +
            "        lista.push(\"i=\" + campos[i] + \"###t=\" + encodeURIComponent(label) + \"###v=\" + encodeURIComponent(valor(campos[i])));\n" +
            "    }\n" +
            "    return lista.join(\"^^^\");\n" +
            "}\n" +
            "function alterar(id, acao, alvos, dependencias) {\n" +
            "    var url = \"open://#actionstring#a=\" + acao + \"#s=\" + id + \"^^^\" + encodeURIComponent(valor(id));\n" +
            "    for (var i = 0; i < alvos.length; i++) {\n" +
            "        url += \"#t=\" + alvos[i];\n" +
            "    }\n" +
            "    for (var i = 0; i < dependencias.length; i++) {\n" +
            "        url += \"#d=\" + dependencias[i] + \"^^^\" + encodeURIComponent(valor(dependencias[i]));\n" +
            "    }\n" +
            "    ir(url + \"#fieldsstring\" + fieldsString());\n" +
            "}\n" +
            "function enviar() {\n" +
            "    ir(\"open://#sendfields#fieldsstring\" + fieldsString());\n" +
            "}\n" +
            "function onBackPressed() {\n" +
            "    ir(\"open://#cancel\");\n" +
            "}\n" +
            "var selects = document.getElementsByTagName(\"select\");\n" +
            "for (var i = 0; i < selects.length; i++) {\n" +
            "    selects[i].setSelectedIndex = function (indice) { this.selectedIndex = indice; };\n" +
            "}\n";

        private DeviceType deviceType;
        private string cancelar;
        private string avancar;
        private string ou;
        private bool debug;
        private List<WebField> fields = new List<WebField>();
        private List<string> scripts = new List<string>();

        /// <summary>
        /// debug: the page shows (alert) each URL before navigating to it.
        /// </summary>
        public WebForm(DeviceType deviceType, string cancelar, string avancar, string ou, bool debug)
        {
            this.deviceType = deviceType;
            this.cancelar = cancelar;
            this.avancar = avancar;
            this.ou = ou;
            this.debug = debug;
        }

        public void AddWebField(WebField field)
        {
            fields.Add(field);
        }

        public List<WebField> GetFields()
        {
            return fields;
        }

        /// <summary>
        /// The script runs on the next page made by GetHtml, after the fields exist; the alert
        /// text is set by a script such as: alerta = "text";
        /// </summary>
        public void AddScript(string script)
        {
            scripts.Add(script);
        }

        /// <summary>
        /// Puts the values of a fields string back into the fields; InitialValue stays the
        /// field's placeholder, which the caller compares with the submitted values.
        /// Visibility is left as SetVisible made it.
        /// </summary>
        public void ReloadFields(string fieldsString)
        {
            foreach (string campo in fieldsString.Split(new string[] { "^^^" }, StringSplitOptions.None))
            {
                string id = null, valor = null;
                foreach (string parametro in campo.Split(new string[] { "###" }, StringSplitOptions.None))
                {
                    if (parametro.StartsWith("i="))
                    {
                        id = parametro.Substring(2);
                    }
                    else if (parametro.StartsWith("v="))
                    {
                        valor = parametro.Substring(2);
                    }
                }
                WebField field = fields.Find(o => o.Id == id);
                if (field != null && valor != null)
                {
                    field.Valor = valor;
                }
            }
        }

        public string GetHtml()
        {
            StringBuilder corpo = new StringBuilder();
            corpo.Append("<p id=\"mensagemAlerta\" style=\"display:none\"></p>\n");
            foreach (WebField field in fields)
            {
                corpo.Append(field.GerarHtml());
            }
            // The link also holds the values the page shows now, so it works without script;
            // the click sends the values as they are at that moment instead.
            string fieldsString = string.Join("^^^", fields.Select(o => "i=" + o.Id + "###t=" + o.Label + "###v=" + o.ValorExibido()));
            corpo.Append(Botoes("open://#cancel", cancelar, Url("sendfields", fieldsString), avancar, "enviar(); return false;"));

            StringBuilder script = new StringBuilder();
            script.AppendFormat("var campos = [{0}];\n", string.Join(", ", fields.Select(o => "\"" + o.Id + "\"")));
            script.Append(SCRIPT_FORMULARIO);
            // Each added script runs once, on this page: the labels and values it sets are
            // already in the fields, so a later page must not repeat them (a repeated
            // setSelectedIndex(0) would drop the chosen station).
            foreach (string adicionado in scripts)
            {
                script.Append(adicionado + "\n");
            }
            scripts.Clear();
            script.Append("if (alerta != \"\") {\n");
            script.Append("    var mensagem = document.getElementById(\"mensagemAlerta\");\n");
            script.Append("    mensagem.textContent = alerta;\n");
            script.Append("    mensagem.style.display = \"block\";\n");
            script.Append("}\n");

            return Pagina(corpo.ToString(), script.ToString());
        }

        public string GetConfirmationHtml(string htmlList, string cancelar, string enviar, string fieldsString)
        {
            string urlCancelar = Url("smscancel", fieldsString);
            return Pagina(htmlList + "\n" + Botoes(urlCancelar, cancelar, Url("smsalerta", fieldsString), enviar, null), Voltar(urlCancelar));
        }

        public string GetAlertaHtml(string titulo, string texto, string cancelar, string continuar, string fieldsString)
        {
            string urlCancelar = Url("smscancel", fieldsString);
            string corpo = string.Format("<h1 class=\"title\">{0}</h1>\n<p>{1}</p>\n", Html(titulo), Html(texto));
            return Pagina(corpo + Botoes(urlCancelar, cancelar, Url("smssend", fieldsString), continuar, null), Voltar(urlCancelar));
        }

        private string Pagina(string corpo, string script)
        {
            StringBuilder html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\" />\n");
            html.Append("<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" />\n");
            html.Append("<style type=\"text/css\">\n" + ESTILO + "</style>\n</head>\n");
            html.AppendFormat("<body class=\"{0}\">\n", deviceType.ToString().ToLowerInvariant());
            html.Append(corpo);
            html.Append("<script type=\"text/javascript\">\n");
            html.Append("var alerta = \"\";\n");
            html.AppendFormat("var debug = {0};\n", debug ? "true" : "false");
            html.Append("function ir(url) {\n    if (debug) {\n        alert(url);\n    }\n    window.location = url;\n}\n");
            html.Append(script);
            html.Append("</script>\n</body>\n</html>\n");
            return html.ToString();
        }

        private string Botoes(string urlCancelar, string textoCancelar, string urlContinuar, string textoContinuar, string onclickContinuar)
        {
            return string.Format("<p class=\"botoes\"><a class=\"botao\" href=\"{0}\">{1}</a> {2} <a class=\"botao\" href=\"{3}\"{4}>{5}</a></p>\n",
                urlCancelar, Html(textoCancelar), Html(ou), urlContinuar, (onclickContinuar == null) ? string.Empty : " onclick=\"" + onclickContinuar + "\"", Html(textoContinuar));
        }

        private static string Voltar(string url)
        {
            return "function onBackPressed() {\n    ir(\"" + url + "\");\n}\n";
        }

        /// <summary>
        /// SmsDenunciaEnvio URL-decodes the whole URL before it splits it, so each part of the
        /// fields string is percent-encoded (a '+' or '%' typed in a field survives, and no quote
        /// reaches the HTML or the script); the separators and the '=' after each prefix stay
        /// readable.
        /// </summary>
        private static string Url(string comando, string fieldsString)
        {
            string codificado = string.Join("^^^", fieldsString.Split(new string[] { "^^^" }, StringSplitOptions.None)
                .Select(campo => string.Join("###", campo.Split(new string[] { "###" }, StringSplitOptions.None)
                    .Select(parte => Uri.EscapeDataString(parte).Replace("%3D", "=")))));
            return "open://#" + comando + "#fieldsstring" + codificado;
        }

        internal static string Html(string texto)
        {
            return (texto ?? string.Empty).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }

        public abstract class WebField
        {
            public string Id { get; private set; }
            public string Label { get; set; }
            /// <summary>
            /// The placeholder the field shows while nothing is chosen or typed.
            /// </summary>
            public string InitialValue { get; set; }
            /// <summary>
            /// The value the page last sent (ReloadFields); null until then.
            /// </summary>
            internal string Valor { get; set; }
            private bool visivel;

            protected WebField(string id, string label, string initialValue, bool startsVisible)
            {
                Id = id;
                Label = label;
                InitialValue = initialValue;
                visivel = startsVisible;
            }

            public void SetVisible(bool visible)
            {
                visivel = visible;
            }

            /// <summary>
            /// The value the page shows, as its script would send it.
            /// </summary>
            internal virtual string ValorExibido()
            {
                return Valor ?? string.Empty;
            }

            internal string GerarHtml()
            {
                return string.Format("<div id=\"{0}\" class=\"campo\"{1}><p>{2}</p>{3}</div>\n", Id, visivel ? string.Empty : " style=\"display:none\"", Html(Label), GerarControle());
            }

            protected abstract string GerarControle();
        }

        public class WebTextBox : WebField
        {
            protected int maxLength;

            public WebTextBox(string id, string label, string initialValue, bool startsVisible, int maxLength)
                : base(id, label, initialValue, startsVisible)
            {
                this.maxLength = maxLength;
            }

            protected override string GerarControle()
            {
                return string.Format("<input type=\"text\" class=\"control\" maxlength=\"{0}\" placeholder=\"{1}\" value=\"{2}\" />", maxLength, Html(InitialValue), Html(Valor));
            }
        }

        public class WebTextArea : WebTextBox
        {
            public WebTextArea(string id, string label, string initialValue, bool startsVisible, int maxLength)
                : base(id, label, initialValue, startsVisible, maxLength)
            {
            }

            protected override string GerarControle()
            {
                return string.Format("<textarea class=\"control\" maxlength=\"{0}\" placeholder=\"{1}\">{2}</textarea>", maxLength, Html(InitialValue), Html(Valor));
            }
        }

        public class WebComboBox : WebField
        {
            public class WebComboBoxAction
            {
                public enum WebComboBoxActionType
                {
                    ShowHideWebField,
                    LoadNextWebComboBox
                }

                private WebComboBoxActionType type;
                private string[] targets;
                private string dependence;

                public WebComboBoxAction(WebComboBoxActionType type, string[] targets, string dependence = null)
                {
                    this.type = type;
                    this.targets = targets;
                    this.dependence = dependence;
                }

                internal string GerarOnChange(string id)
                {
                    return string.Format("alterar('{0}', '{1}', [{2}], [{3}]);", id,
                        (type == WebComboBoxActionType.ShowHideWebField) ? "showhidewebfield" : "loadnextcombo",
                        string.Join(", ", targets.Select(o => "'" + o + "'")),
                        (dependence == null) ? string.Empty : "'" + dependence + "'");
                }
            }

            /// <summary>
            /// Index 0 holds the placeholder's place and is shown as the current InitialValue
            /// (the caller may rename it); the options follow. SetSource gets its list with the
            /// placeholder already at index 0.
            /// </summary>
            private List<string> fonte;
            private WebComboBoxAction action;

            public WebComboBox(string id, string label, string initialValue, List<string> options, WebComboBoxAction action, bool startsVisible)
                : base(id, label, initialValue, startsVisible)
            {
                fonte = new List<string> { initialValue };
                fonte.AddRange(options);
                this.action = action;
            }

            public void SetSource(List<string> source)
            {
                fonte = new List<string>(source);
            }

            private int IndiceSelecionado()
            {
                return Math.Max(0, fonte.IndexOf(Valor, 1));
            }

            internal override string ValorExibido()
            {
                int indice = IndiceSelecionado();
                return (indice == 0) ? InitialValue : fonte[indice];
            }

            protected override string GerarControle()
            {
                StringBuilder html = new StringBuilder();
                html.AppendFormat("<select class=\"control\"{0}>", (action == null) ? string.Empty : " onchange=\"" + action.GerarOnChange(Id) + "\"");
                int selecionado = IndiceSelecionado();
                for (int i = 0; i < fonte.Count; i++)
                {
                    html.AppendFormat("<option{0}>{1}</option>", (i == selecionado) ? " selected=\"selected\"" : string.Empty, Html((i == 0) ? InitialValue : fonte[i]));
                }
                html.Append("</select>");
                return html.ToString();
            }
        }
    }
}
