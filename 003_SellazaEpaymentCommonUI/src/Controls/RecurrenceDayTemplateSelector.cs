using System.Windows;
using System.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Template selector that can choose Day control layout.
    /// </summary>
    public class RecurrenceDayTemplateSelector : StdTemplateSelector
    {
        /// <summary>
        /// Overrides <see cref="T:System.Windows.Controls.DataTemplateSelector.SelectTemplate(object,System.Windows.DependencyObject)" />.
        /// Returns the <see cref="T:System.Windows.DataTemplate" /> based on the <see cref="T:RecurrenceControl.DayKind" />
        /// object type.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate" /> or null.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Without a FrameworkElement there is nothing to search for resources, so selection
            // falls through to the base selector.
            var element = container as FrameworkElement;
            if (element != null)
            {
                // Unboxing cast: a null item or an item that is not a DayKind throws here instead
                // of falling back.
                var dayKind = (RecurrenceControl.DayKind) item;
                if (dayKind == RecurrenceControl.DayKind.Other)
                {
                    // The key is spelled as the XAML resource defines it. TryFindResource returns
                    // null when the key is missing, so the method then returns null rather than
                    // the base template.
                    return element.TryFindResource("ReccurenceOtherDayTemplate") as DataTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
