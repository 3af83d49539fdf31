// Stand-in for Prism 4 PropertySupport (not served by any registry): only the member the project calls.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Microsoft.Practices.Prism.ViewModel
{
    public static class PropertySupport
    {
        /// <summary>
        /// Returns the name of the property that the expression reads, e.g. "Name" for () => this.Name.
        /// </summary>
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
                throw new ArgumentNullException("propertyExpression");
            MemberExpression member = propertyExpression.Body as MemberExpression;
            if (member == null || !(member.Member is PropertyInfo))
                throw new ArgumentException("The expression does not access a property.", "propertyExpression");
            return member.Member.Name;
        }
    }
}
