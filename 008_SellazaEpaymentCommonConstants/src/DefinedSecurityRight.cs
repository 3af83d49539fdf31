namespace Sellaza.Epayment.Common.Constants
{
    /// <summary>
    /// Security rights a module asks the Hub about (HubProxy.HasDefinedRight). The members are defined by the Hub.
    /// </summary>
    public enum DefinedSecurityRight
    {
    }
}
