/*
 * Backs the notice shown when a code line arrives but no payment software is chosen. The user gets
 * two commands. Settings closes the notice and then opens the configuration window, while Cancel
 * only closes the notice. Both close through the CloseWindow delegate, which does nothing until it
 * has been assigned.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Reader.Library;
using Sellaza.Epayment.Reader.UI.Resources;
using Sellaza.Epayment.Reader.UI.Views;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    /// <summary>
    /// Presentation model for the notice that a code line was read while no payment software is
    /// chosen; Settings opens the configuration.
    /// </summary>
    public class NoKreditorSelectedModel : PresentationModelReaderBase
    {
        public delegate void CloseWindowDelegate();
        /// <summary>
        /// Settings and Cancel call this only when it is set.
        /// </summary>
        public CloseWindowDelegate CloseWindow;

        #region P
        public string Title
        {
            // The text is rebuilt on every get from the active reader's selected value. InitModel
            // raises its change so the title follows the current reader.
            get { return string.Format(StringResources.ConfigurationTitle, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        public string NoKreditorSelectedText
        {
            // The text comes straight from the string table and is not notified again.
            get { return StringResources.NoKreditorSelectedText; }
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

        public NoKreditorSelectedModel()
        {
            commands = new ObservableCollection<ModuleFunctionItem>();
            // Commands appear in insertion order: Settings first, then Cancel.
            commands.Add(new ModuleFunctionItem { Task = Settings, Title = Common.UI.Resources.StringResources.Settings, Visibility = System.Windows.Visibility.Visible });
            commands.Add(new ModuleFunctionItem { Task = Cancel, Title = Common.UI.Resources.StringResources.Cancel, Visibility = System.Windows.Visibility.Visible });
            IsReadOnly = true;
        }

        public void InitModel()
        {
            NotifyPropertyChanged("Title");
        }

        #region Commands
        /// <summary>
        /// The notice closes before the configuration opens. The configuration window is still
        /// shown when CloseWindow is null.
        /// </summary>
        private async Task Settings(ModuleFunctionItem moduleFunctionItem)
        {
            if (CloseWindow != null)
            {
                CloseWindow();
            }
            ConfigurationView view = new ConfigurationView();
            view.Show();
        }

        /// <summary>
        /// Cancel only closes the notice and leaves the settings untouched.
        /// </summary>
        private async Task Cancel(ModuleFunctionItem moduleFunctionItem)
        {
            if (CloseWindow != null)
            {
                CloseWindow();
            }
        }
        #endregion
    }
}
