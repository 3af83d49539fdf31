/*
 * Exception type that keeps named arguments in its Data dictionary, so the values involved in a
 * failure travel with it into the text and XML dumps made by the Exceptions helpers.
 */
using System;
using System.Xml.Serialization;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    public class ArgumentedException : Exception
    {
        public ArgumentedException(string message)
            : base(message)
        {
        }

        public ArgumentedException(string message, params Argument[] arguments)
            : this(message, null, arguments)
        {
        }

        public ArgumentedException(string message, Exception innerException, params Argument[] arguments)
            : base(message, innerException)
        {
            AddArguments(arguments);
        }

        public ArgumentedException()
        {
        }

        public ArgumentedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Each argument is stored as a string: a null value becomes "&lt;null&gt;" and any other
        /// value becomes its text plus its runtime type name, e.g. name "id" with value 5 gives "5
        /// (Type = Int32)". A repeated name gets a numeric suffix from AddData.
        /// </summary>
        public void AddArguments(params Argument[] arguments)
        {
            foreach (Argument argument in arguments)
            {
                if (argument.Value == null)
                {
                    this.AddData(argument.Name, "<null>");
                }
                else
                {
                    this.AddData(argument.Name, argument.Value + " (Type = " + argument.Value.GetType().Name + ")");
                }
            }
        }
    }
}
