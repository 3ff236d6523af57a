/*
 * Goes through each job as a user would, on the simulated device: start and notice, data version
 * dialogs, route search, stations, lines, maps, line status, the tablet panel, information pages,
 * the SMS report, offline screens, the companion app and the tablet tabs. A test opens a device
 * with Apoio.Aparelho, sends text commands (tap, type, item, link, js, back), and matches the
 * screen text each command returns or the intents handed to other apps. Most tests accept the
 * start notice first. Conditions are set through the Servidor fixture, restored in the
 * constructor, and through the device's Options (Offline, InstalledPackages), which some tests
 * change partway through.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AndroidStandIn;
using Xunit;

namespace Metro.Tests
{
    /// <summary>One test per job of PROJECT.md, driven through the device as a user would.</summary>
    [Collection("app")]
    public class Trabalhos
    {
        /// <summary>
        /// Prefix of the store view intent, matched with StartsWith by the offline, companion app
        /// and tab tests.
        /// </summary>
        public const string Loja = "android.intent.action.VIEW https://play.google.com/store/";

        /// <summary>
        /// Shared fixture whose files set what the status panel and the version check read.
        /// </summary>
        private readonly Servidor servidor;

        public Trabalhos(Servidor servidor)
        {
            this.servidor = servidor;
            // Runs before each test, since xUnit builds a new instance per test.
            servidor.Restaurar();
        }

        /// <summary>The companion app's package, as MetroConecta names it.</summary>
        public static string PacoteConecta
        {
            // Reads the package name from the app's own source file with a regular expression, so
            // the test follows the value written there. If nothing matches, Groups[1].Value is an
            // empty string.
            get { return Regex.Match(File.ReadAllText(Path.Combine(Apoio.Raiz, "src", "Metro", "MetroConecta.cs")), "packageName = \"([^\"]+)\"").Groups[1].Value; }
        }

        public static string Intent(Device d)
        {
            // Formats the last handed intent as action, a space, data, and " package X" when a
            // package is set. Null data concatenates as an empty string, which is why the MAIN
            // intent in J16 shows two spaces.
            var i = d.HandedIntents.Last();
            return i.Action + " " + i.Data + (i.Package != null ? " package " + i.Package : "");
        }

        [Theory]
        [InlineData(false, "== Home ")]
        [InlineData(true, "== HomeTablet ")]
        public void J01_Inicio_AbreAHomeDoAparelho_AvisoAteSerAceito_RenovaOBanco(bool tablet, string home)
        {
            // The same data folder serves both device runs below, so the second start sees what
            // the first left.
            string dados = Apoio.Temporaria("dados");
            // The tablet home names its lines button differently.
            string linhas = tablet ? "tap btn_linhas" : "tap btnLinhas";
            using (var d = Apoio.Aparelho(tablet: tablet, dados: dados))
            {
                Assert.StartsWith(home, d.Screen);
                Assert.Contains("dialog: \"Aviso\" / \"Os trajetos, horários e tarifas", d.Screen);
                // Once the notice is accepted, no dialog is left on screen.
                Assert.DoesNotContain("dialog:", d.Execute("dialog positive"));
                Assert.Contains("Linha 1-Azul", d.Execute(linhas));
            }
            // The next start copies the bundled database over the device's copy again.
            File.WriteAllText(Path.Combine(dados, "databases", "Metro.db"), "estragado");
            using (var d = Apoio.Aparelho(tablet: tablet, dados: dados))
            {
                // Acceptance was kept in the data folder, so the second start shows no notice.
                Assert.DoesNotContain("dialog:", d.Screen);
                // The lines list still works, although the database file was overwritten with
                // text.
                Assert.Contains("0: [linha_azul] \"Linha 1-Azul\"", d.Execute(linhas));
            }
        }

        [Fact]
        public void J02_NovaVersao_DialogoLevaAsNovidadesGravadas()
        {
            // One new version, with its text in both languages.
            servidor.Acrescentar("historico_versoes.txt", "1;21;Novos horários das estações.", "2;21;New station opening hours.");
            using (var d = Apoio.Aparelho(servidor))
            {
                // Accepting the start notice leads straight to the new version dialog.
                string tela = d.Execute("dialog positive");
                Assert.Contains("dialog: \"Aviso\" / \"Há uma nova versão dos dados do aplicativo. Deseja ver as novidades?\" [negative: Não] [positive: Sim]", tela);
                // The network drops before Atualizacao opens: its back button then only tells so (job 3).
                d.Options.Offline = true;
                tela = d.Execute("dialog positive");
                Assert.StartsWith("== Atualizacao ", tela);
                // The Atualizacao list shows the new version with its Portuguese text.
                Assert.Contains("  row: \"Versão 21.00:\"\n  row: \"Novos horários das estações.\"\n", tela);
                Assert.Contains("toast: \"Sem conexão com a internet. Tente novamente mais tarde.\"", d.Execute("tap btnVoltar"));
                // Offline, the back button only shows the toast and hands no intent.
                Assert.Empty(d.HandedIntents);
            }
        }

        [Fact]
        public void J03_Atualizacao_VersoesDaMaisNova_VoltarAbreALoja()
        {
            // Two new versions at once, each in both languages.
            servidor.Acrescentar("historico_versoes.txt", "1;21;Novos horários.", "1;22;Nova linha.", "2;21;New hours.", "2;22;New line.");
            using (var d = Apoio.Aparelho(servidor, tablet: true))
            {
                Assert.Contains("dialog: \"Nova versão\"", d.Execute("dialog positive"));
                // The tablet's new version dialog has a button labelled Sim.
                string tela = d.Execute("tap Sim");
                // The title shows the app's version name, while txtVersao shows the newest data
                // version.
                Assert.Contains("txtTitulo: \"2.0\"", tela);
                Assert.Contains("txtVersao: \"22.00\"", tela);
                // Versions are listed newest first, each followed by its text, down to 1.00.
                Assert.Contains("  row: \"Versão 22.00:\"\n  row: \"Nova linha.\"\n  row: \"Versão 21.00:\"\n  row: \"Novos horários.\"\n  row: \"Versão 1.00:\"", tela);
                d.Execute("tap btnVoltar");
                // Online, back opens the store page for the running app's package.
                Assert.Equal("android.intent.action.VIEW market://details?id=" + d.TopActivity.PackageName, Intent(d));
            }
        }

        [Fact]
        public void J04_ParaOndeVoceVai_EscolheEstacoes_Trajeto_Observacao_MapaDosArredores()
        {
            using (var d = Apoio.Aparelho(servidor))
            {
                d.Execute("dialog positive");
                d.Execute("tap btnParaOndeVou");
                d.Execute("tap spnEmbarque");
                // The lower-case search still finds Tucuruvi as the first item.
                Assert.Contains("0: \"Tucuruvi\"", d.Execute("type edtBuscar tucuruvi"));
                string tela = d.Execute("item 0");
                Assert.Contains("spnEmbarque: Button \"Tucuruvi\"", tela);
                // The opening hours of the chosen station appear under the origin.
                Assert.Contains("txtHorarioFuncionamentoEmbarque: \"\\nMetrô\\nDom a Sex: 04:40-00:00\\nSáb: 04:40-01:00\\n\"", tela);
                // Advancing is offered only once both stations are set.
                Assert.DoesNotContain("btnAvancar", tela);
                d.Execute("tap spnDesembarque");
                // "sônia" finds Vila Sônia.
                d.Execute("type edtBuscar sônia");
                tela = d.Execute("item 0");
                Assert.Contains("spnDesembarque: Button \"Vila Sônia\"", tela);
                tela = d.Execute("tap btnAvancar");
                Assert.StartsWith("== Trajeto ", tela);
                Assert.Contains("txtCustoTempo: \"43 min\"", tela);
                Assert.Contains("txtCustoFinanceiro: \"R$ 5,00\"", tela);
                // txtCustoDetalhe holds the transfer count, 1 via Luz.
                Assert.Contains("txtCustoDetalhe: \"1\"", tela);
                // A step's note shows as its own row, without an image, right under the transfer
                // step it belongs to.
                Assert.Contains("  row: [img_embarque] \"Embarque na estação Tucuruvi, Linha 1-Azul, sentido Jabaquara.\"\n"
                    + "  row: [img_transferencia] \"Na estação Luz, faça baldeação para a Linha 4-Amarela, sentido Vila Sônia.\"\n"
                    + "  row: \"Baldeação para a Linha 4-Amarela\"\n"
                    + "  row: [img_desembarque] \"Desembarque na estação Vila Sônia.\"\n", tela);
                Assert.Contains("txtEstacaoDestino: \"ViaQuatro - Vila Sônia\"", tela);
                // Tapping the note row opens its full text in a dialog.
                Assert.Contains("dialog: \"Aviso\" / \"Para a baldeação na estação Luz, siga a sinalização amarela até a plataforma da Linha 4-Amarela.\"",
                    d.Execute("tap Baldeação para a Linha 4-Amarela"));
                d.Execute("dialog positive");
                d.Execute("tap txtEstacaoOrigem");
                // Tapping the origin opens a map at its coordinates.
                Assert.Equal("android.intent.action.VIEW http://maps.google.com/maps?q=-23.48007,-46.60356", Intent(d));
                // A step with six notes shows all six.
                string notas = "[" + string.Join(",", Enumerable.Range(1, 6).Select(n => "{\"tipo\":1,\"textoReduzido\":\"Nota " + n + "\",\"textoCompleto\":\"Texto " + n + "\"}")) + "]";
                using (var banco = new SQLite.SQLiteConnection(Path.Combine(d.Options.DataFolder, "databases", "Metro.db")))
                    banco.Execute("UPDATE trj_linha_idioma SET observacoesEmbarque = ? WHERE linhaId = 1 AND idiomaId = 1", notas);
                // The route graph is kept for the process: it is built again from the changed copy, then dropped.
                Grafo.Esquecer();
                // Back returns to the search with both stations still chosen, so advance runs the
                // route again.
                d.Execute("back");
                tela = d.Execute("tap btnAvancar");
                Grafo.Esquecer();
                // The last two rows show all six notes were kept, not only the first few.
                Assert.Contains("  row: \"Nota 5\"\n  row: \"Nota 6\"\n", tela);
            }
        }

        /// <summary>
        /// Subclasses the factory so that the test can reach its static singleton field.
        /// </summary>
        private class Grafo : Core.GrafoFabricaSqLite
        {
            /// <summary>
            /// Sets the cached graph to null, so the next build reads the database again.
            /// </summary>
            public static void Esquecer() { singleton = null; }
        }

        [Fact]
        public void J05_Estacoes_BuscaAbreODetalhe()
        {
            using (var d = Apoio.Aparelho())
            {
                d.Execute("dialog positive");
                d.Execute("tap btnLinhas");
                // "tap font" on the lines screen opens the alphabetical station list.
                string tela = d.Execute("tap font");
                Assert.StartsWith("== Estacoes ", tela);
                Assert.Contains("    0: \"Ana Rosa\"\n    1: \"Capão Redondo\"", tela);
                // Item 17 is the last one, so the list holds 18 stations.
                Assert.Contains("    17: \"Vila Sônia\"", tela);
                tela = d.Execute("type edtBuscar paulista");
                // The added newline lets the match hold whether or not "Paulista" is the list's
                // last line.
                Assert.Contains("list\n    0: \"Paulista\"\n", tela + "\n");
                // No second item, so the search left exactly one station.
                Assert.DoesNotContain("1: ", tela);
                Assert.StartsWith("== DetalheEstacao ", d.Execute("item 0"));
                // The detail page asks the app for its data through the JSCS.Load bridge, and gets
                // station 214.
                Assert.Contains("\"pontoId\":214,\"nome\":\"Paulista\"", d.Execute("js JSCS.Load"));
            }
        }

        [Fact]
        public void J06_Linhas_EmOrdem_DetalheLinha_EstacaoEMapa()
        {
            using (var d = Apoio.Aparelho())
            {
                d.Execute("dialog positive");
                string tela = d.Execute("tap btnLinhas");
                // Lines come in number order, with 15 last, each with its icon.
                Assert.Contains("    0: [linha_azul] \"Linha 1-Azul\"\n    1: [linha_azul] \"Linha 2-Verde\"\n    2: [linha_azul] \"Linha 3-Vermelha\"\n"
                    + "    3: [linha_amarela] \"Linha 4-Amarela\"\n    4: [linha_lilas] \"Linha 5-Lilás\"\n    5: [linha_azul] \"Linha 15-Prata\"", tela);
                Assert.StartsWith("== DetalheLinha ", d.Execute("item 3"));
                Assert.Contains("js JSCS.Load() -> \"{\"linhaId\":4,\"nomeLinha\":\"Linha 4-Amarela\",\"estacoes\":[{\"nome\":\"Luz\",\"pontoId\":401},"
                    + "{\"nome\":\"República\",\"pontoId\":402},{\"nome\":\"Paulista\",\"pontoId\":403},{\"nome\":\"Vila Sônia\",\"pontoId\":404}]}\"", d.Execute("js JSCS.Load"));
                // A station link on the line page opens that station's detail.
                Assert.StartsWith("== DetalheEstacao ", d.Execute("link abrir://estacao?pontoId=403"));
                Assert.Contains("\"pontoId\":403,\"nome\":\"Paulista\"", d.Execute("js JSCS.Load"));
                // Back from the station detail lands on the lines list, not on the line detail.
                Assert.StartsWith("== Linhas ", d.Execute("back"));
                d.Execute("item 3");
                // The network map link on the line detail opens the map screen.
                Assert.StartsWith("== MapaRede ", d.Execute("link abrir://mapadarede"));
            }
        }

        [Fact]
        public void J07_DetalheEstacao_DadosDaPagina_MapaDosArredoresSoComConexao()
        {
            using (var d = Apoio.Aparelho(servidor))
            {
                d.Execute("dialog positive");
                d.Execute("tap btnLinhas");
                d.Execute("tap font");
                d.Execute("type edtBuscar luz");
                d.Execute("item 0");
                string json = d.Execute("js JSCS.Load");
                Assert.Contains("\"pontoId\":2,\"nome\":\"Luz\"", json);
                // Hours, coordinates and address of Luz come from the database in Portuguese.
                Assert.Contains("\"horario05\":\"04:40-00:00\",\"horario6\":\"04:40-01:00\",\"latitude\":\"-23.53636\",\"longitude\":\"-46.63366\",\"endereco\":\"Praça da Luz - Luz\"", json);
                // The integrations come as ready-made list markup inside the JSON.
                Assert.Contains("<li id='viaQuatro' class='ir resize'>Via Quatro</li>", json);
                Assert.Contains("<li id='cptm' class='ir resize'>CPTM</li>", json);
                Assert.Contains("<p>Elevador</p>", json);
                Assert.Contains("\"acessibilidade\":\"S\"", json);
                d.Execute("link abrir://mapaarredores");
                // Online, the surroundings link hands a map intent at the station's coordinates.
                Assert.Equal("android.intent.action.VIEW http://maps.google.com/maps?q=-23.53636,-46.63366", Intent(d));
                d.Execute("back");
                d.Options.Offline = true;
                d.Execute("item 0");
                // Offline, the same link only shows a toast.
                Assert.Contains("toast: \"Sem conexão com a internet: o mapa dos arredores não pode ser aberto.\"", d.Execute("link abrir://mapaarredores"));
                // Still only the single intent from the online attempt.
                Assert.Single(d.HandedIntents);
            }
        }

        [Fact]
        public void J08_MapaRede_PaginaDoMapa()
        {
            using (var d = Apoio.Aparelho())
            {
                d.Execute("dialog positive");
                string tela = d.Execute("tap btnMapa");
                Assert.Contains("webViewMapaRede: webview file:///android_asset/www/mapa/mapa.html", tela);
                // The map page carries its title in both languages, whatever the device's
                // language.
                Assert.Contains("text: Mapa da rede / Network map / Tucuruvi / Luz", tela);
            }
        }

        [Fact]
        public void J09_DiretoDoMetro_Consentimento_TabelaEDescricao()
        {
            using (var d = Apoio.Aparelho(servidor))
            {
                d.Execute("dialog positive");
                string tela = d.Execute("tap btnDiretomero");
                // The status screen first asks for consent to use mobile data.
                Assert.Contains("dialog: \"Atenção\" / \"A consulta da situação das linhas usa a conexão de dados do aparelho", tela);
                // The consent needs a button: back leaves it open.
                Assert.Contains("dialog: \"Atenção\"", d.Execute("back"));
                tela = d.Execute("dialog positive");
                // Rows are grouped by operator, each group under a "Fonte" header with its own
                // update time, and the main operator's lines come first.
                Assert.Matches("  \"Fonte: Operadora Principal. Atualizado em \\d\\d/\\d\\d/\\d{4} às \\d\\d:\\d\\dh\"\n"
                    + "  row: \\[icons_health_status_3_line\\] \"Linha 1-Azul\" \\[estado_verde\\] \"Operação Normal\"\n"
                    + "  row: \\[icons_health_status_3_line\\] \"Linha 2-Verde\" \\[estado_verde\\] \"Operação Normal\"\n"
                    + "  row: \\[icons_health_status_3_line\\] \"Linha 3-Vermelha\" \\[estado_amarelo\\] \"Velocidade Reduzida\"\n"
                    + "  row: \\[icons_health_status_3_line\\] \"Linha 15-Prata\" \\[estado_vermelho\\] \"Paralisada\"\n"
                    + "  \"Fonte: Via Quatro. [^\"]*\"\n"
                    + "  row: \\[icons_lines_1_cptm\\] \"Linha 4-Amarela\" \\[estado_verde\\] \"Operação Normal\"\n"
                    + "  \"Fonte: Via Mobilidade. [^\"]*\"\n"
                    + "  row: \\[icons_health_status_3_trem\\] \"Linha 5-Lilás\" \\[estado_verde\\] \"Operação Normal\"", tela);
                // No progress dialog is left once the table is shown.
                Assert.DoesNotContain("ProgressDialogCustom", tela);
                // Tapping a row opens its description under the source header, with a Fechar
                // button.
                Assert.Matches("dialog: \"Fonte: Operadora Principal\\. [^\"]*\" / \"Linha paralisada para manutenção\\.\" \\[positive: Fechar\\]", d.Execute("tap Linha 15-Prata"));
                d.Execute("dialog positive");
                // A line with no description gets the standard text for normal operation.
                Assert.Contains("\" / \"A linha opera normalmente.\"", d.Execute("tap Linha 5-Lilás"));
            }
        }

        [Fact]
        public void J10_HomeTablet_PainelDaSituacao_Atualiza_BotoesDeNavegacao()
        {
            using (var d = Apoio.Aparelho(servidor, tablet: true))
            {
                string tela = d.Execute("dialog positive");
                // On the tablet the home screen itself shows the status panel once the notice is
                // accepted.
                Assert.Contains("row: [tipoLinhaMetro] \"Linha 3-Vermelha\" [estado_amarelo] \"Velocidade Reduzida\"", tela);
                Assert.Contains("row: [tipoLinhaMobilidade] \"Linha 5-Lilás\" [estado_verde] \"Operação Normal\"", tela);
                Assert.Contains("/ \"Trens circulam com velocidade reduzida entre Sé e Brás.\" [positive: OK]", d.Execute("tap Linha 3-Vermelha"));
                d.Execute("dialog positive");
                servidor.Escrever("situacao_linhas.txt", "3;Linha 3-Vermelha;METRO;Operação Normal;");
                tela = d.Execute("tap btnAtualizarDiretoDoMetro");
                Assert.Contains("row: [tipoLinhaMetro] \"Linha 3-Vermelha\" [estado_verde] \"Operação Normal\"", tela);
                Assert.DoesNotContain("Linha 1-Azul", tela);
                Assert.StartsWith("== ParaOndeVoceVai ", d.Execute("tap btn_paraonde"));
            }
            // A device opened without the fixture has no status source.
            using (var d = Apoio.Aparelho(tablet: true))
            {
                string tela = d.Execute("dialog positive");
                // In that case the panel shows its no-connection refresh button and no rows.
                Assert.Contains("btnAtualizarDiretoDoMetroSemConexao", tela);
                Assert.DoesNotContain("row:", tela);
            }
        }

        [Fact]
        public void J11_Informacoes_PaginasDialogoELinksExternos()
        {
            using (var d = Apoio.Aparelho())
            {
                d.Execute("dialog positive");
                // The phone information page in Portuguese loads from the app's assets.
                Assert.Contains("webkit: webview file:///android_asset/www/phone/informacoes-pt/informacoes.html", d.Execute("tap btnInformacoes"));
                d.Execute("link tel:08005550100");
                // A tel: link hands a dial intent with the same number.
                Assert.Equal("android.intent.action.DIAL tel:08005550100", Intent(d));
                d.Execute("link abrir://site");
                Assert.Equal("android.intent.action.VIEW http://www.transit-operator.example/", Intent(d));
                Assert.Contains("dialog: \"Termo de uso\" / \"As informações deste aplicativo", d.Execute("link abrir://termo-de-uso"));
                // The terms dialog is closed with its neutral button.
                d.Execute("dialog neutral");
                Assert.StartsWith("== Sobre ", d.Execute("link abrir://sobre"));
                d.Execute("back");
                Assert.StartsWith("== SmsDenuncia ", d.Execute("link abrir://sms-denuncia"));
                // Cancelling on the SMS report screen returns to the information page.
                d.Execute("link abrir://sms-denuncia-cancelar");
                Assert.StartsWith("== Informacoes ", d.Screen);
                // One back from there reaches Home.
                Assert.StartsWith("== Home ", d.Execute("back"));
            }
        }

        [Fact]
        public void J12_Sobre_NomeDaVersao()
        {
            using (var d = Apoio.Aparelho(tablet: true, idioma: "en"))
            {
                d.Execute("dialog positive");
                // The tablet information page is a separate asset from the phone's.
                Assert.Contains("webview file:///android_asset/www/tablet/informacoes/informacoes.html", d.Execute("tap btn_informacoes"));
                string tela = d.Execute("link abrir://sobre");
                Assert.Contains("txtVersaoApp: \"2.0\"", tela);
                // The about screen keeps the information tab pressed.
                Assert.Contains("btnInformacoes: ImageButton [tab_informacoes] (pressed)", tela);
            }
        }

        [Fact]
        public void J13_Tarifas_ConsentimentoECarregaAPagina()
        {
            using (var d = Apoio.Aparelho(servidor))
            {
                d.Execute("dialog positive");
                d.Execute("tap btnInformacoes");
                // The fares link first asks for consent to use data.
                Assert.Contains("dialog: \"Consumo de dados\"", d.Execute("link abrir://tarifas"));
                string tela = d.Execute("dialog positive");
                // The page loads from the web with isApp=1.
                Assert.Contains("webView1: webview http://www.transporte.example/m/sua-viagem/tarifas.aspx?isApp=1", tela);
                Assert.Contains("text: Tarifas / Bilhete unitário R$ 5,00 / Integração com ônibus R$ 8,90", tela);
                // No dialog is left over the loaded page.
                Assert.DoesNotContain("dialog:", tela);
                d.Execute("back");
                // Consent is asked once.
                Assert.DoesNotContain("dialog:", d.Execute("link abrir://tarifas"));
            }
        }

        [Fact]
        public void J14_SmsDenuncia_FormularioConfirmacaoAvisoEIntentDoSms()
        {
            using (var d = Apoio.Aparelho())
            {
                d.Execute("dialog positive");
                d.Execute("tap btnInformacoes");
                d.Execute("link abrir://sms-denuncia");
                string tela = d.Execute("link abrir://sms-denuncia-botao");
                // The form starts at placeholders, with the car number hidden until a location is
                // chosen.
                Assert.Contains("field cmbOcorrencia: select *\"Selecione o tipo de ocorrência\" | \"Comércio ambulante\" | \"Pedinte\"", tela);
                Assert.DoesNotContain("field txtNumeroCarro", tela);
                string campos = Apoio.Campos("cmbOcorrencia=Pedinte|cmbLocal=Trem|txtNumeroCarro=12a|txtDetalhes=homem pedindo", true);
                // Choosing Trem reveals the fields that depend on it, and the car number keeps the
                // value carried in the field string.
                tela = d.Execute("link open://#actionstring#a=showhidewebfield#s=cmbLocal^^^Trem#t=txtNumeroCarro#t=cmbLinha#t=cmbSentido#t=cmbEstacao#t=txtDetalhes#d=cmbOcorrencia^^^Pedinte#fieldsstring" + campos);
                Assert.Contains("field txtNumeroCarro: input \"12a\"", tela);
                tela = d.Execute("link open://#sendfields#fieldsstring" + campos);
                // Send shows the confirmation, listing only filled fields.
                Assert.Contains("text: Ocorrência / Pedinte / Local / Trem / Número do Carro / 12a / Detalhes / homem pedindo / Cancelar ou Enviar", tela);
                tela = d.Execute("link open://#smsalerta#fieldsstring" + campos);
                // A warning that the SMS is not free comes up before sending.
                Assert.Contains("ATENÇÃO / O envio do SMS não é gratuito", tela);
                tela = d.Execute("link open://#smssend#fieldsstring" + campos);
                Assert.StartsWith("== SmsDenuncia ", tela);
                // Sending returns to the SMS screen and hands a SENDTO intent to the report
                // number.
                Assert.Equal("android.intent.action.SENDTO smsto:11955550100", Intent(d));
                // The body writes the car number "12a" as "12A".
                Assert.Equal("Pedinte; Trem - Carro 12A; Detalhes - homem pedindo;", d.HandedIntents.Last().GetStringExtra("sms_body"));
            }
        }

        [Theory]
        [InlineData("tap btnDiretomero", "Não foi possível obter a situação das linhas.", "== DiretoDoMetro ")]
        [InlineData("link abrir://tarifas", "Não foi possível carregar as tarifas.", "== Tarifas ")]
        [InlineData("tap btnConecta", "Sem conexão com a internet. Verifique", "intent to another app: " + Loja)]
        public void J15_SemConexao_VoltarVaiParaAHome_TentarDeNovoVoltaATelaQueFalhou(string abrir, string texto, string depois)
        {
            using (var d = Apoio.Aparelho(servidor, offline: true))
            {
                d.Execute("dialog positive");
                // Link entries live on the information page, so it is opened first.
                if (abrir.StartsWith("link"))
                    d.Execute("tap btnInformacoes");
                string tela = d.Execute(abrir);
                Assert.StartsWith("== SemConexao ", tela);
                Assert.Contains(texto, tela);
                // Back from the no-connection screen goes to Home, not to the screen before it.
                Assert.StartsWith("== Home ", d.Execute("back"));
                if (abrir.StartsWith("link"))
                    d.Execute("tap btnInformacoes");
                // Opening the same entry offline leads to the no-connection screen again.
                d.Execute(abrir);
                d.Options.Offline = false;
                // Back online, try again reaches the screen that failed. For the companion app
                // that means the store, since it is not installed.
                Assert.Contains(depois, d.Execute("tap tentarnovamente"));
            }
        }

        [Fact]
        public void J16_MetroConecta_AbreOAppInstaladoOuALoja()
        {
            using (var d = Apoio.Aparelho(servidor))
            {
                d.Execute("dialog positive");
                d.Execute("tap btnConecta");
                // With the app not installed, the button hands the store intent.
                Assert.StartsWith(Loja, Intent(d));
                // Marks the package read from the app's source as installed.
                d.Options.InstalledPackages.Add(PacoteConecta);
                d.Execute("tap btnConecta");
                Assert.Equal("android.intent.action.MAIN  package " + PacoteConecta, Intent(d));
                // Opening the installed app leaves Home as the top screen.
                Assert.StartsWith("== Home ", d.Screen);
            }
        }

        [Fact]
        public void J17_BarraDeAbasDoTablet_NavegaEntreAsSecoes()
        {
            using (var d = Apoio.Aparelho(servidor, tablet: true))
            {
                d.Execute("dialog positive");
                // Each tab shows itself pressed on the screen it opens.
                Assert.Contains("btnTabHome: ImageButton [tab_paraondevocevai] (pressed)", d.Execute("tap btn_paraonde"));
                Assert.StartsWith("== MapaRede ", d.Execute("tap btnTabMapa"));
                Assert.StartsWith("== Linhas ", d.Execute("tap btnLinhasMapaRede"));
                Assert.StartsWith("== Informacoes ", d.Execute("tap tabInfo"));
                Assert.StartsWith("== DiretoDoMetro ", d.Execute("tap tabDireto"));
                // The status tab loads the line table as it opens.
                Assert.Contains("Linha 1-Azul", d.Screen);
                Assert.StartsWith("== ParaOndeVoceVai ", d.Execute("tap btnAqui"));
                d.Execute("tap btnTabConecta");
                // The companion tab hands the store intent, since the app is not installed.
                Assert.StartsWith(Loja, Intent(d));
            }
        }

        [Theory]
        [InlineData("tap btn_linhas", "tabPonto")]
        [InlineData("tap btn_linhas|tap font", "btnParaOndeVaiListaEstacao")]
        [InlineData("tap btn_linhas|tap font|item 0", "bt_nav_para_onde_voce_vai")]
        [InlineData("tap btn_paraonde|tap btnTabMapa", "btnParaOndeVaiMapaRede")]
        [InlineData("tap btn_paraonde|tap spnEmbarque|item 0|tap spnDesembarque|item 1|tap btnAvancar", "btnParaOndeVaiTrajeto")]
        [InlineData("tap btn_informacoes", "tabPonto")]
        [InlineData("tap btn_informacoes|tap tabDireto", "btnAqui")]
        [InlineData("tap btn_informacoes|link abrir://sobre", "btnHome")]
        [InlineData("tap btn_informacoes|link abrir://tarifas", "bt_nav_para_onde_voce_vai")]
        [InlineData("tap btn_informacoes|link abrir://sms-denuncia|link abrir://sms-denuncia-botao", "btn_Mais")]
        public void J17_BarraDeAbasDoTablet_UmToqueAbreUmaTela_TambemAoVoltarATela(string caminho, string aba)
        {
            using (var d = Apoio.Aparelho(servidor, tablet: true))
            {
                d.Execute("dialog positive");
                // The path is a "|"-separated list of commands, run in turn to reach the screen
                // under test.
                foreach (string comando in caminho.Split('|'))
                    d.Execute(comando);
                // Keeps the screen's first line, its "== Name" header, to compare after coming
                // back.
                string tela = d.Screen.Substring(0, d.Screen.IndexOf('\n'));
                // The screen gains focus again on the way back, and its tab still opens one screen.
                d.Execute("tap " + aba);
                d.Execute("back");
                Assert.StartsWith("== ParaOndeVoceVai ", d.Execute("tap " + aba));
                // A single back returns to the saved screen, so the tab pushed exactly one screen.
                Assert.StartsWith(tela, d.Execute("back"));
            }
        }
    }
}
