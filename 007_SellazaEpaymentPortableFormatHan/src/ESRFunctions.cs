using System;

namespace Sellaza.Epayment.Portable.FormatHandler
{
    /// <summary>
    /// This class contains functions used for ESR account validation and handling
    /// </summary>
    internal class ESRFunctions
    {
        /// <summary>
        /// Array used for modulo 10 recursive calculations based on the ISO 5628-specification
        /// </summary>
        private static string[] recursiveModulo10Table = { "09468271350",
                                        "94682713509",
                                        "46827135098",
                                        "68271350947",
                                        "82713509466",
                                        "27135094685",
                                        "71350946824",
                                        "13509468273",
                                        "35094682712",
                                        "50946827131" };

        /// <summary>
        /// Prefixes used to verify an account number.
        /// This contains the list of all prefixes that are valid.
        /// </summary>
        static private int[] EsrAccountPrefixes = { 1, 3 };

        /// <summary>
        /// Modulo 10 verification
        /// Every digit in a string is substituted using the array. The resulting value is substituted recursive.
        /// The value is compared with the input value
        /// </summary>
        /// <param name="strMod10">Numeric string with length >= 2 to verify</param>
        /// <returns>true if the string has a length >= 2 characters and if the Modulo 10 calculation is equal to the controlsum digit, otherwise false</returns>
        internal static bool Modulo10(string strMod10)
        {
            char _chLS;
            char _chControl;
            char _chZiff;
            int _i;

            // At least one payload digit plus the control digit are needed.
            if (strMod10.Length < 2)
            {
                return false;
            }

            // The numeric check must come before the table lookups, since any other character
            // would index outside the table.
            if (!IsNumericString(strMod10))
            {
                return false;
            }

            char[] _achIN = strMod10.ToCharArray();
            // Retrieve the control sum digit of the string

            _chControl = _achIN[(strMod10.Length) - 1];

            // Calculate the control digit with the modulo 10 method
            _chLS = '0'; //char 48

            // Each table row is the carry state and each column is the next digit. The last
            // character is excluded because it is the control digit being checked.
            for (_i = 0; _i < strMod10.Length - 1; _i++)
            {
                _chZiff = _achIN[_i];
                _chLS = recursiveModulo10Table[_chLS - 48].ToCharArray()[_chZiff - 48];
            }

            // Column 10 of the final row holds the check digit for that carry state.
            _chLS = (recursiveModulo10Table[_chLS - 48].ToCharArray())[10];

            // Compare the control sum digits to the resulting character
            return _chLS == _chControl;
        }

        /// <summary>
        /// Changes a number format of a input PK bank account number and returns it
        /// </summary>
        /// <param name="strKonto">input PK bank account number</param>
        /// <returns>string with formatted account number if input parameter was accepted - otherwise the input string</returns>
        internal static string DisplayFormatTN(string strKonto)
        {
            // If the account is rejected, the ref overload leaves strKonto unchanged, so the input
            // is returned as is.
            DisplayFormatTN(ref strKonto);
            return strKonto;
        }

        /// <summary>
        /// Changes a number format of a input PK bank account number.
        /// </summary>
        /// <param name="strKonto">input PK bank account number</param>
        /// <returns>True if input bank account number is accepted and formatted - otherwise false</returns>
        /// <example>
        /// How to get a formatted version of a technical bank account number:
        /// <code> 
        /// //set demo account number
        /// string bankAccount = "010250001"
        /// 
        /// //If result is true, bankAccount will contain: 01-250001-1
        /// bankAccount = ESRFunctions.DisplayFormatTN(ref bankAccount);
        /// </code>
        /// </example>
        internal static bool DisplayFormatTN(ref string strKonto)
        {
            // Fewer than 4 characters cannot hold a 2-digit prefix, at least one middle digit and
            // a check digit.
            if (strKonto.Length < 4)
            {
                return false;
            }

            string strAccNumberFormatted = strKonto;

            // Remove all "-" and " " characters
            strAccNumberFormatted = strAccNumberFormatted.Replace("-", "");
            strAccNumberFormatted = strAccNumberFormatted.Replace(" ", "");

            // Check for the post office indicators 
            string strBank = strAccNumberFormatted.Substring(0, 2);

            if ((strBank == "01") || (strBank == "03"))
            {
                // Prefixes 01 and 03 split into prefix, middle part and check digit, with leading
                // zeros dropped from the middle. For example "010250001" becomes "01-250001-1" and
                // "010000231" becomes "01-23-1".
                string strPost = strAccNumberFormatted.Substring(2, strAccNumberFormatted.Length - 3);
                strPost = strPost.TrimStart('0');
                string strPruef = strAccNumberFormatted.Substring(strAccNumberFormatted.Length - 1, 1);

                strAccNumberFormatted = string.Format("{0}-{1}-{2}", strBank, strPost, strPruef);
            }
            else
            {
                // Cut leading zeros
                if (strAccNumberFormatted.TrimStart('0').Length > 5)
                {
                    return false;
                }
                else
                {
                    strAccNumberFormatted = strAccNumberFormatted.TrimStart('0');
                }
            }

            strKonto = strAccNumberFormatted;
            return true;
        }

