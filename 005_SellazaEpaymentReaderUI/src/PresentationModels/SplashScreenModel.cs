namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
  using System.Configuration;
  using System.Drawing.Imaging;

  using Sellaza.Epayment.Reader.Library;

  using StringResources = Sellaza.Epayment.Reader.UI.Resources.StringResources;
  using Sellaza.Epayment.Reader.UI.Resources;

  public class SplashScreenModel
  {
    /// <summary>
    /// Icon
    /// </summary>
    public byte[] IconSplash
    {
      get
      {
        // Giromat gets its own splash image; every other reader key falls back to the PayPen
        // image.
        if (ReaderApplicationSettings.Instance.ActiveReaderKey == ActiveReaderTypes.Giromat.ToString())
        {
          return Helper.ImageToByteArray(IconResources.Giro400_splash_all_languages, ImageFormat.Png);
        }
        return Helper.ImageToByteArray(IconResources.pp2_splash_all_languages, ImageFormat.Png);
      }
    }

    /// <summary>
    /// das SpashScreenTime aus der config lesen
    /// </summary>
    /// <returns>den Wert</returns>
    public static int GetSplashScreenTime()
    {
      // Throws if the SplashScreenTime setting is missing or not an integer; there is no default.
      return int.Parse(ConfigurationManager.AppSettings.Get("SplashScreenTime"));
    }
  }
}
