/*
 * Pairs a property name with the compiled regex its value must match, an optional flag and an
 * ordering index.
 */
namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    using System;
    using System.Text.RegularExpressions;

    internal class PropertyRule
    {
        internal PropertyRule(int index, string name, string regexPattern, bool isOptional = false)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (string.IsNullOrEmpty(regexPattern))
            {
                throw new ArgumentNullException("regexPattern");
            }

            this.Index = index;
            this.Name = name;
            // The regex is compiled once here, and since each group class keeps its rules in a
            // static GroupRule, every instance reuses it.
            this.Rule = new Regex(regexPattern, RegexOptions.Compiled);
            this.IsOptional = isOptional;
        }

        internal string Name
        {
            get;
            private set;
        }

        internal Regex Rule
        {
            get;
            private set;
        }

        /// <summary>
        /// GroupRule.AddPropertyRule assigns this position, and PropertyNames sorts by it, which
        /// fixes the line order used for parsing and output.
        /// </summary>
        internal int Index
        {
            get;
            private set;
        }

        internal bool IsOptional
        {
            get;
            private set;
        }
    }
}
