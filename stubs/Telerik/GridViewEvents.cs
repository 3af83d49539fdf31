// Stand-in for Telerik UI for WPF (not served): the grid's filter-control contract and the
// event arguments its events hand on.
using System;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>A column filter control: prepared for its column, active while it filters.</summary>
    public interface IFilteringControl
    {
        void Prepare(GridViewColumn column);

        bool IsActive { get; set; }
    }

    /// <summary>Handed on as the command parameter; the project reads nothing from it.</summary>
    public class RowEventArgs : EventArgs
    {
    }

    public class RowCancelEventArgs : RowEventArgs
    {
        /// <summary>Set by a handler to stop the row from changing.</summary>
        public bool Cancel { get; set; }
    }

    public class RowLoadedEventArgs : RowEventArgs
    {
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
