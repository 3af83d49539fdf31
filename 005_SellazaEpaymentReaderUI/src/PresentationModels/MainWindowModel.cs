using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Media;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Reader.Library;
using Sellaza.Epayment.Reader.UI.Resources;
using Sellaza.Epayment.Reader.UI.Utils;
using Sellaza.Epayment.Reader.UI.Views;
using Application = System.Windows.Application;
using Log = Sellaza.Epayment.Reader.Library.Readers.Helper.Log;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    /// <summary>
    /// Model of the main window: the tray icon with its menu, the update notice, and the join of the
    /// active reader to the screens (first steps, not connected, each code line read).
    /// </summary>
    public class MainWindowModel : PresentationModelReaderBase
    {
        /// <summary>
        /// Dispatcher of the UI thread; the reader reports from its own thread.
        /// </summary>
        private readonly Dispatcher dispatcher;

        /// <summary>
        /// The reader joined to the screens.
        /// </summary>
        private Library.Reader reader;

        /// <summary>
        /// Menu entry of the tray icon that opens the download page.
        /// </summary>
        private readonly ToolStripMenuItem updateMenuItem;

        /// <summary>
        /// The open not-connected warning, so that it is shown only once.
        /// </summary>
        private ReaderNotConnectedView readerNotConnectedView;

        #region P
        /// <summary>
        /// Tray icon; Helper.CloseApplikation disposes it.
        /// </summary>
        public ExtendedNotifyIcon ExtendedNotifyIcon { get; private set; }

        /// <summary>
        /// Download page of the new version (AppSettings "UpdateUrl"); UpdateMessageModel.Yes opens it.
        /// </summary>
        public string UpdateUrl { get; set; }

        private bool isDownloadAvailable;
        /// <summary>
        /// A newer version is published; UpdateMessageModel.Yes resets it.
        /// </summary>
        public bool IsDownloadAvailable
        {
            get { return isDownloadAvailable; }
            set
            {
                if (value != isDownloadAvailable)
                {
                    isDownloadAvailable = value;
                    updateMenuItem.Visible = value;
                    NotifyPropertyChanged("IsDownloadAvailable");
                }
            }
        }

        public string Title
        {
            get { return string.Format("{0}", ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        public string ConnectionState
        {
            get { return reader != null && reader.IsReaderConnected() ? StringResources.ReaderConnected : StringResources.ReaderNotConnected; }
        }

        private string lastCodeLine = string.Empty;
        /// <summary>
        /// The code line read last.
        /// </summary>
        public string LastCodeLine
        {
            get { return lastCodeLine; }
            set { if (value != lastCodeLine) { lastCodeLine = value; NotifyPropertyChanged("LastCodeLine"); } }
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

        public MainWindowModel()
        {
            dispatcher = Dispatcher.CurrentDispatcher;
            UpdateUrl = ConfigurationManager.AppSettings.Get("UpdateUrl");

            // the tray icon opens the screens that no other screen opens
            ExtendedNotifyIcon = new ExtendedNotifyIcon(Title);
            ExtendedNotifyIcon.AddMenuItem(Common.UI.Resources.StringResources.Settings, ShowSettings);
            ExtendedNotifyIcon.AddMenuItem(StringResources.TestCenter, ShowTestCenter);
            ExtendedNotifyIcon.AddMenuItem(StringResources.InfoAbout, ShowInfo);
            updateMenuItem = ExtendedNotifyIcon.AddMenuItem(StringResources.Update, () => Helper.ShowInBrowser(UpdateUrl));
            updateMenuItem.Visible = false;
            ExtendedNotifyIcon.AddMenuItem(Common.UI.Resources.StringResources.Exit, Helper.CloseApplikation);
            ExtendedNotifyIcon.DoubleClick += (sender, e) => ShowMainWindow();

            commands = new ObservableCollection<ModuleFunctionItem>();
            commands.Add(new ModuleFunctionItem { Task = m => AsTask(ShowSettings), Title = Common.UI.Resources.StringResources.Settings, Visibility = System.Windows.Visibility.Visible });
            commands.Add(new ModuleFunctionItem { Task = m => AsTask(ShowTestCenter), Title = StringResources.TestCenter, Visibility = System.Windows.Visibility.Visible });
            commands.Add(new ModuleFunctionItem { Task = m => AsTask(ShowInfo), Title = StringResources.InfoAbout, Visibility = System.Windows.Visibility.Visible });
            commands.Add(new ModuleFunctionItem { Task = m => AsTask(Helper.CloseApplikation), Title = Common.UI.Resources.StringResources.Exit, Visibility = System.Windows.Visibility.Visible });
            IsReadOnly = true;

            ReaderApplicationSettings.Instance.ActiveReaderChanged += JoinReader;
            JoinReader(ReaderApplicationSettings.Instance.ActiveReader);
        }

        /// <summary>
        /// Called when the main window is loaded: first steps, or the not-connected warning, and the
        /// update check.
        /// </summary>
        public void InitModel()
        {
            if (!ReaderApplicationSettings.Instance.DoneFirstSteps)
            {
                // the main window comes back after the first steps (RegistrationModel, or TestCenterModel after
                // the trial scan) or from the tray icon
                Application.Current.MainWindow.Hide();
                new FirstStepConnectionView().Show();
            }
            else if (reader == null || !reader.IsReaderConnected())
            {
                ShowReaderNotConnected();
            }

            CheckForUpdate();
        }

        /// <summary>
        /// Called when the main window closes with the program: the tray icon is removed, the reader
        /// is let go and disconnected.
        /// </summary>
        public void Closed()
        {
            ExtendedNotifyIcon.Dispose();
            ReaderApplicationSettings.Instance.ActiveReaderChanged -= JoinReader;
            Library.Reader closingReader = reader;
            JoinReader(null);
            if (closingReader != null)
            {
                closingReader.Shutdown();
            }
        }

        #region Reader
        /// <summary>
        /// Joins a reader to the screens; a reader replaced in the settings is let go.
        /// </summary>
        private void JoinReader(Library.Reader newReader)
        {
            if (reader != null)
            {
                reader.PenConnectDelegate -= PenConnect;
                reader.CodeLineRead -= CodeLineRead;
                reader.SoundOK = null;
            }

            reader = newReader;
            if (reader != null)
            {
                reader.SoundOK = PlayReadSound;
                reader.PenConnectDelegate += PenConnect;
                reader.CodeLineRead += CodeLineRead;
            }

            NotifyPropertyChanged("Title");
            NotifyPropertyChanged("ConnectionState");
        }

        private void PenConnect(bool isConnected, PayPenOperationMode? operationMode)
        {
            dispatcher.BeginInvoke(new Action(() =>
            {
                NotifyPropertyChanged("ConnectionState");
                if (!isConnected && ReaderApplicationSettings.Instance.DoneFirstSteps)
                {
                    ShowReaderNotConnected();
                }
            }));
        }

        private void CodeLineRead(string codeLine)
        {
            dispatcher.BeginInvoke(new Action(() => HandleCodeLine(codeLine)));
        }

        /// <summary>
        /// Decides what becomes of a code line read: test centre, banking mode question, no payment
        /// software, correction of a faulty line, or output at the cursor.
        /// </summary>
        private void HandleCodeLine(string codeLine)
        {
            var settings = ReaderApplicationSettings.Instance;
            LastCodeLine = codeLine;

            if (TestCenterModel.Current != null)
            {
                TestCenterModel.Current.ShowCodeLine(codeLine);
                return;
            }

            if (reader is PayPen && reader.OperationModeKey == PayPenOperationMode.PAYING.ToString())
            {
                new ChangeToBankingModeView(codeLine).Show();
                return;
            }

            if (settings.PayablesSoftwareSelectedKreditor == null)
            {
                new NoKreditorSelectedView().Show();
                return;
            }

            if (!Sellaza.Epayment.Portable.FormatHandler.CodeLine.IsValid(codeLine))
            {
                if (settings.IsPlayingSound)
                {
                    PlaySound(StringResources.ocr_error);
                }
                if (settings.IsShowingErrorText && !string.IsNullOrEmpty(settings.DisplayedErrorText))
                {
                    new OutputManager().SendTextToWindow(settings.DisplayedErrorText);
                }
                new FaultyCodeLineView(codeLine).Show();
                return;
            }

            var esrBeleg = new EsrBeleg();
            esrBeleg.LoadEsr(codeLine);
            if (settings.IsPlayingCorrectSound && reader.SoundOK != null)
            {
                reader.SoundOK();
            }
            var output = new OutputManager();
            output.ESRBeleg = esrBeleg;
            output.Kreditor = settings.PayablesSoftwareSelectedKreditor;
            output.SendStrToWindow();

            if (settings.IsShowingCorrectPicture)
            {
                new AccuratelyCodeLineView().Show();
            }
        }

        private void ShowReaderNotConnected()
        {
            if (ReaderApplicationSettings.Instance.MessageNotConnected && readerNotConnectedView == null)
            {
                readerNotConnectedView = new ReaderNotConnectedView();
                readerNotConnectedView.Closed += (sender, e) => readerNotConnectedView = null;
                readerNotConnectedView.Show();
            }
        }

        private static void PlayReadSound()
        {
            PlaySound(StringResources.ocr_read);
        }

        private static void PlaySound(Stream sound)
        {
            if (sound != null)
            {
                new SoundPlayer(sound).Play();
            }
        }
        #endregion

        #region Update
        private async void CheckForUpdate()
        {
            string versionUrl = ConfigurationManager.AppSettings.Get("UpdateVersionUrl");
            if (string.IsNullOrEmpty(versionUrl))
            {
                return;
            }

            try
            {
                if (await UpdateCheck.IsNewerVersionPublishedAsync(versionUrl, typeof(MainWindowModel).Assembly.GetName().Version))
                {
                    IsDownloadAvailable = true;
                    if (UpdateCheck.IsMessageDue(ReaderApplicationSettings.Instance.LastShowUpdateMessage, DateTime.Now))
                    {
                        new UpdateMessageView().Show();
                    }
                    else
                    {
                        ExtendedNotifyIcon.ShowBalloonTip(Title, StringResources.UpdateAvailable);
                    }
                }
            }
            catch (Exception ex)
            {
                // no connection to the update address: the program works on without the notice
                Log.Exception(ex);
            }
        }
        #endregion

        #region Screens
        private static Task AsTask(Action action)
        {
            action();
            return Task.CompletedTask;
        }

        private static void ShowMainWindow()
        {
            Application.Current.MainWindow.Show();
            Application.Current.MainWindow.Activate();
        }

        private static void ShowSettings()
        {
            new ConfigurationView().Show();
        }

        private static void ShowTestCenter()
        {
            new TestCenterView("TestScan").Show();
        }

        private static void ShowInfo()
        {
            new InfoView().Show();
        }
        #endregion
    }
}
