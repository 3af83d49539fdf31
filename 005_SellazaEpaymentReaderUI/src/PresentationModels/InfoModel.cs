/*
 * Backs the info window. Nearly every property is computed on each get, from the active reader,
 * the application settings, the assembly version or the string table, so the model stores no
 * reader data of its own. InitModel raises change notices for the reader-dependent properties, so
 * the window shows the current state whenever it is opened again. The single Ok command closes the
 * window through the CloseWindow delegate.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Reader.Library;
using Sellaza.Epayment.Reader.UI.Resources;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    /// <summary>
    /// Presentation model for the info window: reader model, firmware, serial number, connection,
    /// program version and the support links.
    /// </summary>
    public class InfoModel : PresentationModelReaderBase
    {
        public delegate void CloseWindowDelegate();
        /// <summary>
        /// Ok calls this only when it has been assigned.
        /// </summary>
        public CloseWindowDelegate CloseWindow;

        #region P
        public string Title
        {
            get { return StringResources.InfoAbout; }
        }

        public string Model
        {
            // When no reader is active, this and Firmware give an empty string rather than null.
            get { return ReaderApplicationSettings.Instance.ActiveReader != null ? ReaderApplicationSettings.Instance.ActiveReader.Name : string.Empty; }
        }

        public string Firmware
        {
            get { return ReaderApplicationSettings.Instance.ActiveReader != null ? ReaderApplicationSettings.Instance.ActiveReader.Firmware : string.Empty; }
        }

        public string SerialNumber
        {
            get { return ReaderApplicationSettings.SerialNumber; }
        }

        public string ReaderConnected
        {
            get
            {
                // The && stops early, so IsReaderConnected is only called when an active reader
                // exists. With no reader, the text is the not-connected one.
                if (ReaderApplicationSettings.Instance.ActiveReader != null && ReaderApplicationSettings.Instance.ActiveReader.IsReaderConnected())
                {
                    return StringResources.ReaderConnected;
                }
                return StringResources.ReaderNotConnected;
            }
        }

        public string Version
        {
            get { return typeof(InfoModel).Assembly.GetName().Version.ToString(); }
        }

        /// <summary>
        /// The link targets come from the string table: web support, hotline and support e-mail.
        /// </summary>
        public string SupportUrl
        {
            get { return StringResources.Url; }
        }

        public string HotlineUrl
        {
            get { return StringResources.HotlineText; }
        }

        public string EmailSupportUrl
        {
            get { return StringResources.EmailSupport; }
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

        public InfoModel()
        {
            commands = new ObservableCollection<ModuleFunctionItem>();
            // Ok is the only command.
            commands.Add(new ModuleFunctionItem { Task = Ok, Title = Common.UI.Resources.StringResources.Ok, Visibility = System.Windows.Visibility.Visible });
            IsReadOnly = true;
        }

        /// <summary>
        /// Reads the reader's data again: the window may be opened before the reader is connected.
        /// </summary>
        public void InitModel()
        {
            // Version and the three link properties get no notice here, so a bound view keeps the
            // values it first read for them.
            NotifyPropertyChanged("Title");
            NotifyPropertyChanged("Model");
            NotifyPropertyChanged("Firmware");
            NotifyPropertyChanged("SerialNumber");
            NotifyPropertyChanged("ReaderConnected");
        }

        #region Commands
        /// <summary>
        /// There is no await, so this completes synchronously. When CloseWindow is null, nothing
        /// happens.
        /// </summary>
        private async Task Ok(ModuleFunctionItem moduleFunctionItem)
        {
            if (CloseWindow != null)
            {
                CloseWindow();
            }
        }
        #endregion
    }
}
