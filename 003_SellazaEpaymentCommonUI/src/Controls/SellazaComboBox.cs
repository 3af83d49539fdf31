using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Combo box that can also hold several checked items (SelectedItems, kept by IsCheckedBehavior).
    /// </summary>
    public class SellazaComboBox : ComboBox
    {
        /// <summary>
        /// Item template for editing an entry in place; #DisplayMemberPath# is replaced by the
        /// member to edit (see EditTemplateSelector).
        /// </summary>
        public static readonly string EditableItemDataTemplate =
            @"<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>
                <TextBox Text='{Binding #DisplayMemberPath#, Mode=TwoWay, UpdateSourceTrigger=PropertyChanged}' />
              </DataTemplate>";

        private ObservableCollection<object> selectedItems = new ObservableCollection<object>();

        public ObservableCollection<object> SelectedItems
        {
            get { return selectedItems; }
            set { selectedItems = value; }
        }

        /// <summary>
        /// The checked items as one text, each shown by DisplayMemberPath, separated by ", ".
        /// </summary>
        public static object GetAllValues(SellazaComboBox control)
        {
            if (control.SelectedItems == null)
            {
                return string.Empty;
            }

            return string.Join(", ", control.SelectedItems.Select(item =>
                (control.DisplayMemberPath.IsVisible() && item != null ? item.GetPropertyValueByPath(control.DisplayMemberPath) : item).ToNonNullString()));
        }
    }
}
