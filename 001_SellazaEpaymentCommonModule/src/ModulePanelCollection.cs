/*
 * Holds the UI elements of a panel and exposes whether there are any as ItemsVisibility. That
 * change is raised whenever the collection is replaced or its contents change.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Sellaza.Epayment.Common.Module
{
    public class ModulePanelCollection : INotifyPropertyChanged
    {

        private ObservableCollection<FrameworkElement> items;

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public Visibility ItemsVisibility
        {
            // Collapsed for an empty collection, Visible once it holds at least one element.
            get { if (this.items.Count == 0) return Visibility.Collapsed; else return Visibility.Visible; }
        }

        public ObservableCollection<FrameworkElement> Items
        {
            get { return items; }
            set
            {
                if (this.items == value) return;

                if (this.items != null) this.items.CollectionChanged -= items_CollectionChanged;
                items = value;
                // Removing first keeps a single subscription even if this collection was hooked
                // before. The previous collection was unhooked above, so its changes no longer
                // notify.
                items.CollectionChanged -= items_CollectionChanged;
                items.CollectionChanged += items_CollectionChanged;
                NotifyPropertyChanged("Items");
                NotifyPropertyChanged("ItemsVisibility");

            }
        }

        public ModulePanelCollection()
        {
            // Assigned through the setter so the change handler is attached from the start.
            Items = new ObservableCollection<FrameworkElement>();
        }

        private void items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.NotifyPropertyChanged("ItemsVisibility");
            
        }

    }
}
