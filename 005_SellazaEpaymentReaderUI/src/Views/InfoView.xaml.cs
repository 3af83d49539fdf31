/*
 * Hosts an InfoModel in a window. The window closes when the model raises CloseWindow, the model
 * is initialized once the view has loaded, and hyperlinks open through Helper.ShowInBrowser
 * instead of navigating in place.
 */
namespace Sellaza.Epayment.Reader.UI.Views
{
    using System.Windows;
    using System.Configuration;
    using System.Windows.Navigation;

    using Sellaza.Epayment.Reader.UI.PresentationModels;


    public partial class InfoView 
    {
        public InfoView()
        {
            this.InitializeComponent();

            this.DataContext = new InfoModel();
            ((InfoModel)this.DataContext).CloseWindow += this.CloseWindow;

            // InitModel is deferred to Loaded, so it runs after the window's content is built.
            Loaded += InfoView_Loaded;
        }


        private void InfoView_Loaded(object sender, RoutedEventArgs e)
        {
            ((InfoModel)this.DataContext).InitModel();
        }


        private void CloseWindow()
        {
            this.Close();
        }
        
        
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if(!e.Uri.ToString().Contains("@"))
            {
                Helper.ShowInBrowser(e.Uri.ToString());
            }
            else
            {
                // A link containing "@" is treated as mail and gets the reader model appended as
                // subject, with "&" after an existing query part and "?" otherwise.
                Helper.ShowInBrowser(e.Uri.ToString() + (e.Uri.ToString().Contains("?") ? "&" : "?") + "subject=" + ConfigurationManager.AppSettings.Get("ReaderModel"));
            }

            // Marking the event handled stops the default hyperlink navigation from running as
            // well.
            e.Handled = true;
        }
    }
}
