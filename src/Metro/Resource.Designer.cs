#pragma warning disable 1591

namespace Metro {
	
	
	/// <summary>
	///  Fornece acesso automaticamente aos ids dos recursos criados por ferramentas
	///  classe gerada.
	/// 
	///  Essa classe expõe cada tipo de recurso que está incluído na pasta de recursos como uma
	///  classe aninhada. Cada recurso é gerado como um campo estático dos tipos gerados e
	///  representa um identificador exclusivo do recurso.
	/// 
	///  Esse arquivo está gerado automaticamente. Nunca o modifique manualmente; em vez disso, modifique o
	///  conteúdo da pasta Resources do projeto e crie novamente o projeto para que
	///  os recursos sejam criados novamente.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public class Animation {
			
			// aapt resource value: 0x7f010000
			public const int carregando = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int giro_progress_dialog = 2130771969;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Animator {
			
			// aapt resource value: 0x7f080000
			public const int progress = 2131230720;
			
			static Animator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animator() {
			}
		}
		
		public class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f020003
			public const int about_divider = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int azulBackgroudTabela = 2130837508;
			
			// aapt resource value: 0x7f020000
			public const int background_lista = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int cinza = 2130837505;
			
			// aapt resource value: 0x7f020005
			public const int fundologica = 2130837509;
			
			// aapt resource value: 0x7f020002
			public const int White = 2130837506;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f030000
			public const int bg_carregando = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int bg_direto_do_metro = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int bg_home = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int bg_linhas_estacoes = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int bg_lista = 2130903044;
			
			// aapt resource value: 0x7f030066
			public const int bg_listview = 2130903142;
			
			// aapt resource value: 0x7f030005
			public const int bg_pesquisa = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int bg_spinner = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int bg_spinner_mod = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int bg_telas = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int borda_horario = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int borda_observacao = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int box_centro = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int box_inferior = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int box_superior = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int btn_atualizar = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int btn_atualizar_hover = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int btn_avancar = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int btn_avancar_hover = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int btn_cancelar = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int btn_cancelar_hover = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int btn_diretodometro = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int btn_estacao = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int btn_estacao_hover = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int btn_informacoes = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int btn_linha = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int btn_linha_hover = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int btn_linhaseestacoes = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int btn_mapadarede = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int btn_metroconecta = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int btn_paraondevocevai = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int btn_pesquisa = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int btn_pesquisa_hover = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int button_atualizar = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int button_avancar = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int button_cancelar = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int button_estacoes = 2130903075;
			
			// aapt resource value: 0x7f030067
			public const int button_informacao = 2130903143;
			
			// aapt resource value: 0x7f030024
			public const int button_linhas = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int button_pesquisa = 2130903077;
			
			// aapt resource value: 0x7f030068
			public const int campobranco = 2130903144;
			
			// aapt resource value: 0x7f030026
			public const int disclosure_indicator = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int estado_amarelo = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int estado_cinza = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int estado_verde = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int estado_vermelho = 2130903082;
			
			// aapt resource value: 0x7f03002e
			public const int icon = 2130903086;
			
			// aapt resource value: 0x7f030069
			public const int icons_health_status_3_line = 2130903145;
			
			// aapt resource value: 0x7f03006a
			public const int icons_health_status_3_trem = 2130903146;
			
			// aapt resource value: 0x7f03006b
			public const int icons_lines_1_cptm = 2130903147;
			
			// aapt resource value: 0x7f03002b
			public const int ic_custo = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int ic_tempo = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int ic_transferencia = 2130903085;
			
			// aapt resource value: 0x7f03002f
			public const int icone_atencao_direto_do_metro = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int icone_atencao_metroconecta = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int icone_atualizar_direto_do_metro = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int icone_direto_do_metro = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int img_caminhada = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int img_desembarque = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int img_destaque_2 = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int img_destaque_3 = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int img_destaque_4 = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int img_destaque_5 = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int img_destaque_6 = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int img_embarque = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int img_transferencia = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int linha = 2130903100;
			
			// aapt resource value: 0x7f03006c
			public const int linha_amarela = 2130903148;
			
			// aapt resource value: 0x7f03006d
			public const int linha_azul = 2130903149;
			
			// aapt resource value: 0x7f03003d
			public const int linha_box = 2130903101;
			
			// aapt resource value: 0x7f03006e
			public const int linha_lilas = 2130903150;
			
			// aapt resource value: 0x7f03003e
			public const int logo_cptm_pqn = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int logo_emtu_pqn = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int logo_metro = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int logo_metro_pqn = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int logo_metro_trans = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int logo_viaquatro = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int logo_viaquatro_pqn = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int spinner_carregando = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int splash_screen = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int tab_diretodometro = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int tab_diretodometro_hover = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int tab_informacoes = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int tab_informacoes_hover = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int tab_linhaseestacoes = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int tab_linhaseestacoes_hover = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int tab_mapadarede = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int tab_mapadarede_hover = 2130903118;
			
