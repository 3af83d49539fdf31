/*
 * Backs the update notice, offering release notes, Later and Yes. Yes takes the download URL from
 * the MainWindowModel behind the application's main window, opens it in a browser, clears
 * IsDownloadAvailable on that model and backdates LastShowUpdateMessage by eight days. Later
 * stamps LastShowUpdateMessage with the current time. Both then save and close. Unlike the other
 * dialogs, it derives from PresentationModelBase rather than PresentationModelReaderBase.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sellaza.Epayment.Common.Constants;

using Sellaza.Epayment.Reader.UI.Events;
using Sellaza.Epayment.Reader.UI.Properties;
using Sellaza.Epayment.Reader.UI.Utils;
using Sellaza.Epayment.Reader.UI.Views;
using Sellaza.Epayment.Reader.Library;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Common.PresentationModel.Base;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    public class UpdateMessageModel : PresentationModelBase
    {
        public delegate void CloseWindowDelegate();
        public CloseWindowDelegate CloseWindow;
        /// <summary>
        /// Read once from resources in the constructor and used only by GoToReleaseNotes.
        /// </summary>
        private string releaseNotesUrl;

        #region P
        public string Title
        {
            get { return string.Format(Resources.StringResources.UpdateTitle, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        /// <summary>
        /// Reuses the RegistrationTextLike name but formats the UpdateLike resource.
        /// </summary>
        public string RegistrationTextLike
        {
            get { return string.Format(Resources.StringResources.UpdateLike, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }
        #region Commands
        private ObservableCollection<ModuleFunctionItem> commands;
        public ObservableCollection<ModuleFunctionItem> Commands
        {
            get { return commands; }
            set
            {
                if (value != commands)
                {
                    commands = value;
                    NotifyPropertyChanged("Commands");
                }
            }
        }
        #endregion
        #endregion

        public UpdateMessageModel()
        {
            releaseNotesUrl = Resources.StringResources.ReleaseNotesUrl;
            commands = new ObservableCollection<ModuleFunctionItem>();
            commands.Add(new ModuleFunctionItem { Task = GoToReleaseNotes, Title = Resources.StringResources.ReleaseNotes, Visibility = System.Windows.Visibility.Visible });
            // Hidden, not collapsed, so in WPF this item keeps its layout slot and pushes Later
            // and Yes away from the release notes button; it has no Task.
            commands.Add(new ModuleFunctionItem { Title = "Spacer", Visibility = System.Windows.Visibility.Hidden });
            commands.Add(new ModuleFunctionItem { Task = Later, Title = Common.UI.Resources.StringResources.Later, Visibility = System.Windows.Visibility.Visible });
            commands.Add(new ModuleFunctionItem { Task = Yes, Title = Common.UI.Resources.StringResources.Yes, Visibility = System.Windows.Visibility.Visible });
            IsReadOnly = true;
        }

        public void InitModel()
        {
            NotifyPropertyChanged("Title");
        }

        #region Commands
        private async Task Yes(ModuleFunctionItem moduleFunctionItem)
        {
            // Requires the application's main window to be a MainWindowView whose DataContext is a
            // MainWindowModel; the casts throw otherwise.
            MainWindowView view = (MainWindowView)System.Windows.Application.Current.MainWindow;
            // The URL comes from the main window's model, and after it opens that model's
            // IsDownloadAvailable is cleared.
            string url = ((MainWindowModel)view.DataContext).UpdateUrl;
            if (!string.IsNullOrEmpty(url))
            {
                Helper.ShowInBrowser(url);
            }
            ((MainWindowModel)view.DataContext).IsDownloadAvailable = false;
            // Yes backdates the timestamp by eight days, whereas Later stores the current time.
            // For example, answering Yes at noon stores noon eight days earlier.
            ReaderApplicationSettings.Instance.LastShowUpdateMessage = System.DateTime.Now.AddDays(-8);
            ReaderApplicationSettings.Instance.Save();
            if (CloseWindow != null)
            {
                CloseWindow();
            }
        }

        private async Task Later(ModuleFunctionItem moduleFunctionItem)
        {
            // Records the moment the user postponed, then saves before closing.
            ReaderApplicationSettings.Instance.LastShowUpdateMessage = System.DateTime.Now;
            ReaderApplicationSettings.Instance.Save();
            if (CloseWindow != null)
            {
                CloseWindow();
            }
        }

        private async Task GoToReleaseNotes(ModuleFunctionItem moduleFunctionItem)
        {
            // An empty release-notes resource makes this command do nothing.
            if (!string.IsNullOrEmpty(releaseNotesUrl))
            {
                Helper.ShowInBrowser(releaseNotesUrl);
            }
        }
        #endregion
    }
}
