using System.Collections.Generic;
using System.Linq;

namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    /// <summary>
    /// From wiki: 
    /// kontoinhaber, creancier revealee
    /// Konto IBAN, account IBAN, compte IBAN 
    /// </summary>
    public class CreditorInformation : GroupBase
    {
        /// <summary>
        /// Constant for Iban
        /// </summary>
        public const string IBAN = "IBAN";

        /// <summary>
        /// IBAN prefix swiss
        /// </summary>
        public const string IBAN_PREFIX_SWISS = "CH";

        /// <summary>
        /// IBAN prefix Licchtenstein
        /// </summary>
        public const string IBAN_PREFIX_LICHTENSTEIN = "LI";
        
        /// <summary>
        ///   Get the   Rules
        /// </summary>
        private static GroupRule singletonGroupRule;

        /// <summary>
        /// Account of the creditor
        /// International Bank Account Number acc. to ISO 13616
        /// </summary>
        public string Iban
        {
            // IBAN is stored under the key "IBAN"; this class uses the same constant for its rule
            // and its broken-rule entry.
            get { return GetPropertyValue(CreditorInformation.IBAN); }
            set { SetProperty(CreditorInformation.IBAN, value); }
        }

        /// <summary>
        /// Get the Rules
        /// </summary>
        protected override GroupRule Rules
        {
            get { return singletonGroupRule; }
        }

        /// <summary>
        /// This method is called in static constructor.
        /// Only once time per static http://stackoverflow.com/questions/3403854/static-constructors-overriding-copy-pasting-code
        /// </summary>
        protected override void InitializeRules()
        {
            if (singletonGroupRule == null)
            {
                // The account group is mandatory; the IBAN must be 21 alphanumeric characters.
                singletonGroupRule = new GroupRule(GetType().Name, false);
                singletonGroupRule.AddPropertyRule(
                    CreditorInformation.IBAN,
                    RegexPatterns.GetAlphaNumeric(IBANFunc.CH_IBAN_LENGTH, true),
                    false
                    );
            }
        }

        /// <summary>
        /// Get the   Broken Rules
        /// </summary>
        /// <returns></returns>
        protected override List<string> GetBrokenRules()
        {
            // The prefix check is only added when the format rule passed, so one bad IBAN is
            // reported once.
            var brokenRules = base.GetBrokenRules();

            // Check if the value has an iban prefix
            if (!brokenRules.Contains(CreditorInformation.IBAN) && !IBANFunc.IsSwissIBAN(Iban))
            {
                brokenRules.Add(CreditorInformation.IBAN);
            }

            return brokenRules;
        }
        /// <summary>
        /// Format an IBAN with a whitespace befor 4 charracters.
        /// </summary>
        /// <returns>Formatted IBAN</returns>
        public override string FormattedStringValue
        {
            get
            {
                // Splits the IBAN into groups of four separated by spaces; 21 characters give five
                // full groups and a single trailing character.
                return string.Join(
                    separator: " ",
                values: Iban.ToList().Partition(4).Select(r => new string(r.ToArray())));
            }
        }
    }
}