        /// <summary>
        /// Converts an display-formatted PK-bank account into the technical format
        /// </summary>
        /// <param name="strKonto">input bank account number</param>
        /// <returns>srtKonto if input string was accepted and converted - otherwise the input string</returns>
        /// <example>
        /// How to convert a formatted bank account into the technical format:
        /// <code> 
        /// //set demo account number
        /// string bankAccount = "01-250001-1"
        /// 
        /// //bankAccount now contains the value: "01250001000"
        /// bankAccount = ESRFunctions.TransferFormatTN(bankAccount);
        /// </code>
        /// </example>
        internal static string TransferFormatTN(string strKonto)
        {
            string strAccNumberFormatted = strKonto;
            
            // Remove all "-" characters
            strAccNumberFormatted = strAccNumberFormatted.Replace("-", "");

            // Lengths 4 to 9 are the only ones this method converts; anything else is returned
            // unchanged.
            if ((strAccNumberFormatted.Length < 4) || (strAccNumberFormatted.Length > 9))
            {
                return strKonto;
            }

            // Check for the post office indicators 
            string strBank = strAccNumberFormatted.Substring(0,2);

            if ((strBank == "01") || (strBank == "03"))
            {
                string strPost = strAccNumberFormatted.Substring(2, strAccNumberFormatted.Length - 3);
                // The middle part is padded to 6 digits so a 01/03 account becomes 9 digits, for
                // example "01-23-1" becomes "010000231".
                strPost = strPost.PadLeft(6, '0');
                string strPruef = strAccNumberFormatted.Substring(strAccNumberFormatted.Length - 1, 1);

                strAccNumberFormatted = string.Format("{0}{1}{2}",strBank, strPost, strPruef);
            }
            else
            {
                if (strAccNumberFormatted.Length > 5 )
                {
                    return strKonto;
                }

                // A short account of at most 5 digits is padded with zeros to 9 digits.
                strAccNumberFormatted = strAccNumberFormatted.PadLeft(9, '0');
            }
            
            return strAccNumberFormatted;
        }

        /// <summary>
        /// Builds the RN to 27 digit length - pads with zeros at the beginning and creats the display format
        /// </summary>
        /// <param name="strRN">ESR reference number</param>
        /// <returns>reformatted RN or the input string if the function fails</returns>
        internal static string DisplayFormatRN(string strRN)
        {

            if (string.IsNullOrEmpty(strRN))
            {
                return string.Empty;
            }

            // Existing spaces are removed first so that an already formatted number is regrouped
            // rather than double-spaced.
            string result = strRN.Replace(" ", "");
            
            // If user by mistake gives length greater than 27. Then truncate it because 27 length is fixed.
            if (result.Length > 27)
            {
                result = result.Substring(0, 27);                
            }            

            string strTemp = "";
            int iLaenge = result.Length;
            
            // Groups of five are cut from the right, so any shorter group is at the front. For 27
            // digits that gives 2 + 5*5.
            while (iLaenge > 5) // Durch 5 mod. 
            {
                if (strTemp.Length > 0)
                {
                    strTemp = " " + strTemp;
                }
                strTemp = result.Substring(result.Length - 5, 5) + strTemp;
                iLaenge -= 5;
                result = result.Substring(0, iLaenge);
            }

            if (iLaenge > 0)
            {
                if (strTemp.Length > 0)
                {
                    strTemp = " " + strTemp;
                }
                
                strTemp = result + strTemp;
            }

            return strTemp;
        }

