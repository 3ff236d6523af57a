/*
 * Checks the app's rules one at a time: the route solver run straight on the database, the station
 * search filter, the SMS report form both as direct calls and through the device's web form links,
 * the line status request, the data version manager, database overwrite, missing translations,
 * opening hours and the station page helpers. Direct tests pick a language with Apoio.Banco and
 * call Core types. Device tests open an Apoio.Aparelho and match the screen text each command
 * returns. Tests in the "app" collection share the Servidor fixture and do not run in parallel,
 * and each one starts with the fixture's Restaurar.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Json;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.SmsDenuncia;
using Core.Status;
using Xunit;

namespace Metro.Tests
{
    /// <summary>The rules, branches and error paths the jobs rest on.</summary>
    [Collection("app")]
    public class Regras
    {
        /// <summary>
        /// Shared fixture whose files, written with Escrever or extended with Acrescentar, decide
        /// what the line status and data version checks get back.
        /// </summary>
        private readonly Servidor servidor;

        /// <summary>
        /// xUnit builds a new instance for every test, so this constructor, and Restaurar with it,
        /// runs before each test and not once for the class.
        /// </summary>
        public Regras(Servidor servidor)
        {
            this.servidor = servidor;
            servidor.Restaurar();
        }

        // ---- route solver (Core on the shipped database, a fresh graph in the test's language) ----

        [Theory]
        [InlineData("pt", "8", "7", false, "34 min|1|R$ 5,00|Embarque na estação Vila Madalena, Linha 2-Verde, sentido Vila Prudente."
            + "|Na estação Ana Rosa, faça baldeação para a Linha 1-Azul, sentido Jabaquara.|Desembarque na estação Jabaquara.")]
        [InlineData("en", "1", "7", false, "43 min|0|R$ 5,00|Board at Tucuruvi station, Line 1-Blue, towards Jabaquara.|Get off at Jabaquara station.")]
        [InlineData("pt", "7", "14", false, "52 min|2|R$ 5,00|Embarque na estação Jabaquara, Linha 1-Azul, sentido Tucuruvi."
            + "|Na estação Paraíso, faça baldeação para a Linha 2-Verde, sentido Vila Madalena."
            + "|Na estação Paulista, faça baldeação para a Linha 4-Amarela, sentido Vila Sônia.|Desembarque na estação Vila Sônia.")]
        [InlineData("pt", "7", "14", true, "53 min|1|R$ 5,00|Embarque na estação Jabaquara, Linha 1-Azul, sentido Tucuruvi."
            + "|Na estação Luz, faça baldeação para a Linha 4-Amarela, sentido Vila Sônia.|Desembarque na estação Vila Sônia.")]
        public void Resolvedor_PassosCustosEOrdemDosCustos(string idioma, string origem, string destino, bool baldeacaoPrimeiro, string esperado)
        {
            // The language must be chosen before the graph is built, since step texts and line
            // names come out in that language.
            Apoio.Banco(idioma);
            // The order of cost types decides which cost the solver minimises first. From
            // Jabaquara ("7") to Vila Sônia ("14"), putting time first gives 52 min with 2
            // transfers, while putting transfers first gives 53 min with 1 transfer via Luz.
            var ordem = baldeacaoPrimeiro
                ? new List<ECustoTipo> { ECustoTipo.Baldeacao, ECustoTipo.Tempo, ECustoTipo.Financeiro }
                : new List<ECustoTipo> { ECustoTipo.Tempo, ECustoTipo.Baldeacao, ECustoTipo.Financeiro };
            // Resolver takes the origin and destination station ids as strings, such as "8" and
            // "7".
            var trajeto = new Resolvedor(GrafoFabricaSqLite.Fabricar(Database.Connection, false), ordem).Resolver(origem, destino);
            // Custos[Baldeacao] is the transfer count, printed as a plain integer, between the
            // formatted time and the formatted fare.
            var partes = new[] { trajeto.CustoTempoFormatado, trajeto.Custos[ECustoTipo.Baldeacao].ToString(), trajeto.CustoFinanceiroFormatado };
            // The expected string is time, transfers and fare, then the text of each step in
            // order, all joined by "|".
            Assert.Equal(esperado, string.Join("|", partes.Concat(trajeto.Passos.Select(p => p.Texto))));
        }

        /// <summary>
        /// Two pairs for which no route is offered: stations joined only by a pedestrian corridor,
        /// and the same station picked as both origin and destination.
        /// </summary>
        [Theory]
        [InlineData("consolação", "paulista", "As estações Consolação e Paulista são ligadas por um corredor de pedestres.")]
        [InlineData("luz", "luz", "As estações de origem e de destino são a mesma.")]
        public void ParaOndeVoceVai_ParesSemTrajeto_AlertamESemAvancar(string origem, string destino, string alerta)
        {
            using (var d = Apoio.Aparelho())
            {
                // Accepts the notice shown at start, which is open until accepted (see J01).
                d.Execute("dialog positive");
                d.Execute("tap btnParaOndeVou");
                // Fills the origin, then the destination: each spinner opens a search, the typed
                // text filters it, and the first match is picked.
                foreach (var (botao, busca) in new[] { ("spnEmbarque", origem), ("spnDesembarque", destino) })
                {
                    d.Execute("tap " + botao);
                    d.Execute("type edtBuscar " + busca);
                    d.Execute("item 0");
                }
                // The alert is already on screen after the second pick, before any attempt to go
                // on.
                Assert.Contains("dialog: \"Atenção\" / \"" + alerta, d.Screen);
                // Once the alert is dismissed the screen has no advance button, so the user cannot
                // move on to a route.
                Assert.DoesNotContain("btnAvancar", d.Execute("dialog positive"));
            }
        }

        // ---- station filter of EstacoesAdapter ----

        [Fact]
        public void FiltroDeEstacoes_IgnoraCaixaEAcentos()
        {
            using (var d = Apoio.Aparelho())
            {
                d.Execute("dialog positive");
                d.Execute("tap btnLinhas");
                // "tap font" opens the station list (see J05), whose search box the next command
                // types into.
                d.Execute("tap font");
                // "CONSOLACÃO" differs from "Consolação" in case and in the cedilla. EndsWith
                // shows the one match is the list's last line, so it is also its only item.
                Assert.EndsWith("android:id/list: list\n    0: \"Consolação\"", d.Execute("type edtBuscar CONSOLACÃO"));
            }
        }

        // ---- SMS report: Formulario ----

        [Theory]
        [InlineData("Pt", "cmbOcorrencia=Selecione o tipo de ocorrência|cmbLocal=Trem|txtNumeroCarro=1", "erro#Selecione o tipo de ocorrência.")]
        [InlineData("Pt", "cmbOcorrencia=Pedinte|cmbLocal=Selecione o local da ocorrência", "erro#Selecione o local da ocorrência.")]
        [InlineData("Pt", "cmbOcorrencia=Pedinte|cmbLocal=Trem|txtNumeroCarro=Informe o número do carro|cmbLinha=Linha 1 - Azul|cmbSentido=Jabaquara|cmbEstacao=Informe a próxima estação",
            "erro#Informe o número do carro ou a linha, o sentido e a próxima estação.")]
        [InlineData("Pt", "cmbOcorrencia=Pedinte|cmbLocal=Estação|cmbLinha=Linha 1 - Azul|cmbEstacao=Informe a próxima estação", "erro#Informe a linha e a estação.")]
        [InlineData("Pt", "cmbOcorrencia=Pedinte|cmbLocal=Trem|txtNumeroCarro=|cmbLinha=Linha 1 - Azul|cmbSentido=Jabaquara|cmbEstacao=Sé|txtDetalhes=Informe detalhes da ocorrência",
            "Pedinte; Trem - Linha 1 - Azul, sentido Jabaquara, próx. Estação Sé; Detalhes - ;")]
        [InlineData("Pt", "cmbOcorrencia=Vandalismo|cmbLocal=Estação|cmbLinha=Linha 3 - Vermelha|cmbEstacao=Sé|txtDetalhes=pichação",
            "Vandalismo; Estação - Linha 3 - Vermelha, Sé; Detalhes - pichação;")]
        [InlineData("En", "cmbOcorrencia=Begging|cmbLocal=Train|txtNumeroCarro=12-a;b|cmbLinha=Line 15 - Silver|txtDetalhes=man-asking; money",
            "Pedinte; Trem - Carro 12 A,B; Linha 15 - Prata, Detalhes - man asking, money;")]
        public void Formulario_GenerateSmsString_ErrosEMensagens(string idioma, string pares, string esperado)
        {
            // "Pt" maps to the "pt" database and every other value to "en". Enum.Parse needs the
            // exact member names, so the rows use "Pt" and "En".
            Apoio.Banco(idioma == "Pt" ? "pt" : "en");
            var lingua = (Formulario.idioma)Enum.Parse(typeof(Formulario.idioma), idioma);
            // GenerateSmsString returns "erro#" plus a message when a check fails, and the SMS
            // text otherwise. Placeholder texts count as empty: details left at "Informe detalhes
            // da ocorrência" end up as "Detalhes - ;". English input still yields a Portuguese
            // SMS. In the last row "12-a;b" becomes "Carro 12 A,B" and "man-asking; money" becomes
            // "man asking, money", so ';' is left only between the SMS parts.
            Assert.Equal(esperado, new Formulario(lingua).GenerateSmsString(Apoio.Campos(pares, false), lingua));
        }

        /// <summary>
        /// For a station report, car number and direction are left out even when given. A
        /// placeholder occurrence shows as an empty value, and placeholder details drop their row.
        /// The details value is HTML-escaped, so "&gt; 2 m &amp; lixo" turns into "&amp;gt; 2 m
        /// &amp;amp; lixo".
        /// </summary>
        [Theory]
        [InlineData("cmbOcorrencia=Vandalismo|cmbLocal=Estação|txtNumeroCarro=9|cmbLinha=Linha 3 - Vermelha|cmbSentido=Corinthians-Itaquera|cmbEstacao=Sé|txtDetalhes=pichação > 2 m & lixo",
            "[Ocorrência=Vandalismo][Local=Estação][Linha=Linha 3 - Vermelha][Estação=Sé][Detalhes=*pichação &gt; 2 m &amp; lixo]")]
        [InlineData("cmbOcorrencia=Selecione o tipo de ocorrência|cmbLocal=Trem|txtNumeroCarro=7b|cmbSentido=Jabaquara|txtDetalhes=Informe detalhes da ocorrência",
            "[Ocorrência=][Local=Trem][Número do Carro=7b][Sentido=Jabaquara]")]
        public void Formulario_GenerateHtmlList_SoOsCamposDoLocal(string pares, string esperado)
        {
            Apoio.Banco("pt");
            string html = new Formulario(Formulario.idioma.Pt).GenerateHtmlList(Apoio.Campos(pares, false), Formulario.idioma.Pt);
            // The replacements turn each title/value h1 pair into "[title=value]", and "=*" marks
            // the value with the "big" class, so the whole list compares as one short line.
            Assert.Equal(esperado, html.Replace("<h1 class=\"title\">", "[").Replace("</h1><h1 class=\"value\">", "=")
                .Replace("</h1><h1 class=\"value big\">", "=*").Replace("</h1>", "]"));
        }

        // ---- SMS report: SmsDenunciaEnvio's actions through WebForm, on the device ----

        private static string AbrirFormulario(AndroidStandIn.Device d)
        {
            // Accepts the start notice, opens the information page and follows the two links that
            // lead to the SMS report form, returning the screen with the form.
            d.Execute("dialog positive");
            d.Execute("tap btnInformacoes");
            d.Execute("link abrir://sms-denuncia");
            return d.Execute("link abrir://sms-denuncia-botao");
        }

        private static string Alterar(string id, string valor, string alvos, string dependencia, string campos)
        {
            // EscapeDataString turns spaces and accented letters into percent escapes, so a value
            // with spaces stays within its "^^^" part.
            return "link open://#actionstring#a=" + (dependencia == null ? "loadnextcombo" : "showhidewebfield") + "#s=" + id + "^^^" + Uri.EscapeDataString(valor)
                + string.Concat(alvos.Split(',').Select(a => "#t=" + a))
                + (dependencia == null ? "" : "#d=" + dependencia.Split('=')[0] + "^^^" + Uri.EscapeDataString(dependencia.Split('=')[1])) + "#fieldsstring" + campos;
        }

        /// <summary>
        /// Choosing Estação shows the station combo at its placeholder and hides the car number.
        /// Choosing Pedinte while the location is still a placeholder keeps Pedinte selected and
        /// hides the line combo.
        /// </summary>
        [Theory]
        [InlineData("cmbLocal", "Estação", "cmbOcorrencia=Pedinte", "field cmbEstacao: select *\"Informe a estação\"", "field txtNumeroCarro")]
        [InlineData("cmbOcorrencia", "Pedinte", "cmbLocal=Selecione o local da ocorrência", "field cmbOcorrencia: select \"Selecione o tipo de ocorrência\" | \"Comércio ambulante\" | *\"Pedinte\"", "field cmbLinha")]
        public void SmsDenunciaEnvio_EscolhasMostramOuEscondemCampos(string id, string valor, string dependencia, string mostra, string esconde)
        {
            using (var d = Apoio.Aparelho())
            {
                AbrirFormulario(d);
                // The changed field comes first, and its dependency after it, in the field string
                // sent with the action.
                string campos = Apoio.Campos(id + "=" + valor + "|" + dependencia, true);
                // The target list names all five fields that depend on the location.
                string tela = d.Execute(Alterar(id, valor, "txtNumeroCarro,cmbLinha,cmbSentido,cmbEstacao,txtDetalhes", dependencia, campos));
                Assert.Contains(mostra, tela);
                Assert.DoesNotContain(esconde, tela);
            }
        }

        [Fact]
        public void SmsDenunciaEnvio_EmIngles_LinhaRecarregaSentidosEEstacoes_SmsSaiEmPortugues()
        {
            using (var d = Apoio.Aparelho(idioma: "en"))
            {
                // In English the location combo opens at its English placeholder, with its two
                // English options.
                Assert.Contains("field cmbLocal: select *\"Select the occurrence location\" | \"Train\" | \"Station\"", AbrirFormulario(d));
                string pares = "cmbOcorrencia=Begging|cmbLocal=Train|txtNumeroCarro=|cmbLinha=Line 1 - Blue";
                // Choosing Train first makes the line combo visible, so the next change can reload
                // what depends on it.
                d.Execute(Alterar("cmbLocal", "Train", "txtNumeroCarro,cmbLinha,cmbSentido,cmbEstacao,txtDetalhes", "cmbOcorrencia=Begging", Apoio.Campos(pares, true)));
                string tela = d.Execute(Alterar("cmbLinha", "Line 1 - Blue", "cmbSentido,cmbEstacao", null, Apoio.Campos(pares, true)));
                Assert.Contains("field cmbSentido: select *\"Select the direction\" | \"Tucuruvi\" | \"Jabaquara\"\n", tela);
                Assert.Contains("field cmbEstacao: select *\"Select the next station\" | \"Tucuruvi\" | \"Luz\" | \"Sé\" | \"Paraíso\" | \"Ana Rosa\" | \"Santa Cruz\" | \"Jabaquara\"\n", tela);
                // The fields sent include the chosen direction, the next station and details with
                // a hyphen.
                d.Execute("link open://#smssend#fieldsstring" + Apoio.Campos(pares + "|cmbSentido=Jabaquara|cmbEstacao=Sé|txtDetalhes=loud-begging", true));
                Assert.Equal("Pedinte; Trem - Linha 1 - Azul, sentido Jabaquara, próx. Estação Sé; Detalhes - loud begging;", d.HandedIntents.Single().GetStringExtra("sms_body"));
            }
        }

        [Fact]
        public void SmsDenunciaEnvio_ErroMostraAlertaEMantemValores_CancelarVolta()
        {
            using (var d = Apoio.Aparelho())
            {
                AbrirFormulario(d);
                // Estação with a line but no station fails the check.
                string tela = d.Execute("link open://#sendfields#fieldsstring" + Apoio.Campos("cmbOcorrencia=Pedinte|cmbLocal=Estação|cmbLinha=Linha 2 - Verde", true));
                Assert.Contains("script: alerta = \"Informe a linha e a estação.\";", tela);
                // After the alert, the form keeps the chosen values, with Estação still selected.
                Assert.Contains("field cmbLocal: select \"Selecione o local da ocorrência\" | \"Trem\" | *\"Estação\"", tela);
                string campos = Apoio.Campos("cmbOcorrencia=Pedinte|cmbLocal=Trem|txtNumeroCarro=55", true);
                // Valid fields lead to a confirmation page listing each label and value.
                Assert.Contains("text: Ocorrência / Pedinte / Local / Trem / Número do Carro / 55 / Cancelar ou Enviar", d.Execute("link open://#sendfields#fieldsstring" + campos));
                // smscancel goes from the confirmation back to the form without an alert, keeping
                // Trem selected.
                tela = d.Execute("link open://#smscancel#fieldsstring" + campos);
                Assert.DoesNotContain("script: alerta", tela);
                Assert.Contains("field cmbLocal: select \"Selecione o local da ocorrência\" | *\"Trem\"", tela);
                // #cancel leaves the form for the SMS report screen, and no SMS intent has been
                // handed at any point.
                Assert.StartsWith("== SmsDenuncia ", d.Execute("link open://#cancel"));
                Assert.Empty(d.HandedIntents);
            }
        }

        // ---- line status ----

        private List<StatusLinha> ConsultarSituacao(RequisicaoWebService requisicao)
        {
            // Points the request at the Servidor fixture, whose situacao_linhas.txt it reads.
            Apoio.Proxy(servidor);
            var fim = new ManualResetEventSlim();
            // The handler is attached before the request starts, so a reply that comes back at
            // once is not missed.
            requisicao.OnCarregouStatusLinhas += () => fim.Set();
            // Off the test's own synchronization context, as the app calls it from a pool thread.
            Task.Run(() => requisicao.IniciarRequisicao()).Wait();
            // Thirty seconds at most, so a reply that never comes fails the test instead of
            // hanging it.
            Assert.True(fim.Wait(30000));
            Assert.False(requisicao.Erro);
            return requisicao.GetStatusLinhas();
        }

        [Theory]
        [InlineData("pt", "Linha 1-Azul;Velocidade Reduzida;estado_amarelo;Metro;Lenta|Linha 2-Verde;Operação Parcial;estado_amarelo;Metro;A linha opera somente em parte do trajeto."
            + "|Linha 3-Vermelha;Dados Indisponíveis;estado_vermelho;Metro;A situação da linha não está disponível no momento.|Linha 15-Prata;Diferenciada;estado_amarelo;Metro;Desvio"
            + "|Linha 4-Amarela;Paralisada;estado_vermelho;ViaQuatro;Falha|Linha 5-Lilás;Operação Encerrada;estado_cinza;ViaMobilidade;A operação comercial da linha está encerrada.")]
        [InlineData("en", "Line 1-Blue;Reduced Speed;estado_amarelo;Metro;Trains are running at reduced speed with longer intervals."
            + "|Line 2-Green;Partial Operation;estado_amarelo;Metro;The line is running on part of its route only."
            + "|Line 3-Red;Data Unavailable;estado_vermelho;Metro;The line status is not available at the moment.|Line 15-Silver;Diferenciada;estado_amarelo;Metro;The line is operating normally."
            + "|Line 4-Yellow;Suspended;estado_vermelho;ViaQuatro;Train service is suspended.|Line 5-Lilac;Operation Closed;estado_cinza;ViaMobilidade;Passenger service on the line has closed for the day.")]
        public void SituacaoDasLinhas_NomesSituacoesDescricoesEOrdem(string idioma, string esperado)
        {
            // Each row is a line number, name, operator code, status and a description that may be
            // empty.
            servidor.Escrever("situacao_linhas.txt",
                "5;Linha 5-Lilás;METRO;Operação Encerrada;",
                "15;Linha 15-Prata;METRO;Operação Diferenciada;Desvio",
                "4;Linha 4-Amarela;VIAQUATRO;Paralisada;Falha",
                "3;Linha 3-Vermelha;METRO;Dados Indisponíveis;",
                "2;Linha 2-Verde;METRO;Operação Parcial;",
                "1;Linha 1-Azul;METRO;Velocidade Reduzida;Lenta");
            Apoio.Banco(idioma);
            var requisicao = new RequisicaoWebService();
            ConsultarSituacao(requisicao);
            // A second request on the same instance replaces the list.
            var linhas = ConsultarSituacao(requisicao);
            Assert.Equal(esperado, string.Join("|", linhas.Select(l => string.Join(";", l.Nome, l.SituacaoNome, l.SituacaoImagem, l.LinhaEmpresa, l.SituacaoDescricao))));
            // Only the prefix is checked, since the rest carries the update time.
            Assert.StartsWith(idioma == "pt" ? "Fonte: Operadora Principal. Atualizado em " : "Source: Operadora Principal. Updated on ", linhas[0].FonteEDataAtualizacao);
        }

        [Fact]
        public void DiretoDoMetro_RespostaMalFormada_AlertaEVoltaParaAHome()
        {
            // "um" is not a number in the line number column, so the reply cannot be read.
            servidor.Escrever("situacao_linhas.txt", "um;Linha 1-Azul;METRO;Operação Normal;");
            using (var d = Apoio.Aparelho(servidor))
            {
                d.Execute("dialog positive");
                // The status button first asks for consent, which the next command accepts.
                d.Execute("tap btnDiretomero");
                string tela = d.Execute("dialog positive");
                // The error dialog comes up in place of the table, and no status row is shown.
                Assert.Contains("/ \"Não foi possível obter a situação das linhas. Tente novamente mais tarde.\" [positive: OK]", tela);
                Assert.DoesNotContain("row:", tela);
                // OK on the error dialog leads back to Home.
                Assert.StartsWith("== Home ", d.Execute("dialog positive"));
            }
        }

        [Fact]
        public void HomeTablet_ToqueNaLinha15_MostraSuaDescricao()
        {
            using (var d = Apoio.Aparelho(servidor, tablet: true))
            {
                d.Execute("dialog positive");
                // The tablet's home status panel opens the tapped line's description in a dialog.
                Assert.Contains("/ \"Linha paralisada para manutenção.\" [positive: OK]", d.Execute("tap Linha 15-Prata"));
            }
        }

        // ---- data version ----

        [Fact]
        public void GerenciadorVersao_InsereAsNovas_IgnoraARepetida_SemServidorDaFalso()
        {
            // Rows are language id, version and description. Version 21 comes in both languages,
            // and 20.5 only in language 1.
            servidor.Acrescentar("historico_versoes.txt", "1;20.5;Meia versão.", "1;21;Nova.", "2;21;New.");
            // Offline, so Home does not check by itself.
            using (var d = Apoio.Aparelho(servidor, offline: true))
            {
                Apoio.Banco("pt");
                var contexto = Android.App.Application.Context;
                // Android.App.Application.Context gives the manager the device's context without
                // going through an activity.
                var gerenciador = new GerenciadorVersaoAndroid(contexto);
                // A list read before the check is read again after the inserts.
                Assert.NotNull(gerenciador.ListagemVersoes);
                // The first check finds new versions, and the latest known one becomes 21.
                Assert.True(gerenciador.VerificarAtualizacao());
                Assert.Equal("21.00", gerenciador.UltimaVersaoConhecidaFormatado);
                // A second manager checks the same rows again. The list below still has 21 only
                // once.
                Assert.True(new GerenciadorVersaoAndroid(contexto).VerificarAtualizacao());
                // Versions print in the invariant culture with two decimals, so 20.5 becomes
                // "20.50". The last entry's description is the Portuguese "Nova." and not the
                // English row.
                Assert.Equal("1.00 20.50 21.00 / Nova.", string.Join(" ", gerenciador.ListagemVersoes.Select(v => v.numeroVersao.ToString("0.00", CultureInfo.InvariantCulture)))
                    + " / " + gerenciador.ListagemVersoes.Last().descricaoAlteracao);
                Assert.Equal("21.00", gerenciador.UltimaVersaoConhecidaFormatado);
                // With no proxy the check cannot reach the fixture and returns false.
                Apoio.Proxy(null);
                Assert.False(gerenciador.VerificarAtualizacao());
            }
        }

        [Fact]
        public void Database_SobrescreverComStream_AbreACopiaNova()
        {
            Apoio.Banco("pt");
            string caminho = Database.Connection.DatabasePath;
            // Empties the lines table of the open copy, so the count below can show the copy was
            // replaced.
            Database.Connection.Execute("DELETE FROM trj_linha");
            // The new object is not kept. The check goes through the static Database.Connection,
            // which after this call counts the six lines of the bundled file.
            new Database(caminho, System.IO.File.OpenRead(Apoio.MetroDb), true);
            Assert.Equal(6, Database.Connection.ExecuteScalar<int>("SELECT COUNT(*) FROM trj_linha"));
        }

        [Fact]
        public void SemTraducao_LinhaFicaDeFora_EstacaoSemHorarioEEndereco_GrafoSeMonta()
        {
            Apoio.Banco("en");
            Database.Connection.Execute("DELETE FROM trj_linha_idioma WHERE linhaId = 15 AND idiomaId = 2");
            Database.Connection.Execute("DELETE FROM trj_ponto_idioma WHERE pontoId IN (214, 1501) AND idiomaId = 2");
            Assert.Equal("Line 1-Blue|Line 2-Green|Line 3-Red|Line 4-Yellow|Line 5-Lilac", string.Join("|", Linha.ConsultarLinhas(null).Select(l => l.Nome)));
            var ponto = LinhaEstacoes.DetalharPonto(214);
            // The station still gets its name, but hours and address come back empty, so the
            // string is "Paulista", a space, nothing, a space, nothing.
            Assert.Equal("Paulista  ", ponto.nome + " " + ponto.horario05 + ponto.endereco + " " + ponto.horario6);
            var ordem = new List<ECustoTipo> { ECustoTipo.Tempo, ECustoTipo.Baldeacao, ECustoTipo.Financeiro };
            // The graph still builds without those rows and finds the 43 min route from "1" to
            // "7".
            Assert.Equal("43 min", new Resolvedor(GrafoFabricaSqLite.Fabricar(Database.Connection, false), ordem).Resolver("1", "7").CustoTempoFormatado);
        }

        // ---- opening hours ----

        [Theory]
        [InlineData(1, "pt", "\nMetrô\nDom a Sex: 04:40-00:00\nSáb: 04:40-01:00\n")]
        [InlineData(14, "en", "\nViaQuatro\nSun to Fri: 04:40-00:00\nSat: 04:40-01:00\n")]
        public void Horario_HorarioDaEstacao(int pontoId, string idioma, string esperado)
        {
            Apoio.Banco(idioma);
            // The result starts and ends with a newline and holds the operator name, then the
            // weekday and Saturday hours, with labels in the chosen language.
            Assert.Equal(esperado, Horario.HorarioDaEstacao(pontoId));
        }

        [Fact]
        public void HorarioTempFuncionamento_VinteQuatroHorasUmDiaEEmpresa()
        {
            Apoio.Banco("pt");
            Horario.HorarioDaEstacao(1);
            // "0-0/00:00-23:59" covers a single day all day and prints as "24 horas".
            // "6/05:00-00:00" is Saturday, printed with the label "Sáb".
            var horario = new HorarioTempFuncionamento { tipo = ELinhaTipo.Metro, numeroLinha = "5", horario = "0-0/00:00-23:59;6/05:00-00:00" };
            Assert.Equal("24 horas|Sáb: 05:00-00:00", string.Join("|", horario.RecuperarHorario().Select(h => h.ToShortString())));
            // For a metro line numbered "5", the name returned is that line's operator, not a
            // generic metro name.
            Assert.Equal("ViaMobilidade", horario.RecuperarNome());
        }

        // ---- station page data ----

        [Theory]
        [InlineData("0-6/05:00-00:00", "05:00-00:00", "05:00-00:00")]
        [InlineData("0-5/04:40-00:00;6/04:40-01:00", "04:40-00:00", "04:40-01:00")]
        [InlineData(null, null, null)]
        public void LinhaEstacoes_SepararHorario(string horario, string semana, string sabado)
        {
            // The result is always two entries, weekday then Saturday. A 0-6 range fills both with
            // the same hours, and null gives two nulls.
            Assert.Equal(new[] { semana, sabado }, LinhaEstacoes.SepararHorario(horario, 1));
        }

        [Theory]
        [InlineData("4,6", "<ul><li id='metro' class='ir resize'>Metrô</li><li class='numeroLinha linhaVerde resize'></li></ul>"
            + "<ul><li id='viaQuatro' class='ir resize'>Via Quatro</li><li class='numeroLinha linhaAmarela'></li></ul>")]
        [InlineData("13,8", "</ul><ul><li id='cptm' class='ir resize'>CPTM</li><li class='numeroLinha linhaSafira resize'></li><li class='numeroLinha linhaRubi resize'></li></ul>")]
        [InlineData("", "</ul>")]
        public void LinhaEstacoes_MontarListaIntegracoes(string ids, string esperado)
        {
            // RemoveEmptyEntries turns "" into an empty array, for which only a closing "</ul>"
            // comes back.
            var integracoes = ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            Assert.Equal(esperado, LinhaEstacoes.MontarListaIntegracoes(integracoes));
        }

        [Fact]
        public void JSONHelper_JsonValidoEmOrdem_CoordenadasComPontoEmQualquerCultura()
        {
            Apoio.Banco("pt");
            var cultura = Thread.CurrentThread.CurrentCulture;
            // pt-BR writes decimals with a comma, which would break both the coordinates and the
            // JSON if they followed the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            try
            {
                var ponto = JsonValue.Parse(JSONHelper.PontoToJSON(LinhaEstacoes.DetalharPonto(214)));
                // The coordinates come out with a dot even under pt-BR, and JsonValue.Parse
                // accepts the whole text.
                Assert.Equal("-23.55526 -46.66254 Paulista S", string.Join(" ", (string)ponto["latitude"], (string)ponto["longitude"], (string)ponto["nome"], (string)ponto["acessibilidade"]));
                var linha = JsonValue.Parse(JSONHelper.LinhaToJSON(LinhaEstacoes.CarregarLinha(15)));
                Assert.Equal("Linha 15-Prata: Vila Prudente 1501, Jardim Colonial 1502", (string)linha["nomeLinha"] + ": "
                    + string.Join(", ", ((JsonArray)linha["estacoes"]).Select(e => (string)e["nome"] + " " + (int)e["pontoId"])));
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave pt-BR in place for
                // later tests on this thread.
                Thread.CurrentThread.CurrentCulture = cultura;
            }
        }
    }
}
