/*
 * Defines a two-language complaint form: it builds field definitions in Portuguese and English,
 * fills the direction and station lists for a chosen line, and turns a submitted field string into
 * either an HTML summary or an SMS text with Portuguese labels and choices. The constructor keeps
 * only the fields of one language. LoadSentido and LoadEstacao then replace the option lists of
 * that instance, and GenerateSmsString reads those lists when it maps English choices. Both
 * generators parse the same "^^^" and "###" delimited input, treat a value equal to the field's
 * placeholder as empty, and apply the same rules for what train and station reports need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Core.SmsDenuncia
{
    /// <summary>
    /// Holds the field definitions of one language. Every instance builds its own Campo objects, so
    /// option lists changed by LoadSentido or LoadEstacao on one form do not affect another form.
    /// </summary>
    public class Formulario
    {
        /// <summary>
        /// Selects the language used to filter fields and error messages. These numeric values are
        /// not the ones passed to ConsultarOcorrenciasPorIdioma, which gets 1 for the Portuguese
        /// list and 2 for the English one.
        /// </summary>
        public enum idioma
        {
            En = 0,
            Pt = 1
        }

        public List<Campo> Campos { get; set; }
        /// <summary>
        /// This field initializer runs on every construction, before the constructor body. Each new
        /// Formulario therefore queries the metro lines again, including the Portuguese forms that
        /// GenerateSmsString creates for English input.
        /// </summary>
        private List<Linha> linhasBanco = Linha.ConsultarLinhas(ELinhaTipo.Metro);

        #region Metodos

        public Formulario(idioma _idioma)
        {
            // FindAll keeps the 7 of the 14 definitions whose Idioma matches, one per Id. That is
            // why later code can find a field by Id alone.
            this.Campos = CarregaCampos().FindAll(item => item.Idioma.Equals(_idioma));
        }

        /// <summary>
        /// Builds each field twice, once per language, with the same Id. The option lists of a
        /// Pt/En pair must keep the same length and order, because GenerateSmsString translates an
        /// English choice by its position in the English list.
        /// </summary>
        private List<Campo> CarregaCampos()
        {
            CampoOpcoes cmbOcorrenciaPt = new CampoOpcoes { Id = "cmbOcorrencia", Descricao = "Ocorrência", Opcoes = new List<string>(), Idioma = idioma.Pt, DefaultValue = "Selecione o tipo de ocorrência", StartsVisible = true };
            // The occurrence options come from the data layer. The Portuguese and English results
            // are paired by position, so both queries must return their entries in matching order.
            foreach (var opcao in Ocorrencia.ConsultarOcorrenciasPorIdioma(1))
            {
                cmbOcorrenciaPt.Opcoes.Add(opcao);
            };

            CampoOpcoes cmbOcorrenciaEn = new CampoOpcoes { Id = "cmbOcorrencia", Descricao = "Occurrence", Opcoes = new List<string>(), Idioma = idioma.En, DefaultValue = "Select the occurrence type", StartsVisible = true };
            foreach (var opcao in Ocorrencia.ConsultarOcorrenciasPorIdioma(2))
            {
                cmbOcorrenciaEn.Opcoes.Add(opcao);
            }

            CampoOpcoes cmbLocalPt = new CampoOpcoes { Id = "cmbLocal", Descricao = "Local", Opcoes = new List<string>(), Idioma = idioma.Pt, DefaultValue = "Selecione o local da ocorrência", StartsVisible = true };
            // "Trem" and "Estação" are the exact strings GenerateSmsString compares against after
            // lowering case. The English "Train" and "Station" map onto them by position.
            cmbLocalPt.Opcoes.Add("Trem");
            cmbLocalPt.Opcoes.Add("Estação");

            CampoOpcoes cmbLocalEn = new CampoOpcoes { Id = "cmbLocal", Descricao = "Location", Opcoes = new List<string>(), Idioma = idioma.En, DefaultValue = "Select the occurrence location", StartsVisible = true };
            cmbLocalEn.Opcoes.Add("Train");
            cmbLocalEn.Opcoes.Add("Station");

            // This text field starts hidden and has MaxLength 30. Option fields leave MaxLength at
            // 0.
            Campo txtNumeroCarroPt = new Campo { Id = "txtNumeroCarro", Descricao = "Número do Carro", Idioma = idioma.Pt, DefaultValue = "Informe o número do carro", StartsVisible = false, MaxLength = 30 };
            Campo txtNumeroCarroEn = new Campo { Id = "txtNumeroCarro", Descricao = "Car Number", Idioma = idioma.En, DefaultValue = "Enter the car number", StartsVisible = false, MaxLength = 30 };

            CampoOpcoes cmbLinhaPt = new CampoOpcoes { Id = "cmbLinha", Descricao = "Linha", Opcoes = new List<string>(), Idioma = idioma.Pt, DefaultValue = "Informe a linha", StartsVisible = false };
            // Line labels use the "name - colour" form. LoadSentido and LoadEstacao keep only the
            // part before the first '-', so "Linha 15 - Prata" becomes "Linha 15".
            cmbLinhaPt.Opcoes.Add("Linha 1 - Azul");
            cmbLinhaPt.Opcoes.Add("Linha 2 - Verde");
            cmbLinhaPt.Opcoes.Add("Linha 3 - Vermelha");
            cmbLinhaPt.Opcoes.Add("Linha 5 - Lilás");
            cmbLinhaPt.Opcoes.Add("Linha 15 - Prata");

            CampoOpcoes cmbLinhaEn = new CampoOpcoes { Id = "cmbLinha", Descricao = "Line", Opcoes = new List<string>(), Idioma = idioma.En, DefaultValue = "Select the line", StartsVisible = false };
            cmbLinhaEn.Opcoes.Add("Line 1 - Blue");
            cmbLinhaEn.Opcoes.Add("Line 2 - Green");
            cmbLinhaEn.Opcoes.Add("Line 3 - Red");
            cmbLinhaEn.Opcoes.Add("Line 5 - Lilac");
            cmbLinhaEn.Opcoes.Add("Line 15 - Silver");

            CampoOpcoes cmbSentidoPt = new CampoOpcoes { Id = "cmbSentido", Descricao = "Sentido", Opcoes = new List<string>(), Idioma = idioma.Pt, DefaultValue = "Informe o sentido", StartsVisible = false };
            // The list starts with a single empty entry until LoadSentido replaces it for a chosen
            // line.
            cmbSentidoPt.Opcoes.Add(string.Empty);

            CampoOpcoes cmbSentidoEn = new CampoOpcoes { Id = "cmbSentido", Descricao = "Direction", Opcoes = new List<string>(), Idioma = idioma.En, DefaultValue = "Select the direction", StartsVisible = false };
            cmbSentidoEn.Opcoes.Add(string.Empty);

            CampoOpcoes cmbEstacaoPt = new CampoOpcoes { Id = "cmbEstacao", Descricao = "Estação", Opcoes = new List<string>(), Idioma = idioma.Pt, DefaultValue = "Informe a próxima estação", StartsVisible = false };
            // Like the direction list, this holds one empty entry until LoadEstacao fills it.
            cmbEstacaoPt.Opcoes.Add(string.Empty);

            CampoOpcoes cmbEstacaoEn = new CampoOpcoes { Id = "cmbEstacao", Descricao = "Station", Opcoes = new List<string>(), Idioma = idioma.En, DefaultValue = "Select the next station", StartsVisible = false };
            cmbEstacaoEn.Opcoes.Add(string.Empty);

            // CampoLinhas marks the details field and adds no members over Campo. MaxLength is
            // 100.
            CampoLinhas txtDetalhesPt = new CampoLinhas { Id = "txtDetalhes", Descricao = "Detalhes", Idioma = idioma.Pt, DefaultValue = "Informe detalhes da ocorrência", StartsVisible = false, MaxLength = 100 };
            CampoLinhas txtDetalhesEn = new CampoLinhas { Id = "txtDetalhes", Descricao = "Details", Idioma = idioma.En, DefaultValue = "Enter occurrence details", StartsVisible = false, MaxLength = 100 };

            return new List<Campo> { cmbOcorrenciaPt, cmbOcorrenciaEn, cmbLocalPt, cmbLocalEn, txtNumeroCarroPt, txtNumeroCarroEn, cmbLinhaPt, cmbLinhaEn, cmbSentidoPt, cmbSentidoEn, cmbEstacaoPt, cmbEstacaoEn, txtDetalhesPt, txtDetalhesEn };
        }

        /// <summary>
        /// Fills this form's direction options for a line. It returns the field's own Opcoes list
        /// rather than a copy, so a later call on the same form changes a list already returned.
        /// Example: "Linha 2 - Verde" splits to "Linha 2 " and trims to "Linha 2" before the query.
        /// A null argument throws on Split.
        /// </summary>
        public List<string> LoadSentido(string descricaoLinha)
        {
            //Carregar combo sentido da linha 
            descricaoLinha = descricaoLinha.Split('-')[0].Trim();
            // The cast relies on cmbSentido having been built as a CampoOpcoes. The constructor
            // filter leaves exactly one such field per form.
            var campoCombo = (CampoOpcoes)this.Campos.Find(o => o.Id == "cmbSentido");
            var opcoes = Core.Linha.ConsultarSentidos(descricaoLinha);
            // Clearing before filling drops the empty placeholder entry, or the directions of a
            // previously loaded line.
            campoCombo.Opcoes.Clear();
            foreach (string opcao in opcoes)
            {
                campoCombo.Opcoes.Add(opcao);
            }
            return campoCombo.Opcoes;
        }

        /// <summary>
        /// Follows the same flow as LoadSentido, but for cmbEstacao and ConsultarEstacoes. The
        /// returned list is likewise the live Opcoes list of this form.
        /// </summary>
        public List<string> LoadEstacao(string descricaoLinha)
        {
            //Carregar combo estacao da linha 
            descricaoLinha = descricaoLinha.Split('-')[0].Trim();
            var campoCombo = (CampoOpcoes)this.Campos.Find(o => o.Id == "cmbEstacao");
            var opcoes = Core.Linha.ConsultarEstacoes(descricaoLinha);
            campoCombo.Opcoes.Clear();
            foreach (string opcao in opcoes)
            {
                campoCombo.Opcoes.Add(opcao);
            }
            return campoCombo.Opcoes;
        }

        /// <summary>
        /// Builds the HTML summary in the requested language without translating values. The input
        /// is segments separated by "^^^", each holding "###" separated parameters such as
        /// "i=cmbLocal###t=Local###v=Trem". Any field id that no segment sets stays null.
        /// </summary>
        public string GenerateHtmlList(string fieldsString, idioma _idioma)
        {
            var data = fieldsString.Split(new string[] { "^^^" }, StringSplitOptions.None);
            string cmbOcorrencia = null, cmbLocal = null, txtNumeroCarro = null, cmbLinha = null, cmbSentido = null, cmbEstacao = null, txtDetalhes = null;
            StringBuilder html = new StringBuilder();
            foreach (var line in data)
            {
                // These are reset per segment, so a segment without "i=" leaves id null and
                // matches no case in the switch.
                string id = null, titulo = null, value = null, defaultValue = null;
                foreach (var parameter in line.Split(new string[] { "###" }, StringSplitOptions.None))
                {
                    if (parameter.StartsWith("i="))
                    {
                        // Replace strips every "i=" in the parameter, not only the leading one. An
                        // id outside the seven known ones makes Find return null, and reading
                        // DefaultValue then throws.
                        id = parameter.Replace("i=", string.Empty);
                        defaultValue = this.Campos.Find(o => o.Id == id && o.Idioma == _idioma).DefaultValue;
                    }
                    else if (parameter.StartsWith("t="))
                    {
                        titulo = parameter.Replace("t=", string.Empty);
                    }
                    else if (parameter.StartsWith("v="))
                    {
                        // The value passes through Metro.WebForm.Html before the placeholder
                        // comparison below, so that comparison sees the returned text.
                        value = Metro.WebForm.Html(parameter.Replace("v=", string.Empty));
                    }
                }
                // A value equal to the field's placeholder counts as not entered and becomes
                // empty. When the same id appears in several segments, the last one wins.
                switch (id)
                {
                    case "cmbOcorrencia":
                        cmbOcorrencia = value == defaultValue ? string.Empty : value;
                        break;
                    case "cmbLocal":
                        cmbLocal = value == defaultValue ? string.Empty : value;
                        break;
                    case "txtNumeroCarro":
                        txtNumeroCarro = value == defaultValue ? string.Empty : value;
                        break;
                    case "cmbLinha":
                        cmbLinha = value == defaultValue ? string.Empty : value;
                        break;
                    case "cmbSentido":
                        cmbSentido = value == defaultValue ? string.Empty : value;
                        break;
                    case "cmbEstacao":
                        cmbEstacao = value == defaultValue ? string.Empty : value;
                        break;
                    case "txtDetalhes":
                        txtDetalhes = value == defaultValue ? string.Empty : value;
                        break;
                }
            }

            // Each entry is a pair: a title h1 holding the field label in the requested language,
            // then a value h1.
            html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value\">{1}</h1>", this.Campos.Find(o => o.Id == "cmbOcorrencia" && o.Idioma == _idioma).Descricao, cmbOcorrencia);
            html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value\">{1}</h1>", this.Campos.Find(o => o.Id == "cmbLocal" && o.Idioma == _idioma).Descricao, cmbLocal);
            // cmbLocal must have been supplied; if no segment set it, ToLower on null throws. Both
            // languages' labels are accepted here because the values are not translated.
            if (cmbLocal.ToLower() == "trem" || cmbLocal.ToLower() == "train")
            {
                // With a car number, line, direction and station are each shown only if given.
                // Without one, all three must be present or none of them is shown. Example: car
                // "12", a line and no direction give a car row and a line row.
                if (!string.IsNullOrEmpty(txtNumeroCarro))
                {
                    html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value\">{1}</h1>", this.Campos.Find(o => o.Id == "txtNumeroCarro" && o.Idioma == _idioma).Descricao, txtNumeroCarro);
                    if (!string.IsNullOrEmpty(cmbLinha))
                    {
                        html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value\">{1}</h1>", this.Campos.Find(o => o.Id == "cmbLinha" && o.Idioma == _idioma).Descricao, cmbLinha);
                    }
                    if (!string.IsNullOrEmpty(cmbSentido))
                    {
                        html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value\">{1}</h1>", this.Campos.Find(o => o.Id == "cmbSentido" && o.Idioma == _idioma).Descricao, cmbSentido);
                    }
                    if (!string.IsNullOrEmpty(cmbEstacao))
                    {
                        html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value\">{1}</h1>", this.Campos.Find(o => o.Id == "cmbEstacao" && o.Idioma == _idioma).Descricao, cmbEstacao);
                    }
                }
                else if (!string.IsNullOrEmpty(cmbLinha) && !string.IsNullOrEmpty(cmbSentido) && !string.IsNullOrEmpty(cmbEstacao))
                {
                    html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value\">{1}</h1>", this.Campos.Find(o => o.Id == "cmbLinha" && o.Idioma == _idioma).Descricao, cmbLinha);
                    html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value\">{1}</h1>", this.Campos.Find(o => o.Id == "cmbSentido" && o.Idioma == _idioma).Descricao, cmbSentido);
                    html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value\">{1}</h1>", this.Campos.Find(o => o.Id == "cmbEstacao" && o.Idioma == _idioma).Descricao, cmbEstacao);
                }
            }
            // A station report shows line and station only when both are present.
            if (cmbLocal.ToLower() == "estação" || cmbLocal.ToLower() == "station")
            {
                if (!string.IsNullOrEmpty(cmbLinha) && !string.IsNullOrEmpty(cmbEstacao))
                {
                    html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value\">{1}</h1>", this.Campos.Find(o => o.Id == "cmbLinha" && o.Idioma == _idioma).Descricao, cmbLinha);
                    html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value\">{1}</h1>", this.Campos.Find(o => o.Id == "cmbEstacao" && o.Idioma == _idioma).Descricao, cmbEstacao);
                }
            }
            if (!string.IsNullOrEmpty(txtDetalhes))
            {
                // The details value gets the extra "big" class.
                html.AppendFormat("<h1 class=\"title\">{0}</h1><h1 class=\"value big\">{1}</h1>", this.Campos.Find(o => o.Id == "txtDetalhes" && o.Idioma == _idioma).Descricao, txtDetalhes);
            }

            return html.ToString();
        }

        /// <summary>
        /// Builds the SMS body and returns it. If a requirement is missing, it instead returns
        /// "erro#" followed by a message in the requested language for the first missing
        /// requirement. English choices are mapped back to the Portuguese options by list position,
        /// so the text always uses Portuguese choices and labels.
        /// </summary>
        public string GenerateSmsString(string fieldsString, idioma _idioma)
        {
            var data = fieldsString.Split(new string[] { "^^^" }, StringSplitOptions.None);
            string cmbOcorrencia = null, cmbLocal = null, txtNumeroCarro = null, cmbLinha = null, cmbSentido = null, cmbEstacao = null, txtDetalhes = null;
            foreach (var line in data)
            {
                string id = null, titulo = null, value = null, defaultValue = null;
                foreach (var parameter in line.Split(new string[] { "###" }, StringSplitOptions.None))
                {
                    if (parameter.StartsWith("i="))
                    {
                        id = parameter.Replace("i=", string.Empty);
                        defaultValue = this.Campos.Find(o => o.Id == id && o.Idioma == _idioma).DefaultValue;
                    }
                    else if (parameter.StartsWith("t="))
                    {
                        titulo = parameter.Replace("t=", string.Empty);
                    }
                    else if (parameter.StartsWith("v="))
                    {
                        // Unlike GenerateHtmlList, this keeps the raw value.
                        value = parameter.Replace("v=", string.Empty);
                    }
                }

                // Portuguese values are used as they come. The free-text fields get the same
                // separator replacements as in the English branch.
                if (_idioma == idioma.Pt)
                {
                    switch (id)
                    {
                        case "cmbOcorrencia":
                            cmbOcorrencia = value == defaultValue ? string.Empty : value;
                            break;
                        case "cmbLocal":
                            cmbLocal = value == defaultValue ? string.Empty : value;
                            break;
                        case "txtNumeroCarro":
                            txtNumeroCarro = value == defaultValue ? string.Empty : value.Replace(";", ",").Replace("-", " ");
                            break;
                        case "cmbLinha":
                            cmbLinha = value == defaultValue ? string.Empty : value;
                            break;
                        case "cmbSentido":
                            cmbSentido = value == defaultValue ? string.Empty : value;
                            break;
                        case "cmbEstacao":
                            cmbEstacao = value == defaultValue ? string.Empty : value;
                            break;
                        case "txtDetalhes":
                            txtDetalhes = value == defaultValue ? string.Empty : value.Replace(";", ",").Replace("-", " ");
                            break;
                    }
                }
                else
                {
                    // A Portuguese form is built for each segment so the Portuguese option lists
                    // can be read at the same positions. Building it runs the data queries in its
                    // constructor again.
                    var formularioPt = new Formulario(idioma.Pt);
                    int indice;
                    switch (id)
                    {
                        case "cmbOcorrencia":
                            // FindIndex gives the English choice's position, and the same position
                            // is then read from the Portuguese list. The placeholder is not an
                            // option, so it yields -1 and an empty value, matching the placeholder
                            // check used elsewhere. Example: "Station" at index 1 becomes
                            // "Estação".
                            indice = ((CampoOpcoes)this.Campos.Find(o => o.Id == id && o.Idioma == _idioma)).Opcoes.FindIndex(o => o == value);
                            cmbOcorrencia = indice > -1 ? ((CampoOpcoes)formularioPt.Campos.Find(o => o.Id == id && o.Idioma == idioma.Pt)).Opcoes[indice] : string.Empty;
                            break;
                        case "cmbLocal":
                            indice = ((CampoOpcoes)this.Campos.Find(o => o.Id == id && o.Idioma == _idioma)).Opcoes.FindIndex(o => o == value);
                            cmbLocal = indice > -1 ? ((CampoOpcoes)formularioPt.Campos.Find(o => o.Id == id && o.Idioma == idioma.Pt)).Opcoes[indice] : string.Empty;
                            break;
                        case "txtNumeroCarro":
                            // Free text must not contain ';' or '-', because the SMS uses "; " and
                            // " - " as separators. For example, "12-A;B" becomes "12 A,B".
                            txtNumeroCarro = value == defaultValue ? string.Empty : value.Replace(";", ",").Replace("-", " ");
                            break;
                        case "cmbLinha":
                            indice = ((CampoOpcoes)this.Campos.Find(o => o.Id == id && o.Idioma == _idioma)).Opcoes.FindIndex(o => o == value);
                            cmbLinha = indice > -1 ? ((CampoOpcoes)formularioPt.Campos.Find(o => o.Id == id && o.Idioma == idioma.Pt)).Opcoes[indice] : string.Empty;
                            break;
                        case "cmbSentido":
                            // The direction needs the already mapped Portuguese line. A cmbLinha
                            // segment must therefore come before cmbSentido in the input, or the
                            // direction stays empty.
                            if (!string.IsNullOrEmpty(cmbLinha))
                            {
                                // The position in this form's current direction list, minus one,
                                // indexes the Portuguese directions that LoadSentido loads for the
                                // line. A match at position 0, or no match (-1), gives a negative
                                // index and an empty value. Example: a match at position 2 selects
                                // the second Portuguese direction. The result depends on the list
                                // this form last loaded.
                                indice = ((CampoOpcoes)this.Campos.Find(o => o.Id == id && o.Idioma == _idioma)).Opcoes.FindIndex(o => o == value) - 1;
                                cmbSentido = indice > -1 ? formularioPt.LoadSentido(cmbLinha)[indice] : string.Empty;
                            }
                            else
                            {
                                cmbSentido = string.Empty;
                            }
                            break;
                        case "cmbEstacao":
                            if (!string.IsNullOrEmpty(cmbLinha))
                            {
                                // The same offset of one applies to stations, using LoadEstacao on
                                // the Portuguese form.
                                indice = ((CampoOpcoes)this.Campos.Find(o => o.Id == id && o.Idioma == _idioma)).Opcoes.FindIndex(o => o == value) - 1;
                                cmbEstacao = indice > -1 ? formularioPt.LoadEstacao(cmbLinha)[indice] : string.Empty;
                            }
                            else
                            {
                                cmbEstacao = string.Empty;
                            }
                            break;
                        case "txtDetalhes":
                            txtDetalhes = value == defaultValue ? string.Empty : value.Replace(";", ",").Replace("-", " ");
                            break;
                    }
                }
            }

            StringBuilder smsString = new StringBuilder();
            // Error texts are keyed by Id and language. Id 1 means a missing occurrence, 2 a
            // missing location, 3 an incomplete train report and 4 an incomplete station report.
            List<Erro> erros = new List<Erro> {
                 new Erro { Id = 1, Idioma = idioma.Pt, Texto = "Selecione o tipo de ocorrência." },
                 new Erro { Id = 1, Idioma = idioma.En, Texto = "Select the occurrence type." },
                 new Erro { Id = 2, Idioma = idioma.Pt, Texto = "Selecione o local da ocorrência." },
                 new Erro { Id = 2, Idioma = idioma.En, Texto = "Select the occurrence location." },
                 new Erro { Id = 3, Idioma = idioma.Pt, Texto = "Informe o número do carro ou a linha, o sentido e a próxima estação." },
                 new Erro { Id = 3, Idioma = idioma.En, Texto = "Enter the car number or line, direction and next station." },
                 new Erro { Id = 4, Idioma = idioma.Pt, Texto = "Informe a linha e a estação." },
                 new Erro { Id = 4, Idioma = idioma.En, Texto = "Enter line and station." }
            };

            // The checks run in order and the first failure returns at once, so only one error is
            // reported.
            if (!string.IsNullOrEmpty(cmbOcorrencia))
            {
                smsString.Append(cmbOcorrencia + "; ");
            }
            else
            {
                return "erro#" + erros.Find(o => o.Id == 1 && o.Idioma == _idioma).Texto;
            }

            if (!string.IsNullOrEmpty(cmbLocal))
            {
                smsString.Append(cmbLocal + " - ");
            }
            else
            {
                return "erro#" + erros.Find(o => o.Id == 2 && o.Idioma == _idioma).Texto;
            }

            if (!string.IsNullOrEmpty(cmbOcorrencia) && !string.IsNullOrEmpty(cmbLocal))
            {
                // Only Portuguese location values reach this point, so one spelling per case is
                // enough.
                if (cmbLocal.ToLower() == "trem")
                {
                    // A car number alone is enough for a train report, and line, direction and
                    // station are then optional. Without a car number, all three are required,
                    // otherwise error 3 is returned.
                    if (!string.IsNullOrEmpty(txtNumeroCarro))
                    {
                        // The car number is upper-cased, so "12a" is written as "Carro 12A; ".
                        smsString.Append("Carro " + txtNumeroCarro.ToUpper() + "; ");
                        if (!string.IsNullOrEmpty(cmbLinha))
                        {
                            smsString.Append(cmbLinha + ", ");
                        }
                        if (!string.IsNullOrEmpty(cmbSentido))
                        {
                            smsString.Append("sentido " + cmbSentido + ", ");
                        }
                        if (!string.IsNullOrEmpty(cmbEstacao))
                        {
                            smsString.Append("próx. Estação " + cmbEstacao + "; ");
                        }
                    }
                    else if (!string.IsNullOrEmpty(cmbLinha) && !string.IsNullOrEmpty(cmbSentido) && !string.IsNullOrEmpty(cmbEstacao))
                    {
                        smsString.Append(cmbLinha + ", ");
                        smsString.Append("sentido " + cmbSentido + ", ");
                        smsString.Append("próx. Estação " + cmbEstacao + "; ");
                    }
                    else
                    {
                        return "erro#" + erros.Find(o => o.Id == 3 && o.Idioma == _idioma).Texto;
                    }
                }
                // A station report needs both line and station. The station is written without a
                // label, unlike in the train case.
                if (cmbLocal.ToLower() == "estação")
                {
                    if (!string.IsNullOrEmpty(cmbLinha) && !string.IsNullOrEmpty(cmbEstacao))
                    {
                        smsString.Append(cmbLinha + ", ");
                        smsString.Append(cmbEstacao + "; ");
                    }
                    else
                    {
                        return "erro#" + erros.Find(o => o.Id == 4 && o.Idioma == _idioma).Texto;
                    }
                }
                // Details are always appended, left empty when not given; the ?? covers input with
                // no txtDetalhes segment. Example: occurrence O, location "Trem", car "12" and no
                // details give "O; Trem - Carro 12; Detalhes - ;".
                smsString.Append("Detalhes - " + (txtDetalhes ?? string.Empty) + ";");
            }
            return smsString.ToString();
        }

        #endregion Metodos

        /// <summary>
        /// Defines one form field in one language. The Id is shared by both language versions of
        /// the field.
        /// </summary>
        public class Campo
        {
            public string Id { get; set; }
            public string Descricao { get; set; }
            public idioma Idioma { get; set; }
            /// <summary>
            /// Holds the placeholder text shown in the empty field. Both generators treat a
            /// submitted value equal to it as empty.
            /// </summary>
            public string DefaultValue { get; set; }
            public bool StartsVisible { get; set; }
            public int MaxLength { get; set; }
        }

        public class CampoOpcoes : Campo
        {
            /// <summary>
            /// Lists the choices in order. GenerateSmsString relies on that order to translate
            /// English answers.
            /// </summary>
            public List<string> Opcoes { get; set; }
        }

        public class CampoLinhas : Campo
        {
        }

        /// <summary>
        /// Holds one validation message, used only inside GenerateSmsString.
        /// </summary>
        private class Erro
        {   
            public int Id { get; set; }
            public idioma Idioma { get; set; }            
            public string Texto { get; set; }
        }

    }
}
