using System.Runtime.InteropServices;

namespace Sellaza.Epayment.DotNetExtensions.Interfaces
{
    /// <summary>
    /// Interface for object which implement Copy<br/>
    /// </summary>
    [ComVisible(true)]
    public interface ICopyable<T> : ICopyable
    {
        /// <summary>
        /// Duplicates the object.
        /// </summary>
        /// <returns> The copy of the object.
        /// </returns>
        new T Copy();
    }
}
