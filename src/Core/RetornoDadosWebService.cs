namespace Core
{
    /// <summary>
    /// Formato em que o serviço devolve os dados.
    /// </summary>
    public enum RetornoDadosWebService
    {
        JSON,
        XML
    }
}
