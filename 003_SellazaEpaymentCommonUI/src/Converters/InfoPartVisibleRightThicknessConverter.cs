using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Sellaza.Epayment.Common.UI.Converters
{
    /// <summary>
    /// Margin of the detail scrollbar: while the info part is visible it stays clear of the
    /// 300-wide info strip on the right (as in StandardDetailControl), else it sits at the edge.
    /// </summary>
    public class InfoPartVisibleRightThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? new Thickness(0, 0, 300, 0) : new Thickness(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
