// Stand-in for Telerik UI for WPF (not served): the grid's filter-control contract and the
// event arguments its events hand on.
using System;
using System.Windows;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>A column filter control: prepared for its column, active while it filters.</summary>
    public interface IFilteringControl
    {
        void Prepare(GridViewColumn column);

        bool IsActive { get; set; }
    }

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(FrameworkElement row)
        {
            Row = row;
        }

        public FrameworkElement Row { get; private set; }
    }

    public class RowCancelEventArgs : RowEventArgs
    {
        public RowCancelEventArgs(FrameworkElement row) : base(row)
        {
        }

        /// <summary>Set by a handler to stop the row from changing.</summary>
        public bool Cancel { get; set; }
    }

    public class RowLoadedEventArgs : RowEventArgs
    {
        public RowLoadedEventArgs(FrameworkElement row, object dataElement) : base(row)
        {
            DataElement = dataElement;
        }

        /// <summary>The data item the row shows.</summary>
        public object DataElement { get; private set; }
    }

    public class GridViewFilteringEventArgs : EventArgs
    {
        /// <summary>Set by a handler to keep the current filter.</summary>
        public bool Cancel { get; set; }
    }

    public class GridViewFilteredEventArgs : EventArgs
    {
    }
}
