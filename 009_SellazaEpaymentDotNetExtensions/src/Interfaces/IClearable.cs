using System.Runtime.InteropServices;

namespace Sellaza.Epayment.DotNetExtensions.Interfaces
{
    /// <summary>
    /// The IClearable interface can be implemented by objects or object collections that allow the deletion of all their elements.<br/>
    /// </summary>
    [ComVisible(true)]
    public interface IClearable
    {
        /// <summary>
        /// Removes all elements; the object itself remains usable.
        /// </summary>
        void Clear();
    }
}