			// aapt resource value: 0x7f03004f
			public const int tab_metroconecta = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int tab_metroconecta_hover = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int tab_paraondevocevai = 2130903121;
			
			// aapt resource value: 0x7f030052
			public const int tab_paraondevocevai_hover = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int tabhost_diretodometro = 2130903123;
			
			// aapt resource value: 0x7f030054
			public const int tabhost_informacoes = 2130903124;
			
			// aapt resource value: 0x7f030055
			public const int tabhost_linhaseestacoes = 2130903125;
			
			// aapt resource value: 0x7f030056
			public const int tabhost_mapadarede = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int tabhost_metroconecta = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int tabhost_paraondevocevai = 2130903128;
			
			// aapt resource value: 0x7f030059
			public const int texto_direto_do_metro = 2130903129;
			
			// aapt resource value: 0x7f03006f
			public const int tipoLinhaCPTM = 2130903151;
			
			// aapt resource value: 0x7f030070
			public const int tipoLinhaMetro = 2130903152;
			
			// aapt resource value: 0x7f030071
			public const int tipoLinhaMobilidade = 2130903153;
			
			// aapt resource value: 0x7f03005a
			public const int title_atualizacoes = 2130903130;
			
			// aapt resource value: 0x7f03005b
			public const int title_direto_do_metro = 2130903131;
			
			// aapt resource value: 0x7f03005c
			public const int title_informacoes = 2130903132;
			
			// aapt resource value: 0x7f03005d
			public const int title_linhas_estacoes = 2130903133;
			
			// aapt resource value: 0x7f03005e
			public const int title_mapa_rede = 2130903134;
			
			// aapt resource value: 0x7f03005f
			public const int title_metroconecta = 2130903135;
			
			// aapt resource value: 0x7f030060
			public const int title_para_onde_voce_vai = 2130903136;
			
			// aapt resource value: 0x7f030061
			public const int title_selecionar_estacao = 2130903137;
			
			// aapt resource value: 0x7f030062
			public const int title_sms_denuncia = 2130903138;
			
			// aapt resource value: 0x7f030063
			public const int title_sobre = 2130903139;
			
			// aapt resource value: 0x7f030064
			public const int via_mobilidade = 2130903140;
			
			// aapt resource value: 0x7f030065
			public const int via_mobilidade_pqn = 2130903141;
			
			// aapt resource value: 0x7f030072
			public const int webView_background = 2130903154;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f040000
			public const int atencao = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int atencao_icone = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int atencao_linha01 = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int barra_superior = 2130968579;
			
			// aapt resource value: 0x7f04007d
			public const int btnAqui = 2130968701;
			
			// aapt resource value: 0x7f04007e
			public const int btnAtivarEditText = 2130968702;
			
			// aapt resource value: 0x7f040004
			public const int btnAtualizar = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int btnAtualizarDiretoDoMetro = 2130968581;
			
			// aapt resource value: 0x7f04007f
			public const int btnAtualizarDiretoDoMetroSemConexao = 2130968703;
			
			// aapt resource value: 0x7f040006
			public const int btnAtualizarSemConexao = 2130968582;
			
			// aapt resource value: 0x7f040007
			public const int btnAvancar = 2130968583;
			
			// aapt resource value: 0x7f040008
			public const int btnBuscar = 2130968584;
			
			// aapt resource value: 0x7f040009
			public const int btnCancelar = 2130968585;
			
			// aapt resource value: 0x7f040080
			public const int btnCancelarDiretoDoMetro = 2130968704;
			
			// aapt resource value: 0x7f040081
			public const int btnConecta = 2130968705;
			
			// aapt resource value: 0x7f040082
			public const int btnDireto = 2130968706;
			
			// aapt resource value: 0x7f04000a
			public const int btnDiretoDoMetro = 2130968586;
			
			// aapt resource value: 0x7f040083
			public const int btnDiretoDoMetroListaEstacao = 2130968707;
			
			// aapt resource value: 0x7f040084
			public const int btnDiretoDoMetroMapaRede = 2130968708;
			
			// aapt resource value: 0x7f040085
			public const int btnDiretoDoMetroTrajeto = 2130968709;
			
			// aapt resource value: 0x7f040086
			public const int btnDiretomero = 2130968710;
			
			// aapt resource value: 0x7f04000b
			public const int btnEstacao = 2130968587;
			
			// aapt resource value: 0x7f040087
			public const int btnHome = 2130968711;
			
			// aapt resource value: 0x7f04000c
			public const int btnInformacoes = 2130968588;
			
			// aapt resource value: 0x7f040088
			public const int btnInformacoesListaEstacao = 2130968712;
			
			// aapt resource value: 0x7f040089
			public const int btnInformacoesMapaRede = 2130968713;
			
			// aapt resource value: 0x7f04008a
			public const int btnInformacoesTrajeto = 2130968714;
			
			// aapt resource value: 0x7f04000d
			public const int btnLinha = 2130968589;
			
			// aapt resource value: 0x7f04008b
			public const int btnLinhas = 2130968715;
			
