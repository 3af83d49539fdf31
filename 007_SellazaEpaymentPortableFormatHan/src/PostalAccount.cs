using System;

namespace Sellaza.Epayment.Portable.FormatHandler
{
    /// <summary>
    /// Interface for Postal Account (formerly known as PK Account) validation and handling
    /// </summary>
    internal class PostalAccount
    {
        #region Public members

        /// <summary>
        /// Checks if the input string is a valid string
        /// </summary>
        /// <param name="postalAccountNumber">string to check</param>
        /// <returns>PostalAccountIsValid</returns>
        internal bool IsValid(string postalAccountNumber)
        {
            if (string.IsNullOrEmpty(postalAccountNumber))
            {
                return false;
            }
            
            // Fill XX-YYYYYY-Z format.
            string strAccNumberFormatted = GetDisplayFormat(postalAccountNumber).Replace("-", string.Empty).Trim();
            // Nine digits are required after formatting, so 5-digit undashed accounts, which are
            // returned unpadded, fail here.
            if (strAccNumberFormatted.Length != 9)
            {
                return false;
            }

            int checkSum = ESRFunctions.CalculateCheckSum(strAccNumberFormatted.Substring(0, 8));
            if (checkSum.ToString() != strAccNumberFormatted.Substring(8, 1))
            {
                return false;
            }

            int prefix;
            if (!int.TryParse(strAccNumberFormatted.Substring(0, 2), out prefix))
            {
                return false;
            }

            // Any two-digit prefix from 10 to 99 is accepted, unlike ESR accounts, which are
            // limited to 01 and 03.
            return prefix >= 10 && prefix <= 99;
        }

        /// <summary>
        /// Returns the input ESR account number as a display formatted string.
        /// </summary>
        /// <param name="postalAccountNumber">account number as input</param>
        /// <returns>account number in the display format</returns>
        internal string GetDisplayFormat(string postalAccountNumber)
        {
            return ESRFunctions.GetDisplayFormat(postalAccountNumber);
        }

        /// <summary>
        /// Returns the input ESR account number as a technical formatted string.
        /// </summary>
        /// <param name="postalAccountNumber">account number as input</param>
        /// <returns>account number in the technical format</returns>
        internal string GetTechnicalFormat(string postalAccountNumber)
        {
            return ESRFunctions.GetTechnicalFormat(postalAccountNumber);
        }

        /// <summary>
        /// Gets the account number from the input ESR account number as an integer. Note
        /// that the account is parsed first in the technical format, i.e. removing the
        /// dashes and filling in the zeros so the result is 9-length account number. This
        /// 9-length account number is then converted to an integer.
        /// </summary>
        /// <param name="postalAccountNumber">ESR account number</param>
        /// <returns>the account number as an 32-bit integer</returns>
        internal int GetAccountNumber(string postalAccountNumber)
        {
            // int.Parse throws when the technical format is not purely numeric.
            return int.Parse(GetTechnicalFormat(postalAccountNumber));
        }
        #endregion
    }
}
