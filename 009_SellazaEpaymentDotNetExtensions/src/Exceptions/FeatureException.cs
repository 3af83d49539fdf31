/*
 * Exception for a feature that is not available, storing the feature name and optional text in
 * Data alongside the given arguments.
 */
using System;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    public class FeatureException : ArgumentedException
    {
        public FeatureException(params Argument[] arguments)
            : base("Feature missing", arguments)
        {
        }
        public FeatureException(string name, params Argument[] arguments)
            : base(name, arguments)
        {
            // Runs after the base constructor has stored the arguments, so if an argument is also
            // named "Name", that argument keeps the key and this value goes under "Name1".
            this.AddData("Name", name);
        }
        public FeatureException(string name, string text, params Argument[] arguments)
            : base(name, arguments)
        {
            this.AddData("Name", name);
            this.AddData("Text", text);
        }
        public FeatureException(string name, Exception inner, params Argument[] arguments)
            : base(name, inner, arguments)
        {
            this.AddData("Name", name);
        }
    }
}
