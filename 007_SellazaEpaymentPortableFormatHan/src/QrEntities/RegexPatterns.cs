namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    public class RegexPatterns
    {
        /// <summary>
        /// The CR LF
        /// </summary>
        public static string CR_LF_REGEX = Regex.Escape("\r\n");

        public const string ALPHA_NUMERIC = @"[a-zA-Z0-9]";
        public const string NUMERIC = @"\d";
        public const string DECIMAL = @"^\d{1,9}[.]\d{2}$";
        public const string CR_LF = "\r\n";
        public const string LATIN_CHARACTERS = @"[\x20-\x7F\u00C0-\u00D6\u00D8-\u00f6\u00f8-\u00ff\s]";
        public const string COUNTRY_CODE = @"^[A-Z]{2}$";
        public const string DATE = @"^\d{4}-(0\d|10|11|12)-([0-2]\d|30|31)$";
        public const string CURRENCY_CODE = @"^[A-Z]{3}$";
        public const string REFERENCE_TYPE = @"^(QRR|SCOR|NON)$";
        public const string ALTERNATIV_PAYMENT_METHOD = @"^[a-zA-Z0-9]{2}[^\r\n]{1,98}$";

        internal static string GetCRLF(int numberOfCRLFs)
        {
            // One line is any number of non-CR/LF characters followed by CRLF, repeated exactly n
            // times; n=3 gives ([^\r\n]*\r\n){3}.
            return string.Format(@"([^{0}]*{0}){{{1}}}", CR_LF_REGEX, numberOfCRLFs);
        }

        internal static string GetCRLF(int minNumberOfCRLFs, int maxNumberOfCRLFs)
        {
            return string.Format(@"([^{0}]*{0}){{{1},{2}}}", CR_LF_REGEX, minNumberOfCRLFs, maxNumberOfCRLFs);
        }

        #region pattern generators
        
        /// <summary>
        /// Gets the SPC string pattern for latin characters.
        /// </summary>
        /// <returns></returns>
        internal static string GetLatin(int minCharacters, int maxCharacters, bool includeStartAndEnd = false)
        {
            // LATIN_CHARACTERS includes \s, so CR and LF pass this class unless the caller rules
            // them out.
            return string.Format(includeStartAndEnd ? @"^{0}{{{1},{2}}}$" : @"{0}{{{1},{2}}}", LATIN_CHARACTERS, minCharacters, maxCharacters);
        }

        /// <summary>
        /// Gets the SPC string pattern for alpha numeric numberOfCharacters.
        /// </summary>
        /// <returns></returns>
        internal static string GetAlphaNumeric(int numberOfCharacters, bool includeStartAndEnd = false)
        {
            return GetAlphaNumeric(numberOfCharacters, numberOfCharacters, includeStartAndEnd);
        }

        /// <summary>
        /// Gets the SPC string pattern for alpha numeric numberOfCharacters.
        /// </summary>
        /// <returns></returns>
        internal static string GetAlphaNumeric(int minNumberOfCharacters, int maxNumberOfCharacters, bool includeStartAndEnd = false)
        {
            return string.Format(includeStartAndEnd ? @"^{0}{{{1},{2}}}$" : @"{0}{{{1},{2}}}", ALPHA_NUMERIC, minNumberOfCharacters, maxNumberOfCharacters);
        }

        /// <summary>
        /// Gets the SPC string pattern for numeric groups.
        /// 
        /// valid: "1234"
        /// invalid: "abcde12", "123", "123456"
        /// invalid (with includeStart and includeEnd set to true): "abc1234"
        /// </summary>
        /// <param name="numberOfCharacters">The number of digits.</param>
        /// <param name="includeStartAndEnd">if set to <c>true</c> [include start and end].</param>
        /// <returns></returns>
        internal static string GetNumeric(int numberOfCharacters, bool includeStartAndEnd = false)
        {
            return string.Format(includeStartAndEnd ? @"^{0}{{{1}}}$" : @"{0}{{{1}}}", NUMERIC, numberOfCharacters);
        }

        /// <summary>
        /// Makes a named group.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="regPattern">The reg pattern.</param>
        internal static string MakeNamedGroup(string name, string regPattern)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (string.IsNullOrEmpty(regPattern))
            {
                throw new ArgumentNullException("regPattern");
            }

            // The name must be a valid regex group name; class names are.
            return string.Format(@"(?<{0}>{1})", name, regPattern);
        }

        /// <summary>
        /// Concatenates the specified non-empty groups without a delimiter.
        /// </summary>
        /// <param name="groups">The groups.</param>
        /// <returns></returns>
        internal static string Concatenate(bool includeStartAndEnd, params string[] groups)
        {
            var result = new StringBuilder();

            if (includeStartAndEnd)
            {
                result.Append(@"^");
            }

            // Null and empty parts are skipped, so optional groups can be passed as empty strings.
            foreach (var item in groups.Where(r => !string.IsNullOrEmpty(r)))
            {
                result.Append(item);
            }


            if (includeStartAndEnd)
            {
                result.Append(@"$");
            }


            return result.ToString();
        }
        #endregion

        internal static bool IsValid(string inputString, string regPattern, bool includeStartAndEnd = true)
        {
            if (string.IsNullOrEmpty(inputString))
            {
                // An empty input throws instead of returning false, and the parameter name
                // reported is "name".
                throw new ArgumentNullException("name");
            }

            if (string.IsNullOrEmpty(regPattern))
            {
                throw new ArgumentNullException("regPattern");
            }

            if (includeStartAndEnd)
            {
                return Regex.IsMatch(inputString, string.Format(@"^{0}$", regPattern));
            }
            else
            {
                return Regex.IsMatch(inputString, regPattern);
            }
        }
    }
}
