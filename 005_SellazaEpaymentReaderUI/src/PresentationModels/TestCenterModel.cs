using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Reader.Library;
using Sellaza.Epayment.Reader.UI.Resources;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    /// <summary>
    /// Presentation model for the test centre: while it is open, each code line read is shown here
    /// with its check result and picture instead of being sent to the payment software.
    /// </summary>
    public class TestCenterModel : PresentationModelReaderBase
    {
        public delegate void CloseWindowDelegate();
        public CloseWindowDelegate CloseWindow;

        /// <summary>
        /// The open test centre, to which MainWindowModel hands the code lines read; null when closed.
        /// </summary>
        public static TestCenterModel Current { get; private set; }

        /// <summary>
        /// The test the window was opened for ("TestScan": scan a slip and check its code line).
        /// </summary>
        private readonly string test;

        #region P
        public string Title
        {
            get { return string.Format("{0} - {1}", StringResources.TestCenter, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        public bool IsTestScan
        {
            get { return test == "TestScan"; }
        }

        private string codeLine = string.Empty;
        public string CodeLine
        {
            get { return codeLine; }
            set { if (value != codeLine) { codeLine = value; NotifyPropertyChanged("CodeLine"); } }
        }

        private string resultText = string.Empty;
        public string ResultText
        {
            get { return resultText; }
            set { if (value != resultText) { resultText = value; NotifyPropertyChanged("ResultText"); } }
        }

        private bool isCodeLineValid;
        public bool IsCodeLineValid
        {
            get { return isCodeLineValid; }
            set { if (value != isCodeLineValid) { isCodeLineValid = value; NotifyPropertyChanged("IsCodeLineValid"); } }
        }

        private byte[] iconReader;
        public byte[] IconReader
        {
            get { return iconReader; }
            set { if (value != iconReader) { iconReader = value; NotifyPropertyChanged("IconReader"); } }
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

        public TestCenterModel(string test)
        {
            this.test = test;
            commands = new ObservableCollection<ModuleFunctionItem>();
            commands.Add(new ModuleFunctionItem { Task = Repeat, Title = StringResources.Repeat, Visibility = System.Windows.Visibility.Visible });
            commands.Add(new ModuleFunctionItem { Task = Quit, Title = Common.UI.Resources.StringResources.Exit, Visibility = System.Windows.Visibility.Visible });
            IsReadOnly = true;
        }

        public void InitModel()
        {
            Current = this;
            NotifyPropertyChanged("Title");
        }

        /// <summary>
        /// Called by the view when it closes, however it was closed. After the trial scan of the
        /// first steps the main window comes back.
        /// </summary>
        public void Closing()
        {
            if (Current == this)
            {
                Current = null;
            }
            RegistrationModel.ShowMainWindowAfterFirstSteps();
        }

        /// <summary>
        /// Shows a code line read by the reader, its check result and the slip's picture.
        /// </summary>
        public void ShowCodeLine(string text)
        {
            CodeLine = text;
            string errorMessage;
            IsCodeLineValid = Sellaza.Epayment.Portable.FormatHandler.CodeLine.IsValid(text, out errorMessage);
            ResultText = IsCodeLineValid ? StringResources.CorrectCodeline : StringResources.IncorrectCodeline + " " + errorMessage;
            var fileInfos = ReaderApplicationSettings.Instance.ActiveReader != null ? ReaderApplicationSettings.Instance.ActiveReader.GetImage(false) : null;
            IconReader = fileInfos != null ? fileInfos.Bytes : null;
        }

        #region Commands
        private async Task Repeat(ModuleFunctionItem moduleFunctionItem)
        {
            CodeLine = string.Empty;
            ResultText = string.Empty;
            IsCodeLineValid = false;
            IconReader = null;
        }

        private async Task Quit(ModuleFunctionItem moduleFunctionItem)
        {
            if (CloseWindow != null)
            {
                CloseWindow();
            }
        }
        #endregion
    }
}
