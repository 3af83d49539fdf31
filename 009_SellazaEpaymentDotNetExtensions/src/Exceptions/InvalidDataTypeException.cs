/*
 * Exception for a value or type that does not match the expected data type. Its overloads build a
 * message from the argument name, the actual type, and the expected type's Name, and store those
 * parts in Data. The actual type comes from a given Type or from the value's runtime type, with
 * "null" for a null value. The message-only overloads store just the arguments.
 */
using System;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    public class InvalidDataTypeException : ArgumentedException
    {
        /// <summary>
        /// Example: ("amount", typeof(string), typeof(decimal)) gives "The data type 'String' of
        /// argument 'amount' is invalid. Expected was 'Decimal'.", and the Type objects themselves
        /// go into Data. Type arguments bind here rather than to the object overload because Type
        /// is the more specific parameter.
        /// </summary>
        public InvalidDataTypeException(string argumentName, Type gotType, Type expectedType, params Argument[] arguments)
            : base($"The data type '{gotType.Name}' of argument '{argumentName}' is invalid. Expected was '{expectedType.Name}'.", arguments)
        {
            this.AddData("argumentName", argumentName);
            this.AddData("gotType", gotType);
            this.AddData("expectedType", expectedType);
        }
        /// <summary>
        /// Assertions.CheckType reaches this overload only after confirming the value is not null,
        /// so the "null" branch of the message does not arise from that caller.
        /// </summary>
        public InvalidDataTypeException(string argumentName, object value, Type expectedType, params Argument[] arguments)
            : base($"The value {value.ToSymbolString()} of argument '{argumentName}' is not of the expected data type '{expectedType.Name}'. It is '{(value != null ? value.GetType().Name : "null")}'.", arguments)
        {
            this.AddData("argumentName", argumentName);
            this.AddData("value", value);
            this.AddData("expectedType", expectedType);
        }
        /// <summary>
        /// Differs from the previous overload only by passing the inner exception on and by
        /// omitting the word "argument" from the message.
        /// </summary>
        public InvalidDataTypeException(string argumentName, object value, Type expectedType, Exception ex, params Argument[] arguments)
            : base($"The value {value.ToSymbolString()} of '{argumentName}' is not of the expected data type '{expectedType.Name}'. It is '{(value != null ? value.GetType().Name : "null")}'.", ex, arguments)
        {
            this.AddData("argumentName", argumentName);
            this.AddData("value", value);
            this.AddData("expectedType", expectedType);
        }
        /// <summary>
        /// No expected type is known here, so the message only names the actual type.
        /// </summary>
        public InvalidDataTypeException(string argumentName, object value, params Argument[] arguments)
            : base($"The data type '{(value != null ? value.GetType().Name : "null")}' of argument '{argumentName}' is invalid", arguments)
        {
            this.AddData("argumentName", argumentName);
            this.AddData("value", value);
        }
        /// <summary>
        /// message is appended after the fixed text and is not stored in Data.
        /// </summary>
        public InvalidDataTypeException(string argumentName, object value, string message, params Argument[] arguments)
            : base($"The data type '{(value != null ? value.GetType().Name : "null")}' of argument '{argumentName}' is invalid. {message}", arguments)
        {
            this.AddData("argumentName", argumentName);
            this.AddData("value", value);
        }
        /// <summary>
        /// The message-only overloads add nothing to Data beyond the arguments.
        /// </summary>
        public InvalidDataTypeException(string message, params Argument[] arguments)
            : base(message, arguments)
        {
        }
        public InvalidDataTypeException(string message, Exception inner, params Argument[] arguments)
            : base(message, inner, arguments)
        {
        }
    }
}
