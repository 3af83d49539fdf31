namespace Sellaza.Epayment.Reader.UI.Views.Controls
{
    using System.Collections.ObjectModel;
    using System.Windows;

    using Sellaza.Epayment.Common.UI.Controls;

    /// <summary>
    /// Hands a model's collection of checked items to a SellazaComboBox, whose SelectedItems is no
    /// dependency property: the check boxes of its items (IsCheckedBehavior) then fill the model's
    /// collection itself.
    /// </summary>
    public static class SelectedItemsBehavior
    {
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.RegisterAttached(
            "SelectedItems", typeof(ObservableCollection<object>), typeof(SelectedItemsBehavior), new PropertyMetadata(null, OnSelectedItemsChanged));

        public static ObservableCollection<object> GetSelectedItems(DependencyObject obj)
        {
            return (ObservableCollection<object>)obj.GetValue(SelectedItemsProperty);
        }

        public static void SetSelectedItems(DependencyObject obj, ObservableCollection<object> value)
        {
            obj.SetValue(SelectedItemsProperty, value);
        }

        private static void OnSelectedItemsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = obj as SellazaComboBox;
            if (comboBox != null && e.NewValue != null)
            {
                comboBox.SelectedItems = (ObservableCollection<object>)e.NewValue;
            }
        }
    }
}
