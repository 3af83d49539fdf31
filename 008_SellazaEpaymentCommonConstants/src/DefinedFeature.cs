namespace Sellaza.Epayment.Common.Constants
{
    /// <summary>
    /// Features a module asks the Hub about (HubProxy.HasDefinedFeature). The members are defined by the Hub.
    /// </summary>
    public enum DefinedFeature
    {
    }
}