			// aapt resource value: 0x7f04000e
			public const int btnLinhasEstacoes = 2130968590;
			
			// aapt resource value: 0x7f04008c
			public const int btnLinhasListaEstacao = 2130968716;
			
			// aapt resource value: 0x7f04008d
			public const int btnLinhasMapaRede = 2130968717;
			
			// aapt resource value: 0x7f04008e
			public const int btnLinhasTrajeto = 2130968718;
			
			// aapt resource value: 0x7f04008f
			public const int btnListaMapaRedePontos = 2130968719;
			
			// aapt resource value: 0x7f040090
			public const int btnListaParaOndeVaiPontos = 2130968720;
			
			// aapt resource value: 0x7f040091
			public const int btnMapa = 2130968721;
			
			// aapt resource value: 0x7f04000f
			public const int btnMapaRede = 2130968591;
			
			// aapt resource value: 0x7f040092
			public const int btnMapaRedeListaEstacao = 2130968722;
			
			// aapt resource value: 0x7f040093
			public const int btnMapaRedeMapaRede = 2130968723;
			
			// aapt resource value: 0x7f040094
			public const int btnMapaRedeTrajeto = 2130968724;
			
			// aapt resource value: 0x7f040010
			public const int btnMetroConecta = 2130968592;
			
			// aapt resource value: 0x7f040095
			public const int btnMetroConectaListaEstacao = 2130968725;
			
			// aapt resource value: 0x7f040096
			public const int btnMetroConectaMapaRede = 2130968726;
			
			// aapt resource value: 0x7f040097
			public const int btnMetroConectaTrajeto = 2130968727;
			
			// aapt resource value: 0x7f040098
			public const int btnParaOndeVaiListaEstacao = 2130968728;
			
			// aapt resource value: 0x7f040099
			public const int btnParaOndeVaiMapaRede = 2130968729;
			
			// aapt resource value: 0x7f04009a
			public const int btnParaOndeVaiTrajeto = 2130968730;
			
			// aapt resource value: 0x7f04009b
			public const int btnParaOndeVou = 2130968731;
			
			// aapt resource value: 0x7f04009c
			public const int btnTabConecta = 2130968732;
			
			// aapt resource value: 0x7f04009d
			public const int btnTabHome = 2130968733;
			
			// aapt resource value: 0x7f04009e
			public const int btnTabLinhas = 2130968734;
			
			// aapt resource value: 0x7f04009f
			public const int btnTabMapa = 2130968735;
			
			// aapt resource value: 0x7f0400a0
			public const int btnTabMetroaovivo = 2130968736;
			
			// aapt resource value: 0x7f0400a1
			public const int btnTabSoftware = 2130968737;
			
			// aapt resource value: 0x7f0400a2
			public const int btnVoltar = 2130968738;
			
			// aapt resource value: 0x7f0400a3
			public const int btn_DiretoMetro = 2130968739;
			
			// aapt resource value: 0x7f0400a7
			public const int btn_estacoes = 2130968743;
			
			// aapt resource value: 0x7f0400a8
			public const int btn_iMobilitySmartphoneMaisMetro = 2130968744;
			
			// aapt resource value: 0x7f0400a9
			public const int btn_informacoes = 2130968745;
			
			// aapt resource value: 0x7f0400a4
			public const int btn_Linhas = 2130968740;
			
			// aapt resource value: 0x7f0400aa
			public const int btn_linhas = 2130968746;
			
			// aapt resource value: 0x7f0400a5
			public const int btn_Mais = 2130968741;
			
			// aapt resource value: 0x7f0400ab
			public const int btn_mapa = 2130968747;
			
			// aapt resource value: 0x7f0400a6
			public const int btn_MetroConecta = 2130968742;
			
			// aapt resource value: 0x7f0400ac
			public const int btn_metroconecta = 2130968748;
			
			// aapt resource value: 0x7f0400ad
			public const int btn_paraonde = 2130968749;
			
			// aapt resource value: 0x7f040011
			public const int btn_ParaOndeVoceVai = 2130968593;
			
			// aapt resource value: 0x7f040077
			public const int bt_nav_direto_do_metro = 2130968695;
			
			// aapt resource value: 0x7f040078
			public const int bt_nav_informacoes = 2130968696;
			
			// aapt resource value: 0x7f040079
			public const int bt_nav_linhas = 2130968697;
			
			// aapt resource value: 0x7f04007a
			public const int bt_nav_mapa_rede = 2130968698;
			
			// aapt resource value: 0x7f04007b
			public const int bt_nav_metro_conecta = 2130968699;
			
			// aapt resource value: 0x7f04007c
			public const int bt_nav_para_onde_voce_vai = 2130968700;
			
			// aapt resource value: 0x7f040012
			public const int disclosure_indicator = 2130968594;
			
			// aapt resource value: 0x7f0400ae
			public const int edtBuscar = 2130968750;
			
			// aapt resource value: 0x7f040013
			public const int edtEstacao = 2130968595;
			
