/*
 * Exposes ItemsSource and SelectedItem dependency properties and binds them to the inner
 * GridViewLists element, so items set from outside flow into that element and a row picked there
 * flows back out through SelectedItem.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Interaction logic for GridViewListsControl.xaml
    /// </summary>
    public partial class GridViewListsControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(Object), typeof(GridViewListsControl), null);

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(Object), typeof(GridViewListsControl), null);

        public GridViewListsControl()
        {
            // This must run before the bindings below, because GridViewLists does not exist until
            // the markup is loaded.
            this.InitializeComponent();

            // One-way, so the inner element only reads items from this control and never writes
            // them back.
            GridViewLists.SetBinding(DataControl.ItemsSourceProperty, new System.Windows.Data.Binding { Source = this, Path = new PropertyPath("ItemsSource"), Mode = System.Windows.Data.BindingMode.OneWay });
            // Two-way, so picking a row in the inner element updates this control's SelectedItem,
            // and setting SelectedItem here changes the inner selection.
            GridViewLists.SetBinding(DataControl.SelectedItemProperty, new System.Windows.Data.Binding { Source = this, Path = new PropertyPath("SelectedItem"), Mode = System.Windows.Data.BindingMode.TwoWay });
        }

        public object ItemsSource
        {
            get
            {
                return GetValue(ItemsSourceProperty);
            }
            set
            {
                Methods.SetValueOrBinding(this, ItemsSourceProperty, value);
            }
        }

        public object SelectedItem
        {
            get
            {
                return GetValue(SelectedItemProperty);
            }
            set
            {
                Methods.SetValueOrBinding(this, SelectedItemProperty, value);
            }
        }
    }
}
