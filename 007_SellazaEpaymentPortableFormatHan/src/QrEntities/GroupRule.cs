namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds the name, optionality and ordered property rules of one group; a single instance is
    /// shared by every instance of a group class.
    /// </summary>
    public class GroupRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupRule"/> class.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="isOptional">if set to <c>true</c> the group is optional.</param>
        /// <exception cref="System.ArgumentNullException">groupName</exception>
        internal GroupRule(string groupName, bool isOptional)
        {
            if (string.IsNullOrEmpty(groupName))
            {
                throw new ArgumentNullException("groupName");
            }

            this.Name = groupName;
            this.IsOptional = isOptional;
            this.PropertyRules = new Dictionary<string, PropertyRule>();
        }

        /// <summary>
        /// Gets the group rule name.
        /// </summary>
        internal string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// The order in which the group was added to the rules.
        /// </summary>
        internal int Index
        {
            // Never set here, so it stays 0 for every group.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the group is optional.
        /// </summary>
        /// <value>
        ///   <c>true</c> if optional; otherwise, <c>false</c>.
        /// </value>
        internal bool IsOptional
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the number of rules which have been added to the group.
        /// </summary>
        internal int NumberOfRules
        {
            get
            {
                return this.PropertyRules.Count();
            }
        }

        /// <summary>
        /// A dictionary containing the property rules of the group: 
        /// key = property name, value = property rule
        /// </summary>
        internal Dictionary<string, PropertyRule> PropertyRules
        {
            get;
            private set;
        }

        /// <summary>
        /// The names of the property rules, ordered by the index of the rules.
        /// </summary>
        internal List<string> PropertyNames
        {
            get 
            {
                if (!this.PropertyRules.Any())
                {
                    return new List<string>();
                }

                // The order of properties in the QR text comes from Index, not from the order in
                // which the dictionary stores them.
                return this.PropertyRules.Values.OrderBy(r => r.Index).Select(r => r.Name).ToList();
            }
        }

        /// <summary>
        /// Adds the rule.
        /// </summary>
        /// <param name="propertyName">The name.</param>
        /// <param name="regexPattern">The regex pattern.</param>
        /// <param name="isOptional">if set to <c>true</c> the rule is optional.</param>
        /// <exception cref="System.ArgumentNullException">propertyName
        /// or
        /// regexPattern</exception>
        internal void AddPropertyRule(string propertyName, string regexPattern, bool isOptional = false)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            if (string.IsNullOrEmpty(regexPattern))
            {
                throw new ArgumentNullException("regexPattern");
            }

            // The index is the count before the add, so rules get 0, 1, 2 in call order. Adding
            // the same name twice replaces the rule but gives it a new index equal to the current
            // count, which can leave a gap in the order.
            var index = this.PropertyNames.Count();

            this.PropertyRules[propertyName] = new PropertyRule(index, propertyName, regexPattern, isOptional);
        }

        internal bool HasRule(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            return this.PropertyRules.ContainsKey(propertyName);
        }

        internal PropertyRule GetRule(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            PropertyRule rule;

            if (this.PropertyRules.TryGetValue(propertyName, out rule))
            {
                return rule;
            }

            return null;
        }
    }
}