			// aapt resource value: 0x7f040014
			public const int flpImagensDestaque = 2130968596;
			
			// aapt resource value: 0x7f0400af
			public const int font = 2130968751;
			
			// aapt resource value: 0x7f040015
			public const int gr_direto = 2130968597;
			
			// aapt resource value: 0x7f0400b0
			public const int header = 2130968752;
			
			// aapt resource value: 0x7f040016
			public const int icone_direto_do_metro = 2130968598;
			
			// aapt resource value: 0x7f040017
			public const int imgCarregando = 2130968599;
			
			// aapt resource value: 0x7f0400b1
			public const int imgCarregandoDiretoDoMetro = 2130968753;
			
			// aapt resource value: 0x7f040018
			public const int imgCustoViagemTexto = 2130968600;
			
			// aapt resource value: 0x7f040019
			public const int imgDesembarque = 2130968601;
			
			// aapt resource value: 0x7f04001a
			public const int imgEmbarque = 2130968602;
			
			// aapt resource value: 0x7f04001b
			public const int imgEmpresaDestino = 2130968603;
			
			// aapt resource value: 0x7f04001c
			public const int imgEmpresaOrigem = 2130968604;
			
			// aapt resource value: 0x7f04001d
			public const int imgLinhaEmpresa = 2130968605;
			
			// aapt resource value: 0x7f04001e
			public const int imgMetro = 2130968606;
			
			// aapt resource value: 0x7f04001f
			public const int imgNumeroTransferenciaTexto = 2130968607;
			
			// aapt resource value: 0x7f040020
			public const int imgTempoEstimadoTexto = 2130968608;
			
			// aapt resource value: 0x7f0400b2
			public const int lblNome = 2130968754;
			
			// aapt resource value: 0x7f040021
			public const int linhaAviso = 2130968609;
			
			// aapt resource value: 0x7f040022
			public const int linhaBotoes = 2130968610;
			
			// aapt resource value: 0x7f040023
			public const int linhaEmbarqueDesembarque = 2130968611;
			
			// aapt resource value: 0x7f0400b3
			public const int linhaImagem = 2130968755;
			
			// aapt resource value: 0x7f040024
			public const int linhaInferior = 2130968612;
			
			// aapt resource value: 0x7f0400b4
			public const int linhaNome = 2130968756;
			
			// aapt resource value: 0x7f040025
			public const int linhaOrigemDestino = 2130968613;
			
			// aapt resource value: 0x7f040026
			public const int linhaSeparador = 2130968614;
			
			// aapt resource value: 0x7f040027
			public const int linhaSeparador01 = 2130968615;
			
			// aapt resource value: 0x7f040028
			public const int linhaSeparador02 = 2130968616;
			
			// aapt resource value: 0x7f040029
			public const int linhaSuperior = 2130968617;
			
			// aapt resource value: 0x7f0400b5
			public const int listaAtualizacoes = 2130968757;
			
			// aapt resource value: 0x7f0400b6
			public const int listviewLinhas = 2130968758;
			
			// aapt resource value: 0x7f04002a
			public const int list_item_title = 2130968618;
			
			// aapt resource value: 0x7f04002b
			public const int lstLinhas = 2130968619;
			
			// aapt resource value: 0x7f04002c
			public const int relativeLayout1 = 2130968620;
			
			// aapt resource value: 0x7f04002d
			public const int scv_vertical = 2130968621;
			
			// aapt resource value: 0x7f0400b7
			public const int smsDenunciaEnvioWebView = 2130968759;
			
			// aapt resource value: 0x7f04002e
			public const int splashScreen = 2130968622;
			
			// aapt resource value: 0x7f04002f
			public const int spnDesembarque = 2130968623;
			
			// aapt resource value: 0x7f040030
			public const int spnEmbarque = 2130968624;
			
			// aapt resource value: 0x7f0400b9
			public const int tabConecta = 2130968761;
			
			// aapt resource value: 0x7f0400ba
			public const int tabDireto = 2130968762;
			
			// aapt resource value: 0x7f040031
			public const int tabDiretoDoMetro = 2130968625;
			
			// aapt resource value: 0x7f0400bb
			public const int tabInfo = 2130968763;
			
			// aapt resource value: 0x7f040032
			public const int tabInformacoes = 2130968626;
			
			// aapt resource value: 0x7f0400bf
			public const int tableLayoutDiretoDoMetro = 2130968767;
			
			// aapt resource value: 0x7f0400bc
			public const int tabLinhas = 2130968764;
			
			// aapt resource value: 0x7f040033
			public const int tabLinhasEEstacoes = 2130968627;
			
			// aapt resource value: 0x7f0400bd
			public const int tabMapa = 2130968765;
			
			// aapt resource value: 0x7f040034
			public const int tabMapaDaRede = 2130968628;
			
			// aapt resource value: 0x7f040035
			public const int tabMetroConecta = 2130968629;
			
			// aapt resource value: 0x7f040036
			public const int tabParaOndeVoceVai = 2130968630;
			
