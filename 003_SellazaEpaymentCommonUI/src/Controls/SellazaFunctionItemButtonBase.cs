/*
 * Base button whose tooltip is a TextBlock bound to ShortCutText. The tooltip's Visibility is
 * bound to the same ShortCutText value through ValueToVisibilityConverter.
 */
using System;
using System.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// 按钮基类
    /// </summary>
    public class SellazaFunctionItemButtonBase : Button
    {

        public SellazaFunctionItemButtonBase()
        {
            // The this reference is never null inside a constructor, so this block always runs.
            if (this != null)
            {
                var textBlock = new TextBlock();
                textBlock.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("ShortCutText"));
                this.ToolTip = new ToolTip() { Content = textBlock };
                (this.ToolTip as ToolTip).SetBinding(System.Windows.Controls.ToolTip.VisibilityProperty, new System.Windows.Data.Binding("ShortCutText") { Converter = new Converters.ValueToVisibilityConverter() });
            }
        }

    }
}
