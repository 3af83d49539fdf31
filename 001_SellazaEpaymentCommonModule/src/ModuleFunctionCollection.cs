/*
 * Holds the function items of one view and keeps their selection, visibility and bindings in step.
 * Setting Items hooks the collection's change event, and each added item has its property changes
 * hooked too. Any of these changes re-raises PropertyChanged for the placement-filtered lists and
 * their visibility flags. SelectedItem and MarkSelectedItem share the selectedItem field and the
 * items' IsActive flags. The setter records the previously active item and fires ItemChanged,
 * while MarkSelectedItem only moves the highlight. Lookup and bulk-update helpers find items by
 * title or by the delegate assigned to them.
 */
using Sellaza.Epayment.DotNetExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Sellaza.Epayment.Common.Module
{
    public class ModuleFunctionCollection : INotifyPropertyChanged
    {
        /// <summary>
        /// Set by the SelectedItem setter to whichever item was active just before the change, or
        /// null when none was. MarkPreviousSelectedItem restores it.
        /// </summary>
        public ModuleFunctionItem PreviousSelectedItem;
        /// <summary>
        /// Invoked with the new selection only from the SelectedItem setter, never from
        /// MarkSelectedItem or when an already active item is added.
        /// </summary>
        public Action<ModuleFunctionItem> ItemChanged;
        private ObservableCollection<ModuleFunctionItem> items;
        private string title;
        private ModuleFunctionItem selectedItem;

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Starts Collapsed. The ItemsVisibility getter overwrites it from the items on every read.
        /// </summary>
        private Visibility itemsVisibility = System.Windows.Visibility.Collapsed;

        public ModuleFunctionCollection()
        {
            // Items is assigned before SelectedItem because the SelectedItem setter reads Items.
            // On the still empty list, PreviousSelectedItem becomes null and a new placeholder
            // item becomes the selection without being part of Items.
            Items = new ObservableCollection<ModuleFunctionItem>();
            SelectedItem = new ModuleFunctionItem();
        }

        public void SetVisibility(Visibility visibility)
        {
            // ToList materializes the items so List.ForEach can set each one. The overloads below
            // filter first and then apply the value in the same way.
            this.items.ToList().ForEach(c => c.Visibility = visibility);
        }

        public void SetVisibility(string title, Visibility visibility)
        {
            this.items.Where(i => i.Title.Equals(title)).ToList().ForEach(c => c.Visibility = visibility);
        }

        [Obsolete("Use ModuleFunctionItem instead of Command (System.Action)")]
        public void SetVisibility(ICommand command, Visibility visibility)
        {
            this.items.Where(i => i.Command.Equals(command)).ToList().ForEach(c => c.Visibility = visibility);
        }

        public void SetVisibility(Action<ModuleFunctionItem> action, Visibility visibility)
        {
            // Delegate equality compares method and target, so only a delegate for the same method
            // and target as the one assigned to the item matches. Items without an Action are
            // skipped.
            this.items.Where(i => i.Action != null && i.Action.Equals(action)).ToList().ForEach(c => c.Visibility = visibility);
        }

        public void SetVisibilityOfTask(Func<ModuleFunctionItem, Task> t, Visibility visibility)
        {
            this.items.Where(i => i.Task != null && i.Task.Equals(t)).ToList().ForEach(c => c.Visibility = visibility);
        }

        [Obsolete("Use ModuleFunctionItem instead of Command (System.Action)")]
        public void SetTitle(ICommand command, string title)
        {
            this.items.Where(i => i.Command.Equals(command)).ToList().ForEach(c => c.Title = title);
        }

        public void SetTitleOfTask(Action<ModuleFunctionItem> action, string title)
        {
            this.items.Where(i => i.Action != null && i.Action.Equals(action)).ToList().ForEach(c => c.Title = title);
        }

        public void SetTitle(Func<ModuleFunctionItem, Task> t, string title)
        {
            this.items.Where(i => i.Task != null && i.Task.Equals(t)).ToList().ForEach(c => c.Title = title);
        }

        public ModuleFunctionItem Item(string title)
        {
            // Returns the first item whose title matches exactly, or null when none does.
            return this.items.FirstOrDefault(i => i.Title.Equals(title));
        }

        [Obsolete("Use ModuleFunctionItem instead of Command (System.Action)")]
        public ModuleFunctionItem Item(ICommand command)
        {
            return this.items.FirstOrDefault(i => i.Command.Equals(command));
        }

        public ModuleFunctionItem Item(Action<ModuleFunctionItem> action)
        {
            return this.items.FirstOrDefault(i => i.Action != null && i.Action.Equals(action));
        }

        public ModuleFunctionItem Item(Func<ModuleFunctionItem, System.Threading.Tasks.Task> t)
        {
            return this.items.FirstOrDefault(i => i.Task != null && i.Task.Equals(t));
        }

        public IEnumerable<ModuleFunctionItem> HubDropDownItems
        {
            // Filtered lazily, so each enumeration reflects the current placements.
            // NotifyDependencies tells bindings to read it again.
            get { return items.Where(i => i.Placement == ModuleFunctionItemPlacementEnum.HubDropDown); }
        }

        public Visibility HubDropDownItemsVisibility
        {
            // Visible when at least one hub drop-down item is visible. An item's Visibility may
            // come from its ShowVisibility delegate, so this is evaluated afresh on every read.
            get { if (this.items.Count(i => i.Placement == ModuleFunctionItemPlacementEnum.HubDropDown && i.Visibility == Visibility.Visible) == 0) return Visibility.Collapsed; else return Visibility.Visible; }
        }

        public IEnumerable<ModuleFunctionItem> RegionBottomBarItems
        {
            get { return items.Where(i => i.Placement == ModuleFunctionItemPlacementEnum.RegionBottomBar); }
        }

        public Visibility RegionBottomBarItemsVisibility
        {
            get { if (this.items.Count(i => i.Placement == ModuleFunctionItemPlacementEnum.RegionBottomBar && i.Visibility == Visibility.Visible) == 0) return Visibility.Collapsed; else return Visibility.Visible; }
        }

        public ObservableCollection<ModuleFunctionItem> Items
        {
            get { return items; }
            set
            {
                if (this.items == value) return;

                if (items != null) items.CollectionChanged -= ItemsCollectionChanged;
                items = value;

                // Removing before adding leaves the handler attached exactly once, even if this
                // collection was hooked before.
                items.CollectionChanged -= ItemsCollectionChanged;
                items.CollectionChanged += ItemsCollectionChanged;
                this.NotifyPropertyChanged("Items");

            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                if (title == value) return;

                title = value;
                this.NotifyPropertyChanged("Title");

            }
        }

        private void ItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Items = sender as ObservableCollection<ModuleFunctionItem>;

            // Assigning raises ItemsVisibility and Items changes. The value read back is
            // recomputed from placements by the getter, not taken from this count.
            if (Items.Count() > 0) ItemsVisibility = Visibility.Visible;
            else ItemsVisibility = Visibility.Collapsed;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Each added item is hooked so that later changes to its Placement or Visibility
                // refresh the filtered lists. An added item that is already active becomes the
                // selection without firing ItemChanged and without clearing other items' IsActive.
                foreach (ModuleFunctionItem item in e.NewItems)
                {
                    item.PropertyChanged += ItemPropertyChanged;

                    if (item.IsActive == true)
                    {
                        selectedItem = item;
                        NotifyPropertyChanged("SelectedItem");
                        break;
                    }
                }
            }
            NotifyDependencies();
        }

        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyDependencies();
        }

        /// <summary>
        /// Called after every collection or item change because all four properties are computed
        /// from the items' Placement and Visibility rather than stored.
        /// </summary>
        public void NotifyDependencies()
        {
            NotifyPropertyChanged("HubDropDownItems");
            NotifyPropertyChanged("RegionBottomBarItems");
            NotifyPropertyChanged("HubDropDownItemsVisibility");
            NotifyPropertyChanged("RegionBottomBarItemsVisibility");
        }

        public Visibility ItemsVisibility
        {
            get
            {
                // Visible when either the hub drop-down or the bottom bar has a visible item. For
                // example, one visible RegionBottomBar item gives Visible, while items placed only
                // as ModuleDependent or RightDown give Collapsed however many there are.
                if (HubDropDownItemsVisibility == Visibility.Visible || RegionBottomBarItemsVisibility == System.Windows.Visibility.Visible) itemsVisibility = Visibility.Visible;
                else itemsVisibility = Visibility.Collapsed;

                return itemsVisibility;
            }
            set
            {
                if (itemsVisibility == value) return;

                itemsVisibility = value;
                this.NotifyPropertyChanged("ItemsVisibility");
                this.NotifyPropertyChanged("Items");
            }
        }

        public ModuleFunctionItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (selectedItem == value) return;

                // Captured before MarkSelectedItem rewrites the IsActive flags, so it holds the
                // old selection.
                PreviousSelectedItem = Items.Where(i => i.IsActive).FirstOrDefault();

                this.MarkSelectedItem(value);

                selectedItem = value;

                // Runs after the field and the flags are updated, so the callback sees the new
                // selection in both.
                if (this.ItemChanged != null)
                {
                    this.ItemChanged(this.selectedItem);
                }
            }
        }

        public void MarkSelectedItem(Guid id)
        {
            ModuleFunctionItem item = Items.Where(i => i.Id.Equals(id)).FirstOrDefault();
            // An unknown id leaves the selection unchanged.
            if(item != null) this.MarkSelectedItem(item);
        }

        public void MarkSelectedItem(ModuleFunctionItem item)
        {
            // Unlike the SelectedItem setter, this does not touch PreviousSelectedItem or call
            // ItemChanged. Passing null, or an item not in Items, leaves every item inactive.
            selectedItem = item;

            foreach (var functionItem in this.Items)
            {
                if (functionItem == selectedItem) functionItem.IsActive = true;
                else functionItem.IsActive = false;
            }
            this.NotifyPropertyChanged("SelectedItem");
        }

        public void MarkPreviousSelectedItem()
        {
            // If nothing was active before the last SelectedItem change, PreviousSelectedItem is
            // null and every item is marked inactive.
            this.MarkSelectedItem(PreviousSelectedItem);
        }
    }
}
