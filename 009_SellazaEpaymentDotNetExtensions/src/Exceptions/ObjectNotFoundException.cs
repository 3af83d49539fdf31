using System;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    /// <summary>
    /// exception for Object not found
    /// <seealso cref="GenericException"/>
    /// <seealso cref="ArgumentedException"/>
    /// </summary>
    public class ObjectNotFoundException : ArgumentedException
    {
        /// <summary>
        /// Generic "not found" error with no object named and no Data entries.
        /// </summary>
        public ObjectNotFoundException(params Argument[] arguments) : base("Object not found", arguments)
        {
        }

        /// <summary>
        /// The object goes into the message through its ToString and is also stored in Data under
        /// "obj".
        /// </summary>
        public ObjectNotFoundException(object obj, params Argument[] arguments) : base(string.Format("Object '{0}' not found", obj), arguments)
        {
            Exceptions.AddData(this, nameof(obj), obj);
        }

        /// <summary>
        /// Same as the object overload, but keeps the original failure as the inner exception.
        /// </summary>
        public ObjectNotFoundException(object obj, Exception inner, params Argument[] arguments) : base(string.Format("Object '{0}' not found", obj), inner, arguments)
        {
            Exceptions.AddData(this, nameof(obj), obj);
        }

        /// <summary>
        /// exception for Object not found
        /// </summary>
        /// <param name="obj">object not found</param>
        /// <param name="message">message text, where the object number can be located using {0} </param>
        /// <param name="arguments">Arguments.</param>
        public ObjectNotFoundException(object obj, string message, params Argument[] arguments) : base(string.Format(message, obj), arguments)
        {
            // The message is a format string with {0} standing for obj; any higher placeholder
            // makes string.Format throw a FormatException.
            Exceptions.AddData(this, nameof(obj), obj);
        }

        /// <summary>
        /// exception for Object not found
        /// </summary>
        /// <param name="obj">object not found</param>
        /// <param name="inner">inner exception</param>
        /// <param name="appendedText">appended text</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectNotFoundException(object obj, Exception inner, string appendedText, params Argument[] arguments) : base(string.Format("Object '{0}' not found. {1}", obj, appendedText), inner, arguments)
        {
            // The appended text follows the standard sentence, e.g. "Object '42' not found. Check
            // the mandator".
            Exceptions.AddData(this, nameof(obj), obj);
        }
    }
}
