using System.Windows;
using System.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Template selector that provides different templates based on recurrence end kind
    /// </summary>
    public class RecurrenceEndTemplateSelector : StdTemplateSelector
    {
        /// <summary>
        /// Overrides <see cref="T:System.Windows.Controls.DataTemplateSelector.SelectTemplate(object,System.Windows.DependencyObject)" />.
        /// Returns the <see cref="T:System.Windows.DataTemplate" /> based on the <see cref="T:RecurrenceControl.EndKind" />
        /// object type.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate" /> or null.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Resource lookup needs a FrameworkElement container, so any other container goes
            // straight to the base selector.
            var element = container as FrameworkElement;
            if (element != null)
            {
                // Unboxing cast: a null item or an item that is not an EndKind throws instead of
                // reaching the base selector.
                var endKind = (RecurrenceControl.EndKind)item;
                if (endKind == RecurrenceControl.EndKind.ByDate)
                {
                    // A missing resource, or one that is not a DataTemplate, yields null here
                    // rather than the base choice.
                    return element.TryFindResource("RecurrenceEndDateTemplate") as DataTemplate;
                }
                if (endKind == RecurrenceControl.EndKind.ByMaxCount)
                {
                    // Same lookup as the date case. A key that is not found returns null, not the
                    // base template.
                    return element.TryFindResource("RecurrenceMaxCountTemplate") as DataTemplate;
                }
            }

            // Every other end kind, and any container that is not a FrameworkElement, use the base
            // selection.
            return base.SelectTemplate(item, container);
        }
    }
}
