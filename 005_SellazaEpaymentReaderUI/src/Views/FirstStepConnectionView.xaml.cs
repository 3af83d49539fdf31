/*
 * Shows the first connection step through a FirstStepConnectionModel, which is initialized on
 * Loaded and closes the window through CloseWindow; the flag it passes decides whether closing
 * also calls Helper.CloseApplikation.
 */
namespace Sellaza.Epayment.Reader.UI.Views
{
    using System.ComponentModel;
    using System.Windows;

    using Sellaza.Epayment.Reader.UI.PresentationModels;


    public partial class FirstStepConnectionView
    {
        /// <summary>
        /// Closing this window ends the program unless the model closes it with false (Next).
        /// </summary>
        private bool closeApplication = true;


        public FirstStepConnectionView()
        {
            this.InitializeComponent();

            this.DataContext = new FirstStepConnectionModel();
            ((FirstStepConnectionModel)this.DataContext).CloseWindow += this.CloseWindow;

            Loaded += this.FirstStepConnectionView_Loaded;
        }


        private void FirstStepConnectionView_Loaded(object sender, RoutedEventArgs e)
        {
            ((FirstStepConnectionModel)this.DataContext).InitModel();
        }


        /// <summary>
        /// Any close not made by the model with false, such as the title bar's close button, leaves
        /// the flag true.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.closeApplication)
            {
                Helper.CloseApplikation();
            }
        }


        private void CloseWindow(bool closeApplication)
        {
            // Set before Close, because Close runs OnClosing at once and reads it there.
            this.closeApplication = closeApplication;
            this.Close();
        }
    }
}
