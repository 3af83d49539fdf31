using System;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    /// <summary>
    /// Invalid enum value exception
    /// <seealso cref="GenericException"/>
    /// <seealso cref="ArgumentedException"/>
    /// </summary>
    public class InvalidEnumValueException : ArgumentedException
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="InvalidEnumValueException"/> class.
        /// </summary>
        /// <param name="argumentName">Name of the argument.</param>
        /// <param name="enumValue">The enum value which is invalid.</param>
        /// <param name="arguments">Arguments.</param>
        public InvalidEnumValueException(string argumentName, Enum enumValue, params Argument[] arguments) : base(string.Format("The value '{0}' of '{1}' is invalid or not a member of the enumeration '{2}'", enumValue, argumentName, enumValue.GetType().Name), arguments)
        {
            // The name and value are also kept in Data so handlers can read them without parsing
            // the message.
            Exceptions.AddData(this, nameof(argumentName), argumentName);
            Exceptions.AddData(this, nameof(enumValue), enumValue);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="InvalidEnumValueException"/> class.
        /// </summary>
        /// <param name="argumentName">Name of the argument.</param>
        /// <param name="enumValue">The enum value which is invalid.</param>
        /// <param name="expectedValue">The expected enum value.</param>
        /// <param name="arguments">Arguments.</param>
        public InvalidEnumValueException(string argumentName, Enum enumValue, Enum expectedValue, params Argument[] arguments) : base(string.Format("The enumeration value '{0}.{1}' of '{2}' is invalid. Expected was '{3}.{4}'", enumValue.GetType().Name, enumValue, argumentName, expectedValue.GetType().Name, expectedValue), arguments)
        {
            // Data keeps the argument name, the actual value and the expected value for handlers
            // that inspect the exception.
            Exceptions.AddData(this, nameof(argumentName), argumentName);
            Exceptions.AddData(this, nameof(enumValue), enumValue);
            Exceptions.AddData(this, nameof(expectedValue), expectedValue);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="InvalidEnumValueException"/> class.
        /// </summary>
        /// <param name="argumentName">Name of the argument.</param>
        /// <param name="enumValue">The enum value which is invalid.</param>
        /// <param name="addText">The additional text.</param>
        /// <param name="arguments">Arguments.</param>
        public InvalidEnumValueException(string argumentName, Enum enumValue, string addText, params Argument[] arguments) : base(string.Format("The value '{0}' of '{1}' is invalid. {3}", enumValue, argumentName, enumValue.GetType().Name, addText), arguments)
        {
            // The message shows the value, the argument name and addText; the enum type name is
            // passed to the format call but has no placeholder.
            Exceptions.AddData(this, nameof(argumentName), argumentName);
            Exceptions.AddData(this, nameof(enumValue), enumValue);
            Exceptions.AddData(this, nameof(addText), addText);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="InvalidEnumValueException"/> class.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="arguments">Arguments.</param>
        public InvalidEnumValueException(string message, params Argument[] arguments) : base(message, arguments)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="InvalidEnumValueException"/> class.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="inner">Inner exception.</param>
        /// <param name="arguments">Arguments.</param>
        public InvalidEnumValueException(string message, Exception inner, params Argument[] arguments) : base(message, inner, arguments)
        {
        }
    }

}
