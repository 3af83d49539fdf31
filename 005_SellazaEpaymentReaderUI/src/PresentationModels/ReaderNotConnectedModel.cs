/*
 * Backs a one-button notice that the active reader is not connected, with a toggle bound to
 * ShowNotConnectedMessage. The toggle writes its inverted value straight into
 * ReaderApplicationSettings.MessageNotConnected in memory. The Ok command is the only place this
 * model saves the settings, and it does so before calling CloseWindow.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sellaza.Epayment.Reader.UI.Properties;
using Sellaza.Epayment.Reader.UI.Resources;
using Sellaza.Epayment.Reader.Library;
using Sellaza.Epayment.Common.Module;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    public class ReaderNotConnectedModel : PresentationModelReaderBase
    {
        public delegate void CloseWindowDelegate();
        public CloseWindowDelegate CloseWindow;

        #region P
        public string Title
        {
            get { return string.Format(StringResources.PenNotConnectedTitle, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        public string PenNotConnected
        {
            get { return string.Format(Resources.StringResources.PenNotConnected, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        #region ShowNotConnectedMessage
        /// <summary>
        /// Inverts the stored flag: ShowNotConnectedMessage true means MessageNotConnected false,
        /// and unticking stores true. The setter notifies even when the value is unchanged.
        /// </summary>
        public bool ShowNotConnectedMessage
        {
            get { return !ReaderApplicationSettings.Instance.MessageNotConnected; }
            set
            {
                ReaderApplicationSettings.Instance.MessageNotConnected = !value;
                NotifyPropertyChanged("ShowNotConnectedMessage");
            }
        }
        #endregion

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

        public ReaderNotConnectedModel()
        {
            commands = new ObservableCollection<ModuleFunctionItem>();
            // The only command; the dialog has no cancel path of its own.
            commands.Add(new ModuleFunctionItem { Task = Ok, Title = Common.UI.Resources.StringResources.Ok, Visibility = System.Windows.Visibility.Visible });
            IsReadOnly = true;
        }

        public void InitModel()
        {
            NotifyPropertyChanged("Title");
        }

        #region Commands

        private async Task Ok(ModuleFunctionItem moduleFunctionItem)
        {
            // Saves before closing so the toggle's value is persisted with everything else changed
            // in memory.
            ReaderApplicationSettings.Instance.Save();
            if (CloseWindow != null)
            {
                CloseWindow();
            }
        }
        #endregion
    }
}
