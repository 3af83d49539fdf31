using System.Collections.ObjectModel;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
  using System.Threading.Tasks;

  using Sellaza.Epayment.Common.Module;
  using Sellaza.Epayment.Portable.FormatHandler;
  using Sellaza.Epayment.Reader.Library;

  using StringResources = Sellaza.Epayment.Reader.UI.Resources.StringResources;

  /// <summary>
  /// Lets the user correct a misread code line; OK is shown only while the text passes
  /// CodeLine.IsValid.
  /// </summary>
  public class FaultyCodeLineModel : PresentationModelReaderBase
  {
    #region Fields

    /// <summary>
    /// OK-Button
    /// </summary>
    private readonly ModuleFunctionItem moduleFunctionOk;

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
        return string.Format(StringResources.FaultyCodeline, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue);
      }
    }

    /// <summary>
    /// the reader icon
    /// </summary>
    private byte[] iconReader;

    /// <summary>
    /// The reader icons
    /// </summary>
    public byte[] IconReader
    {
      get
      {
        return this.iconReader;
      }

      set
      {
        if (value != this.iconReader)
        {
          this.iconReader = value;
          this.NotifyPropertyChanged("IconReader");
        }
      }
    }

    /// <summary>
    /// Breite
    /// </summary>
    private int iconWidth;

    /// <summary>
    /// Breite
    /// </summary>
    public int IconWidth
    {
      get
      {
        return this.iconWidth;
      }

      set
      {
        if (value != this.iconWidth)
        {
          this.iconWidth = value;
          this.NotifyPropertyChanged("IconWidth");
        }
      }
    }

    /// <summary>
    /// Höhe
    /// </summary>
    private int iconHeight;

    /// <summary>
    /// Höhe
    /// </summary>
    public int IconHeight
    {
      get
      {
        return this.iconHeight;
      }

      set
      {
        if (value != this.iconHeight)
        {
          this.iconHeight = value;
          this.NotifyPropertyChanged("IconHeight");
        }
      }
    }

    /// <summary>
    /// Der fehlerhafte einzeilige Code
    /// </summary>
    private string codeLine = string.Empty;

    /// <summary>
    /// Der fehlerhafte einzeilige Code
    /// </summary>
    public string CodeLine
    {
      get
      {
        return this.codeLine;
      }

      set
      {
        if (value != this.codeLine)
        {
          this.codeLine = value;
          this.NotifyPropertyChanged("CodeLine");
          // Every accepted edit revalidates immediately, toggling OK's visibility as the user
          // types.
          this.CheckCodeLine(this.codeLine);
        }
      }
    }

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

    /// <summary>
    /// gibt an, ob ein Bild vorhanden ist
    /// </summary>
    private bool isImageVisible;

    /// <summary>
    /// gibt an, ob ein Bild vorhanden ist
    /// </summary>
    public bool IsImageVisible
    {
      get
      {
        return this.isImageVisible;
      }

      set
      {
        if (value != this.isImageVisible)
        {
          this.isImageVisible = value;
          this.NotifyPropertyChanged("IsImageVisible");
        }
      }
    }

    #endregion

    #region Construction

    /// <summary>
    /// construction
    /// </summary>
    public FaultyCodeLineModel(string text)
    {
      this.commands = new ObservableCollection<ModuleFunctionItem>();

      this.moduleFunctionOk = new ModuleFunctionItem();
      this.moduleFunctionOk.Task = OK;
      this.moduleFunctionOk.Title = Common.UI.Resources.StringResources.Ok;
      // Hidden until validation runs, so an unchecked line cannot be sent.
      this.moduleFunctionOk.Visibility = System.Windows.Visibility.Collapsed;
      this.commands.Add(moduleFunctionOk);

      var moduleFunction = new ModuleFunctionItem
      {
        Task = Quit, Title = Common.UI.Resources.StringResources.Exit, Visibility = System.Windows.Visibility.Visible
      };
      this.commands.Add(moduleFunction);

      this.IsReadOnly = false;
      // Assigns the field directly, skipping notification and validation; InitModel performs the
      // first check.
      this.codeLine = text;
    }

    #endregion

    /// <summary>
    /// Model initialisieren
    /// </summary>
    public void InitModel()
    {
      // Reset first so a previous image is not shown if the reader returns none.
      this.IconReader = null;
      this.IsImageVisible = false;
      this.ShowPicture();
      this.CheckCodeLine(this.codeLine);
    }

    /// <summary>
    /// Check the CodeLine
    /// </summary>
    /// <param name="text">string codeline</param>
    private void CheckCodeLine(string text)
    {
      if (Sellaza.Epayment.Portable.FormatHandler.CodeLine.IsValid(text))
      {
        this.moduleFunctionOk.Visibility = System.Windows.Visibility.Visible;
      }
      else
      {
        this.moduleFunctionOk.Visibility = System.Windows.Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Bild anzeigen
    /// </summary>
    private void ShowPicture()
    {
      // Assumes an active reader is set; a null result, or the setting "show image of faulty
      // slips" (IsShowingPicture) turned off, just leaves the image area hidden.
      var fileInfos = ReaderApplicationSettings.Instance.ActiveReader.GetImage(false);

      if (fileInfos != null && ReaderApplicationSettings.Instance.IsShowingPicture)
      {
        this.IconReader = fileInfos.Bytes;
        this.IconHeight = fileInfos.Height;
        this.IconWidth = fileInfos.Width;
        this.IsImageVisible = true;
      }
    }

    private async Task OK(ModuleFunctionItem moduleFunctionItem)
    {
      if (this.CloseWindow != null)
      {
        // The window closes before the slip is sent, so output goes to whichever window then has
        // focus.
        this.CloseWindow();
      }

      var output = new OutputManager();
      var esrBeleg = new EsrBeleg();
      // The corrected code line, not the original misread, is loaded into the slip.
      esrBeleg.LoadEsr(this.codeLine);
      output.ESRBeleg = esrBeleg;
      output.Kreditor = ReaderApplicationSettings.Instance.PayablesSoftwareSelectedKreditor;
      output.SendStrToWindow();
    }

    /// <summary>
    /// Schließt das Programm
    /// </summary>
    private async Task Quit(ModuleFunctionItem moduleFunctionItem)
    {
      if (this.CloseWindow != null)
      {
        this.CloseWindow();
      }
    }

    /// <summary>
    /// Schließt das Window
    /// </summary>
    public delegate void CloseWindowDelegate();
  }
}
