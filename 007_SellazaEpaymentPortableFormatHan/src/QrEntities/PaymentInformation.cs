/*
 * Holds the amount and currency of a payment as one QR-code group. The property rules live in one
 * static GroupRule for the class; InitializeRules creates it the first time the GroupBase
 * constructor runs and names it after the runtime type of that first instance. GetBrokenRules adds
 * checks that a regex alone cannot express.
 */
namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public class PaymentInformation : GroupBase
    {
        public const string AMOUNT = "Amount";
        public const string CURRENCY_CODE = "CurrencyCode";

        public const string CURRENCY_CHF = "CHF";
        public const string CURRENCY_EUR = "EUR";

        private static GroupRule singletonGroupRule;

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>
        /// The amount.
        /// </value>
        public string Amount
        {
            get
            {
                return this.GetPropertyValue(AMOUNT);
            }
            set
            {
                this.SetProperty(AMOUNT, value);
            }
        }

        /// <summary>
        /// Gets or sets the currency.
        /// </summary>
        /// <value>
        /// The currency.
        /// </value>
        public string CurrencyCode
        {
            get
            {
                return this.GetPropertyValue(CURRENCY_CODE);
            }
            set
            {
                this.SetProperty(CURRENCY_CODE, value);
            }
        }

        /// <summary>
        /// A protected property. Override this property in an inheriting class
        /// and call GroupRule.AddPropertyRule to add rules to the group.
        /// </summary>
        protected override GroupRule Rules
        {
            get
            {
                return singletonGroupRule;
            }
        }

        protected override void InitializeRules()
        {
            if (singletonGroupRule == null)
            {
                singletonGroupRule = new GroupRule(this.GetType().Name, false);

                // The amount may be empty; when present it needs one to nine digits, a dot and
                // exactly two decimals, such as 1250.00.
                singletonGroupRule.AddPropertyRule(AMOUNT, @"^\d{1,9}[.]\d{2}$", isOptional: true);
                singletonGroupRule.AddPropertyRule(CURRENCY_CODE, @"^[A-Z]{3}$");
            }
        }

        protected override List<string> GetBrokenRules()
        {
            var result = base.GetBrokenRules();

            // The regex admits any three capital letters, but only CHF and EUR pass here.
            if (this.CurrencyCode != CURRENCY_CHF && this.CurrencyCode != CURRENCY_EUR && !result.Contains(CURRENCY_CODE))
            {
                result.Add(CURRENCY_CODE);
            }

            Decimal convertedValue = 0.0M;
            if (!string.IsNullOrEmpty(this.Amount) && !result.Contains(AMOUNT))
            {
                // The invariant culture makes the dot the decimal separator; 0.00 matches the
                // regex but is rejected because the amount must be positive.
                if (!Decimal.TryParse(this.Amount, NumberStyles.Number, CultureInfo.InvariantCulture, out convertedValue) || convertedValue <= 0.0M)
                {
                    result.Add(AMOUNT);
                }
            }

            // Leading zeros are rejected for amounts of one or more: 01.50 parses to 1.50 and is
            // flagged, while 0.50 stays valid. When parsing was skipped or failed, convertedValue
            // is still 0, so AMOUNT is not added twice.
            if (convertedValue >= 1.0M && this.Amount.StartsWith("0"))
            {
                result.Add(AMOUNT);
            }

            return result;
        }
    }
}
