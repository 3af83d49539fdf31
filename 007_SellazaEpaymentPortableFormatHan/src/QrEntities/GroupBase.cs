namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Implements a group of properties which is part of the Swiss QR code. 
    /// Uses the Rules class to parse its members from the QR code string.
    /// Uses the Rules class to validate all properties.
    /// </summary>
    public abstract class GroupBase
    {
        /// <summary>
        /// Lines of a group are split only on CRLF; a bare LF stays inside a property value.
        /// </summary>
        private static string[] SEPARATOR = new string[] { "\r\n" };

        internal GroupBase()
        {
            // Initialize runs before Properties exists, so InitializeRules must not touch property
            // values; derived classes share one static GroupRule, built only by the first
            // instance.
            this.Initialize();
            this.Properties = new Dictionary<string, string>();
        }

        /// <summary>
        /// A protected property. Override this property in an inheriting class
        /// and call GroupRule.AddPropertyRule to add rules to the group.
        /// </summary>
        protected abstract GroupRule Rules { get; }

        protected abstract void InitializeRules();

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty 
        {
            get 
            {
                // A group with no properties set yet also counts as empty, because All is true on
                // an empty collection.
                return this.Properties.Values.All(r => string.IsNullOrEmpty(r));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is optional.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is optional; otherwise, <c>false</c>.
        /// </value>
        public bool IsOptional
        {
            get
            {
                return this.Rules.IsOptional;
            }
        }

        /// <summary>
        /// Gets a value that provides the order of the group as it is specified in the Swiss QR code.
        /// </summary>
        /// <value>
        /// The index of the group.
        /// </value>
        internal int Index
        {
            get
            {
                return this.Rules.Index;
            }
        }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        /// <value>
        /// The name of the group.
        /// </value>
        internal string GroupName
        {
            get
            {
                return this.Rules.Name;
            }
        }

        /// <summary>
        /// Gets the group regex pattern.
        /// </summary>
        /// <value>
        /// The group regex pattern. The pattern is a named regex group with the
        /// name of the group that matches one line per property rule.
        /// </value>
        internal virtual string GroupRegexPattern
        {
            get
            {
                // Matches exactly NumberOfRules lines, each ending in CRLF, so the last property
                // of a group must also end in CRLF to match.
                return RegexPatterns.MakeNamedGroup( this.GroupName,
                                                     RegexPatterns.GetCRLF(this.Rules.NumberOfRules));
            }
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        /// <value>
        /// The string value of the group as it would be written in a Swiss QR code.
        /// Returns all properties seperated by a line feed.
        /// </value>
        public string StringValue
        {
            get
            {
                var result = new StringBuilder();

                // Once the first property is written, a separator precedes every later one, even
                // when earlier values were empty, so the positions of the properties stay fixed.
                bool hasWrittenProperty = false;
                foreach (var propertyName in this.Rules.PropertyNames)
                {
                    if (hasWrittenProperty || result.Length > 0)
                    {
                        result.Append("\r\n");
                    }

                    result.Append(this.GetPropertyValue(propertyName));
                    hasWrittenProperty = true;
                }

                return result.ToString();
            }
        }

        /// <summary>
        /// Gets the formatted string value.
        /// </summary>
        /// <value>
        /// The formatted string value. Same as <see cref="StringValue"/>, but 
        /// skips empty properties and has no trailing line feed.
        /// </value>
        public virtual string FormattedStringValue
        {
            get
            {
                var result = new StringBuilder();

                foreach (var propertyName in this.Rules.PropertyNames)
                {
                    var value = this.GetPropertyValue(propertyName);
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (result.Length > 0)
                        {
                            result.Append("\r\n");
                        }

                        result.Append(value);
                    }
                }

                return result.ToString();
            }
        }

        /// <summary>
        /// Gets the string which should be parsed. If needed, a derived class could
        /// for example remove the language header and only pass the relevant part of
        /// the string to GroupBase.
        /// </summary>
        protected virtual string GetInputString(Match m)
        {
            // Groups returns a Group for any name, so the null test on it does not fire; an
            // unknown name ends up as an unsuccessful group and yields an empty string.
            if (m == null || m.Groups[this.GroupName] == null)
            {
                var message = string.Empty;
                throw new ArgumentException(message);
            }

            Group group = m.Groups[this.GroupName];
            if (group != null && group.Success)
            {
                return group.Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Parses the group from a regex match.
        /// </summary>
        /// <param name="m">The match which contains the group.</param>
        /// <exception cref="System.ArgumentException">The input string does not contain all properties.</exception>
        internal void Parse(Match m)
        {
            string s = this.GetInputString(m);

            if (!string.IsNullOrEmpty(s))
            {
                // The matched text ends in CRLF, so Split gives one extra empty trailing entry;
                // the loop stops at NumberOfRules, so it is ignored.
                string[] properties = s.Split(SEPARATOR, System.StringSplitOptions.None); 
            
                if (properties == null || properties.Length == 0)
                {
                   var message = string.Format("\"{0}\" does not contain {1} properties", m.Groups[this.GroupName].Value, this.Rules.NumberOfRules);
                   throw new ArgumentException(message);
                }

                var propertyNames = this.Rules.PropertyNames;
                // Fewer lines than rules leaves the remaining properties unset, and they read back
                // as empty; extra lines are dropped.
                var max = Math.Min(properties.Length, this.Rules.NumberOfRules);
                for (int i = 0; i < max; i++)
                {
                    this.SetProperty(propertyNames[i], properties[i]);
                }
            }
            else
            {
                // An empty input on an optional group leaves every property unchanged.
                if (!this.Rules.IsOptional)
                {
                    var message = string.Format("Empty string does not contain {0} properties", this.Rules.NumberOfRules);
                    throw new ArgumentException(message);
                }
            }
        }

        /// <summary>
        /// Validates this instance. 
        /// </summary>
        /// <param name="brokenRules">An optional list of property names 
        /// that are not in spec with the Swiss QR standard.</param>
        /// <returns>
        /// true if the QR code is valid; otherwise,false.
        /// </returns>
        public bool Validate(List<string> brokenRules = null)
        {
            // The caller's list is only added to, never cleared, so one list can collect the
            // broken rules of several groups.
            var result = this.GetBrokenRules();

            if (result.Any())
            {
                if (brokenRules != null)
                {
                    brokenRules.AddRange(result);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets a property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <exception cref="System.ArgumentException">Invalid propertyName</exception>
        protected void SetProperty(string propertyName, string propertyValue)
        {
            if (!this.Rules.HasRule(propertyName))
            {
                var message = string.Format("Invalid propertyName");
                throw new ArgumentException(message);
            }

            // Null is stored as an empty string, so GetPropertyValue never returns null.
            this.Properties[propertyName] = !string.IsNullOrEmpty(propertyValue) ? propertyValue : string.Empty;
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The property value; otherwise <see cref="String.Empty"/></returns>
        protected string GetPropertyValue(string propertyName)
        {
            string property;

            if (this.Properties.TryGetValue(propertyName, out property))
            {
                return property;
            }

            return string.Empty;
        }

        /// <summary>
        /// Override this method in an inheriting class when the cross property validation 
        /// is not enough and additional evalution is necessary. Do not forget 
        /// to call <code>base.GetBrokenRules()</code> to evaluate the "base" property
        /// validations first.
        /// </summary>
        /// <returns>The names of the properties that break their rules.</returns>
        protected virtual List<string> GetBrokenRules()
        {
            var result = new List<string>();

            // An optional group with nothing set is valid as a whole, even if some of its
            // properties are required.
            if (this.IsOptionalAndEmpty)
            {
                return result;
            }

            foreach (var propertyName in this.Rules.PropertyNames)
            {
                var rule = this.Rules.GetRule(propertyName);

                var propertyValue = GetPropertyValue(propertyName);

                // Required properties are always checked against their pattern, so an empty
                // required value fails unless the pattern accepts an empty string.
                if (!rule.IsOptional || !string.IsNullOrEmpty(propertyValue))
                {
                    if (!rule.Rule.IsMatch(propertyValue))
                    {
                        result.Add(propertyName);
                    }
                }
            }

            return result;
        }

        private void Initialize()
        {
            // Rules is the derived class's static field, so this is null only on the first
            // construction of each derived type.
            if (this.Rules == null)
            {
                this.InitializeRules();
            }
        }

        private Dictionary<string, string> Properties
        {
            get;
            set;
        }

        protected bool IsOptionalAndEmpty
        {
            get
            {
                return this.IsOptional && this.IsEmpty;
            }
        }
    }
}
