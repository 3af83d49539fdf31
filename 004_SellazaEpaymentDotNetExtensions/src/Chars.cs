namespace Sellaza.Epayment.DotNetExtensions
{
    public static class Chars
    {
        /// <summary>
        /// True for the characters that may follow the first letter of an identifier: letters, digits and '_'.
        /// </summary>
        public static bool IsIdentifierChar(this char ch)
        {
            return char.IsLetterOrDigit(ch) || ch == '_';
        }
    }
}
