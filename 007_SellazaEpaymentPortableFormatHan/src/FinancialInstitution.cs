using Sellaza.Epayment.DotNetExtensions;
using System;
using System.Text.RegularExpressions;

namespace Sellaza.Epayment.Portable.FormatHandler
{
    /// <summary>
    /// Class used to provide functions about financial institutions
    /// </summary>
    public static class FinancialInstitution
    {
        /// <summary>
        /// Returns true if the input value is a valid Bank Identifier Code (BIC)
        /// </summary>
        /// <param name="value">string to be evaluated</param>
        /// <returns>true or false</returns>
        public static bool IsBICValid(string value)
        {
            const string VALID_BIC_PATTERN_SHORT = "[A-Z]{6,6}[A-Z2-9][A-NP-Z0-9]";    // (BIC @ 8 chars)
            const string VALID_BIC_PATTERN_LONG = "[A-Z]{6,6}[A-Z2-9][A-NP-Z0-9]([A-WYZ0-9][A-Z0-9]{2,2}|[X]{3,3})";     // (BIC @ 11 chars)

            // null check
            if (value == null)
            {
                return false;
            }

            // remove white spaces and set upper case.
            value = value.RemoveWhitespace().ToUpper();

            // Only lengths 8 and 11 are accepted, after whitespace has been removed.
            switch (value.Length)
            {
                case 8:
                    return Regex.IsMatch(value, VALID_BIC_PATTERN_SHORT);

                case 11:
                    return Regex.IsMatch(value, VALID_BIC_PATTERN_LONG);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Parses a whitespace trimmed bank clearing number or a postal clearing number to a unified shortest possible representation.
        /// 
        /// Bank clearing numbers starting with 07 or 08, is a Post Finance Bank number. 
        /// The (postal) replacement is the last five digits without leading zero's.
        /// 
        /// The other clearing numbers are on this form: SXXXXY -- where Y is a checksum digit.
        /// The S (first digit) indicates the number of significant digits in the clearing number:
        /// S&lt;=5 : 3, S == 6 : 4, S == 7 : 5, S == 8 : 5, and S == 9 : 4.
        /// </summary>
        /// <param name="theClearingNumber">The bank or postal account to be parsed.</param>
        /// <returns>null on invalid clearing number string, otherwise the unified clearing number representation</returns>
        public static string ParseClearingNumber(string theClearingNumber)
        {   
            // Trim is called on the raw argument, so a null value throws instead of returning
            // null.
            if (!string.IsNullOrEmpty(theClearingNumber.Trim()))
            {
                theClearingNumber = theClearingNumber.Trim();

                if (Regex.IsMatch(theClearingNumber, "^[0-9]{5,}$")) // Match at least five 0-9 chars only
                {
                    string firstTwoDigits = theClearingNumber.Substring(0, 2);

                    // Post Finance Bank number
                    if ((firstTwoDigits == "07") || (firstTwoDigits == "08"))
                    {
                        // Substring(2, 5) needs at least 7 digits, a shorter 07/08 number is not
                        // valid. For example "0800012" gives "12".
                        return theClearingNumber.Length >= 7 ? theClearingNumber.Substring(2, 5).TrimStart(new char[] { '0' }) : null;
                    }

                    // All clearing numbers number is on this general form: SXXXXX, where S is number of significant digits.
                    // Only the first five digits are considered.
                    theClearingNumber = theClearingNumber.Substring(0,5);

                    char firstDigit="0"[0];
                    if (theClearingNumber.Length >= 1)
                    {
                        // first digit
                        firstDigit = theClearingNumber[0];
                    }

                    // firstDigit is '1' or '2',
                    if ((firstDigit == '1') || (firstDigit == '2'))
                    {
                        return theClearingNumber.Substring(0, 3);
                    }

                    // firstDigit is '4'
                    if (firstDigit == '4')
                    {
                        return theClearingNumber.Substring(0, 4);
                    }

                    // firstDigit is '5'
                    if ((firstDigit == '5') && (theClearingNumber[3] == '0'))
                    {
                        return theClearingNumber.Substring(0, 3);
                    }

                    if (firstDigit == '5')
                    {
                        return theClearingNumber.Substring(0, 4);
                    }

                    // firstDigit is '6'
                    if ((firstDigit == '6') && (theClearingNumber[4] == '0'))
                    {
                        return theClearingNumber.Substring(0, 4);
                    }

                    if (firstDigit == '6')
                    {
                        return theClearingNumber.Substring(0, 5);
                    }

                    // firstDigit is '7'
                    if ((firstDigit == '7') &&
                        (theClearingNumber.Substring(3, 2) == "00"))
                    {
                        return theClearingNumber.Substring(0, 3); 
                    }

                    if (firstDigit == '7')
                    {
                        return theClearingNumber.Substring(0, 5);
                    }

                    // firstDigit is '8'
                    if ((firstDigit == '8') && (int.Parse(theClearingNumber) < 82000))
                    {
                        return theClearingNumber.Substring(0, 5);
                    }

                    if ((firstDigit == '8') && (int.Parse(theClearingNumber) < 89000) && (theClearingNumber[4] == '0'))
                    {
                        return theClearingNumber.Substring(0, 4);
                    }

                    if ((firstDigit == '8') && (int.Parse(theClearingNumber) < 89000))
                    {
                        return theClearingNumber.Substring(0, 5);
                    }

                    // From 89000 upward, five digits are kept, the same result as for numbers
                    // below 82000.
                    if (firstDigit == '8')
                    {
                        return theClearingNumber.Substring(0, 5);
                    }

                    // firstDigit is '9'
                    if (firstDigit == '9')
                    {
                        return theClearingNumber.Substring(0, 4);
                    }
                }
            }

            // Input clearing number string was not valid, hence returning null.
            return null;
        }

        /// <summary>
        /// Returns a BICData object according to the input BIC format.
        /// </summary>
        /// <param name="theBic">BIC</param>
        /// <returns>BicData object</returns>
        public static BicData GetBicData(string theBic)
        {
            if (string.IsNullOrEmpty(theBic))
            {
                // The string given here is taken as the parameter name, not as the message.
                throw new ArgumentNullException("Argument cannot be null or empty string");
            }

            // Remove any white spaces
            theBic = theBic.RemoveWhitespace();

            // To upper case
            string strBic = theBic.ToUpper();

            // Validation runs on the normalised value, so lower-case input or input with spaces is
            // accepted.
            if(!IsBICValid(strBic))
            {
                throw new ArgumentException("The argument must be valid BIC");
            }

            BicData bicData = new BicData();
            bicData.BankCode = strBic.Substring(0, 4);        // NNNN DD DD XXX
            bicData.CountryCode = strBic.Substring(4, 2);     // NNNN NN DD XXX
            bicData.Citycode = strBic.Substring(6, 2);        // NNNN NN NN XXX
            // An 8-character BIC gives an empty BranchCode.
            bicData.BranchCode = strBic.Substring(8);         // NNNN NN NN NNN

            return bicData;
        }
    }
}