			// aapt resource value: 0x7f0400be
			public const int tabPonto = 2130968766;
			
			// aapt resource value: 0x7f040037
			public const int tblDiretoDoMetro = 2130968631;
			
			// aapt resource value: 0x7f040038
			public const int tblPasso = 2130968632;
			
			// aapt resource value: 0x7f040039
			public const int tbl_linhas = 2130968633;
			
			// aapt resource value: 0x7f04003a
			public const int tbl_novidades = 2130968634;
			
			// aapt resource value: 0x7f0400c0
			public const int tentarnovamente = 2130968768;
			
			// aapt resource value: 0x7f04003b
			public const int texto_direto_do_metro = 2130968635;
			
			// aapt resource value: 0x7f0400b8
			public const int tLDiretoDoMetro = 2130968760;
			
			// aapt resource value: 0x7f04003c
			public const int trajetoAviso = 2130968636;
			
			// aapt resource value: 0x7f04003d
			public const int txtAnoPublicacao = 2130968637;
			
			// aapt resource value: 0x7f04003e
			public const int txtCarregando = 2130968638;
			
			// aapt resource value: 0x7f04003f
			public const int txtCopyright = 2130968639;
			
			// aapt resource value: 0x7f0400c1
			public const int txtCustoDetalhe = 2130968769;
			
			// aapt resource value: 0x7f0400c2
			public const int txtCustoFinanceiro = 2130968770;
			
			// aapt resource value: 0x7f0400c3
			public const int txtCustoTempo = 2130968771;
			
			// aapt resource value: 0x7f040040
			public const int txtCustoViagem = 2130968640;
			
			// aapt resource value: 0x7f040041
			public const int txtCustoViagemTexto = 2130968641;
			
			// aapt resource value: 0x7f040042
			public const int txtDesembarque = 2130968642;
			
			// aapt resource value: 0x7f040043
			public const int txtDestino = 2130968643;
			
			// aapt resource value: 0x7f040044
			public const int txtDiretoDoMetro = 2130968644;
			
			// aapt resource value: 0x7f040045
			public const int txtEmbarque = 2130968645;
			
			// aapt resource value: 0x7f040046
			public const int txtEstacaoDestino = 2130968646;
			
			// aapt resource value: 0x7f040047
			public const int txtEstacaoOrigem = 2130968647;
			
			// aapt resource value: 0x7f040048
			public const int txtHorarioFuncionamento = 2130968648;
			
			// aapt resource value: 0x7f040049
			public const int txtHorarioFuncionamento2 = 2130968649;
			
			// aapt resource value: 0x7f04004a
			public const int txtHorarioFuncionamentoDesembarque = 2130968650;
			
			// aapt resource value: 0x7f04004b
			public const int txtHorarioFuncionamentoEmbarque = 2130968651;
			
			// aapt resource value: 0x7f0400c4
			public const int txtInformacoes = 2130968772;
			
			// aapt resource value: 0x7f04004c
			public const int txtLinhaNome = 2130968652;
			
			// aapt resource value: 0x7f04004d
			public const int txtLinhas = 2130968653;
			
			// aapt resource value: 0x7f04004e
			public const int txtMapaArredores = 2130968654;
			
			// aapt resource value: 0x7f04004f
			public const int txtMapaArredoresDestino = 2130968655;
			
			// aapt resource value: 0x7f040050
			public const int txtMapaArredoresOrigem = 2130968656;
			
			// aapt resource value: 0x7f040051
			public const int txtMetro = 2130968657;
			
			// aapt resource value: 0x7f040052
			public const int txtMetroConecta = 2130968658;
			
			// aapt resource value: 0x7f040053
			public const int txtNovidadeTexto = 2130968659;
			
			// aapt resource value: 0x7f040054
			public const int txtNumeroTransferencia = 2130968660;
			
			// aapt resource value: 0x7f040055
			public const int txtNumeroTransferenciaTexto = 2130968661;
			
			// aapt resource value: 0x7f040056
			public const int txtOrigem = 2130968662;
			
			// aapt resource value: 0x7f040057
			public const int txtParaOndeVoceVai = 2130968663;
			
			// aapt resource value: 0x7f040058
			public const int txtParaOndeVoceVaiAviso = 2130968664;
			
			// aapt resource value: 0x7f040059
			public const int txtTempoEstimado = 2130968665;
			
			// aapt resource value: 0x7f04005a
			public const int txtTempoEstimadoTexto = 2130968666;
			
			// aapt resource value: 0x7f04005b
			public const int txtTitulo = 2130968667;
			
			// aapt resource value: 0x7f0400c5
			public const int txtVersao = 2130968773;
			
			// aapt resource value: 0x7f0400c6
			public const int txtVersaoApp = 2130968774;
			
			// aapt resource value: 0x7f04005c
			public const int txtVersaoAtual = 2130968668;
			
			// aapt resource value: 0x7f04005d
			public const int txtVersaoAtualTexto = 2130968669;
			
