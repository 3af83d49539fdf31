using System.Text.RegularExpressions;

namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    /// <summary>
    /// Alternative procedure parameters (optional values)
    /// Repetition: 0 - 2
    /// </summary>
    public class AlternativePaymentMethods : GroupBase
    {
        /// <summary>
        /// Constant for Method1
        /// </summary>
        public const string METHOD1 = "Method1";

        /// <summary>
        /// Constant for Method2
        /// </summary>
        public const string METHOD2 = "Method2";

        /// <summary>
        /// One rule set is shared across all instances and created on first use.
        /// </summary>
        private static GroupRule singletonGroupRule;

        /// <summary>
        /// usage of pattern alternative payment methods e.g. SP1:{method code}:{text},
        /// </summary>
        public string Method1
        {
            get { return GetPropertyValue(METHOD1); }
            set { SetProperty(METHOD1, value); }
        }

        public string Method2
        {
            get { return GetPropertyValue(METHOD2); }
            set { SetProperty(METHOD2, value); }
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
                // True marks the whole group as optional, since zero to two methods may be
                // present.
                singletonGroupRule = new GroupRule(GetType().Name, true);
                // Two alphanumeric characters followed by 1 to 98 characters without line breaks,
                // so at most 100 characters in all.
                singletonGroupRule.AddPropertyRule(METHOD1,
                    @"^[a-zA-Z0-9]{2}[^\r\n]{1,98}$", true);
                
                singletonGroupRule.AddPropertyRule(METHOD2,
                    @"^[a-zA-Z0-9]{2}[^\r\n]{1,98}$", true);
            }
        }

        /// <summary>
        /// Regex pattern order
        /// </summary>
        internal override string GroupRegexPattern
        {
            get
            {
                // The lower bound of zero lets the group match nothing when no alternative method
                // is given.
                return RegexPatterns.MakeNamedGroup(GroupName,
                    string.Format(@"(([^{0}]*({0})?){{0,{1}}})",
                        RegexPatterns.CR_LF_REGEX,
                        Rules.NumberOfRules));
            }
        }

        /// <summary>
        /// The matched text may start with the line break that ended the previous group; it is
        /// stripped so that the first method lines up with Method1.
        /// </summary>
        protected override string GetInputString(Match m)
        {
            string inputString = base.GetInputString(m);

            //remove linebreak at start if found
            if (!string.IsNullOrEmpty(inputString) && inputString.StartsWith("\r\n"))
            {
                // An input of exactly "\r\n" leaves nothing behind and becomes empty.
                if (inputString.Length > 2)
                {
                    return inputString.Substring(2);
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return inputString;
            }
        }

    }
}
