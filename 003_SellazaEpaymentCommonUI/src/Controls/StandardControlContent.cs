using System.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Holds the input element of a StandardControl; Methods finds it in the visual tree by its Tag.
    /// </summary>
    public class StandardControlContent : ContentControl
    {
    }
}
