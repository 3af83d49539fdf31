/*
 * Code-behind for a WPF user control whose layout comes entirely from its XAML, loaded on
 * construction.
 */
namespace Sellaza.Epayment.Common.UI
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for InfoPartPictureView.xaml
    /// </summary>
    public partial class InfoPartPictureView : UserControl
    {
        public InfoPartPictureView()
        {
            this.InitializeComponent();
        }
    }
}
