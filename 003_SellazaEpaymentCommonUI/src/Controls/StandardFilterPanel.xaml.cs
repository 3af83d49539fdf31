/*
 * A WPF filter bar lets a user pick a saved filter from a combo box, type a full-text search and
 * press an action button. It does not load data: each query is handed to the host through the
 * RefreshCommand callback along with the selected entry and the current FilterBase. Choosing an
 * entry puts a Copy() of that entry's filter into FilterBase, marks the entry active and
 * refreshes. Property changes on FilterBase trigger further refreshes through a handler kept in
 * filterBaseChanged. ManageAdvancedSearch keeps a synthetic "AdvancedSearch" entry in
 * ListFilterEntries in step with FilterBase.AdvancedSearchActive, and its reselections re-enter
 * the selection callback.
 */
using Sellaza.Epayment.Common.DataContracts;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Common.PresentationModel;
using Sellaza.Epayment.Common.UI.Resources;
using Sellaza.Epayment.DotNetExtensions;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Interaction logic for StandardFilterPanel.xaml
    /// </summary>
    public partial class StandardFilterPanel : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Dependency Properties

        /// <summary>
        /// When the collection instance is replaced, PropertyChanged is raised under the name
        /// ListFilterPicklist; the CLR setter below separately raises it for ListFilterEntries.
        /// </summary>
        public static readonly DependencyProperty ListFilterEntriesProperty = Methods.MakeProperty<System.Collections.ObjectModel.ObservableCollection<ListFilterEntry>, StandardFilterPanel>(
            "ListFilterEntries",
            delegate(DependencyObject target, DependencyPropertyChangedEventArgs e)
            {
                var ctrl = target as StandardFilterPanel;
                ctrl.NotifyPropertyChanged("ListFilterPicklist");
            },
            null);

        public System.Collections.ObjectModel.ObservableCollection<ListFilterEntry> ListFilterEntries
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<ListFilterEntry>)GetValue(ListFilterEntriesProperty); }
            set
            {
                this.SetValueOrBinding(ListFilterEntriesProperty, value);
                // Bindings call SetValue directly and bypass this wrapper, so this notification
                // fires only for assignments made in code.
                NotifyPropertyChanged("ListFilterEntries");
            }
        }

        /// <summary>
        /// This callback drives most of the panel: it swaps FilterBase, marks the active entry,
        /// reconciles the advanced search entry and asks the host to refresh.
        /// </summary>
        public static readonly DependencyProperty ListFilterSelectedItemProperty = Methods.MakeProperty<ListFilterEntry, StandardFilterPanel>(
            "ListFilterSelectedItem",
            delegate(DependencyObject target, DependencyPropertyChangedEventArgs e)
            {
                var ctrl = target as StandardFilterPanel;
                // A null or unchanged selection is ignored, so clearing the combo box leaves
                // FilterBase and the marks as they were.
                if (e.NewValue == null || e.NewValue == e.OldValue)
                {
                    return;
                }

                // FilterBase receives the entry filter's Copy() before AdvancedSearchActive is
                // cleared on the entry's own filter, so the panel's filter keeps the flag while
                // the stored one is reset. Assigning FilterBase runs FilterBaseProperty's
                // callback, which moves the change handler to the new object.
                if (((ListFilterEntry)e.NewValue).FilterBase != null)
                {
                    // Disconnect old Filter
                    if (ctrl.FilterBase != null)
                    {
                        ctrl.FilterBase.PropertyChanged -= delegate(object s, System.ComponentModel.PropertyChangedEventArgs  a) { };
                    }

                    // Connect new Filter
                    ctrl.FilterBase = (FilterBaseDTO)((ListFilterEntry)e.NewValue).FilterBase.Copy();
                    ((ListFilterEntry)e.NewValue).FilterBase.AdvancedSearchActive = false;
                    if (e.OldValue != null && ((ListFilterEntry)e.OldValue).FilterBase != null)
                    {
                        ((ListFilterEntry)e.OldValue).FilterBase.PropertyChanged -= delegate(object s, System.ComponentModel.PropertyChangedEventArgs  a) { };
                    }
                    
                }
                else
                {
                    // Disconnect old Filter
                    if (e.OldValue != null && ((ListFilterEntry)e.OldValue).FilterBase != null)
                    {
                        if (ctrl.FilterBase != null)
                        {
                            ctrl.FilterBase.PropertyChanged -= delegate(object s, System.ComponentModel.PropertyChangedEventArgs  a) { };
                        }
                        // An entry without its own filter takes a Copy() of the previously
                        // selected entry's filter, so queries keep the last regular filter's
                        // settings.
                        ctrl.FilterBase = (FilterBaseDTO)((ListFilterEntry)e.OldValue).FilterBase.Copy();
                        ((ListFilterEntry)e.OldValue).FilterBase.PropertyChanged -= delegate(object s, System.ComponentModel.PropertyChangedEventArgs  a) { };
                    }
                }

                // Marking runs before ManageAdvancedSearch because the latter may set
                // ListFilterSelectedItem again and re-enter this callback.
                ctrl.MarkSelectedItem((ListFilterEntry)e.NewValue);
                ctrl.ManageAdvancedSearch((ListFilterEntry)e.NewValue);

                if (ctrl.FilterBase != null)
                {
                    // Going through the setter writes an empty FullTextSearch into FilterBase, so
                    // a new selection starts without search text.
                    ctrl.FullTextSearchString = string.Empty;
                    // Advanced search entries are not refreshed here, only switched to.
                    if (ctrl.RefreshCommand != null && !((ListFilterEntry)e.NewValue).IsAdvancedSearch)
                    {
                        ctrl.RefreshCommand((ListFilterEntry)e.NewValue, ctrl.FilterBase);
                    }
                }
            },
            null);

        public ListFilterEntry ListFilterSelectedItem
        {
            get { return (ListFilterEntry)GetValue(ListFilterSelectedItemProperty); }
            set
            {
                this.SetValueOrBinding(ListFilterSelectedItemProperty, value);
                NotifyPropertyChanged("ListFilterSelectedItem");
            }
        }

        /// <summary>
        /// Configures PART_ActionButton from the item's Title and makes it visible; a null value
        /// leaves the button as it was last set.
        /// </summary>
        public static readonly DependencyProperty ActionCommandProperty = Methods.MakeProperty<ModuleFunctionItem, StandardFilterPanel>(
            "ActionCommand",
            delegate(DependencyObject target, DependencyPropertyChangedEventArgs e)
            {
                var ctrl = target as StandardFilterPanel;
                if (e.NewValue != null)
                {
                    ctrl.PART_ActionButton.CommandParameter = (e.NewValue as ModuleFunctionItem);
                    ctrl.PART_ActionButton.Content = (e.NewValue as ModuleFunctionItem).Title;
                    ctrl.PART_ActionButton.Visibility = System.Windows.Visibility.Visible;
                    // The command captures this particular item; after executing it, the search
                    // text is cleared if the filter is in advanced search mode.
                    ctrl.PART_ActionButton.Command = new DelegateCommand(() =>
                    {
                        ModuleFunctionItem.Execute(e.NewValue as ModuleFunctionItem);
                        if (ctrl.FilterBase != null && ctrl.FilterBase.AdvancedSearchActive)
                        {
                            ctrl.FullTextSearchString = string.Empty;
                        }
                    });
                }
            },
            null);

        public ModuleFunctionItem ActionCommand
        {
            get { return (ModuleFunctionItem)GetValue(ActionCommandProperty); }
            set { this.SetValueOrBinding(ActionCommandProperty, value); }
        }

        /// <summary>
        /// Keeps a single handler attached to whichever FilterBaseDTO is current, so every property
        /// change on the filter reaches this panel.
        /// </summary>
        public static readonly DependencyProperty FilterBaseProperty = Methods.MakeProperty<FilterBaseDTO, StandardFilterPanel>(
            "FilterBase",
            delegate(DependencyObject target, DependencyPropertyChangedEventArgs e)
            {
                var ctrl = target as StandardFilterPanel;
                // The replaced filter no longer drives this panel.
                if (e.OldValue != null)
                {
                    ((FilterBaseDTO)e.OldValue).PropertyChanged -= ctrl.filterBaseChanged;
                }
                // The handler is stored in filterBaseChanged so the same delegate instance can be
                // detached when this filter is later replaced.
                if (ctrl.FilterBase != null)
                {
                    ctrl.filterBaseChanged = delegate(object s, System.ComponentModel.PropertyChangedEventArgs a)
                    {
                        // A refresh needs the filter's FullTextSearch or the text box's text to be
                        // longer than 3 characters. With typed text "abc", FullTextSearch is ""
                        // and the box holds 3 characters, so there is no refresh; with "abcd" the
                        // search is refreshed.
                        if (((FilterBaseDTO)s).FullTextSearch != null && ctrl.PART_FullTextSearch != null)
                        {
                            if (((FilterBaseDTO)s).FullTextSearch != null &&
                                 ctrl.RefreshCommand != null
                                && ((FilterBaseDTO)s).FullTextSearch.Length > 3)
                            {
                                ctrl.RefreshCommand(ctrl.ListFilterSelectedItem, ctrl.FilterBase);
                            }
                            else
                            {
                                if (ctrl.PART_FullTextSearch != null && ctrl.RefreshCommand != null && ctrl.PART_FullTextSearch.Text.Count() > 3)
                                {
                                    ctrl.RefreshCommand(ctrl.ListFilterSelectedItem, ctrl.FilterBase);
                                }
                            }
                        }
                        // This runs on every property change of the filter, including
                        // AdvancedSearchActive, which adds or removes the advanced search entry.
                        ctrl.ManageAdvancedSearch(ctrl.ListFilterSelectedItem);
                    };
                    ctrl.FilterBase.PropertyChanged += ctrl.filterBaseChanged;
                }
            },
            null);

        public FilterBaseDTO FilterBase
        {
            get { return (FilterBaseDTO)GetValue(FilterBaseProperty); }
            set { this.SetValueOrBinding(FilterBaseProperty, value); }
        }
        /// <summary>
        /// HasFullTextSearch, HasAdvancedSearch and HasQuickSearch have empty callbacks; no code in
        /// this class reads them.
        /// </summary>
        public static readonly DependencyProperty HasFullTextSearchProperty = Methods.MakeProperty<bool, StandardFilterPanel>(
            "HasFullTextSearch",
            delegate(DependencyObject target, DependencyPropertyChangedEventArgs e)
            {
            },
            null);

        public bool HasFullTextSearch
        {
            get { return (bool)GetValue(HasFullTextSearchProperty); }
            set { this.SetValueOrBinding(HasFullTextSearchProperty, value); }
        }
        public static readonly DependencyProperty HasAdvancedSearchProperty = Methods.MakeProperty<bool, StandardFilterPanel>(
            "HasAdvancedSearch",
            delegate(DependencyObject target, DependencyPropertyChangedEventArgs e)
            {
            },
            null);

        public bool HasAdvancedSearch
        {
            get { return (bool)GetValue(HasAdvancedSearchProperty); }
            set { this.SetValueOrBinding(HasAdvancedSearchProperty, value); }
        }
        public static readonly DependencyProperty HasQuickSearchProperty = Methods.MakeProperty<bool, StandardFilterPanel>(
            "HasQuickSearch",
            delegate(DependencyObject target, DependencyPropertyChangedEventArgs e)
            {
            },
            null);

        public bool HasQuickSearch
        {
            get { return (bool)GetValue(HasQuickSearchProperty); }
            set { this.SetValueOrBinding(HasQuickSearchProperty, value); }
        }
        /// <summary>
        /// The host's query callback; it receives the selected entry and the current FilterBase,
        /// and each call site checks it for null first.
        /// </summary>
        public static readonly DependencyProperty RefreshCommandProperty = Methods.MakeProperty<Action<ListFilterEntry, FilterBaseDTO>, StandardFilterPanel>(
            "RefreshCommand",
            delegate(DependencyObject target, DependencyPropertyChangedEventArgs e)
            {
            },
            null);
        public Action<ListFilterEntry, FilterBaseDTO> RefreshCommand
        {
            get { return (Action<ListFilterEntry, FilterBaseDTO>)GetValue(RefreshCommandProperty); }
            set { this.SetValueOrBinding(RefreshCommandProperty, value); }
        }
        #endregion

        #region Private fields
        /// <summary>
        /// Backing value for FullTextSearchString; it holds exactly what was typed, even when it is
        /// too short to reach the filter.
        /// </summary>
        private string fullTextSearchString;
        /// <summary>
        /// The handler currently attached to FilterBase; it is replaced each time FilterBase
        /// changes.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler filterBaseChanged;
        #endregion

        #region Public properties
        /// <summary>
        /// Both the value and FilterBase must be non-null when this is set, because both are
        /// dereferenced unconditionally.
        /// </summary>
        public string FullTextSearchString
        {
            get { return this.fullTextSearchString; }
            set
            {
                fullTextSearchString = value;
                // Only text longer than 3 characters is passed on: "abcd" becomes FullTextSearch,
                // while "abc" sets it to empty.
                if (value.Length > 3)
                {
                    FilterBase.FullTextSearch = value;
                }
                else
                {
                    FilterBase.FullTextSearch = string.Empty;
                }
                this.NotifyPropertyChanged("FullTextSearchString");
            }
        }
        #endregion

        #region Constructor and public methods
        public StandardFilterPanel()
        {
            // InitializeComponent must run first, because it creates PART_FilterBox, which the
            // bindings below target.
            InitializeComponent();

            // Set Databinding manually, since this control is not a real wysiwyg workspace
            this.SetBinding(PART_FilterBox, SellazaComboBox.ItemsSourceProperty, "ListFilterEntries", BindingMode.TwoWay);
            // TwoWay means a user's choice in the combo box is written into ListFilterSelectedItem
            // and runs its changed callback.
            this.SetBinding(PART_FilterBox, SellazaComboBox.SelectedItemProperty, "ListFilterSelectedItem", BindingMode.TwoWay);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Keeps the synthetic advanced search entry (key "AdvancedSearch") present exactly while
        /// FilterBase.AdvancedSearchActive is set, and reselects an entry after switching.
        /// </summary>
        private void ManageAdvancedSearch(ListFilterEntry listFilterEntry)
        {
            String advancedSearchKey = "AdvancedSearch";
            if (ListFilterEntries == null)
            {
                return;
            }
            // An existing advanced search entry is located by key, so at most the first match is
            // removed below.
            bool advancedSearchFilterExists = ListFilterEntries.Any(f => f.Key == advancedSearchKey);
            bool isAdvancedSearchEntry = (listFilterEntry != null && listFilterEntry.Key == advancedSearchKey);
            // Remove adv search filter
            if (advancedSearchFilterExists)
            {
                // We are switching!
                if (!isAdvancedSearchEntry)
                {
                    // Switching to a regular entry removes the advanced search entry and turns the
                    // mode off; this step expects FilterBase to be non-null.
                    ListFilterEntries.Remove(ListFilterEntries.Where(f => f.Key == advancedSearchKey).First());
                    FilterBase.AdvancedSearchActive = false;
                }

                // The regular entry is reselected by key, or the first entry if that key is gone;
                // assigning a different instance re-runs the selection callback and refreshes.
                if (FilterBase.AdvancedSearchActive == false && listFilterEntry != null)
                {
                    // Then switch to previous regular search and re-execute query
                    if (ListFilterEntries.Where(f => f.Key == listFilterEntry.Key).Any())
                    {
                        ListFilterSelectedItem = ListFilterEntries.Where(f => f.Key == listFilterEntry.Key).First();
                    }
                    else
                    {
                        if (ListFilterEntries.Count > 0)
                        {
                            ListFilterSelectedItem = ListFilterEntries.First();
                        }
                    }
                }
            }
            else
            {
                if (advancedSearchFilterExists == false && isAdvancedSearchEntry == false)
                {
                    // With the mode active but no entry for it, a new entry flagged
                    // IsAdvancedSearch is added and selected. The selection callback then skips
                    // the refresh because of that flag.
                    if (FilterBase != null && FilterBase.AdvancedSearchActive)
                    {
                        // Re-set advanced search filter
                        ListFilterEntry advancedSearchFilter = new ListFilterEntry(advancedSearchKey, StringResources.AdvancedSearch, StringResources.AdvancedSearchDesc, null);
                        advancedSearchFilter.IsAdvancedSearch = true;

                        ListFilterEntries.Add(advancedSearchFilter);
                        ListFilterSelectedItem = advancedSearchFilter;
                    }
                }
            }
        }

        /// <summary>
        /// Entries are matched by Key rather than by reference. Every entry is reset first, then
        /// only the first key match is set active, so with unique keys exactly one entry ends up
        /// active.
        /// </summary>
        private void MarkSelectedItem(ListFilterEntry listFilterEntry)
        {
            if (listFilterEntry != null)
            {
                if (ListFilterEntries != null)
                {
                    ListFilterEntries.ForEach(f => f.IsActive = false);
                    if (ListFilterEntries.Where(f => f.Key == listFilterEntry.Key).Any())
                    {
                        ListFilterEntries.Where(f => f.Key == listFilterEntry.Key).First().IsActive = true;
                    }
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event for CLR-side listeners. The property wrappers and callbacks use it
        /// alongside dependency property changes.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        
    }
}
