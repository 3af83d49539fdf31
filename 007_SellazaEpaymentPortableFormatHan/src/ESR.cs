using System;
using Sellaza.Epayment.Portable.FormatHandler.Resources;

namespace Sellaza.Epayment.Portable.FormatHandler
{
    /// <summary>
    /// Provides ESR number generation and handling, based on the member and invoice number
    /// </summary>
    public class ESR
    {
        /// <summary>
        /// Converts an alphanumeric member number and alphanumeric account number to an ESR-reference number
        /// </summary>
        /// <param name="memberNumber">Alphanumberic member number</param>
        /// <param name="invoiceNumber">Alphanumberic Invoice number</param>
        /// <returns>Returns a numeric ESR reference number</returns>
        /// <example>
        /// How to convert the parameters to an ESR reference number
        /// <code>
        /// string refnumber = ESR.ConvertToReferenceNumber("0555555", "00012345");
        /// </code>
        /// </example>
        /// <exception cref="System.FormatException">If length of input parametres are too long a Format Exception is thrown</exception>        
        public static string ConvertToReferenceNumber(string memberNumber, string invoiceNumber)
        {
            // The public wrappers turn the bool-and-message result of the private helpers into a
            // FormatException carrying that message.
            string errorMessage = string.Empty;
            string esr_reference_nr = string.Empty;

            // A null memberNumber or invoiceNumber is not checked here and fails inside
            // CreateReferenceNumber on .Length.
            if (!ESR.CreateReferenceNumber(ref errorMessage, memberNumber, invoiceNumber, ref esr_reference_nr))
            {
                throw new FormatException(errorMessage);
            }

            return esr_reference_nr;
        }

        /// <summary>
        /// Converts an alphanumeric member number and alphanumeric account number to an ESR-reference number
        /// </summary>
        /// <param name="invoiceNumber">Alphanumberic Invoice number</param>
        /// <returns>Returns a numeric ESR reference number</returns>
        /// <example>
        /// How to convert the parameters to an ESR reference number
        /// <code>
        /// string refnumber = ESR.ConvertToReferenceNumber("00012345");
        /// </code>
        /// </example>
        /// <exception cref="System.FormatException">If length of input parameters are too long a Format Exception is thrown</exception>        
        public static string ConvertToReferenceNumber(string invoiceNumber)
        {
            string errorMessage = string.Empty;
            string esr_reference_nr = string.Empty;

            // An empty member number makes the invoice number fill all 26 positions before the
            // check digit, so "12345" gives 21 zeros, then 12345, then the check digit.
            if (!ESR.CreateReferenceNumber(ref errorMessage, "", invoiceNumber, ref esr_reference_nr))
            {
                throw new FormatException(errorMessage);
            }

            return esr_reference_nr;
        }
 
        /// <summary>
        /// Converts an alphanumeric member number and alphanumeric account number to an ESR-reference number
        /// in display format.
        /// </summary>
        /// <param name="memberNumber">Alphanumberic member number</param>
        /// <param name="invoiceNumber">Alphanumberic Invoice number</param>
        /// <returns>Returns a numeric ESR reference number in display format</returns>
        /// <example>
        /// How to convert the parameters to an ESR reference number
        /// <code>
        /// string refnumber = ESR.ConvertToReferenceNumberFormat("0555555", "00012345");
        /// </code>
        /// </example>
        /// <exception cref="System.FormatException">If length of input parametres are too long a Format Exception is thrown</exception>        
        public static string ConvertToReferenceNumberFormat(string memberNumber, string invoiceNumber)
        {
            string errorMessage = string.Empty;
            string esr_reference_nr = string.Empty;

            if (!ESR.CreateReferenceNumber(ref errorMessage, memberNumber, invoiceNumber, ref esr_reference_nr))
            {
                throw new FormatException(errorMessage);
            }

            // The 27-digit result is grouped from the right into blocks of five, giving "xx xxxxx
            // xxxxx xxxxx xxxxx xxxxx".
            return ESRFunctions.DisplayFormatRN(esr_reference_nr);
        }

        /// <summary>
        /// Converts an alphanumeric member number and alphanumeric account number to an ESR-reference number
        /// in display format.
        /// </summary>
        /// <param name="invoiceNumber">Alphanumberic Invoice number</param>
        /// <returns>Returns a numeric ESR reference number in display format</returns>
        /// <example>
        /// How to convert the parameters to an ESR reference number
        /// <code>
        /// string refnumber = ESR.ConvertToReferenceNumberFormat("00012345");
        /// </code>
        /// </example>
        /// <exception cref="System.FormatException">If length of input parametres are too long a Format Exception is thrown</exception> 
        public static string ConvertToReferenceNumberFormat(string invoiceNumber)
        {
            string errorMessage = string.Empty;
            string esr_reference_nr = string.Empty;

            if (!ESR.CreateReferenceNumber(ref errorMessage, "", invoiceNumber, ref esr_reference_nr))
            {
                throw new FormatException(errorMessage);
            }

            return ESRFunctions.DisplayFormatRN(esr_reference_nr);
        }

