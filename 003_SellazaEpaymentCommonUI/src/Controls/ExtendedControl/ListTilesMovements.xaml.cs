/*
 * Backs another XAML-defined user control with no added behaviour: construction only calls
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Sellaza.Epayment.Common.UI.Controls.ExtendedControl
{
    public partial class ListTilesMovements : UserControl
    {
        public ListTilesMovements()
        {
            InitializeComponent();
        }
    }
}
