using System;

namespace Sellaza.Epayment.Portable.FormatHandler
{
    /// <summary>
    /// Class used to verify or format an ESR-reference number
    /// </summary>
    /// <example>
    /// <code>
    /// Functionality of the class:
    /// 
    /// string algorithm:
    /// esrnr : = esrnr without spaces
    /// if 27 < esrnr length
    ///     esrnr : substring(0,27)
    /// 
    /// esrnr is portioned into groups of 5 [xxxxx] [xxxxx] ... [xxxxx] [xxxx]
    /// esrnr : now become the portioned values
    /// </code>
    /// </example>
    public class ESRNumber
    {
        /// <summary>
        /// Determines weather or not the input ESR-number is valid.
        /// </summary>
        /// <param name="theESRNumber">The ESR-number</param>
        /// <returns>true if the ESR-number is valid, and false if not.</returns>
        public static bool IsValid(string theESRNumber)
        {
            // Handle empty input.
            if (string.IsNullOrEmpty(theESRNumber))
            {
                return false;
            }

            string inputESRNumber = theESRNumber.Replace(" ", "");

            // If user by mistake gives length greater than 27. Then truncate it because 27 length is fixed.
            if (inputESRNumber.Length > 27)
            {
                // Characters beyond 27 are dropped silently, so the check is made only on the
                // first 27.
                inputESRNumber = inputESRNumber.Substring(0, 27);
            }

            // Modulo10 also rejects non-numeric input and anything shorter than 2 characters, with
            // no fixed length required.
            if (!ESRFunctions.Modulo10(inputESRNumber))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a formatted (display) version of an ESRNumber. This means that the ESR-number is portioned.
        /// </summary>
        /// <param name="theESRNumber">The unformatted ESR-number</param>
        /// <param name="length">Optional: The ESR-number expected length</param>
        /// <returns>A string of the formatted ESR-number</returns>
        public static string GetDisplayFormat(string theESRNumber, int length = 27)
        {
            // Handle empty input.
            if (string.IsNullOrEmpty(theESRNumber))
            {
                return string.Empty;
            }

            string paddedReference = string.Empty;
            string inputESRNumber = theESRNumber.Replace(" ", "");

            // Input longer than length is not cut here; DisplayFormatRN truncates to 27.
            if (inputESRNumber.Length < length)
            {
                paddedReference = new string('0', length - inputESRNumber.Length) + inputESRNumber;
            }
            else
            {
                paddedReference = inputESRNumber;
            }

            return ESRFunctions.DisplayFormatRN(paddedReference);
        }
    }
}
