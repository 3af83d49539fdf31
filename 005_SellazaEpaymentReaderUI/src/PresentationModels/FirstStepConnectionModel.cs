/*
 * Drives the first setup step, which waits for the active reader to connect over USB before
 * letting the user go on. InitModel subscribes PenConnect to the active reader's
 * PenConnectDelegate. Each connection event then raises change notifications for the connection
 * properties and enables or disables the Next command to match. Next opens the software selection
 * step and Quit cancels; both unsubscribe from the reader before calling CloseWindow, passing
 * whether the whole application should close. The connection text and colour are not stored but
 * worked out from the reader on every read.
 */
using System.Collections.ObjectModel;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
  using System.Threading.Tasks;
  using System.Windows.Media;

  using Sellaza.Epayment.Common.Module;
  using Sellaza.Epayment.Common.UI.Resources;
  using Sellaza.Epayment.Common.UI.Views;
  using Sellaza.Epayment.Reader.Library;
  using Sellaza.Epayment.Reader.UI.Resources;
  using Sellaza.Epayment.Reader.UI.Views;
  using StringResources = Sellaza.Epayment.Reader.UI.Resources.StringResources;

  public class FirstStepConnectionModel : PresentationModelReaderBase
  {
    #region Fields

    /// <summary>
    /// Weiter-Button
    /// </summary>
    private readonly ModuleFunctionItem moduleFunctionNext;

    /// <summary>
    /// Schließen Window
    /// </summary>
    public CloseWindowDelegate CloseWindow;

    #endregion

    #region Get/Set

    /// <summary>
    /// Title
    /// </summary>
    public string Title
    {
      get
      {
        return string.Format(StringResources.ConfigurationTitle, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue);
      }
    }

    /// <summary>
    /// Gibt an, ob die App mit dem PayPen verbunden ist
    /// </summary>
    public bool IsConnected
    {
      get
      {
        // With no active reader this counts as disconnected, so the getters that build on
        // IsConnected never touch a null reader.
        if (ReaderApplicationSettings.Instance.ActiveReader != null
            && ReaderApplicationSettings.Instance.ActiveReader.IsReaderConnected())
        {
          return true;
        }

        return false;
      }
    }

    /// <summary>
    /// Einstellungen Verbindungsstatus
    /// </summary>
    public string ConnectionState
    {
      get
      {
        if (this.IsConnected)
        {
          return StringResources.UsbSuccess;
        }

        return StringResources.UsbWaiting;
      }
    }

    /// <summary>
    /// Farbe des Verbindungsstatus
    /// </summary>
    public Brush ForegroundColorConnectionState
    {
      get
      {
        if (this.IsConnected)
        {
          // Reading the brush while connected also enables Next, so a binding refresh can enable
          // the button without a PenConnect event. This getter never disables it.
          this.moduleFunctionNext.IsEnabled = this.IsConnected;
          return Brushes.Green;
        }

        return Brushes.Red;
      }
    }

    public string UsbTitleText
    {
      get
      {
        return string.Format(StringResources.UsbTitle, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue);
      }
    }

    public string UsbConnectText
    {
      get
      {
        return string.Format(StringResources.UsbConnect, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue);
      }
    }

    public string UsbProgressText
    {
      get
      {
        return string.Format(StringResources.UsbProgress, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue);
      }
    }

    public byte[] IconUSBConnection
    {
      get
      {
        // A new bitmap byte array is built from the resource on every read.
        return Helper.ImageToByteArray(IconResources.USB_Connection, System.Drawing.Imaging.ImageFormat.Bmp);
      }
    }

    #endregion

    /// <summary>
    /// Die Commands (Button Leiste)
    /// </summary>
    private ObservableCollection<ModuleFunctionItem> commands;

    /// <summary>
    /// Die Commands (Button Leiste)
    /// </summary>
    public ObservableCollection<ModuleFunctionItem> Commands
    {
      get
      {
        return this.commands;
      }

      set
      {
        if (value != this.commands)
        {
          this.commands = value;
          this.NotifyPropertyChanged("Commands");
        }
      }
    }

    #region Construction

    /// <summary>
    /// construction
    /// </summary>
    public FirstStepConnectionModel()
    {
      this.commands = new ObservableCollection<ModuleFunctionItem>();

      this.moduleFunctionNext = new ModuleFunctionItem();
      this.moduleFunctionNext.Task = Next;
      this.moduleFunctionNext.Title = Common.UI.Resources.StringResources.Next;
      this.moduleFunctionNext.Visibility = System.Windows.Visibility.Visible;
      // Next starts disabled and is only enabled once a connection shows up, either through
      // PenConnect or the colour getter.
      this.moduleFunctionNext.IsEnabled = false;
      this.commands.Add(this.moduleFunctionNext);

      var moduleFunction = new ModuleFunctionItem
      {
        Task = Quit, Title = Common.UI.Resources.StringResources.Cancel, Visibility = System.Windows.Visibility.Visible
      };
      this.commands.Add(moduleFunction);

      // The second command is given Quit, which closes the whole application rather than just this
      // window.
      this.IsReadOnly = true;
    }

    #endregion

    /// <summary>
    /// Init Model
    /// </summary>
    public void InitModel()
    {
      if (ReaderApplicationSettings.Instance.ActiveReader != null)
      {
        // With no active reader nothing is subscribed and IsConnected stays false, so Next stays
        // disabled.
        ReaderApplicationSettings.Instance.ActiveReader.PenConnectDelegate += PenConnect;
      }
      // Title is formatted from the active reader setting, so it is raised again here for a view
      // bound before InitModel ran.
      this.NotifyPropertyChanged("Title");
    }

    private void PenConnect(bool isConnected, PayPenOperationMode? operationMode)
    {
      // These three getters are computed from the reader on every read, so raising their names is
      // what makes the view read them again.
      this.NotifyPropertyChanged("IsConnected");
      this.NotifyPropertyChanged("ConnectionState");
      this.NotifyPropertyChanged("ForegroundColorConnectionState");
      this.moduleFunctionNext.IsEnabled = isConnected;
    }

    private void DetachPenConnect()
    {
      if (ReaderApplicationSettings.Instance.ActiveReader != null)
      {
        // Removing the handler stops the reader from calling into this model after its window
        // closes. The same reader instance must still be active for the removal to match the
        // earlier subscription.
        ReaderApplicationSettings.Instance.ActiveReader.PenConnectDelegate -= PenConnect;
      }
    }

    /// <summary>
    /// Anwendung beenden
    /// </summary>
    private async Task Quit(ModuleFunctionItem moduleFunctionItem)
    {
      var closeApplication = true;
      this.DetachPenConnect();
      if (this.CloseWindow != null)
      {
        this.CloseWindow(closeApplication);
      }
    }

    /// <summary>
    /// zweiter Schritt anzeigen
    /// </summary>
    private async Task Next(ModuleFunctionItem moduleFunctionItem)
    {
      // The next step's window is shown before this one closes. Passing false below tells the
      // handler to close only this window, not the application.
      new FirstStepSoftwareView().Show();
      this.DetachPenConnect();

      if (this.CloseWindow != null)
      {
        this.CloseWindow(false);
      }
    }

    /// <summary>
    /// Schließt das Window
    /// </summary>
    /// <param name="closeApplication">gibt an, ob die Anwendung geschlossen werden soll</param>
    public delegate void CloseWindowDelegate(bool closeApplication);
  }
}
