using System.Threading.Tasks;
using Sellaza.Epayment.DotNetExtensions.Exceptions;


namespace Sellaza.Epayment.Common.Module
{
    /// <summary>
    /// Standardize what functions a work flow should expose to the outside world
    /// </summary>
    public interface IModulePlugin
    {
        /// <summary>
        /// Starts the work flow in the named region.
        /// </summary>
        Task Begin(string regionName);
        Task Logout();
    }

    /// <summary>
    /// Extends a work flow plugin with a search function
    /// </summary>
    public interface IModulePluginExtension : IModulePlugin
    {
        /// <summary>
        /// Receives the user's search text for this work flow.
        /// </summary>
        void Search(string searchString);
    }
}
