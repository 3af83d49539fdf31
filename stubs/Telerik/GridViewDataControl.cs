// Stand-in for Telerik UI for WPF (not served): the grid is a WPF DataGrid that raises the
// grid events the project listens to and filters its items by its FilterDescriptors.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    public class DataControl : DataGrid
    {
    }

    /// <summary>
    /// In this stub the grid is a WPF DataGrid, while Telerik's RadGridView does not derive from
    /// DataGrid.
    /// </summary>
    public class GridViewDataControl : DataControl
    {
        private readonly GridViewColumnCollection columns = new GridViewColumnCollection();
        private readonly FilterDescriptorCollection filterDescriptors = new FilterDescriptorCollection();
        private bool revertingExpand;

        public event EventHandler<RowLoadedEventArgs> RowLoaded;
        public event EventHandler<RowCancelEventArgs> RowIsExpandedChanging;
        public event EventHandler<RowEventArgs> RowIsExpandedChanged;
        public event EventHandler<GridViewFilteringEventArgs> Filtering;
        public event EventHandler<GridViewFilteredEventArgs> Filtered;

        public GridViewDataControl()
        {
            columns.CollectionChanged += OnColumnsChanged;
            filterDescriptors.CollectionChanged += (s, e) => ApplyFilter();
            filterDescriptors.DescriptorChanged += (s, e) => ApplyFilter();
        }

        /// <summary>The grid's columns; each one added is shown by the DataGrid.</summary>
        public new GridViewColumnCollection Columns
        {
            get { return columns; }
        }

        /// <summary>All descriptors must be satisfied for an item to stay visible.</summary>
        public FilterDescriptorCollection FilterDescriptors
        {
            get { return filterDescriptors; }
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
                base.Columns.Clear();

            if (e.OldItems != null)
                foreach (GridViewColumn column in e.OldItems)
                {
                    base.Columns.Remove(column);
                    column.DataControl = null;
                }

            if (e.NewItems != null)
                foreach (GridViewColumn column in e.NewItems)
                {
                    base.Columns.Add(column);
                    column.DataControl = this;
                }
        }

        private void ApplyFilter()
        {
            var filtering = new GridViewFilteringEventArgs();
            Filtering?.Invoke(this, filtering);
            if (filtering.Cancel)
                return;

            var descriptors = filterDescriptors.ToList();
            Items.Filter = descriptors.Count == 0 ? (Predicate<object>)null : item => descriptors.All(d => d.SatisfiesFilter(item));

            Filtered?.Invoke(this, new GridViewFilteredEventArgs());
        }

        protected override void OnLoadingRow(DataGridRowEventArgs e)
        {
            base.OnLoadingRow(e);
            // This stub passes arguments that carry no row, while Telerik's RowLoadedEventArgs
            // gives the row that was loaded.
            RowLoaded?.Invoke(this, new RowLoadedEventArgs());
        }

        /// <summary>A row is expanded when its details are shown; a cancelled change is undone.</summary>
        protected override void OnRowDetailsVisibilityChanged(DataGridRowDetailsEventArgs e)
        {
            if (revertingExpand)
                return;

            var changing = new RowCancelEventArgs();
            RowIsExpandedChanging?.Invoke(this, changing);
            if (changing.Cancel)
            {
                revertingExpand = true;
                try
                {
                    e.Row.DetailsVisibility = e.Row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                }
                finally
                {
                    revertingExpand = false;
                }
                return;
            }

            base.OnRowDetailsVisibilityChanged(e);
            RowIsExpandedChanged?.Invoke(this, new RowEventArgs());
        }
    }

    public class RadGridView : GridViewDataControl
    {
    }
}
