namespace Sellaza.Epayment.Reader.UI.Utils
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;

    /// <summary>
    /// Looks whether a newer version of the program is published and whether the update notice is due.
    /// </summary>
    public static class UpdateCheck
    {
        /// <summary>
        /// Days the notice waits after "Later". "Yes" stores a time 8 days back, so after "Yes" the
        /// notice comes again at the next start as long as the new version is not installed.
        /// </summary>
        public const int MessageIntervalDays = 7;

        /// <summary>
        /// Reads the published version (plain text such as "1.2.0.0") from versionUrl and compares it
        /// with the running one.
        /// </summary>
        public static async Task<bool> IsNewerVersionPublishedAsync(string versionUrl, Version current)
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
            {
                string published = await client.GetStringAsync(versionUrl);
                return IsNewer(published, current);
            }
        }

        /// <summary>
        /// true when publishedVersion is a version above current; text that is no version gives false.
        /// </summary>
        public static bool IsNewer(string publishedVersion, Version current)
        {
            Version published;
            return Version.TryParse((publishedVersion ?? string.Empty).Trim(), out published) && published > current;
        }

        /// <summary>
        /// true when the notice was last shown (or answered) at least MessageIntervalDays ago.
        /// </summary>
        public static bool IsMessageDue(DateTime lastShowUpdateMessage, DateTime now)
        {
            return now - lastShowUpdateMessage >= TimeSpan.FromDays(MessageIntervalDays);
        }
    }
}
