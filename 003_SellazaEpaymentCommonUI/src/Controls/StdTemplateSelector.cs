/*
 * Picks the list item template by looking up the resource keyed PART_ListBoxDefaultTemplate,
 * starting from the item's container. If the container is not a FrameworkElement, the base
 * selector decides instead.
 */
using System.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// 标准模版选择器
    /// </summary>
    public class StdTemplateSelector : DataTemplateSelector
    {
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
                // TryFindResource returns null for a missing key, and the as cast returns null for
                // a resource that is not a DataTemplate. In either case this selector supplies no
                // template.
                return element.TryFindResource("PART_ListBoxDefaultTemplate") as System.Windows.DataTemplate;
            }
            return base.SelectTemplate(item, container);
        }
    }
}
