namespace Sellaza.Epayment.Reader.Library
{
    using System;
    using System.Configuration;
    using System.IO;

    /// <summary>
    /// Fixed values of the reader library.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Gets the per-user data folder of the reader model (AppData\Melbetra\&lt;ReaderModel&gt;),
        /// beside the log folders that Log keeps under AppData\Melbetra.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                string readerModel = ConfigurationManager.AppSettings.Get("ReaderModel");
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify),
                    "Melbetra",
                    string.IsNullOrEmpty(readerModel) ? "SELLAZA.G400" : readerModel);
            }
        }
    }
}
