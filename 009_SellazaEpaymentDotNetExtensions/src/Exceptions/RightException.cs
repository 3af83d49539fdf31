using System;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    /// <summary>
    /// Right exception.
    /// <seealso cref="StackException"/>
    /// <seealso cref="ArgumentedException"/>
    /// </summary>
    public class RightException : ArgumentedException
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="RightException"/> class.
        /// </summary>
        /// <param name="arguments">Arguments.</param>
        public RightException(params Argument[] arguments) : base("Right missing", arguments)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="RightException"/> class.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="arguments">Arguments.</param>
        public RightException(string name, params Argument[] arguments) : base(name, arguments)
        {
            // The name is the whole message and is also stored under "Name".
            Exceptions.AddData(this, "Name", name);
        }

        /// <summary>
        /// Exception for NoRight or RightMissing.
        /// </summary>
        /// <param name="name">Name of the object with missing right.</param>
        /// <param name="text">additional text that will be entered into the message</param>
        /// <param name="arguments">Arguments.</param>
        public RightException(string name, string text, params Argument[] arguments) : base(name, arguments)
        {
            // The text is stored under "Text" only and does not appear in the message.
            Exceptions.AddData(this, "Name", name);
            Exceptions.AddData(this, "Text", text);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="RightException"/> class.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="inner">Inner.</param>
        /// <param name="arguments">Arguments.</param>
        public RightException(string name, Exception inner, params Argument[] arguments) : base(name, inner, arguments)
        {
            // The inner exception is kept; the name is recorded as in the other overloads.
            Exceptions.AddData(this, "Name", name);
        }
    }
}
