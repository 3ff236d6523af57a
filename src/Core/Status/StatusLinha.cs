/*
 * Turns one line's raw status strings from the feed into display values, all derived in the
 * constructor. These are a localized name and situation text, a numeric situation id, an image
 * key, parsed timestamps, an operator group and a sort order. The image and the default
 * description are both derived from SituacaoId, so that id is set first. Localized texts come from
 * Mensagem.TextoMensagem by key. Every property but Ordem has a protected setter, so other classes
 * can only read what the constructor set.
 */
using System;
using System.Globalization;

namespace Core.Status
{
	[Serializable]
	public class StatusLinha
	{
		/// <summary>
		/// A fixed en-US culture for ParseExact, so parsing does not follow the device's culture
		/// settings.
		/// </summary>
		public static CultureInfo ciProvider = new CultureInfo("en-US");

		public int Codigo
		{
			get;
			protected set;
		}
		public string Nome
		{
			get;
			protected set;
		}
		public string Tipo
		{
			get;
			protected set;
		}
		public string SituacaoNome
		{
			get;
			protected set;
		}
		public int SituacaoId
		{
			get;
			protected set;
		}
		public string SituacaoImagem
		{
			get;
			protected set;
		}
		public string SituacaoDescricao
		{
			get;
			protected set;
		}
		public DateTime DataGeracao
		{
			get;
			protected set;
		}
		public string DataGeracaoFormatada
		{
			get;
			protected set;
		}
		public DateTime DataAtualizacao
		{
			get;
			protected set;
		}
		public string DataAtualizacaoFormatada
		{
			get;
			protected set;
		}
		public ELinhaEmpresa LinhaEmpresa
		{
			get;
			protected set;
		}
		/// <summary>
		/// Ordem is the only property with a public setter and is the key RequisicaoWebService
		/// sorts on. METRO lines sort ahead of the other groups only while their codes stay below
		/// 9998.
		/// </summary>
		public int Ordem
		{
			get;
			set;
		}

		public string FonteEDataAtualizacao
		{
			get
			{
            // Any LinhaEmpresa other than Metro or ViaMobilidade gets the last label. The label,
            // the date, the time and a complement string, all formatted through message keys, fill
            // the dataHoraAtualizacaoStatus template.
            var nomeVia = LinhaEmpresa == ELinhaEmpresa.Metro ?	"Operadora Principal" :
				              LinhaEmpresa == ELinhaEmpresa.ViaMobilidade ? "Via Mobilidade" :	"Via Quatro" ;
				
				return String.Format(Mensagem.TextoMensagem("dataHoraAtualizacaoStatus"),
				                     nomeVia, DataAtualizacao.ToString(Mensagem.TextoMensagem("dataHoraAtualizacaoFormatoData")),
				                     DataAtualizacao.ToString(Mensagem.TextoMensagem("dataHoraAtualizacaoFormatoHora")), 
				                     Mensagem.TextoMensagem("dataHoraAtualizacaoFormatoHoraComplemento"));
			}
		}

		/// <summary>
		/// The image keys that SituacaoIdToSituacaoImagem returns.
		/// </summary>
		public const string SITUACAO_VERDE = "estado_verde";
		public const string SITUACAO_AMARELA = "estado_amarelo";
		public const string SITUACAO_VERMELHA = "estado_vermelho";
		public const string SITUACAO_CINZA = "estado_cinza";

		/// <summary>
		/// Expects the raw, untrimmed feed strings. Both date strings must be non-null and match
		/// the pattern below, or ParseExact throws and no object is built.
		/// </summary>
		public StatusLinha(int codigo, string nome, string tipo, string situacao, string descricao, string dataAtualizacao, string dataGeracao)
		{
			Codigo = codigo;
			// Nome holds the localized name, so the Line 5 checks below compare the feed name.
			Nome = RetornoToNome(nome);
			Tipo = tipo;
			SituacaoNome = RetornoToSituacaoNome(situacao);
			SituacaoId = RetornoToSituacaoId(situacao);
			SituacaoImagem = this.SituacaoIdToSituacaoImagem(SituacaoId);
            
            // The feed's descricao is used only when it is non-empty and Idioma.idiomaId is 1.
            // Otherwise DescricaoStatusPadrao picks a text by SituacaoId, which is why that id is
            // assigned above.
            if(String.IsNullOrEmpty(descricao) || Idioma.idiomaId != 1)
			    SituacaoDescricao = DescricaoStatusPadrao();
            else
                SituacaoDescricao = descricao;
			
			// Single-letter specifiers accept one or two digits, so unpadded day, month, hour,
			// minute and second all parse.
			DataAtualizacao = DateTime.ParseExact(dataAtualizacao, "d/M/yyyy H:m:s", ciProvider);
            // In a custom format, '/' and ':' become the current culture's separators, unlike the
            // parse above, which uses en-US.
            DataAtualizacaoFormatada = DataAtualizacao.ToString("d/M/yyyy HH:mm:ss");

            DataGeracao = DateTime.ParseExact(dataGeracao, "d/M/yyyy H:m:s", ciProvider);
            DataGeracaoFormatada = DataGeracao.ToString("d/M/yyyy HH:mm:ss");

			if (this.Tipo == TIPO_METRO && nome != "Linha 5-Lilás" && nome != "Linha 5 - Lilás")
			{
				this.LinhaEmpresa = ELinhaEmpresa.Metro;
				this.Ordem = this.Codigo;
			}
			else if (this.Tipo == TIPO_VIA_MOBILIDADE || nome == "Linha 5-Lilás" || nome == "Linha 5 - Lilás")
			{
				this.LinhaEmpresa = ELinhaEmpresa.ViaMobilidade;
				this.Ordem = 9999;
			}
			else
			{
				this.LinhaEmpresa = ELinhaEmpresa.ViaQuatro;
				this.Ordem = 9998;
			}
		}

