using System;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    /// <summary>
    /// Version mismatch exception
    /// <seealso cref="GenericException"/>
    /// <seealso cref="ArgumentedException"/>
    /// </summary>
    public class VersionMismatchException : ArgumentedException
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="VersionMismatchException"/> class.
        /// </summary>
        /// <param name="objectName">Name of the object</param>
        /// <param name="version">actual version</param>
        /// <param name="expectedVersion">expected version</param>
        /// <param name="arguments">Arguments.</param>
        public VersionMismatchException(string objectName, object version, object expectedVersion, params Argument[] arguments) : base("The actual version " + version + " of '" + objectName + "' doesn't match the expected version " + expectedVersion, arguments)
        {
            // Versions are objects, so any type is allowed; they are concatenated with ToString
            // and kept as-is in Data.
            Exceptions.AddData(this, nameof(objectName), objectName);
            Exceptions.AddData(this, nameof(version), version);
            Exceptions.AddData(this, nameof(expectedVersion), expectedVersion);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="VersionMismatchException"/> class.
        /// </summary>
        /// <param name="objectName">Name of the object</param>
        /// <param name="version">actual version</param>
        /// <param name="expectedVersion">expected version</param>
        /// <param name="message">additional message</param>
        /// <param name="arguments">Arguments.</param>
        public VersionMismatchException(string objectName, object version, object expectedVersion, string message = "", params Argument[] arguments) : base("The actual version " + version + " of '" + objectName + "' doesn't match the expected version " + expectedVersion + "\n" + message, arguments)
        {
            // With no message argument, the overload without the optional parameter is the one
            // chosen; this one appends a newline and then the message.
            Exceptions.AddData(this, nameof(objectName), objectName);
            Exceptions.AddData(this, nameof(version), version);
            Exceptions.AddData(this, nameof(expectedVersion), expectedVersion);
            Exceptions.AddData(this, nameof(message), message);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="VersionMismatchException"/> class.
        /// </summary>
        /// <param name="objectName">Name of the object</param>
        /// <param name="version">actual version</param>
        /// <param name="message">message</param>
        /// <param name="arguments">Arguments.</param>
        public VersionMismatchException(string objectName, object version, string message, params Argument[] arguments) : base("The version " + version + " of '" + objectName + "' is incompatible\nReason: " + message, arguments)
        {
            // A string third argument binds here, so the message becomes the "Reason" and no
            // expected version is recorded.
            Exceptions.AddData(this, nameof(objectName), objectName);
            Exceptions.AddData(this, nameof(version), version);
            Exceptions.AddData(this, nameof(message), message);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="VersionMismatchException"/> class.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="arguments">Arguments.</param>
        public VersionMismatchException(string message, params Argument[] arguments) : base(message, arguments)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="VersionMismatchException"/> class.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="inner">Inner exception.</param>
        /// <param name="arguments">Arguments.</param>
        public VersionMismatchException(string message, Exception inner, params Argument[] arguments) : base(message, inner, arguments)
        {
        }
    }

}
