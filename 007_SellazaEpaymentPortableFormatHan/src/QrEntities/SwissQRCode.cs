/*
 * Turns a Swiss QR code text payload into one object made of nine section objects, checks it, and
 * writes it back out as text. Parse strips one optional trailing tab and matches the whole string
 * against a single regex; that regex is built once, on first use, from the group patterns of the
 * sections and kept in a static field. Each section then reads its own groups from the same Match.
 * Validate runs every section's check into one shared list of rule names and then adds a check
 * that spans two sections. The sections are handled in the same fixed order in the constructor,
 * the regex, Parse, Validate and StringValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    ///<summary>
    /// http://www.six-interbank-clearing.com/de/standardization_qr-bill.html
    /// http://www.six-interbank-clearing.com/de/dam/downloads/standardization/ig-qr-bill-de.pdf
    /// http://www.six-interbank-clearing.com/de/dam/downloads/kundensegment/ig-de-IR_IID_XML.pdf
    /// http://www.paymentstandards.ch/dam/downloads/ig-qr-bill-de.pdf
    ///</summary> 
    public class SwissQRCode
    {
        #region Constructors
        /// <summary>
        /// Standard Constructor
        /// </summary>
        internal SwissQRCode()
        {
            // Every section exists from the start, so Parse can read their pattern strings and
            // Validate and StringValue never meet a null section.
            Header = new Header();
            CreditorInformation = new CreditorInformation();
            Creditor = new Creditor();
            DefinitiveCreditor = new DefinitiveCreditor();
            PaymentInformation = new PaymentInformation();
            Debitor = new Debitor();
            PaymentReference = new PaymentReference();
            AdditionalInfo = new AdditionalInformation();
            AlternativePaymentMethods = new AlternativePaymentMethods();
        }
        #endregion
        #region Public Constants
        /// <summary>
        /// Parse rejects longer input with an ArgumentException before any regex work.
        /// </summary>
        public const int MAX_QR_CODE_DATA_LENGTH = 1158;

        /// <summary>
        /// Prefix for QR IBAN
        /// </summary>
        public const string IBAN_ESR = "IBAN_ESR";

        /// <summary>
        /// Parse strips only one trailing tab.
        /// </summary>
        public const string TERMINATION_STRING = "\t";

        #endregion
        #region Private Fields
        /// <summary>
        /// Shared by all instances and calls; it holds the pattern from whichever instance first
        /// reaches Parse.
        /// </summary>
        private static Regex qrCodeRegex;
        #endregion
        #region Public Methods
        ///<summary>
        ///Factory method: parses strings of QRCode data to SwissQRCode objects.
        ///The input string can end with the termination string "\t"
        ///</summary>
        public static SwissQRCode Parse(string qrCodeString)
        {
            // Empty or null input returns null instead of throwing, the same result as a string
            // that does not match.
            if (string.IsNullOrEmpty(qrCodeString))
            {
                return null;
            }

            // The length is checked before the tab is stripped, so 1158 characters plus a tab
            // (1159) are rejected.
            if (qrCodeString.Length > MAX_QR_CODE_DATA_LENGTH)
            {
                throw new ArgumentException(string.Format("The input string is longer than the maximum {0} allowed length of Swiss QR Code", MAX_QR_CODE_DATA_LENGTH));
            }

            if (qrCodeString.EndsWith(TERMINATION_STRING))
            {
                // Exactly one character is removed: "A\t\t" becomes "A\t".
                qrCodeString = qrCodeString.Substring(0, qrCodeString.Length - 1);
            }

            // Created before the regex because its empty sections supply the pattern fragments.
            SwissQRCode result = new SwissQRCode();

            if (qrCodeRegex == null)
            {
                // Compiled makes later matches faster at a one-time build cost; Singleline lets
                // '.' match newline characters too.
                qrCodeRegex = new Regex(result.RegexPattern, RegexOptions.Compiled | RegexOptions.Singleline); // we need a regex that can run multiple times faster, and I guess the result don't change for many times, so the precompiled Regex save much time. 
            }

            Match m = qrCodeRegex.Match(qrCodeString);

            if (!m.Success)
            {
                return null;
            }

            // All sections read from the same Match object, in payload order.
            result.Header.Parse(m);
            result.CreditorInformation.Parse(m);
            result.Creditor.Parse(m);
            result.DefinitiveCreditor.Parse(m);
            result.PaymentInformation.Parse(m);
            result.Debitor.Parse(m);
            result.PaymentReference.Parse(m);
            result.AdditionalInfo.Parse(m);
            result.AlternativePaymentMethods.Parse(m);

            return result;
        }


        /// <summary>
        /// Create en empty instance
        /// </summary>
        /// <returns></returns>
        public static SwissQRCode CreateEmpty()
        {
            // Gives callers outside the assembly an instance with all sections empty, since the
            // constructor is internal.
            return new SwissQRCode();
        }

        ///<summary>
        ///validate
        ///</summary> 
        public bool Validate(
            List<string> brokenRules)
        {
            //Create empty broken rule messages collection if no one was provided
            List<string> violations = (brokenRules != null) ? brokenRules : new List<string>();

            //Validate all parts
            this.Header.Validate(violations);
            this.CreditorInformation.Validate(violations);
            this.Creditor.Validate(violations);
            this.DefinitiveCreditor.Validate(violations);
            this.PaymentInformation.Validate(violations);
            this.Debitor.Validate(violations);
            this.PaymentReference.Validate(violations);
            AdditionalInfo.Validate(violations);
            // All sections write to the same list, so the cross-check below can see entries they
            // added.
            this.AlternativePaymentMethods.Validate(violations);

            //Special cross component/object dependent validation
            ValidateQRIbanHasRequiredQRReference(violations);

            // If the caller's list already held entries, this returns false even when nothing new
            // was added.
            return !violations.Any(); //is qr class valid
        }

        /// <summary>
        /// A QR-IBAN needs reference type "QRR", and "QRR" needs a QR-IBAN. This is skipped when
        /// the list already holds the exact string "IBAN" or "Reference", so it never adds them
        /// twice. Example: a QR-IBAN with reference type "SCOR" adds both "IBAN" and "Reference".
        /// </summary>
        private void ValidateQRIbanHasRequiredQRReference(List<string> violations)
        {
            if (violations.Contains("IBAN") || violations.Contains("Reference"))
            {
                return;
            }
            // The first clause is a QR-IBAN with a type that is missing or not "QRR". The second
            // is "QRR" with an IBAN that is not a QR-IBAN. The comparison is case-sensitive, so
            // "qrr" does not count as "QRR".
            if ((IBANFunc.IsSwissQRIBAN(CreditorInformation.Iban) && (String.IsNullOrWhiteSpace(PaymentReference.ReferenceType) || PaymentReference.ReferenceType != "QRR")) ||
                (!String.IsNullOrWhiteSpace(PaymentReference.ReferenceType) && PaymentReference.ReferenceType == "QRR" && !IBANFunc.IsSwissQRIBAN(CreditorInformation.Iban)))
            {
                violations.Add("IBAN");
                violations.Add("Reference");
            }
        }
        #endregion
        #region Public Properties
        #region Regex Patterns
        /// <summary>
        /// The section patterns are joined in payload order. It must list sections in the same
        /// order Parse reads them.
        /// </summary>
        private string RegexPattern
        {
            get
            {
                return RegexPatterns.Concatenate(true
                   , this.Header.GroupRegexPattern
                   , this.CreditorInformation.GroupRegexPattern
                   , this.Creditor.GroupRegexPattern
                   , this.DefinitiveCreditor.GroupRegexPattern
                   , this.PaymentInformation.GroupRegexPattern
                   , this.Debitor.GroupRegexPattern
                   , this.PaymentReference.GroupRegexPattern
                   , AdditionalInfo.GroupRegexPattern
                   , this.AlternativePaymentMethods.GroupRegexPattern
                   );
            }
        }
        #endregion
        #region Data Structure (Getters and Setters)
        public Header Header { get; set; }
        public CreditorInformation CreditorInformation { get; set; }
        public Creditor Creditor { get; set; }
        public DefinitiveCreditor DefinitiveCreditor { get; set; }
        public PaymentInformation PaymentInformation { get; set; }
        public Debitor Debitor { get; set; }
        public PaymentReference PaymentReference { get; set; }
        public AdditionalInformation AdditionalInfo { get; set; }
        public AlternativePaymentMethods AlternativePaymentMethods { get; set; }
        #endregion
        #region Parsed Parameters Getters
        /// <summary>
        /// Joins the nine section texts with eight CRLF separators; neither a trailing separator
        /// nor the termination tab is added.
        /// </summary>
        public virtual String StringValue
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(Header.StringValue); 
                sb.Append("\r\n");
                sb.Append(CreditorInformation.StringValue);
                sb.Append("\r\n");
                sb.Append(Creditor.StringValue);
                sb.Append("\r\n");
                sb.Append(DefinitiveCreditor.StringValue);
                sb.Append("\r\n");
                sb.Append(PaymentInformation.StringValue);
                sb.Append("\r\n");
                sb.Append(Debitor.StringValue);
                sb.Append("\r\n");
                sb.Append(PaymentReference.StringValue);
                sb.Append("\r\n");
                sb.Append(AdditionalInfo.StringValue);
                sb.Append("\r\n");
                sb.Append(AlternativePaymentMethods.StringValue);

                return sb.ToString();
            }
        }
        #endregion
        #endregion
    }
}
