namespace Sellaza.Epayment.Common.Constants
{
    /// <summary>
    /// Services whose methods a module asks the Hub about (HubProxy.CanExecuteMethod). The members are defined by the Hub.
    /// </summary>
    public enum DefinedService
    {
    }
}
