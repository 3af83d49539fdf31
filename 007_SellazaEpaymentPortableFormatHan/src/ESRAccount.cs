using System;

namespace Sellaza.Epayment.Portable.FormatHandler
{
    /// <summary>
    /// Interface for ESR-account validation and handling
    /// </summary>
    internal class ESRAccount
    {
        #region Public members

        /// <summary>
        /// Verifies the account with formalistic checking (i.e. length and checksum)
        /// The following checks are performed:
        /// - Special account handling (See description of FormatTechnical)
        /// - Checksum verification
        /// </summary>
        /// <param name="esrAccountNumber">account number as formatted string</param>
        /// <returns>true if formatted correctly, which includes checksum verification, otherwise false</returns>
        internal bool IsValid(string esrAccountNumber)
        {
            // The error message and currency are discarded; use the overload with out parameters
            // to obtain them.
            string errorMessage = string.Empty;
            string currency = string.Empty;
            return ESRFunctions.VerifyEsrAccount(ref errorMessage, ref currency, esrAccountNumber);
        }

        /// <summary>
        /// Verifies the account with formalistic checking (i.e. length and checksum)
        /// The following checks are performed:
        /// - Special account handling (See description of FormatTechnical)
        /// - Checksum verification
        /// Also returns the currency if the account is valid. Error message is set if the account is not valid
        /// </summary>
        /// <param name="esrAccountNumber">account number as formatted string</param>
        /// <param name="currency">currency information if the account is valid</param>
        /// <param name="errorMessage">error message if the account is not valid</param>
        /// <returns>true if formatted correctly, which includes checksum verification, otherwise false</returns>
        internal bool IsValid(string esrAccountNumber, out string currency, out string errorMessage)
        {
            errorMessage = string.Empty;
            currency = string.Empty;
            // On failure, errorMessage carries the resource text and currency may already be set
            // to "CHF" or "EUR".
            if (!ESRFunctions.VerifyEsrAccount(ref errorMessage, ref currency, esrAccountNumber))
            {
                return false;
            }

            return true;
        }

        
        /// <summary>
        /// Returns the input ESR account number as a display formatted string.
        /// </summary>
        /// <param name="esrAccountNumber">account number as input</param>
        /// <returns>ESR account number in the display format.</returns>
        internal string GetDisplayFormat(string esrAccountNumber)
        {
            return ESRFunctions.GetDisplayFormat(esrAccountNumber);
        }
        
        /// <summary>
        /// Returns the input ESR account number as a technical formatted string.
        /// </summary>
        /// <param name="esrAccountNumber">account number as input</param>
        /// <returns>ESR account number in the technical format.</returns>
        internal string GetTechnicalFormat(string esrAccountNumber)
        {
            return ESRFunctions.GetTechnicalFormat(esrAccountNumber);
        }
        

        /// <summary>
        /// Gets the account number from the input ESR account number as an integer. If
        /// 5-length account number was provided, then 5-length account number is returned.
        /// Otherwise the account is parsed first in the technical format, i.e. removing
        /// the dashes and filling in the zeros so the result is 9-length account number.
        /// This 9-length account number is then converted to an integer.
        /// </summary>
        /// <param name="esrAccountNumber">ESR account number</param>
        /// <returns>the account number as an 32-bit integer</returns>
        internal int GetAccountNumber(string esrAccountNumber)
        {
            // int.Parse throws on non-digit input, or when GetTechnicalFormat returns its input
            // unchanged because the length was out of range.
            return int.Parse(ESRFunctions.GetTechnicalFormat(esrAccountNumber));
        }

        /// <summary>
        /// Get currency of the account number (CHF or EUR)
        /// </summary>
        /// <param name="esrAccountNumber">ESR account number</param>
        /// <returns>currency</returns>
        internal string GetEsrAccountCurrency(string esrAccountNumber)
        {
            // Inputs shorter than 3 characters give an empty string rather than a default
            // currency.
            if (string.IsNullOrEmpty(esrAccountNumber)
                || esrAccountNumber.Length < 3)
            {
                return string.Empty;
            }

            string currency = "CHF";

            // Only the first two characters are checked, so both "03-..." and "03..." count as
            // EUR.
            if (esrAccountNumber.Substring(0, 2).Equals("03")) // EUR account
            {
                currency = "EUR";
            }

            return currency;
        }
        #endregion
    }
}
