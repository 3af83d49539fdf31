/*
 * Shows the registration window: a RegistrationModel is bound as DataContext, set up by InitModel
 * once the window has loaded, and closes the window by raising CloseWindow.
 */
namespace Sellaza.Epayment.Reader.UI.Views
{
    using System.Windows;

    using Sellaza.Epayment.Reader.UI.PresentationModels;


    public partial class RegistrationView
    {
        public RegistrationView()
        {
            this.InitializeComponent();

            this.DataContext = new RegistrationModel();
            ((RegistrationModel)this.DataContext).CloseWindow += this.CloseWindow;

            Loaded += this.RegistrationView_Loaded;
        }


        private void RegistrationView_Loaded(object sender, RoutedEventArgs e)
        {
            ((RegistrationModel)this.DataContext).InitModel();
        }


        /// <summary>
        /// Handler of the model's CloseWindow event.
        /// </summary>
        private void CloseWindow()
        {
            this.Close();
        }
    }
}
