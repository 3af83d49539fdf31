/*
 * Shows ModuleFunctionItems as a horizontal row of buttons. Each item gets a
 * SellazaFunctionItemButton, and the button's Visibility, IsEnabled and ValidationGroupName are
 * bound to the item's properties of the same names.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Sellaza.Epayment.Common.Module;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Row of function buttons: each ModuleFunctionItem in ItemsSource is shown by a
    /// SellazaFunctionItemButton, which runs its task or opens its dialog.
    /// </summary>
    public class SellazaButtonBar : ItemsControl
    {
        public SellazaButtonBar()
        {
            // Replaces the default vertical item panel so the buttons sit side by side.
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // A button placed directly in the items is used as is, so no second button wraps it.
            return item is SellazaFunctionItemButton;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SellazaFunctionItemButton();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var button = (SellazaFunctionItemButton)element;
            var moduleFunctionItem = item as ModuleFunctionItem;
            // Items that are not ModuleFunctionItems, and buttons that are their own container,
            // get only the base preparation and no bindings.
            if (moduleFunctionItem == null || button == item)
            {
                return;
            }

            button.ModuleFunctionItem = moduleFunctionItem;
            button.SetBinding(VisibilityProperty, new Binding("Visibility") { Source = moduleFunctionItem });
            button.SetBinding(IsEnabledProperty, new Binding("IsEnabled") { Source = moduleFunctionItem });
            button.SetBinding(SellazaFunctionItemButton.ValidationGroupNameProperty, new Binding("ValidationGroupName") { Source = moduleFunctionItem });
        }
    }
}
