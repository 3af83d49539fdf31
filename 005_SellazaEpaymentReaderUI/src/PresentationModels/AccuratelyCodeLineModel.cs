/*
 * Drives the window that shows the picture of the slip just read. InitModel asks the active reader
 * for the image and fills the picture properties, or hides the picture when there is none. The
 * single Ok command only calls the CloseWindow delegate, so closing works only after something has
 * assigned it.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Reader.Library;
using Sellaza.Epayment.Reader.UI.Resources;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    /// <summary>
    /// Presentation model for the picture of a slip whose code line was read correctly and sent.
    /// </summary>
    public class AccuratelyCodeLineModel : PresentationModelReaderBase
    {
        public delegate void CloseWindowDelegate();
        /// <summary>
        /// Ok invokes this only when it is set; while it is null, Ok does nothing.
        /// </summary>
        public CloseWindowDelegate CloseWindow;

        #region P
        public string Title
        {
            // The text is rebuilt on every get from the current active reader. InitModel raises
            // its change so a bound view reads it again.
            get { return string.Format(StringResources.ConfigurationTitle, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        public string CorrectCodeline
        {
            get { return StringResources.CorrectCodeline; }
        }

        private byte[] iconReader;
        public byte[] IconReader
        {
            get { return iconReader; }
            // The check compares array references, so a new array with the same bytes still raises
            // the change.
            set { if (value != iconReader) { iconReader = value; NotifyPropertyChanged("IconReader"); } }
        }

        private int iconWidth;
        public int IconWidth
        {
            get { return iconWidth; }
            set { if (value != iconWidth) { iconWidth = value; NotifyPropertyChanged("IconWidth"); } }
        }

        private int iconHeight;
        public int IconHeight
        {
            get { return iconHeight; }
            set { if (value != iconHeight) { iconHeight = value; NotifyPropertyChanged("IconHeight"); } }
        }

        private bool isImageVisible;
        public bool IsImageVisible
        {
            get { return isImageVisible; }
            set { if (value != isImageVisible) { isImageVisible = value; NotifyPropertyChanged("IsImageVisible"); } }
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

        public AccuratelyCodeLineModel()
        {
            commands = new ObservableCollection<ModuleFunctionItem>();
            // The window offers one command, Ok, bound to the Ok method below.
            commands.Add(new ModuleFunctionItem { Task = Ok, Title = Common.UI.Resources.StringResources.Ok, Visibility = System.Windows.Visibility.Visible });
            IsReadOnly = true;
        }

        /// <summary>
        /// Loads the picture of the slip just read from the active reader.
        /// </summary>
        public void InitModel()
        {
            // The picture is cleared and hidden before the new read. This keeps the previous slip
            // from staying visible when the reader has no image.
            IconReader = null;
            IsImageVisible = false;
            // With no active reader, or no image from it, fileInfos is null and the picture stays
            // hidden.
            var fileInfos = ReaderApplicationSettings.Instance.ActiveReader != null ? ReaderApplicationSettings.Instance.ActiveReader.GetImage(false) : null;
            if (fileInfos != null)
            {
                IconReader = fileInfos.Bytes;
                // Height and width change only when an image arrives; otherwise they keep their
                // last values.
                IconHeight = fileInfos.Height;
                IconWidth = fileInfos.Width;
                IsImageVisible = true;
            }
            NotifyPropertyChanged("Title");
        }

        #region Commands
        /// <summary>
        /// There is no await, so the body runs synchronously and returns a completed task.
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