        /// <summary>
        /// Converts an esr account number, a member number, an alphanumeric account number and an amount, to an ESR-codeline.
        /// </summary>
        /// <param name="account">Account number</param>
        /// <param name="memberNumber">Alphanumberic member number</param>
        /// <param name="invoiceNumber">Alphanumberic Invoice number</param>
        /// <param name="amount">Amount (Code line cleared for payment if amount > 0 )</param>
        /// <param name="currency">(optional) three character Currency identifier (CHF is default)</param>
        /// <returns>Returns an ESR-codeline</returns>
        /// <example>
        /// How to convert the parameters to an ESR codeline
        /// <code>
        /// string codeline = ESR.ConvertToCodeline("010250001", "0555555", "00012345", (decimal)200.56);
        /// </code>
        /// </example>
        /// <exception cref="System.FormatException">If length of input parameters are too long or in the wrong format, a Format Exception is thrown</exception> 
        public static string ConvertToCodeline(string account, string memberNumber, string invoiceNumber, decimal amount, string currency = "CHF")
        {
            string errorMessage = string.Empty;
            string codeline = string.Empty;

            // The currency argument must equal the currency derived from the account prefix ("03"
            // gives EUR, anything else CHF), otherwise the call fails with FaultyCurrency.
            if (!ESR.CreateCodeline(ref errorMessage, account, currency, memberNumber, invoiceNumber, amount, ref codeline))
            {
                throw new FormatException(errorMessage);
            }

            return codeline;
        }

        /// <summary>
        /// Converts an esr account number, a member number, an alphanumeric account number into an ESR-codeline.
        /// </summary>
        /// <param name="account">Account number</param>
        /// <param name="memberNumber">Alphanumeric member number</param>
        /// <param name="invoiceNumber">Alphanumeric Invoice number</param>
        /// <param name="currency">(optional) three character Currency identifier (CHF is default)</param>
        /// <returns>Returns an ESR-codeline with amount set to blank</returns>
        /// <example>
        /// How to convert the parameters to an ESR codeline
        /// <code>
        /// string codeline = ESR.ConvertToCodeline("010250001", "0555555", "00012345");
        /// </code>
        /// </example>
        /// <exception cref="System.FormatException">If length of input parameters are too long or in the wrong format, a Format Exception is thrown</exception> 
        public static string ConvertToCodeline(string account, string memberNumber, string invoiceNumber, string currency = "CHF")
        {
            string errorMessage = string.Empty;
            string codeline = string.Empty;

            // Passing 0 as the amount is how the amount-less codeline is requested; the amount
            // itself is handled by CodeLine.
            if (!ESR.CreateCodeline(ref errorMessage, account, currency, memberNumber, invoiceNumber, 0.0M, ref codeline))
            {
                throw new FormatException(errorMessage);
            }

            return codeline;
        }

        /// <summary>
        /// Converts an esr account number, a numeric reference number, an alphanumeric account number and an amount, to an ESR-codeline.
        /// </summary>
        /// <param name="account">Account number</param>
        /// <param name="referenceNumber">Numberic ESR reference number</param>
        /// <param name="amount">Amount (Code line cleared for payment if amount > 0)</param>
        /// <param name="currency">(optional) three character Currency identifier (CHF is default)</param>
        /// <returns>Returns an ESR-codeline</returns>
        /// <example>
        /// How to convert the parameters to an ESR codeline
        /// <code>
        /// string codeline = ESR.ConvertReferenceNrToCodeline("010250001", "0555555000000000000012345", (decimal)200.56);
        /// </code>
        /// </example>
        /// <exception cref="System.FormatException">If length of input parameters are too long or in the wrong format, a Format Exception is thrown</exception> 
        public static string ConvertReferenceNrToCodeline(string account, string referenceNumber, decimal amount, string currency = "CHF")
        {
            string errorMessage = string.Empty;
            string codeline = string.Empty;

            // Unlike ConvertToCodeline, the reference number is taken as given and only checked,
            // not built from member and invoice numbers.
            if (!ESR.CreateCodelineWithReferenceNr(ref errorMessage, account, currency, referenceNumber, amount, ref codeline))
            {
                throw new FormatException(errorMessage);
            }

            return codeline;
        }

