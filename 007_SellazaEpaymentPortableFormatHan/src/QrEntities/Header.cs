namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents the header of a Swiss QR code.
    /// </summary>
    public class Header: GroupBase
    {
        public const string CODINGTYPE_LATIN_CHARACTER = "1";
        public const string SWISS_PAYMENTS_CODE = "SPC";
        public const string QRTYPE = "QRTYPE";
        public const string VERSION = "VERSION";
        public const string CURRENT_VERSION = "0200";
        public const string CODING_TYPE = "CODINGTYPE";

        private static GroupRule singletonGroupRule;

        /// <summary>
        /// Gets or sets the type of the qr.
        /// </summary>
        /// <value>
        /// The type of the qr.
        /// </value>
        public string QRType 
        {
            get
            {
                return this.GetPropertyValue(QRTYPE);
            }
            set
            {
                this.SetProperty(QRTYPE, value);  
            }
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public string Version
        {
            get
            {
                return this.GetPropertyValue(VERSION);
            }
            set
            {
                this.SetProperty(VERSION, value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the coding.
        /// </summary>
        /// <value>
        /// The type of the coding.
        /// </value>
        public string CodingType
        {
            get
            {
                return this.GetPropertyValue(CODING_TYPE);
            }
            set
            {
                this.SetProperty(CODING_TYPE, value);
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
                // The group name is the class name, "Header", and it is also used as the regex
                // group name in GroupRegexPattern.
                singletonGroupRule = new GroupRule(this.GetType().Name, false);

                // The patterns only check shape and length; the values SPC and 1 are required in
                // GetBrokenRules. Version is checked only for four digits, not against
                // CURRENT_VERSION.
                singletonGroupRule.AddPropertyRule(QRTYPE, RegexPatterns.GetAlphaNumeric(3, true), false);
                singletonGroupRule.AddPropertyRule(VERSION, RegexPatterns.GetNumeric(4, true), false);
                singletonGroupRule.AddPropertyRule(CODING_TYPE, RegexPatterns.GetNumeric(1, true), false);
            }
        }

        protected override List<string> GetBrokenRules()
        {
            var result = base.GetBrokenRules();

            // Adds QRTYPE only when the pattern check has not already added it, so each name
            // appears at most once.
            if (this.QRType != SWISS_PAYMENTS_CODE && !result.Contains(QRTYPE))
            {
                result.Add(QRTYPE);
            }

            if (this.CodingType != CODINGTYPE_LATIN_CHARACTER && !result.Contains(CODING_TYPE))
            {
                result.Add(CODING_TYPE);
            }

            return result;
        }
    }
}
