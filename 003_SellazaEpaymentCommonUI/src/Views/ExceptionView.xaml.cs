/*
 * Displays an ExceptionModel: the model constructor loads the XAML layout, then sets the model as
 * data context so bindings read from it.
 */
namespace Sellaza.Epayment.Common.UI.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Sellaza.Epayment.Common.UI.Views;
    using Sellaza.Epayment.Common.UI.PresentationModels;
    
    public partial class ExceptionView : UserControl
    {
        public ExceptionView()
        {
        }

        public ExceptionView(ExceptionModel model)
        {
            this.InitializeComponent();
            this.DataContext = model;
        }
    }
}
