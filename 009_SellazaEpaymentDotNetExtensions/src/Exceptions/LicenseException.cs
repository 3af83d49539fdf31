using System;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    /// <summary>
    /// exception for NoRight or LicenseMissing
    /// <seealso cref="GenericException"/>
    /// <seealso cref="ArgumentedException"/>
    /// </summary>
    public class LicenseException : ArgumentedException
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="LicenseException"/> class.
        /// </summary>
        /// <param name="arguments">Arguments.</param>
        public LicenseException(params Argument[] arguments) : base("License missing", arguments)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="LicenseException"/> class.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="arguments">Arguments.</param>
        public LicenseException(string key, params Argument[] arguments) : base(key, arguments)
        {
            // The key serves both as the whole message and as the "Key" entry in Data.
            Exceptions.AddData(this, "Key", key);
        }

        /// <summary>
        /// Exception for NoRight or LicenseMissing.
        /// </summary>
        /// <param name="key">Name of the object with missing right.</param>
        /// <param name="text">additional text that will be entered into the message</param>
        /// <param name="arguments">Arguments.</param>
        public LicenseException(string key, string text, params Argument[] arguments) : base(key, arguments)
        {
            // The text is stored only in Data under "Text"; the message is still just the key.
            Exceptions.AddData(this, "Key", key);
            Exceptions.AddData(this, "Text", text);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="LicenseException"/> class.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="inner">Inner.</param>
        /// <param name="arguments">Arguments.</param>
        public LicenseException(string key, Exception inner, params Argument[] arguments) : base(key, inner, arguments)
        {
            // The inner exception is kept, and the key is recorded the same way as in the other
            // overloads.
            Exceptions.AddData(this, "Key", key);
        }
    }

}
