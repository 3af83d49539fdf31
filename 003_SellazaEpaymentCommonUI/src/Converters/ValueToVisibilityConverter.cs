using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.UI.Converters
{
    /// <summary>
    /// Visible for a value that shows something (a non-blank text, any other non-null value),
    /// Collapsed otherwise.
    /// </summary>
    public class ValueToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            bool visible = text != null ? text.IsVisible() : value != null;
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
