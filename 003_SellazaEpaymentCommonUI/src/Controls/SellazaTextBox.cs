/*
 * A TextBox that keeps the standard TextBox style and only sets its own padding.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
	public class SellazaTextBox : TextBox
	{
		public SellazaTextBox()
		{
			DefaultStyleKey = typeof(TextBox);
			Padding = new System.Windows.Thickness(10, 4, 10, 0);
		}
	}
}
