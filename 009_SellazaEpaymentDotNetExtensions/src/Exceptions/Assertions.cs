using System;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    public static class Assertions
    {
        /// <summary>
        /// Assert a condition
        /// </summary>
        /// <param name="condition">The condition</param>
        /// <param name="conditionText">The text of the condition</param>
        /// <param name="arguments">The arguments that you want to see in the exception</param>
        /// <exception cref="ArgumentedException"></exception>
        public static void Assert(bool condition, string conditionText, params Argument[] arguments)
        {
            if (!condition)
            {
                // The condition text follows the fixed "Assertion failed: " prefix. The arguments
                // end up in Data of the thrown exception, not in its message.
                throw new ArgumentedException("Assertion failed: " + conditionText, arguments);
            }
        }

        /// <summary>
        /// Check if the argument is not null
        /// </summary>
        /// <param name="argumentName">The name of the null argument</param>
        /// <param name="obj">The argument object</param>
        /// <param name="addText">Potentional additional text</param>
        /// <exception cref="ArgumentedException"></exception>
        public static void CheckObject(string argumentName, object obj, string addText = null)
        {
            if (obj == null)
            {
                // The null value is still recorded as an argument, so Data shows the name with
                // "<null>".
                throw new ArgumentedException(Strings.Join(". ", $"'null' not allowed for '{argumentName}'", addText), new Argument(argumentName, obj));
            }
        }

        /// <summary>
        /// Check if the argument is null
        /// </summary>
        /// <param name="argumentName">The argument name</param>
        /// <param name="obj">The object</param>
        /// <exception cref="ArgumentedException"></exception>
        public static void CheckNull(string argumentName, object obj)
        {
            // This is the inverse of CheckObject: it throws when a value is present.
            if (obj != null)
            {
                throw new ArgumentedException($"'null' expected in argument/field/property '{argumentName}'", new Argument(argumentName, obj));
            }
        }

        /// <summary>
        /// Assert a type
        /// </summary>
        /// <param name="argumentName">The argument name</param>
        /// <param name="obj">The object</param>
        /// <param name="checkType">The type to check</param>
        public static void CheckType(string argumentName, object obj, Type checkType)
        {
            // Runs first so that a null object fails with ArgumentedException rather than a
            // NullReferenceException from GetType below.
            CheckObject(argumentName, obj);
            // The types must match exactly. A subclass or an implementation of checkType also
            // fails this check.
            if (!obj.GetType().Equals(checkType))
            {
                throw new InvalidDataTypeException(argumentName, obj, checkType);
            }
        }


    }
}
