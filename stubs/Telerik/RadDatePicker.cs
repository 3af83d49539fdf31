// Stand-in for Telerik UI for WPF (not served): the date picker is a WPF DatePicker whose
// selectable range limits the calendar, and the type converter that reads dates from XAML text.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadDatePicker : DatePicker
    {
        public static readonly DependencyProperty SelectableDateStartProperty =
            DependencyProperty.Register("SelectableDateStart", typeof(DateTime?), typeof(RadDatePicker),
                new PropertyMetadata(null, (d, e) => ((RadDatePicker)d).DisplayDateStart = (DateTime?)e.NewValue));

        public static readonly DependencyProperty SelectableDateEndProperty =
            DependencyProperty.Register("SelectableDateEnd", typeof(DateTime?), typeof(RadDatePicker),
                new PropertyMetadata(null, (d, e) => ((RadDatePicker)d).DisplayDateEnd = (DateTime?)e.NewValue));

        /// <summary>Raised after the selected date has changed.</summary>
        public event SelectionChangedEventHandler SelectionChanged;

        public DateTime? SelectableDateStart
        {
            get { return (DateTime?)GetValue(SelectableDateStartProperty); }
            set { SetValue(SelectableDateStartProperty, value); }
        }

        public DateTime? SelectableDateEnd
        {
            get { return (DateTime?)GetValue(SelectableDateEndProperty); }
            set { SetValue(SelectableDateEndProperty, value); }
        }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            SelectionChanged?.Invoke(this, e);
        }
    }

    /// <summary>Reads a nullable date from text (empty text is no date).</summary>
    public class DateTimeTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);
            if (text.Trim().Length == 0)
                return null;
            return DateTime.Parse(text, culture ?? CultureInfo.InvariantCulture);
        }
    }
}
