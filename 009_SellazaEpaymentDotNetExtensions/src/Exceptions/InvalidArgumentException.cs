/*
 * Exception for a rejected argument. Its message names the argument and, in the overloads that
 * take them, shows the value and extra text, and the same pieces are also stored in Data.
 */
using System;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    public class InvalidArgumentException : ArgumentedException
    {
        public InvalidArgumentException(params Argument[] arguments)
            : base("Invalid argument", arguments)
        {
        }
        /// <summary>
        /// The base constructor stores the arguments first, so if one of them already uses
        /// "argumentName", this entry gets a numeric suffix.
        /// </summary>
        public InvalidArgumentException(string argumentName, params Argument[] arguments)
            : base($"Invalid argument '{argumentName}'", arguments)
        {
            this.AddData("argumentName", argumentName);
        }
        public InvalidArgumentException(string argumentName, Exception inner, params Argument[] arguments)
            : base($"Invalid argument '{argumentName}'", inner, arguments)
        {
            this.AddData("argumentName", argumentName);
        }
        public InvalidArgumentException(string argumentName, object value, params Argument[] arguments)
            : base($"Invalid argument '{argumentName}' with value {value.ToSymbolString()}", arguments)
        {
            this.AddData("argumentName", argumentName);
            // The raw value is stored, not the "(Type = ...)" string the base class makes for
            // arguments, so a text dump shows it with its own type name in brackets.
            this.AddData("value", value);
        }
        /// <summary>
        /// addText follows the value after a colon in the message and is also kept under "addText".
        /// </summary>
        public InvalidArgumentException(string argumentName, object value, string addText, params Argument[] arguments)
            : base($"Invalid argument '{argumentName}' with value {value.ToSymbolString()}: {addText}", arguments)
        {
            this.AddData("argumentName", argumentName);
            this.AddData("value", value);
            this.AddData("addText", addText);
        }
        /// <summary>
        /// The inner exception is passed to the base, so ToText and ToXml dump it after this one.
        /// </summary>
        public InvalidArgumentException(string argumentName, object value, Exception inner, params Argument[] arguments)
            : base($"Invalid argument '{argumentName}' with value {value.ToSymbolString()}", inner, arguments)
        {
            this.AddData("argumentName", argumentName);
            this.AddData("value", value);
        }
        public InvalidArgumentException(string argumentName, object value, string addText, Exception inner, params Argument[] arguments)
            : base($"Invalid argument '{argumentName}' with value {value.ToSymbolString()}: {addText}", inner, arguments)
        {
            this.AddData("argumentName", argumentName);
            this.AddData("value", value);
            this.AddData("addText", addText);
        }
    }
}
