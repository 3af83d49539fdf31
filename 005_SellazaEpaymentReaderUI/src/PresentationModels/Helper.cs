namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Threading;

  using System.Configuration;

  using Sellaza.Epayment.Common.UI.PresentationModels;
  using Sellaza.Epayment.Reader.Library;
  using Sellaza.Epayment.Reader.UI.Resources;
  using Sellaza.Epayment.Reader.UI.Views;

  using Application = System.Windows.Application;
  using Exceptions = Sellaza.Epayment.DotNetExtensions.Exceptions.Exceptions;
  using Dialogs = Sellaza.Epayment.Common.UI.Extensions.Dialogs;

  /// <summary>
  /// Helferklasse
  /// </summary>
  public static class Helper
  {
    /// <summary>
    /// halten den mutex Namen
    /// </summary>
    private static readonly string oldMutexName = "SELLAZA.PayPen";

    /// <summary>
    /// halten den mutex Namen
    /// </summary>
    private static readonly string mutexName = "SELLAZA.PayPenII";

    /// <summary>
    /// halten den mutex Namen
    /// </summary>
    private static readonly string mutexNameG400 = "SELLAZA.G400";

    /// <summary>
    /// Ist eine Instanz der SELLAZA.PayPen App geöffnet 
    /// </summary>
    /// <returns>true wenn die SELLAZA.PayPen App geöffnet ist sonst false</returns>
    public static bool IsSellazaPayPenOpen()
    {
     Mutex mutex;

      // Try to open existing mutex.
      bool isOpen = Mutex.TryOpenExisting(oldMutexName, out mutex);

      if (isOpen)
      {
        mutex.Close();
      }

      return isOpen;
    }

    /// <summary>
    /// prüft, ob der Ordner im Profil vorhanden ist
    /// </summary>
    /// <returns>gibt an, ob der Ordner vorhanden ist</returns>
    public static bool SettingsFolderExists()
    {
      if (!Directory.Exists(Sellaza.Epayment.Reader.Library.Constants.DataDirectory))
      {
        // Creating and rechecking reports false when the folder could not be created rather than
        // throwing on later use.
        Directory.CreateDirectory(Sellaza.Epayment.Reader.Library.Constants.DataDirectory);

        if (!Directory.Exists(Sellaza.Epayment.Reader.Library.Constants.DataDirectory))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// erstellt die Mutex für SellaZa.Paypen2
    /// </summary>
    /// <returns>bool</returns>
    public static bool CreateSellazaPayPenIIMutex()
    {
      bool createdNew;
      // Requests initial ownership; createdNew is true only if no other process created this
      // name, i.e. the first instance.
      var mutex = new Mutex(true, mutexName, out createdNew);

      if (createdNew)
      {
        // Stored on App to keep the owned mutex alive for the process lifetime; a second
        // instance's handle is not kept.
        App.Mutex = mutex;
      }

      return createdNew;
    }

    /// <summary>
    /// löscht den SELLAZA.PayPenII Mutex
    /// </summary>
    public static void DeleteSellazaPayPenIIMutex()
    {
      bool createdNew;
      // Opens or creates the named mutex and closes this handle at once.
      new Mutex(true, mutexName, out createdNew).Close();
    }

    /// <summary>
    /// erstellt den Mutex für SELLAZA.G400
    /// </summary>
    /// <returns>bool</returns>
    public static bool CreateSellazaG400Mutex()
    {
      bool createdNew;
      // Same single-instance scheme as PayPen II, but under a separate name so each model can run
      // one instance.
      var mutex = new Mutex(true, mutexNameG400, out createdNew);

      if (createdNew)
      {
        App.Mutex = mutex;
      }

      return createdNew;
    }

    /// <summary>
    /// löscht den SELLAZA.G400 Mutex
    /// </summary>
    public static void DeleteSellazaG400Mutex()
    {
      bool createdNew;
      new Mutex(true, mutexNameG400, out createdNew).Close();
    }

    /// <summary>
    /// expect an icon and returns a bytearray
    /// </summary>
    /// <param name="icon">System.Drawing.Icon</param>
    /// <returns>byte array</returns>
    public static byte[] IconToBytes(System.Drawing.Icon icon)
    {
      using (var ms = new MemoryStream())
      {
        icon.Save(ms);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// expect an image/Bitmap and returns a bytearray
    /// </summary>
    /// <param name="imageFormat">ImageFormat</param>
    /// <param name="image">System.Drawing.Image</param>
    /// <returns>byte array</returns>
    public static byte[] ImageToByteArray(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat imageFormat)
    {
      var ms = new MemoryStream();
      image.Save(ms, imageFormat);
      // The stream is not disposed; ToArray still copies the written bytes.
      ms.Flush();
      return ms.ToArray();
    }

    /// <summary>
    /// wird der default browser geöffnet und der link wird dort angezeigt
    /// </summary>
    /// <param name="link">der link</param>
    public static void ShowInBrowser(string link)
    {
      var browser = new Process();

      if (!string.IsNullOrEmpty(link))
      {
        try
        {
          // Shell execute hands the link to the default handler; start failures are logged, not
          // rethrown.
          browser.StartInfo.UseShellExecute = true;
          browser.StartInfo.FileName = link;
          browser.Start();
        }
        catch (Exception ex)
        {
          Sellaza.Epayment.Reader.Library.Readers.Helper.Log.Exception(ex);
        }
      }     
    }

    /// <summary>
    /// Schließt die Anwendung
    /// </summary>
    public static void CloseApplikation()
    {
      if (Application.Current.MainWindow != null && Application.Current.MainWindow is MainWindowView)
      {
        ((MainWindowModel)Application.Current.MainWindow.DataContext).ExtendedNotifyIcon.Dispose();
        Application.Current.MainWindow.Close();
      }

      // Shutdown runs even when the main window is absent or of another type.
      Application.Current.Shutdown();
    }

    /// <summary>
    /// Meldung anzeigen
    /// </summary>
    /// <param name="ex">die Ausnahme</param>
    public static ExceptionModelSelection ShowExceptionLowLevel(Exception ex)
    {
      // Defaults to showing only details.
      return Helper.ShowExceptionLowLevel(ex, ExceptionModelSelection.OnlyDetails);
    }

    /// <summary>
    /// Meldung anzeigen
    /// </summary>
    /// <param name="ex">die Ausnahme</param>
    /// <param name="exceptionModelSelection">gibt an, ob der Emailbutton zu sehen sein soll</param>
    public static ExceptionModelSelection ShowExceptionLowLevel(
      Exception ex, 
      ExceptionModelSelection exceptionModelSelection)
    {
      string message = Common.UI.Resources.StringResources.ExceptionOccurred + @":" + Environment.NewLine + Environment.NewLine + Exceptions.ToUserText(ex);

      // The caption follows the configured reader model; any other value leaves the previous
      // caption unchanged.
      if (ConfigurationManager.AppSettings.Get("ReaderModel") == "SELLAZA.G400")
      {
        Dialogs.Caption = "SELLAZA.G400";
      }
      else if (ConfigurationManager.AppSettings.Get("ReaderModel") == "SELLAZA.PayPen II")
      {
        Dialogs.Caption = "SELLAZA.PayPen II";
      }

      Dialogs.Error("{0}", "MainModule.ShowException", message);

      // The selection is returned unchanged; the dialog result does not affect it.
      return exceptionModelSelection;
    }
  }
}