        /// <summary>
        /// Converts a formatted post office account number to the display-format and returns it
        /// </summary>
        /// <param name="strKonto">bank account number</param>
        /// <returns>reformatted bankaccount number if accepted as a Post Office bank account number, otherwise the input parameter</returns>
        internal static string DisplayFormatPK(string strKonto)
        {
            DisplayFormatPK(ref strKonto);
            return strKonto;
        }

        /// <summary>
        /// Converts a post office-bank account number into the display format
        /// </summary>
        /// <param name="strKonto">input string</param>
        /// <returns>true if input bank account number was accepted, otherwise false</returns>
        internal static bool DisplayFormatPK(ref string strKonto)
        {
            string strAccNumberFormatted = strKonto;

            // Remove all "-" characters
            strAccNumberFormatted = strAccNumberFormatted.Replace("-", "");

            // Accepted length
            if ((strAccNumberFormatted.Length < 4) || (strAccNumberFormatted.Length > 9))
            {
                return false;
            }

            // A leading zero is rejected, so 01/03 ESR accounts cannot be formatted through this
            // path.
            if (strAccNumberFormatted.Substring(0, 1) == "0")
            {
                return false;
            }

            decimal decNumber;
            // decimal.TryParse is used as a numeric test here, and it accepts some non-digit
            // forms.
            if (decimal.TryParse(strAccNumberFormatted, out decNumber) == false)
            {
                return false;
            }

            string strBank = strAccNumberFormatted.Substring(0, 2);
            string strPost = strAccNumberFormatted.Substring(2, strAccNumberFormatted.Length - 3);
            strPost = strPost.TrimStart('0');
            string strPruef = strAccNumberFormatted.Substring(strAccNumberFormatted.Length - 1, 1);

            strKonto = string.Format("{0}-{1}-{2}", strBank, strPost, strPruef);

            return true;
        }

        /// <summary>
        /// Converts a display-format post office bank account number to a technical bank account number
        /// </summary>
        /// <param name="strKonto">input bank account number</param>
        /// <returns>technical bank account number if conversion was possible - otherwise the input account number</returns>
        internal static string TransferFormatPK(string strKonto)
        {
            string strAccNumberFormatted = strKonto;
            
            // Remove all "-" characters
            strAccNumberFormatted = strAccNumberFormatted.Replace("-", "");

            // Accepted length
            if ((strAccNumberFormatted.Length < 4) || (strAccNumberFormatted.Length > 9))
            {
                return strKonto;
            }

            string strBank = strAccNumberFormatted.Substring(0, 2);
            string strPost = strAccNumberFormatted.Substring(2, strAccNumberFormatted.Length - 3);
            // Unlike TransferFormatTN, every prefix is padded to 9 digits and nothing is rejected
            // for its prefix.
            strPost = strPost.PadLeft(6, '0');
            string strPruef = strAccNumberFormatted.Substring(strAccNumberFormatted.Length - 1, 1);

            strAccNumberFormatted = String.Format("{0}{1}{2}", strBank, strPost, strPruef);

            return strAccNumberFormatted;            
        }

        /// <summary>
        /// Fills the input reference number to be 15 or 27 in length depending on the account number in use.
        /// </summary>
        /// <param name="strTN">ESR-account number</param>
        /// <param name="strRN">ESR Reference Number</param>
        /// <returns>RN in technical format</returns>
        internal static string TransferFormatRN(string strTN, string strRN)
        {
            string result = strRN.Replace(" ", "");

            // A 5-significant-digit account takes a 15-digit reference; every other account takes
            // a 27-digit one.
            if (strTN.TrimStart('0').Length == 5)
            {
                return result.PadLeft(15, '0');
            }

            return result.PadLeft(27, '0');
        }
        
