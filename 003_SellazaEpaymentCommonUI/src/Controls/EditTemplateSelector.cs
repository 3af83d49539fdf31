/*
 * Builds the template for an editable combo box item. It takes the
 * SellazaComboBox.EditableItemDataTemplate XAML text, puts the display member path given to the
 * constructor in place of the #DisplayMemberPath# placeholder, and parses the result with
 * Methods.ReadXaml.
 */
using System.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// 编辑模版选择器
    /// </summary>
    public class EditTemplateSelector : DataTemplateSelector
    {
        private string displayMemberPath;
        public EditTemplateSelector(string path)
        {
            displayMemberPath = path;
        }

        /// <summary>
        /// 为选定的容器选择模板。
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            var element = container as System.Windows.FrameworkElement;
            if (element != null)
            {

                // Each call parses a new template instance, with the same path for every item.
                // When the container is not a FrameworkElement, the base selector's result is used
                // instead.
                return (System.Windows.DataTemplate)Methods.ReadXaml(SellazaComboBox.EditableItemDataTemplate.Replace("#DisplayMemberPath#", displayMemberPath));
            }
            return base.SelectTemplate(item, container);
        }
    }
}