		/// <summary>
		/// Matches the exact feed name; any other name, including null, gets the dadosIndisponiveis
		/// text.
		/// </summary>
		protected string RetornoToNome(string nome)
		{
			switch (nome)
			{
				case "Linha 1-Azul":
					return Mensagem.TextoMensagem("linha1");
				case "Linha 2-Verde":
					return Mensagem.TextoMensagem("linha2");
				case "Linha 3-Vermelha":
					return Mensagem.TextoMensagem("linha3");
				case "Linha 4-Amarela":
					return Mensagem.TextoMensagem("linha4");
				case "Linha 5-Lilás":
					return Mensagem.TextoMensagem("linha5");
				case "Linha 5 - Lilás":
					return Mensagem.TextoMensagem("linha5");
				case "Linha 15-Prata":
					return Mensagem.TextoMensagem("linha15");
			}
			return Mensagem.TextoMensagem("dadosIndisponiveis");	//Default
		}

		/// <summary>
		/// "Dados Indisponíveis" breaks to the same default as unknown text. "Operação
		/// Diferenciada" returns a fixed word with no message lookup, so it reads the same in every
		/// language.
		/// </summary>
		protected string RetornoToSituacaoNome(string situacao)
		{
			switch (situacao)
			{
				case "Dados Indisponíveis":
					break;
				case "Operação Normal":
					return Mensagem.TextoMensagem("operacaoNormal");
				case "Operação Parcial":
					return Mensagem.TextoMensagem("operacaoParcial");
				case "Paralisada":
					return Mensagem.TextoMensagem("paralisada");
				case "Operação Diferenciada":
					return "Diferenciada";
				case "Velocidade Reduzida":
					return Mensagem.TextoMensagem("velocidadeReduzida");
				case "Operação Encerrada":
					return Mensagem.TextoMensagem("operacaoEncerrada");
			}
			return Mensagem.TextoMensagem("dadosIndisponiveis"); //Default
		}

		/// <summary>
		/// The ids do not follow case order: "Velocidade Reduzida" gives 4 and "Operação
		/// Diferenciada" gives 5. Unknown or unavailable text gives 0.
		/// </summary>
		protected int RetornoToSituacaoId(string situacao)
		{
			switch (situacao)
			{
				case "Dados Indisponíveis":
					break;
				case "Operação Normal":
					return 1;
				case "Operação Parcial":
					return 2;
				case "Paralisada":
					return 3;
				case "Operação Diferenciada":
					return 5;
				case "Velocidade Reduzida":
					return 4;
				case "Operação Encerrada":
					return 9;
			}
			return 0; //Default
		}

		/// <summary>
		/// Ids 0 and 3, and any id not listed, give SITUACAO_VERMELHA; 2, 4 and 5 give
		/// SITUACAO_AMARELA; 1 gives SITUACAO_VERDE and 9 gives SITUACAO_CINZA.
		/// </summary>
		protected string SituacaoIdToSituacaoImagem(int situacaoId)
		{
			switch (situacaoId)
			{
				case 0:
					return SITUACAO_VERMELHA; //Default
				case 1:
					return SITUACAO_VERDE;
				case 2:
					return SITUACAO_AMARELA;
				case 3:
					return SITUACAO_VERMELHA;
				case 4:
					return SITUACAO_AMARELA;
				case 5:
					return SITUACAO_AMARELA;
				case 9:
					return SITUACAO_CINZA;
			}
			return SITUACAO_VERMELHA; //Default

		}

		/// <summary>
		/// Reads the SituacaoId property, so it must run after that is set. Id 5 has no case, so it
		/// gets the descricaoOpNormal text.
		/// </summary>
		protected string DescricaoStatusPadrao()
		{
			switch (SituacaoId)
			{
				case 1:
					return Mensagem.TextoMensagem("descricaoOpNormal");
				case 2:
					return Mensagem.TextoMensagem("descricaoOpParcial");
				case 3:
					return Mensagem.TextoMensagem("descricaoParalisada");
				case 4:
					return Mensagem.TextoMensagem("descricaoVelocidadeReduzida");
				case 9:
					return Mensagem.TextoMensagem("descricaoOpEncerrada");
				case 0:
					return Mensagem.TextoMensagem("descricaoServicoIndisponivel");
			}
			return Mensagem.TextoMensagem("descricaoOpNormal"); //Default
		}

		/// <summary>
		/// Compared with the trimmed tipo element in RequisicaoWebService and with Tipo in the
		/// constructor.
		/// </summary>
		public const string TIPO_METRO = "METRO";
		public const string TIPO_VIA4 = "VIAQUATRO";
		public const string TIPO_VIA_MOBILIDADE = "VIAMOBILIDADE";
	}
}