        /// <summary>
        /// Verifies if the input string is only containing characters valid to a numeric string
        /// </summary>
        /// <param name="value">string to check</param>
        /// <returns>true if the string contains only the digits 0-9, otherwise false</returns>
        internal static bool IsNumericString(string value)
        {
            string s = value;

            foreach (char c in s)
            {
                // Only ASCII 0 to 9 pass, unlike char.IsDigit, which also accepts other Unicode
                // digits.
                if ((c < '0') || (c > '9'))
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Returns the input ESR account number as a display formatted string.
        /// </summary>
        /// <param name="accountNumber">account number as input</param>
        /// <returns>ESR account number in the display format.</returns>
        internal static string GetDisplayFormat(string accountNumber)
        {
            // This check is added because if the ESR account number of certain banks is
            // 80-8652-1 then format must be 08652 only.
            // Other ESR account numbers of these banks are numeric and the format of ESR account
            // number is 53029-a, where 'a' is checksum.
            // This behavior seems strange but it is what it is.
            // The check added here handles behavior for this case only.
            if (!accountNumber.Contains("-") && accountNumber.Length == 5)
            {
                return accountNumber;
            }

            string formatted = accountNumber.Replace("-", string.Empty);

            if ((formatted.Length < 4) || (formatted.Length > 9))
            {
                // Parameter could not be parsed, we cannot do a conversion.
                return accountNumber;
            }

            string bankChar = formatted.Substring(0, 2);    // NN xxxxxx x
            string strPost = formatted.Substring(2, formatted.Length - 3); // xx NNNNNN x
            string pruef = formatted.Substring(formatted.Length - 1, 1);   // xx xxxxxx N
            // The middle part is padded to 6 so that the result, once dashes are removed, is 9
            // digits long. For example "1-23-4" becomes "1-000023-4".
            strPost = strPost.PadLeft(6, '0');

            return string.Format("{0}-{1}-{2}", bankChar, strPost, pruef);
        }

        /// <summary>
        /// Returns the input ESR account number as a technical formatted string.
        /// </summary>
        /// <param name="accountNumber">account number as input</param>
        /// <returns>ESR account number in the technical format.</returns>
        internal static string GetTechnicalFormat(string accountNumber)
        {
            // This check is added because if the ESR account number of certain banks is
            // 80-8652-1 then format must be 08652 only.
            // Other ESR account numbers of these banks are numeric and the format of ESR account
            // number is 53029-a, where 'a' is checksum.
            // This behavior seems strange but it is what it is.
            // The check added here handles behavior for this case only.
            if (!accountNumber.Contains("-") && accountNumber.Length == 5)
            {
                return accountNumber;
            }

            string formatted = accountNumber.Replace("-", string.Empty);

            if ((formatted.Length < 4) || (formatted.Length > 9))
            {
                // Parameter could not be parsed, we cannot do a conversion.
                return accountNumber;
            }

            string bankChar = formatted.Substring(0, 2);    // NN xxxxxx x
            string strPost = formatted.Substring(2, formatted.Length - 3); // xx NNNNNN x
            string pruef = formatted.Substring(formatted.Length - 1, 1);   // xx xxxxxx N
            strPost = strPost.PadLeft(6, '0');

            return string.Format("{0}{1}{2}", bankChar, strPost, pruef);
        }

        /// <summary>
        /// Verifies the account with formalistic checking (i.e. length and checksum)
        /// The following checks are performed:
        /// - Special account handling (See description of FormatTechnical)
        /// - Checksum verification
        /// </summary>
        /// <param name="esrAccountNumber">account number as formatted string</param>
        /// <param name="currency">currency information if the account is valid</param>
        /// <param name="errorMessage">error message if the account is not valid</param>
        /// <returns>true if formatted correctly, which includes checksum verification, otherwise false</returns>
        internal static bool VerifyEsrAccount(ref string errorMessage, ref string currency, string esrAccountNumber)
        {
            int checkSum = 0;
            errorMessage = string.Empty;
            // The currency defaults to CHF and is overwritten only for a "03" prefix.
            currency = "CHF";

            if (esrAccountNumber == null || esrAccountNumber.Length < 3)
            {
                errorMessage = Resources.StringResources.FormatAccount;
                return false;
            }

            // This check is added because if the ESR account number of certain banks is
            // 80-8652-1 then format must be 08652 only.
            // Other ESR account numbers of these banks are numeric and the format of ESR account
            // number is 53029-a, where 'a' is checksum.
            // This behavior seems strange but it is what it is.
            // The check added here handles behavior for this case only.
            if (!esrAccountNumber.Contains("-") && esrAccountNumber.Length == 5)
            {
                if (!IsNumericString(esrAccountNumber))
                {
                    errorMessage = Resources.StringResources.FormatAccount;
                    return false;
                }

                // In the 5-digit form, the first four digits carry the check digit in the fifth
                // position.
                checkSum = CalculateCheckSum(esrAccountNumber.Substring(0, 4));

                if (checkSum.ToString() != esrAccountNumber.Substring(4, 1))
                {
                    errorMessage = Resources.StringResources.ChecksumAccount;
                    return false;
                }
                
                // The 5-digit path returns before the prefix check, so EsrAccountPrefixes does not
                // apply to it.
                return true;
            }

            // Fill ESR account number in the display format and remove the dashes
            string displayFormattedAccount = GetDisplayFormat(esrAccountNumber).Replace("-", string.Empty).Trim();
            // The prefix is read from the raw input, which may have different characters from
            // displayFormattedAccount.
            string bankChar = esrAccountNumber.Substring(0, 2);

            if (bankChar.Equals("03"))  // EUR account
            {
                currency = "EUR";
            }

            if (displayFormattedAccount.Length != 9)
            {
                errorMessage = Resources.StringResources.FormatAccount;
                return false;
            }

            // The checksum covers the first 8 of the 9 digits, including the prefix.
            checkSum = CalculateCheckSum(displayFormattedAccount.Substring(0, 8));

            if (checkSum.ToString() != displayFormattedAccount.Substring(8, 1))
            {
                errorMessage = Resources.StringResources.ChecksumAccount;
                return false;
            }

            int prefix;
            if (!int.TryParse(displayFormattedAccount.Substring(0, 2), out prefix))
            {
                errorMessage = Resources.StringResources.FormatAccount;
                return false;
            }

            // Only prefixes 01 and 03 are accepted. A correct checksum with another prefix returns
            // false with the format error message.
            if (!Array.Exists(EsrAccountPrefixes, item => item == prefix))
            {
                errorMessage = Resources.StringResources.FormatAccount;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Calculates the RN-checksum digit corresponding to the modulo 10 method
        /// </summary>
        /// <param name="esrAccountNumber">input string</param>
        /// <returns>checksum digit</returns>
        internal static int CalculateCheckSum(string esrAccountNumber)
        {
            // For a non-digit, -1 is returned. Because a digit never renders as "-1", callers that
            // compare against a character see a mismatch.
            int[] modulo10Table = {0, 9, 4, 6, 8, 2, 7, 1, 3, 5};
           
            int result = 0;

            foreach (char ch in esrAccountNumber)
            {
                if (!char.IsDigit(ch))
                {
                    return -1;
                }

                // This is a carry-table mod 10. The running value is looked up in the table after
                // each digit is added.
                result = modulo10Table[(result + ch - '0') % 10];
            }

            // For example, with the input "0", the table gives 0, so the check digit is (10 - 0) %
            // 10 = 0.
            return (10 - result) % 10;
        }

        /// <summary>
        /// Calculates the RN-checksum digit corresponding to the modulo 10 method
        /// </summary>
        /// <param name="referenceNumberWithoutCheckDigit">Input string for calculation</param>
        /// <returns>checksum digit</returns>
        internal static int CalculateRefNrCheckSum(string referenceNumberWithoutCheckDigit)
        {
            // Exactly 26 digits are required, so callers must pad before calculating the check
            // digit.
            if (referenceNumberWithoutCheckDigit.Length != 26)
            {
                return -1;
            }

            if (!IsNumericString(referenceNumberWithoutCheckDigit))
            {
                return -1;
            }

            char chLS;
            char[] anIN = referenceNumberWithoutCheckDigit.ToCharArray();

            chLS = '0'; //char 48

            for (int i = 0; i < referenceNumberWithoutCheckDigit.Length; i++)
            {
                char chDigit = anIN[i];

                chLS = (recursiveModulo10Table[chLS - 48].ToCharArray())[chDigit - 48];
            }

            // The check digit comes from column 10 of the table, the same final step as in
            // Modulo10, so a number built here passes Modulo10.
            chLS = (recursiveModulo10Table[chLS - 48].ToCharArray())[10];

            return Convert.ToInt32(chLS)-48;
        }
    }
}
