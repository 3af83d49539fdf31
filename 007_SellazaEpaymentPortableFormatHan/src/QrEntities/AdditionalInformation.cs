namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    /// <summary>
    /// From wiki: Endgültige/r Begünstigte/r im Rechnungslayout
    /// With the additional information, the creditor can give the debtor indications of payment purpose, invoice number, etc.
    /// </summary>
    public class AdditionalInformation : GroupBase
    {
        /// <summary>
        /// End Payment Data
        /// </summary>
        public const string TRAILER_CODE = "EPD";

        /// <summary>
        /// Constant for trailer
        /// </summary>
        public const string TRAILER = "AdditionalInfo.Trailer";

        /// <summary>
        /// Constant for UnstructuredMsg
        /// </summary>
        public const string UNSTRUCTURED_MSG = "AdditionalInfo.UnstructuredMsg";

        /// <summary>
        /// Constant for InvoiceInformation
        /// </summary>
        public const string INVOICE_INFORMATION = "AdditionalInfo.InvoiceInfo";

        /// <summary>
        /// Shared by every instance; it is built once by the first call to InitializeRules and
        /// never rebuilt.
        /// </summary>
        private static GroupRule singletonGroupRule;

        /// <summary>
        /// Payment purpose (max 140 characters)
        /// </summary>
        public string UnstructuredMsg
        {
            get { return GetPropertyValue(UNSTRUCTURED_MSG); }
            set { SetProperty(UNSTRUCTURED_MSG, value); }
        }

        /// <summary>
        /// "End Payment Data",EPD.
        /// </summary>
        public string Trailer
        {
            get { return GetPropertyValue(TRAILER); }
            set { SetProperty(TRAILER, value); }
        }

        /// <summary>
        /// Additional artefacts free of syntax
        /// 140 x [2,2]
        /// </summary>
        public string InvoiceInformation
        {
            get { return GetPropertyValue(INVOICE_INFORMATION); }
            set { SetProperty(INVOICE_INFORMATION, value); }
        }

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
                // The false flag marks this group as not optional, unlike the alternative methods
                // and the debtor, which pass true.
                singletonGroupRule = new GroupRule(GetType().Name, false);
                // Payment purpose allows 1 to 140 Latin characters and may be left empty.
                singletonGroupRule.AddPropertyRule(UNSTRUCTURED_MSG, 
                    RegexPatterns.GetLatin(1, 140, true), true);
                // The trailer is mandatory and must equal the trailer code exactly, anchored at
                // both ends.
                singletonGroupRule.AddPropertyRule(TRAILER, string.Format("^{0}$", TRAILER_CODE), false);
                singletonGroupRule.AddPropertyRule(INVOICE_INFORMATION, 
                    RegexPatterns.GetLatin(1, 140, true), true);
            }
        }

        internal override string GroupRegexPattern
        {
            get
            {
                // Matches between two and NumberOfRules lines, each ended by an optional line
                // break; with three rules that is {2,3}.
                return RegexPatterns.MakeNamedGroup(GroupName,
                    string.Format(@"(([^{0}]*({0})?){{2,{1}}})",
                        RegexPatterns.CR_LF_REGEX,
                        Rules.NumberOfRules));
            }
        }
    }
}
