namespace Sellaza.Epayment.Reader.UI.Views
{
    using System.ComponentModel;
    using System.Windows;

    using Sellaza.Epayment.Reader.UI.PresentationModels;


    /// <summary>
    /// Main window; App sets its MainWindowModel after the splash screen.
    /// </summary>
    public partial class MainWindowView
    {
        public MainWindowView()
        {
            this.InitializeComponent();

            Loaded += this.MainWindowView_Loaded;
        }


        private void MainWindowView_Loaded(object sender, RoutedEventArgs e)
        {
            ((MainWindowModel)this.DataContext).InitModel();
        }


        /// <summary>
        /// Closing the window hides it: the program goes on in the notification area until
        /// Helper.CloseApplikation has removed the tray icon.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            var model = this.DataContext as MainWindowModel;
            if (model != null && !model.ExtendedNotifyIcon.IsDisposed)
            {
                e.Cancel = true;
                this.Hide();
            }

            base.OnClosing(e);
        }


        protected override void OnClosed(System.EventArgs e)
        {
            var model = this.DataContext as MainWindowModel;
            if (model != null)
            {
                model.Closed();
            }

            base.OnClosed(e);
        }
    }
}