			// aapt resource value: 0x7f04005e
			public const int txtVersaoInstalada = 2130968670;
			
			// aapt resource value: 0x7f04005f
			public const int txtVersaoInstaladaTexto = 2130968671;
			
			// aapt resource value: 0x7f040060
			public const int viewCarregandoDiretoDoMetro = 2130968672;
			
			// aapt resource value: 0x7f040061
			public const int viewDiretoDoMetro = 2130968673;
			
			// aapt resource value: 0x7f0400c7
			public const int viewFlipper = 2130968775;
			
			// aapt resource value: 0x7f040062
			public const int viewInferior = 2130968674;
			
			// aapt resource value: 0x7f040063
			public const int viewIntermediaria = 2130968675;
			
			// aapt resource value: 0x7f040064
			public const int viewSemConexao = 2130968676;
			
			// aapt resource value: 0x7f040065
			public const int viewSuperior = 2130968677;
			
			// aapt resource value: 0x7f040066
			public const int vwAvancar = 2130968678;
			
			// aapt resource value: 0x7f040067
			public const int vwDesembarque = 2130968679;
			
			// aapt resource value: 0x7f040068
			public const int vwEmbarque = 2130968680;
			
			// aapt resource value: 0x7f040069
			public const int vwHorarioFuncionamentoDesembarque = 2130968681;
			
			// aapt resource value: 0x7f04006a
			public const int vwHorarioFuncionamentoEmbarque = 2130968682;
			
			// aapt resource value: 0x7f04006b
			public const int vwMapaArredoresDestino = 2130968683;
			
			// aapt resource value: 0x7f04006c
			public const int vwMapaArredoresOrigem = 2130968684;
			
			// aapt resource value: 0x7f04006d
			public const int vwResultadoLinha01 = 2130968685;
			
			// aapt resource value: 0x7f04006e
			public const int vwResultadoLinha02 = 2130968686;
			
			// aapt resource value: 0x7f04006f
			public const int vwResultadoLinha03 = 2130968687;
			
			// aapt resource value: 0x7f040070
			public const int wbw_detalheEstacao = 2130968688;
			
			// aapt resource value: 0x7f040071
			public const int wbw_detalheLinha = 2130968689;
			
			// aapt resource value: 0x7f040072
			public const int wbw_informacao = 2130968690;
			
			// aapt resource value: 0x7f040073
			public const int wbw_mapaRede = 2130968691;
			
			// aapt resource value: 0x7f040074
			public const int wbw_sms_denuncia = 2130968692;
			
			// aapt resource value: 0x7f040075
			public const int wbw_sms_denunciaenvio = 2130968693;
			
			// aapt resource value: 0x7f040076
			public const int wbw_tarifa = 2130968694;
			
			// aapt resource value: 0x7f0400ca
			public const int webkit = 2130968778;
			
			// aapt resource value: 0x7f0400c8
			public const int webView1 = 2130968776;
			
			// aapt resource value: 0x7f0400c9
			public const int webViewMapaRede = 2130968777;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f05001c
			public const int Atualizacao = 2131034140;
			
			// aapt resource value: 0x7f050000
			public const int aviso_atualizacao = 2131034112;
			
			// aapt resource value: 0x7f050002
			public const int DetalheLinha = 2131034114;
			
			// aapt resource value: 0x7f050001
			public const int detalhe_estacao = 2131034113;
			
			// aapt resource value: 0x7f050003
			public const int dialog_carregando = 2131034115;
			
			// aapt resource value: 0x7f050004
			public const int dialog_carregando_tarifas = 2131034116;
			
			// aapt resource value: 0x7f05001d
			public const int DiretoDoMetroLayout = 2131034141;
			
			// aapt resource value: 0x7f050005
			public const int direto_do_metro = 2131034117;
			
			// aapt resource value: 0x7f050006
			public const int Estacoes = 2131034118;
			
			// aapt resource value: 0x7f05001e
			public const int EstacoesItemDesign = 2131034142;
			
			// aapt resource value: 0x7f050007
			public const int estacoes_item = 2131034119;
			
			// aapt resource value: 0x7f050008
			public const int home = 2131034120;
			
			// aapt resource value: 0x7f05001f
			public const int HomeTablet = 2131034143;
			
			// aapt resource value: 0x7f050009
			public const int home_dialog_carregando = 2131034121;
			
			// aapt resource value: 0x7f05000a
			public const int home_direto_do_metro = 2131034122;
			
			// aapt resource value: 0x7f05000b
			public const int home_sem_conexao = 2131034123;
			
			// aapt resource value: 0x7f05000c
			public const int Informacoes = 2131034124;
			
			// aapt resource value: 0x7f05000d
			public const int Linhas = 2131034125;
			
			// aapt resource value: 0x7f050020
			public const int LinhasItemDesign = 2131034144;
			
			// aapt resource value: 0x7f05000e
			public const int linhas_item = 2131034126;
			
			// aapt resource value: 0x7f050021
			public const int main = 2131034145;
			
