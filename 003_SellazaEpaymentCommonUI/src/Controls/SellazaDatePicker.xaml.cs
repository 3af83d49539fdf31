/*
 * Wraps a Telerik RadDatePicker named PART_DatePicker in a user control. The control exposes the
 * selected date, the selectable start and end dates, and an enabled flag as its own dependency
 * properties. The constructor binds each of these to the matching property of the inner picker
 * through Methods.SetBinding. It also forwards the inner picker's SelectionChanged event to
 * subscribers of this control's event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sellaza.Epayment.Common.PresentationModel;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// 日期选择控件
    /// </summary>
    public partial class SellazaDatePicker : UserControl
    {
        
        public delegate void SellazaDatePickerSelectionChanged(object o, SelectionChangedEventArgs e);

        public event SellazaDatePickerSelectionChanged SelectionChanged;

        /// <summary>
        /// Registered through Methods.MakeProperty with an empty change callback, so a new value
        /// reaches the inner picker only through the binding set up in the constructor.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty = Methods.MakeProperty<DateTime?, SellazaDatePicker>("SelectedDate",
            (DependencyObject target, DependencyPropertyChangedEventArgs e) =>
            {

            })
            ;

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            // Setting goes through Methods.SetValueOrBinding rather than SetValue directly, as do
            // the other setters in this control.
            set { Methods.SetValueOrBinding(this, SelectedDateProperty, value); }
        }



        /// <summary>
        /// Start and end are bound to the inner picker's SelectableDateStart and SelectableDateEnd
        /// properties. They are both nullable and have empty change callbacks.
        /// </summary>
        public static readonly DependencyProperty SelectableDateStartProperty = Methods.MakeProperty<DateTime?, SellazaDatePicker>("SelectableDateStart",
           (DependencyObject target, DependencyPropertyChangedEventArgs e) =>
           {

           })
           ;

        public DateTime? SelectableDateStart
        {
            get { return (DateTime?)GetValue(SelectableDateStartProperty); }
            set { Methods.SetValueOrBinding( this,SelectableDateStartProperty,value); }
        }


        public static readonly DependencyProperty SelectableDateEndProperty = Methods.MakeProperty<DateTime?, SellazaDatePicker>("SelectableDateEnd",
           (DependencyObject target, DependencyPropertyChangedEventArgs e) =>
           {

           })
           ;

        public DateTime? SelectableDateEnd
        {
            get { return (DateTime?)GetValue(SelectableDateEndProperty); }
            set { Methods.SetValueOrBinding(this,SelectableDateEndProperty,value); }
        }


        /// <summary>
        /// Declares this control's own IsEnabled property, which hides the inherited
        /// UIElement.IsEnabled member on this class. The value passed last to MakeProperty is
        /// false. The constructor binds it to the inner picker's UIElement.IsEnabledProperty, so
        /// the picker follows this property rather than the user control's inherited enabled state.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = Methods.MakeProperty<bool, SellazaDatePicker>("IsEnabled",
            (DependencyObject target, DependencyPropertyChangedEventArgs e) =>
            {

            }, false);
        

        #region IsEnabled 是否可用
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { Methods.SetValueOrBinding(this,IsEnabledProperty,value); }
        }
        #endregion

        public SellazaDatePicker()
        {
            InitializeComponent();

            PART_DatePicker.SelectionChanged += PART_DatePicker_SelectionChanged;

            // Each binding names a property of this control by string path. These strings must
            // match the names registered above, or the inner picker stays unbound.
            Methods.SetBinding(this, PART_DatePicker, Telerik.Windows.Controls.RadDatePicker.SelectedDateProperty, "SelectedDate");
            Methods.SetBinding(this, PART_DatePicker, Telerik.Windows.Controls.RadDatePicker.SelectableDateStartProperty, "SelectableDateStart");
            Methods.SetBinding(this, PART_DatePicker, Telerik.Windows.Controls.RadDatePicker.SelectableDateEndProperty, "SelectableDateEnd");
            Methods.SetBinding(this, PART_DatePicker, UIElement.IsEnabledProperty, "IsEnabled");

        }

        private void PART_DatePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Forwarding is skipped when there are no subscribers. The sender passed on is the
            // inner picker, not this control.
            if (SelectionChanged != null)
            {
                SelectionChanged(sender, e);
            }
        }

        private void PART_Button_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
