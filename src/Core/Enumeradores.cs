using System.ComponentModel;

namespace Core
{
    /// <summary>
    /// Tipo da linha, como gravado em trj_linha.tipo.
    /// </summary>
    public enum ELinhaTipo
    {
        Metro = 1,
        CPTM = 2,
        EMTU = 3
    }

    /// <summary>
    /// Empresa que opera a linha; os valores comuns são os de ELinhaTipo. A descrição é o alias do
    /// nome em trj_mensagem.
    /// </summary>
    public enum ELinhaEmpresa
    {
        [Description("empresaMetro")]
        Metro = 1,
        [Description("empresaCPTM")]
        CPTM = 2,
        [Description("empresaEMTU")]
        EMTU = 3,
        [Description("empresaViaQuatro")]
        ViaQuatro = 4,
        [Description("empresaViaMobilidade")]
        ViaMobilidade = 5
    }

    /// <summary>
    /// Tipo de observação; o nome é o alias do título em trj_mensagem.
    /// </summary>
    public enum EObservacaoTipo
    {
        Aviso = 1,
        TarifaDaHora = 2,
        Acessibilidade = 3
    }

    public enum ECustoTipo
    {
        Tempo,
        Baldeacao,
        Financeiro
    }

    /// <summary>
    /// Tipo da ligação, como gravado em trj_ligacao.tipo.
    /// </summary>
    public enum ELigacaoTipo
    {
        Viagem = 1,
        Entrada = 2,
        Saida = 3,
        Baldeacao = 4
    }
}
