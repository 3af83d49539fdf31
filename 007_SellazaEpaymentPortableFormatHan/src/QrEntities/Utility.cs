namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    using System;
    using System.Linq;
    using System.Text;

    public  class Utility
    {
        /// <summary>
        /// Is it a numer?
        /// </summary>
        public static bool IsNumeric(object Expression)
        {
            // Variables
            double retNum;

            // Define variable to collect out parameter of the TryParse method. If the conversion fails, the out parameter is zero.

            // The TryParse method converts a string in a specified style and culture-specific format to its double-precision floating-point number equivalent.
            // The TryParse method does not generate an exception if the conversion fails. If the s parameter is nullEmpty, or not in a valid format, the conversion fails 
            // and the method assigns zero to the retNum out paramter.
            return Double.TryParse(Convert.ToString(Expression), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out retNum);
        }

        /// <summary>
        /// Is it a numer?
        /// </summary>
        public static bool IsNumericString(string theValue)
        {
            // Variables
            char c = ' ';
            // Null input makes bytes null and the loop throws; empty input returns true. ASCII
            // turns non-ASCII characters into '?', which fails the digit test.
            Byte[] bytes = StringToByteArray(theValue);

            // Look at each value
            foreach (Byte characterByte in bytes)
            {
                c = (char)characterByte;

                if ((c < '0') || (c > '9'))
                    return false; // If non-digit found, indicate it

            }

            // All digits
            return true;

        }

        /// <summary>
        /// Convert a string to byte array.  (encoding = Text.Encoding.GetEncoding("iso-8859-1"))
        /// </summary>
        public static byte[] StringToByteArray(string str, System.Text.Encoding encoding)
        {
            byte[] ret = null;

            if (str != null)
                ret = encoding.GetBytes(str);

            return ret;
        }

        /// <summary>
        /// Konvertiert einen String in ein ByteArray mit dem Encoding ASCIIEncoding
        /// </summary>
        public static byte[] StringToByteArray(string str)
        {
            byte[] ret = null;

            if (str != null)
            {
                System.Text.Encoding encoding = new System.Text.ASCIIEncoding();

                ret = encoding.GetBytes(str);
            }

            return ret;

        }

        /// <summary>
        /// Konvertiert IBAN/Konto in Display-Format
        /// </summary>
        /// <param name="account">Bankkonto/IBAN</param>
        /// <param name="bc">Bank-Code zur Unterscheidung PC-Konto/Bankkonto</param>
        /// <returns></returns>
        public static string DisplayFormat(string account, string bc)
        {
            // Only bank code "9000" with a value that is not a valid IBAN uses the postal account
            // format; everything else goes through IBAN formatting, which returns non-IBANs
            // unchanged.
            if (bc == "9000" && (IBANFunc.IsIBAN(account) != IBANType.IBAN_YES))
            {
                ESRFunc.DisplayFormatPK(ref account);
            }
            else
            {
                account = IBANFunc.DisplayFormat(account);
            }

            return account;
        }

        public static byte[] NewGUID()
        {
            return Guid.NewGuid().ToByteArray();
        }
    }
}
