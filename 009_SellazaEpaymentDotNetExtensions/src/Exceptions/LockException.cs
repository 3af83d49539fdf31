using System;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    /// <summary>
    /// Lock exception.
    /// <seealso cref="GenericException"/>
    /// </summary>
    public class LockException : ArgumentedException
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="LockException"/> class.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="arguments">Arguments.</param>
        public LockException(string message, params Argument[] arguments) : base(message, arguments)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="LockException"/> class.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="paramName">Parameter name.</param>
        /// <param name="paramValue">Parameter value.</param>
        /// <param name="arguments">Arguments.</param>
        public LockException(string message, string paramName, object paramValue, params Argument[] arguments) : base(message, arguments)
        {
            // Stores one caller-named entry in Data; Data.Add rejects a null name or a name that
            // is already present.
            Exceptions.AddData(this, paramName, paramValue);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="LockException"/> class.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="inner">Inner exception.</param>
        /// <param name="arguments">Arguments.</param>
        public LockException(string message, Exception inner, params Argument[] arguments) : base(message, inner, arguments)
        {
        }
    }

}
