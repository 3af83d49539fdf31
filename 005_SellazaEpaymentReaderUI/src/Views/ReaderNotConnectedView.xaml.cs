/*
 * Shows the window for a reader that is not connected: a ReaderNotConnectedModel is bound,
 * initialized on Loaded and closes the window through its CloseWindow event.
 */
namespace Sellaza.Epayment.Reader.UI.Views
{
    using System.Windows;

    using Sellaza.Epayment.Reader.UI.PresentationModels;


    public partial class ReaderNotConnectedView
    {
        public ReaderNotConnectedView()
        {
            this.InitializeComponent();

            this.DataContext = new ReaderNotConnectedModel();
            ((ReaderNotConnectedModel)this.DataContext).CloseWindow += this.CloseWindow;

            Loaded += this.ReaderNotConnectedView_Loaded;
        }


        /// <summary>
        /// Runs after InitializeComponent and the DataContext assignment, so the model is already
        /// bound to the view.
        /// </summary>
        private void ReaderNotConnectedView_Loaded(object sender, RoutedEventArgs e)
        {
            ((ReaderNotConnectedModel)this.DataContext).InitModel();
        }


        private void CloseWindow()
        {
            this.Close();
        }
    }
}
