namespace Sellaza.Epayment.DotNetExtensions
{
    public static class Bools
    {
        /// <summary>
        /// Parses "true" or "false" (any case). On failure value is left unchanged.
        /// </summary>
        public static bool TryParse(string text, ref bool value)
        {
            bool result;
            if (bool.TryParse(text, out result))
            {
                value = result;
                return true;
            }
            return false;
        }
    }
}
