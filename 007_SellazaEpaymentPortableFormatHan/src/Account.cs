/*
 * Static entry points for checking and formatting account numbers and payment references. Most
 * methods create a new IBAN, PostalAccount or ESRAccount object on every call and return that
 * object's answer unchanged, so callers never hold an instance. Only the SCOR reference and RS-PID
 * checks do their work in this class, using string rules and arithmetic on the input itself.
 */
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.Portable.FormatHandler.Resources;
using System.Linq;

namespace Sellaza.Epayment.Portable.FormatHandler
{
    public static class Account
    {
        public static bool IsValidBankAccount(string theIban)
        {
            // A new IBAN object is created for every call here and in the other IBAN wrappers
            // below, and nothing is cached between calls.
            var iban = new IBAN();
            return iban.IsValid(theIban);
        }

        public static string GetDisplayFormatBankAccount(string theIban, bool removeNonAlphanumericCharacters = false)
        {
            var iban = new IBAN();
            return iban.GetDisplayFormat(theIban, removeNonAlphanumericCharacters);
        }

        public static string GetTechnicalFormatBankAccount(string theIban, bool removeNonAlphanumericCharacters = false)
        {
            var iban = new IBAN();
            return iban.GetTechnicalFormat(theIban, removeNonAlphanumericCharacters);
        }

        public static string ConvertToIBAN(string theISOCountryCode, string theClearingNumber, string theAccountNumber)
        {
            var iban = new IBAN();
            return iban.ConvertToIBAN(theISOCountryCode, theClearingNumber, theAccountNumber);
        }

        public static IBANData GetIBANData(string theIban, bool removeNonAlphanumericCharacters = false)
        {
            var iban = new IBAN();
            return iban.GetIBANData(theIban, removeNonAlphanumericCharacters);
        }

        public static bool IsSwissBankAccount(string theIban)
        {
            var iban = new IBAN();
            return iban.IsSwissIBAN(theIban);
        }

        public static bool IsIBANSwissPostalAccount(string theIban)
        {
            var iban = new IBAN();
            return iban.IsIBANSwissPostalAccount(theIban);
        }

        public static bool IsValidQrIban(string qrIban)
        {
            var iban = new IBAN();

            return iban.IsQrIban(qrIban);
        }

        public static bool IsValidQrReference(string qrReference)
        {
            // QR references are judged by the same rule that ESRNumber.IsValid applies to ESR
            // reference numbers; no QR-specific check is added here.
            return ESRNumber.IsValid(qrReference);
        }

        public static bool IsValidSCORReference(string scorReference)
        {
            // Only the plain space character is removed. A null argument throws from Replace
            // before the emptiness test is reached, and tabs or other whitespace are kept and then
            // fail the letter-or-digit test.
            var strippedReference = scorReference.Replace(" ", string.Empty);

            if (string.IsNullOrWhiteSpace(strippedReference))
            {
                return false;
            }

            // The length limit applies to the stripped text, so "RF18 5390 0754 7034" counts as 16
            // characters.
            if (strippedReference.Length > QrEntities.PaymentReference.CREDITOR_REFERENCE_MAX_LENGTH)
            {
                return false;
            }

            // char.IsLetterOrDigit also accepts non-ASCII letters and digits. Only the character
            // class is tested, so the result does not depend on any check digit.
            return strippedReference.All(c => char.IsLetterOrDigit(c));
        }

        public static bool IsValidPostalAccount(string thePostalNumber)
        {
            var postalAccount = new PostalAccount();
            return postalAccount.IsValid(thePostalNumber);
        }

        public static string GetDisplayFormatPostalAccount(string postalAccountNumber)
        {
            var postalAccount = new PostalAccount();
            return postalAccount.GetDisplayFormat(postalAccountNumber);
        }

        public static string GetTechnicalFormatPostalAccount(string postalAccountNumber)
        {
            var postalAccount = new PostalAccount();
            return postalAccount.GetTechnicalFormat(postalAccountNumber);
        }

        public static int GetPostalAccountNumber(string postalAccountNumber)
        {
            var postalAccount = new PostalAccount();
            return postalAccount.GetAccountNumber(postalAccountNumber);
        }

        public static bool IsValidEsrAccount(string theESRNumber)
        {
            var esrAccount = new ESRAccount();
            return esrAccount.IsValid(theESRNumber);
        }

        /// <summary>
        /// Runs the same check as the overload above and also passes out the currency and the error
        /// message that ESRAccount.IsValid reports.
        /// </summary>
        public static bool IsValidEsrAccount(string theESRNumber, out string currency, out string errorMessage)
        {
            var esrAccount = new ESRAccount();
            return esrAccount.IsValid(theESRNumber, out currency, out errorMessage);
        }

        public static string GetDisplayFormatEsrAccount(string esrAccountNumber)
        {
            var esrAccount = new ESRAccount();
            return esrAccount.GetDisplayFormat(esrAccountNumber);
        }

        public static string GetTechnicalFormatEsrAccount(string esrAccountNumber)
        {
            var esrAccount = new ESRAccount();
            return esrAccount.GetTechnicalFormat(esrAccountNumber);
        }

        public static string GetEsrAccountCurrency(string esrAccountNumber)
        {
            var esrAccount = new ESRAccount();
            return esrAccount.GetEsrAccountCurrency(esrAccountNumber);
        }


        public static bool IsValidRsPid(string theRsPid)
        {
            // The checks run in this order so that long.Parse is only reached for 17-character
            // numeric strings that start with 41. A null argument throws at StartsWith.
            if (!theRsPid.StartsWith("41"))
                return false;

            if (!theRsPid.IsNumeric())
                return false;

            if (theRsPid.Length != 17)
                return false;

            // A remainder of 1 after division by 97 is the ISO 7064 MOD 97-10 rule that IBAN check
            // digits also satisfy. A 17-digit number is below 10^17, so it fits in a long.
            if (long.Parse(theRsPid) % 97 != 1)
                return false;

            return true;
        }
    }
}
