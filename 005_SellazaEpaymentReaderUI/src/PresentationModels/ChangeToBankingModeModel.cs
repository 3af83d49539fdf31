/*
 * Backs a Yes/No dialog that is built around one scanned code line and decides how that line is
 * written out. Yes parses the line into an EsrBeleg and sends it through an OutputManager together
 * with the selected Kreditor. It then switches the active reader's OperationModeKey to BANK and
 * saves the settings. No writes the raw line as text and, only in PAYING mode, follows it with the
 * reader's separator key. Both handlers call CloseWindow first, if the view has set it, and the
 * text properties format resource strings with ActiveReaderSelectedValue from the shared
 * ReaderApplicationSettings instance.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sellaza.Epayment.Reader.UI.Properties;
using Sellaza.Epayment.Reader.UI.Resources;
using Sellaza.Epayment.Reader.Library;
using Sellaza.Epayment.Common.Module;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    public class ChangeToBankingModeModel : PresentationModelReaderBase
    {
        public delegate void CloseWindowDelegate();
        /// <summary>
        /// Set by the view; every handler null-checks it, so a model without a view callback still
        /// runs its output steps but closes nothing.
        /// </summary>
        public CloseWindowDelegate CloseWindow;
        /// <summary>
        /// Holds the constructor's text for both handlers: Yes parses it and No sends it unchanged.
        /// </summary>
        private string codeLine = "";

        #region P
        public string Title
        {
            // Uses the same title resource as ReaderNotConnectedModel, filled with the active
            // reader's selected value.
            get { return string.Format(StringResources.PenNotConnectedTitle, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        public string ChangeToBankingMode
        {
            get { return string.Format(Resources.StringResources.ChangeToBankingMode, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        public string ChangeToBankingModeMessage
        {
            get { return string.Format(Resources.StringResources.ChangeToBankingModeMessage, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        #region Commands
        private ObservableCollection<ModuleFunctionItem> commands;
        public ObservableCollection<ModuleFunctionItem> Commands
        {
            get { return commands; }
            set
            {
                // Raises a change only when a different collection reference is assigned;
                // reassigning the same instance notifies nothing.
                if (value != commands)
                {
                    commands = value;
                    NotifyPropertyChanged("Commands");
                }
            }
        }
        #endregion
        #endregion

        public ChangeToBankingModeModel(string text)
        {
            codeLine = text;
            commands = new ObservableCollection<ModuleFunctionItem>();
            // Task points at the private handlers, so each button runs Yes or No with its own
            // ModuleFunctionItem as argument.
            commands.Add(new ModuleFunctionItem { Task = Yes, Title = Common.UI.Resources.StringResources.Yes, Visibility = System.Windows.Visibility.Visible });
            commands.Add(new ModuleFunctionItem { Task = No, Title = Common.UI.Resources.StringResources.No, Visibility = System.Windows.Visibility.Visible });
            IsReadOnly = true;
        }

        public void InitModel()
        {
            // Only Title is re-announced; ChangeToBankingMode and ChangeToBankingModeMessage are
            // read once by bindings and not refreshed here.
            NotifyPropertyChanged("Title");
        }

        #region Commands
        /// <summary>
        /// Closes the dialog before any output is produced, then writes the parsed slip and only
        /// afterwards changes the reader mode.
        /// </summary>
        private async Task Yes(ModuleFunctionItem moduleFunctionItem)
        {
            if (CloseWindow != null)
            {
                CloseWindow();
            }
            OutputManager output = new OutputManager();
            EsrBeleg esrBeleg = new EsrBeleg();
            esrBeleg.LoadEsr(codeLine);
            // The OK sound plays only when the setting is on and the active reader supplies a
            // SoundOK delegate; either missing skips it silently.
            if (ReaderApplicationSettings.Instance.IsPlayingCorrectSound && ReaderApplicationSettings.Instance.ActiveReader.SoundOK != null)
            {
                ReaderApplicationSettings.Instance.ActiveReader.SoundOK();
            }   
            output.ESRBeleg = esrBeleg;
            output.Kreditor = ReaderApplicationSettings.Instance.PayablesSoftwareSelectedKreditor;
            output.SendStrToWindow();
            // The mode switches to BANK after this line has already been sent, and Save persists
            // the new mode for later scans.
            ReaderApplicationSettings.Instance.ActiveReader.OperationModeKey = PayPenOperationMode.BANK.ToString();
            ReaderApplicationSettings.Instance.Save();
        }

        private async Task No(ModuleFunctionItem moduleFunctionItem)
        {
            if (CloseWindow != null)
            {
                CloseWindow();
            }

            OutputManager output = new OutputManager();
            output.SendTextToWindow(codeLine);

            // The separator is only appended in PAYING mode; in any other mode the raw text is the
            // only output.
            if (ReaderApplicationSettings.Instance.ActiveReader.OperationModeKey == PayPenOperationMode.PAYING.ToString())
            {
                // Assumes the active reader is a PayPen here, since the cast throws otherwise; a
                // TextSeparatorKey other than RETURN, SPACE or TAB sends no key.
                if(((PayPen)ReaderApplicationSettings.Instance.ActiveReader).TextSeparatorKey == TextSeparator.RETURN.ToString())
                {
                    OutputToCursor.SendKey(OutputToCursor.VK.VK_RETURN);
                }
                else if (((PayPen)ReaderApplicationSettings.Instance.ActiveReader).TextSeparatorKey == TextSeparator.SPACE.ToString())
                {
                    OutputToCursor.SendKey(OutputToCursor.VK.VK_SPACE);
                }
                else if (((PayPen)ReaderApplicationSettings.Instance.ActiveReader).TextSeparatorKey == TextSeparator.TAB.ToString())
                {
                    OutputToCursor.SendKey(OutputToCursor.VK.VK_TAB);
                }
            }
        }
        #endregion
    }
}
