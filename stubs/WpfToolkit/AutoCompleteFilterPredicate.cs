// Stand-in for the WPF Toolkit's input assembly (not served by any registry): only the member
// this project calls.
namespace System.Windows.Controls
{
    /// <summary>
    /// Decides whether an item matches the text typed into an auto-complete box.
    /// </summary>
    public delegate bool AutoCompleteFilterPredicate<T>(string search, T item);
}
