/*
 * Shows the update notice with an UpdateMessageModel as DataContext; InitModel runs on Loaded and
 * the model's CloseWindow event closes the window.
 */
namespace Sellaza.Epayment.Reader.UI.Views
{
    using System.Windows;

    using Sellaza.Epayment.Reader.UI.PresentationModels;


    public partial class UpdateMessageView
    {
        public UpdateMessageView()
        {
            this.InitializeComponent();

            // Subscribed right after creation, so the model can close the window from InitModel
            // on.
            this.DataContext = new UpdateMessageModel();
            ((UpdateMessageModel)this.DataContext).CloseWindow += this.CloseWindow;

            Loaded += this.UpdateMessageView_Loaded;
        }


        private void UpdateMessageView_Loaded(object sender, RoutedEventArgs e)
        {
            ((UpdateMessageModel)this.DataContext).InitModel();
        }


        private void CloseWindow()
        {
            this.Close();
        }
    }
}
