/*
 * Lists the modes a view can be in, from editing and searching to busy.
 */
namespace Sellaza.Epayment.Common.Module
{
    public enum ViewState
    {
        /// <summary>
        /// Add is numbered zero, so it is the default value of this enum.
        /// </summary>
        Add,
        Edit,
        Delete,
        View,
        ViewReadOnly,
        ViewEditable,
        Initial,
        Search,
        New,
        Soft,
        Busy,
    }
}