        /// <summary>
        /// Converts an esr account number, a numeric reference number, an alphanumeric account number into an ESR-codeline.
        /// </summary>
        /// <param name="account">Account number</param>
        /// <param name="referenceNumber">Numberic ESR reference number</param>
        /// <param name="currency">(optional) three character Currency identifier (CHF is default)</param>
        /// <returns>Returns an ESR-codeline with amount set to blank</returns>
        /// <example>
        /// How to convert the parameters to an ESR codeline
        /// <code>
        /// string codeline = ESR.ConvertReferenceNrToCodeline("010250001", "0555555000000000000012345");
        /// </code>
        /// </example>
        /// <exception cref="System.FormatException">If length of input parameters are too long or in the wrong format, a Format Exception is thrown</exception> 
        public static string ConvertReferenceNrToCodeline(string account, string referenceNumber, string currency = "CHF")
        {
            string errorMessage = string.Empty;
            string codeline = string.Empty;

            if (!ESR.CreateCodelineWithReferenceNr(ref errorMessage, account, currency, referenceNumber, 0.0M, ref codeline))
            {
                throw new FormatException(errorMessage);
            }

            return codeline;
        }

        #region Private Helper Methods

        /// <summary>
        /// Private function used by the "public" ConvertToReferenceNumber functions.
        /// </summary>
        private static bool CreateReferenceNumber(ref string errorMessage, string memberNumber, string invoiceNumber, ref string referenceNumber)
        {
            // The combined length may not exceed 26 because one check digit is appended to reach
            // the fixed 27-digit reference number.
            errorMessage = string.Empty;

            if (memberNumber.Length + invoiceNumber.Length > 26)
            {
                errorMessage = StringResources.MemberInvoiceNumberToLong;
                return false;
            }

            // Only the invoice number is padded, so the member number always starts the reference.
            // For example "0555555" and "00012345" give 7 + 19 digits, with 11 zeros added in
            // front of the invoice number.
            string RefNrWithoutCheckDigit = memberNumber + (invoiceNumber.PadLeft(26-memberNumber.Length, '0'));
            // The helper returns -1 for a length other than 26 or for any non-digit, so
            // alphanumeric input is rejected here rather than by the length test above.
            int checksum = ESRFunctions.CalculateRefNrCheckSum(RefNrWithoutCheckDigit);

            if (checksum == -1)
            {
                errorMessage = StringResources.FaultyParameters;
                return false;
            }

            // Concatenating the int appends a single digit, because the checksum is always 0 to 9
            // once -1 has been ruled out.
            referenceNumber = RefNrWithoutCheckDigit+checksum;
            return true;
        }

        /// <summary>
        /// Private function used by the "public" ConvertToCodeline functions.
        /// </summary>
        private static bool CreateCodeline(ref string errorMessage, string account, string currency, string memberNumber, string invoiceNumber, decimal amount, ref string codeline)
        {
            errorMessage = string.Empty;

            string currencyFromAccount = string.Empty;
            // Account verification runs before the currency comparison, because
            // currencyFromAccount is only set by this call.
            if (!ESRFunctions.VerifyEsrAccount(ref errorMessage, ref currencyFromAccount, account))
            {
                return false;
            }

            // The comparison is case-sensitive, so "chf" does not match "CHF".
            if (currencyFromAccount != currency)
            {
                errorMessage = StringResources.FaultyCurrency;
                return false;
            }

            string esr_nr = string.Empty;
            if (!ESR.CreateReferenceNumber(ref errorMessage, memberNumber, invoiceNumber, ref esr_nr))
            {
                return false;
            }

            codeline = CodeLine.ConvertToCodelineString(account, esr_nr, amount);
            return true;
        }

        /// <summary>
        /// Private function used by the "public" ConvertReferenceNrToCodeline functions.
        /// </summary>
        private static bool CreateCodelineWithReferenceNr(ref string errorMessage, string account, string currency, string referenceNumber, decimal amount, ref string codeline)
        {
            errorMessage = string.Empty;

            string currencyFromAccount = string.Empty;
            if (!ESRFunctions.VerifyEsrAccount(ref errorMessage, ref currencyFromAccount, account))
            {
                return false;
            }

            if (currencyFromAccount != currency)
            {
                errorMessage = StringResources.FaultyCurrency;
                return false;
            }

            // IsValid strips spaces and truncates to 27 before checking, yet the untrimmed
            // referenceNumber is what goes into the codeline.
            if(!ESRNumber.IsValid(referenceNumber))
            {
                errorMessage = StringResources.FaultyReferenceNum;
                return false;
            }

            // The account is passed in its original form; any normalisation is left to CodeLine.
            codeline = CodeLine.ConvertToCodelineString(account, referenceNumber, amount);
            return true;
        }

        #endregion
    }
}
