namespace Sellaza.Epayment.DotNetExtensions
{
    /// <summary>
    /// CSV related utilities
    /// </summary>
    public static class CSV
    {
        /// <summary>
        /// Puts a string into quotes and escapes existing quotes within the string by duplicating them.
        /// </summary>
        /// <returns>An empty string, the unchanged string or an escaped and quoted string.</returns>
        public static string ToString(string str)
        {
            if (str == null)
            {
                return string.Empty;
            }
            else if (str.StartsWith("\"") || str.Contains(";"))
            {
                return "\"" + str.Replace("\"", "\"\"") + "\"";
            }
            else
            {
                return str;
            }
        }
    }
}
