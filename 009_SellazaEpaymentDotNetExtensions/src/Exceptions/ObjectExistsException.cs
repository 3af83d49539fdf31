using System;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    /// <summary>
    /// exception for Object exists already
    /// <seealso cref="GenericException"/>
    /// <seealso cref="ArgumentedException"/>
    /// </summary>
    public class ObjectExistsException : ArgumentedException
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="ObjectExistsException"/> class.
        /// </summary>
        /// <param name="arguments">Arguments.</param>
        public ObjectExistsException(params Argument[] arguments) : base("Object exists already", arguments)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ObjectExistsException"/> class.
        /// </summary>
        /// <param name="inner">Inner.</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectExistsException(Exception inner, params Argument[] arguments) : base("Object exists already", inner, arguments)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ObjectExistsException"/> class.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectExistsException(object obj, params Argument[] arguments) : base(string.Format("Object '{0}' already exists", obj), arguments)
        {
            // This overload formats obj with ToString; the argumentName overloads use
            // Strings.ToSymbolString instead.
            Exceptions.AddData(this, nameof(obj), obj);
        }

        /// <summary>
        /// exception for Object exists already
        /// </summary>
        /// <param name="argumentName">argument name</param>
        /// <param name="obj">object that exists already</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectExistsException(string argumentName, object obj, params Argument[] arguments) : base(string.Format("Object {0} in argument '{1}' already exists", Strings.ToSymbolString(obj), argumentName), arguments)
        {
            // Data.Add is used here rather than Exceptions.AddData, so a key already in Data makes
            // Add throw an ArgumentException.
            Data.Add(nameof(argumentName), argumentName);
            Data.Add(nameof(obj), obj);
        }

        /// <summary>
        /// exception for Object exists already
        /// </summary>
        /// <param name="argumentName">argument name</param>
        /// <param name="obj">object that exists already</param>
        /// <param name="appendedText">appended text</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectExistsException(string argumentName, object obj, string appendedText, params Argument[] arguments) : base(string.Format("Object {0} in argument '{1}' already exists. {2}", Strings.ToSymbolString(obj), argumentName, appendedText), arguments)
        {
            // Same Data entries as the two-argument overload; appendedText appears only in the
            // message.
            Data.Add(nameof(argumentName), argumentName);
            Data.Add(nameof(obj), obj);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ObjectExistsException"/> class.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="inner">The inner exception</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectExistsException(object obj, Exception inner, params Argument[] arguments) : base(string.Format("Object '{0}' already exists", obj), inner, arguments)
        {
            // Only the object is recorded in Data; the inner exception is reached through
            // InnerException.
            Data.Add(nameof(obj), obj);
        }
    }
}
