/*
 * Backs the registration question, offering Yes, Later and Never. Each answer stores a
 * RegistrationState in ReaderApplicationSettings and saves it, shows the main window again if the
 * first steps asked for that, and then calls CloseWindow. Yes also opens the registration page in
 * a browser, with the URL built from the RegisterUrl app setting and the serial number. The stored
 * state decides whether FirstStepSoftwareModel.Next asks again: it does so only for NO_DECISION.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sellaza.Epayment.Common.Constants;
using Sellaza.Epayment.Reader.UI.Resources;
using Sellaza.Epayment.Reader.Library;
using Sellaza.Epayment.Common.Module;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    public class RegistrationModel : PresentationModelReaderBase
    {
        public delegate void CloseWindowDelegate();
        public CloseWindowDelegate CloseWindow;

        #region P
        public string Title
        {
            get { return string.Format(Resources.StringResources.ConfigurationTitle, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        public string RegistrationTextLike
        {
            get { return string.Format(Resources.StringResources.RegistrationLike, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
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

        public RegistrationModel()
        {
            commands = new ObservableCollection<ModuleFunctionItem>();
            commands.Add(new ModuleFunctionItem { Task = Yes, Title = Common.UI.Resources.StringResources.Yes, Visibility = System.Windows.Visibility.Visible });
            commands.Add(new ModuleFunctionItem { Task = Later, Title = Common.UI.Resources.StringResources.Later, Visibility = System.Windows.Visibility.Visible });
            commands.Add(new ModuleFunctionItem { Task = Never, Title = Common.UI.Resources.StringResources.Never, Visibility = System.Windows.Visibility.Visible });
            IsReadOnly = true;
        }

        public void InitModel()
        {
            NotifyPropertyChanged("Title");
        }

        #region Commands
        private async Task Yes(ModuleFunctionItem moduleFunctionItem)
        {
            // Defaults to an empty string so a missing serial number leaves the placeholder blank
            // instead of passing null.
            string serialnr = "";
            if (ReaderApplicationSettings.SerialNumber != null)
            {
                serialnr = ReaderApplicationSettings.SerialNumber;
            }
            // RegisterUrl is a format string whose first placeholder receives the serial number.
            // An empty setting yields an empty URL, and the browser is then skipped.
            string url = String.Format(System.Configuration.ConfigurationManager.AppSettings.Get("RegisterUrl"), serialnr);
            if (!string.IsNullOrEmpty(url))
            {
                Helper.ShowInBrowser(url);
            }
            // LIKE is stored whether or not a browser was opened.
            ReaderApplicationSettings.Instance.RegistrationStateKey = RegistrationState.LIKE;
            ReaderApplicationSettings.Instance.Save();
            ShowMainWindowAfterFirstSteps();
            if (CloseWindow != null)
            {
                CloseWindow();
            }
        }

        private async Task Later(ModuleFunctionItem moduleFunctionItem)
        {
            // Keeping NO_DECISION means FirstStepSoftwareModel.Next will offer the registration
            // dialog again.
            ReaderApplicationSettings.Instance.RegistrationStateKey = RegistrationState.NO_DECISION;
            ReaderApplicationSettings.Instance.Save();
            ShowMainWindowAfterFirstSteps();
            if (CloseWindow != null)
            {
                CloseWindow();
            }
        }

        /// <summary>
        /// After the first steps the main window, hidden while they ran, is shown again; also when
        /// the test centre of the trial scan closes.
        /// </summary>
        internal static void ShowMainWindowAfterFirstSteps()
        {
            // Needs both the flag set by the first-step commands and an existing main window;
            // otherwise nothing is shown.
            if (ReaderApplicationSettings.Instance.ShowMainWindowAfterFirstSteps && System.Windows.Application.Current.MainWindow != null)
            {
                System.Windows.Application.Current.MainWindow.Show();
            }
        }

        private async Task Never(ModuleFunctionItem moduleFunctionItem)
        {
            // UNLIKE ends the prompting, because Next only asks while the state is NO_DECISION.
            ReaderApplicationSettings.Instance.RegistrationStateKey = RegistrationState.UNLIKE;
            ReaderApplicationSettings.Instance.Save();
            ShowMainWindowAfterFirstSteps();
            if (CloseWindow != null)
            {
                CloseWindow();
            }
        }
        #endregion
    }
}
