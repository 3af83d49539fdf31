namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// An object that enables the user to redistribute space between columns or rows of a Grid control. 
    /// </summary>
    public class GridSplitter : System.Windows.Controls.GridSplitter
    {
        /// <summary>
        /// Initializes a new instance of the GridSplitter class.
        /// </summary>
        public GridSplitter()
        {
        }
    }
}