			// aapt resource value: 0x7f05000f
			public const int MapaRede = 2131034127;
			
			// aapt resource value: 0x7f050010
			public const int ParaOndeVoceVai = 2131034128;
			
			// aapt resource value: 0x7f050022
			public const int progressdialog_layout = 2131034146;
			
			// aapt resource value: 0x7f050023
			public const int progressdialog_layout_tarifas = 2131034147;
			
			// aapt resource value: 0x7f050011
			public const int SelecionarEstacao = 2131034129;
			
			// aapt resource value: 0x7f050012
			public const int SemConexao = 2131034130;
			
			// aapt resource value: 0x7f050013
			public const int SemConexaoMetroConecta = 2131034131;
			
			// aapt resource value: 0x7f050014
			public const int SemConexaoTarifas = 2131034132;
			
			// aapt resource value: 0x7f050016
			public const int SmsDenunciaEnvio = 2131034134;
			
			// aapt resource value: 0x7f050015
			public const int sms_denuncia = 2131034133;
			
			// aapt resource value: 0x7f050017
			public const int sobre = 2131034135;
			
			// aapt resource value: 0x7f050024
			public const int sobre_layout = 2131034148;
			
			// aapt resource value: 0x7f050018
			public const int splash_screen = 2131034136;
			
			// aapt resource value: 0x7f050019
			public const int tab_host = 2131034137;
			
			// aapt resource value: 0x7f05001a
			public const int tarifas = 2131034138;
			
			// aapt resource value: 0x7f05001b
			public const int Trajeto = 2131034139;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f060031
			public const int alert_concordar_consumo_msg = 2131099697;
			
			// aapt resource value: 0x7f060032
			public const int alert_concordar_consumo_nao = 2131099698;
			
			// aapt resource value: 0x7f060033
			public const int alert_concordar_consumo_sim = 2131099699;
			
			// aapt resource value: 0x7f060034
			public const int alert_concordar_consumo_titulo = 2131099700;
			
			// aapt resource value: 0x7f060000
			public const int ano_publicacao = 2131099648;
			
			// aapt resource value: 0x7f060035
			public const int api_nova_versao_conteudo = 2131099701;
			
			// aapt resource value: 0x7f060036
			public const int api_nova_versao_titulo = 2131099702;
			
			// aapt resource value: 0x7f060001
			public const int app_name = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int atencao = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int atualizacao_aviso = 2131099651;
			
			// aapt resource value: 0x7f060004
			public const int atualizacao_titulo = 2131099652;
			
			// aapt resource value: 0x7f060037
			public const int aviso_botao_ok = 2131099703;
			
			// aapt resource value: 0x7f060005
			public const int aviso_carregando = 2131099653;
			
			// aapt resource value: 0x7f060006
			public const int aviso_carregando_tarifas = 2131099654;
			
			// aapt resource value: 0x7f060038
			public const int aviso_conteudo_primeiro_acesso = 2131099704;
			
			// aapt resource value: 0x7f060007
			public const int aviso_inicial = 2131099655;
			
			// aapt resource value: 0x7f060039
			public const int aviso_mapa_internet = 2131099705;
			
			// aapt resource value: 0x7f060008
			public const int aviso_servico_indisponivel = 2131099656;
			
			// aapt resource value: 0x7f06003a
			public const int aviso_titulo = 2131099706;
			
			// aapt resource value: 0x7f06003b
			public const int botao_neutro_especificacao = 2131099707;
			
			// aapt resource value: 0x7f06003c
			public const int btnNao = 2131099708;
			
			// aapt resource value: 0x7f06003d
			public const int btnOK = 2131099709;
			
			// aapt resource value: 0x7f06003e
			public const int btnSim = 2131099710;
			
			// aapt resource value: 0x7f06003f
			public const int btn_fechar = 2131099711;
			
			// aapt resource value: 0x7f060040
			public const int btn_ok = 2131099712;
			
			// aapt resource value: 0x7f060009
			public const int buscar = 2131099657;
			
			// aapt resource value: 0x7f06000a
			public const int cancelar = 2131099658;
			
			// aapt resource value: 0x7f06000b
			public const int consumo_dados_aviso = 2131099659;
			
			// aapt resource value: 0x7f06000c
			public const int continuar = 2131099660;
			
			// aapt resource value: 0x7f06000d
			public const int copyright = 2131099661;
			
			// aapt resource value: 0x7f06000e
			public const int custo_viagem = 2131099662;
			
			// aapt resource value: 0x7f06000f
			public const int destino = 2131099663;
			
			// aapt resource value: 0x7f060041
			public const int erro_playstore = 2131099713;
			
			// aapt resource value: 0x7f060042
			public const int especificacao_conteudo = 2131099714;
			
			// aapt resource value: 0x7f060043
			public const int especificacao_titulo = 2131099715;
			
			// aapt resource value: 0x7f060010
			public const int estacao_desembarque = 2131099664;
			
			// aapt resource value: 0x7f060011
			public const int estacao_embarque = 2131099665;
			
