using System;
using System.Collections.Generic;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    /// <summary>
    /// Objects not deletable exception.
    /// <seealso cref="GenericException"/>
    /// <seealso cref="ArgumentedException"/>
    /// </summary>
    public class ObjectsNotDeletableException : ArgumentedException
    {
        /// <summary>
        /// The objects.
        /// </summary>
        public IEnumerable<object> Objects
        {
            // Every overload that names objects stores them as an IEnumerable under this key; the
            // parameterless one stores nothing, so this returns null there.
            get { return (IEnumerable<object>)Data[nameof(Objects)]; }
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ObjectsNotDeletableException"/> class.
        /// </summary>
        /// <param name="arguments">Arguments.</param>
        public ObjectsNotDeletableException(params Argument[] arguments) : base("Some objects could not be deleted (possibly because they are in use or locked)", arguments)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ObjectsNotDeletableException"/> class.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectsNotDeletableException(object obj, params Argument[] arguments) : base(string.Format("The object '{0}' could not be deleted (possibly because it's in use or locked)", obj), arguments)
        {
            // A single object is wrapped in a one-element list so Objects always has the same
            // shape.
            Exceptions.AddData(this, nameof(Objects), new List<object>() { obj });
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ObjectsNotDeletableException"/> class.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="inner">The inner exception</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectsNotDeletableException(object obj, Exception inner, params Argument[] arguments) : base(string.Format("The object '{0}' could not be deleted (possibly because it's in use or locked)", obj), inner, arguments)
        {
            // Wrapped in a list for the same reason as the overload without an inner exception.
            Exceptions.AddData(this, nameof(Objects), new List<object>() { obj });
        }

        /// <summary>
        /// exception for an object that could not be deleted
        /// </summary>
        /// <param name="obj">object that could not be deleted</param>
        /// <param name="message">custom message. The {0} will be replaced with the object symbol.</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectsNotDeletableException(object obj, string message, params Argument[] arguments) : base(string.Format(message, obj), arguments)
        {
            // {0} in message receives obj; other placeholders make string.Format throw.
            Exceptions.AddData(this, nameof(Objects), new List<object>() { obj });
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ObjectsNotDeletableException"/> class.
        /// </summary>
        /// <param name="objects">The objects.</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectsNotDeletableException(IEnumerable<object> objects, params Argument[] arguments) : base(string.Format("The objects {0} could not be deleted (possibly because they are in use or locked)", IEnumerables.ToString(objects, ", ")), arguments)
        {
            // The sequence itself is stored, so a lazy enumerable is enumerated again on each read
            // of Objects.
            Exceptions.AddData(this, nameof(Objects), objects);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ObjectsNotDeletableException"/> class.
        /// </summary>
        /// <param name="objects">The objects.</param>
        /// <param name="inner">The inner exception</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectsNotDeletableException(IEnumerable<object> objects, Exception inner, params Argument[] arguments) : base(string.Format("The objects {0} could not be deleted (possibly because they are in use or locked)", IEnumerables.ToString(objects, ", ")), inner, arguments)
        {
            // The message joins the objects with ", ", e.g. "The objects A, B could not be
            // deleted".
            Exceptions.AddData(this, nameof(Objects), objects);
        }

        /// <summary>
        /// exception for objects that could not be deleted
        /// </summary>
        /// <param name="objects">objects that could not be deleted</param>
        /// <param name="inner">inner exception</param>
        /// <param name="message">custom message. The {0} will be replaced with the concatenated object symbols</param>
        /// <param name="arguments">Arguments.</param>
        public ObjectsNotDeletableException(IEnumerable<object> objects, Exception inner, string message, params Argument[] arguments) : base(string.Format(message, IEnumerables.ToString(objects, ", ")), inner, arguments)
        {
            // {0} in message receives the joined list, e.g. "A, B".
            Exceptions.AddData(this, nameof(Objects), objects);
        }
    }

}
