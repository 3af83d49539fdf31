// Stand-in for Telerik UI for WPF (not served): grid columns as WPF DataGrid columns.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    public class GridViewColumn : DataGridTextColumn
    {
        /// <summary>The grid whose Columns hold this column, null while it is in none.</summary>
        public GridViewDataControl DataControl { get; internal set; }
    }

    public class GridViewBoundColumnBase : GridViewColumn
    {
        /// <summary>The binding to the item's member that the column shows and filters on.</summary>
        public Binding DataMemberBinding
        {
            get { return Binding as Binding; }
            set { Binding = value; }
        }
    }

    public class GridViewColumnCollection : ObservableCollection<GridViewColumn>
    {
    }
}