			// aapt resource value: 0x7f060012
			public const int fechar = 2131099666;
			
			// aapt resource value: 0x7f060044
			public const int genericCancel = 2131099716;
			
			// aapt resource value: 0x7f060045
			public const int genericOk = 2131099717;
			
			// aapt resource value: 0x7f060046
			public const int genericTroubleMessage = 2131099718;
			
			// aapt resource value: 0x7f060047
			public const int genericTroubleTitle = 2131099719;
			
			// aapt resource value: 0x7f060013
			public const int google_maps_aviso = 2131099667;
			
			// aapt resource value: 0x7f060014
			public const int google_play_aviso = 2131099668;
			
			// aapt resource value: 0x7f060015
			public const int horario_funcionamento = 2131099669;
			
			// aapt resource value: 0x7f060048
			public const int label_ok = 2131099720;
			
			// aapt resource value: 0x7f060016
			public const int linha = 2131099670;
			
			// aapt resource value: 0x7f060049
			public const int mapas_google_nao_instalado = 2131099721;
			
			// aapt resource value: 0x7f060017
			public const int mapa_arredores = 2131099671;
			
			// aapt resource value: 0x7f060018
			public const int metro = 2131099672;
			
			// aapt resource value: 0x7f06004a
			public const int msgPowerSave = 2131099722;
			
			// aapt resource value: 0x7f060019
			public const int nao = 2131099673;
			
			// aapt resource value: 0x7f06001a
			public const int novidade = 2131099674;
			
			// aapt resource value: 0x7f06001b
			public const int numero_transferencias = 2131099675;
			
			// aapt resource value: 0x7f06001c
			public const int ok = 2131099676;
			
			// aapt resource value: 0x7f06001d
			public const int origem = 2131099677;
			
			// aapt resource value: 0x7f06004b
			public const int origem_destino_iguais = 2131099723;
			
			// aapt resource value: 0x7f06004c
			public const int origem_favor_culturgest = 2131099724;
			
			// aapt resource value: 0x7f06001e
			public const int para_onde_voce_vai_aviso = 2131099678;
			
			// aapt resource value: 0x7f06001f
			public const int selecione_estacao_desembarque = 2131099679;
			
			// aapt resource value: 0x7f060020
			public const int selecione_estacao_embarque = 2131099680;
			
			// aapt resource value: 0x7f06004d
			public const int sem_arredores_msg = 2131099725;
			
			// aapt resource value: 0x7f06004e
			public const int sem_conexao_atualizar = 2131099726;
			
			// aapt resource value: 0x7f060021
			public const int sem_conexao_direto = 2131099681;
			
			// aapt resource value: 0x7f060022
			public const int sem_conexao_google_play = 2131099682;
			
			// aapt resource value: 0x7f060023
			public const int sem_conexao_mapa = 2131099683;
			
			// aapt resource value: 0x7f060024
			public const int sem_conexao_metroconecta = 2131099684;
			
			// aapt resource value: 0x7f060025
			public const int sem_conexao_tarifas = 2131099685;
			
			// aapt resource value: 0x7f060026
			public const int sim = 2131099686;
			
			// aapt resource value: 0x7f060027
			public const int sobre = 2131099687;
			
			// aapt resource value: 0x7f060028
			public const int tempo_estimado = 2131099688;
			
			// aapt resource value: 0x7f060029
			public const int termo_de_uso = 2131099689;
			
			// aapt resource value: 0x7f06002a
			public const int termos_de_uso_titulo = 2131099690;
			
			// aapt resource value: 0x7f06002b
			public const int trajeto_aviso = 2131099691;
			
			// aapt resource value: 0x7f06002c
			public const int trajeto_igual_aviso = 2131099692;
			
			// aapt resource value: 0x7f06002d
			public const int trajeto_paulista_consolacao_aviso = 2131099693;
			
			// aapt resource value: 0x7f06004f
			public const int txtAceitar = 2131099727;
			
			// aapt resource value: 0x7f060050
			public const int txtNao = 2131099728;
			
			// aapt resource value: 0x7f060051
			public const int txtSim = 2131099729;
			
			// aapt resource value: 0x7f060052
			public const int txtTelaInicialMensagem = 2131099730;
			
			// aapt resource value: 0x7f060053
			public const int txtTelaInicialMensagemNovaVersao = 2131099731;
			
			// aapt resource value: 0x7f060054
			public const int txtTelaInicialTitulo = 2131099732;
			
			// aapt resource value: 0x7f06002e
			public const int versao = 2131099694;
			
			// aapt resource value: 0x7f06002f
			public const int versao_atual = 2131099695;
			
			// aapt resource value: 0x7f060030
			public const int versao_instalada = 2131099696;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f070000
			public const int HomeButton = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int HomeButtonSmall = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int NoTitleTheme = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int SplashScreenTheme = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int TextViewLarge = 2131165188;
			
			// aapt resource value: 0x7f070005
			public const int TextViewMedium = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int TextViewMicro = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int TextViewSmall = 2131165191;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
