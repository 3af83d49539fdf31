/*
 * Formats and checks Swiss payment-slip account numbers and reference numbers. Display methods
 * turn stored digit strings into grouped, dashed text, and transfer methods pad them back to
 * fixed-width digit strings. Modulo10 validates a trailing check digit by stepping through a
 * lookup table. TransferFormatRN calls TransferFormatTN to decide how long a padded reference must
 * be.
 */
namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    /// <summary>
    /// Formatting and check digit helpers for ESR account and reference numbers
    /// </summary>
    public class ESRFunc
    {
        /// <summary>
        /// Each row is an 11-character string. The current carry digit selects the row, and the
        /// next input digit selects the column. Column 10 is read only once, after all digits.
        /// </summary>
        private static string[] recursiveModulo10Table = new string[] {"09468271350", "94682713509", "46827135098",
            "68271350947", "82713509466", "27135094685", "71350946824", "13509468273",
            "35094682712", "50946827131"};

        public static bool Modulo10(string strMod10)
        {
            // At least one payload digit and one check digit are required, so shorter input
            // returns false without any lookup.
            if (strMod10.Length < 2)
            {
                return false;
            }

            if (!Utility.IsNumericString(strMod10))
            {
                return false;
            }

            char[] arrMod10 = strMod10.ToCharArray();

            // The last character is the expected check digit and is not fed into the loop.
            char prueffer = arrMod10[strMod10.Length - 1];

            char carry = '0';
            for (int i = 0; i < strMod10.Length - 1; i++)
            {
                // Digit characters index the table by subtracting '0'. This relies on the numeric
                // check above having passed.
                carry = recursiveModulo10Table[carry - '0'].ToCharArray()[arrMod10[i] - '0'];
            }

            carry = recursiveModulo10Table[carry - '0'].ToCharArray()[10];

            if (carry == prueffer)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The bool result of the ref overload is discarded. On failure the input comes back
        /// unchanged, and on success the reformatted value is returned.
        /// </summary>
        public static string DisplayFormatTN(string strKonto)
        {
            DisplayFormatTN(ref strKonto);
            return strKonto;
        }
        
        public static bool DisplayFormatTN(ref string strKonto)
        {
            // The minimum length is tested before dashes and spaces are removed.
            if (strKonto.Length < 4)
            {
                return false;
            }

            string strCode = strKonto;
            strCode = strCode.Replace("-", "");
            strCode = strCode.Replace(" ", "");

            string strVS = strCode.Substring(0, 2);
            // For codes starting 01 or 03, the digits between the first two and the last one lose
            // their leading zeros. Example: 010001628 splits into 01, 000162 and 8, giving
            // 01-162-8.
            if (strVS == "01" || strVS == "03")
            {
                string strKto = strCode.Substring(2, strCode.Length - 3);
                strKto = strKto.TrimStart(new char[] { '0' });

                string strPN = strCode.Substring(strCode.Length - 1, 1);
                strCode = string.Format(@"{0}-{1}-{2}", strVS, strKto, strPN);
            }
            else
            {
                // Other codes must have at most 5 significant digits. 000012345 becomes 12345,
                // while six significant digits return false and leave strKonto unchanged.
                if (strCode.TrimStart(new char[] { '0' }).Length > 5)
                {
                    return false;
                }
                strCode = strCode.TrimStart(new char[] { '0' });
            }
            strKonto = strCode;
            return true;
        }

        public static string TransferFormatTN(string strKonto)
        {
            string strCode = strKonto;
            // Only dashes are removed here, not spaces, and a length outside 4 to 9 returns the
            // input unchanged.
            strCode = strCode.Replace("-", "");

            if (strCode.Length < 4 || strCode.Length > 9)
            {
                return strKonto;
            }

            string strVS = strCode.Substring(0, 2);
            if (strVS == "01" || strVS == "03")
            {
                // The middle part is left-padded to six digits. Example: 01-162-8 becomes 011628,
                // which splits into 01, 162 and 8 and gives 010001628.
                string strKto = strCode.Substring(2, strCode.Length - 3);
                strKto = strKto.PadLeft(6, '0');

                string strPN = strCode.Substring(strCode.Length - 1, 1);
                strCode = string.Format(@"{0}{1}{2}", strVS, strKto, strPN);
            }
            else
            {
                if (strCode.Length > 5)
                {
                    return strKonto;
                }
                // Other codes of up to 5 characters are padded to 9, so 12345 becomes 000012345.
                strCode = strCode.PadLeft(9, '0');
            }

            return strCode;
        }
        
        public static string DisplayFormatRN(string strRN)
        {
            if (string.IsNullOrEmpty(strRN))
            {
                return string.Empty;
            }

            string strCode = strRN.Replace(" ", "");

            // Only the first 27 characters are kept once spaces are removed.
            if (strCode.Length > 27)
            {
                strCode = strCode.Substring(0, 27);
            }

            string s = "";
            int i = strCode.Length;

            // Groups of five are cut from the right, so any shorter group ends up at the front.
            // Example: 1234567 gives 34567 and then the leftover 12, producing "12 34567".
            while (i > 5)
            {
                if (s.Length > 0)
                {
                    s = " " + s;
                }
                s = strCode.Substring(strCode.Length - 5, 5) + s;
                i -= 5;
                strCode = strCode.Substring(0, i);
            }

            if (i > 0)
            {
                if (s.Length > 0)
                {
                    s = " " + s;
                }
                s = strCode + s;
            }

            return s;
        }

        public static string DisplayFormatPK(string strKonto)
        {
            DisplayFormatPK(ref strKonto);
            return strKonto;
        }
        
        public static bool DisplayFormatPK(ref string strKonto)
        {
            string strCode = strKonto;
            strCode = strCode.Replace("-", "");

            // Unlike DisplayFormatTN, there is no 01/03 prefix check. A leading 0 or a non-numeric
            // value is rejected instead.
            if (strCode.Length < 4 || strCode.Length > 9 || strCode.Substring(0, 1) == "0" || !Utility.IsNumeric(strCode))
            {
                return false;
            }

            string strVS = strCode.Substring(0, 2);
            string strKto = strCode.Substring(2, strCode.Length - 3);
            strKto = strKto.TrimStart(new char[] { '0' });
            string strPN = strCode.Substring(strCode.Length - 1, 1);
            // Example: 120001234 splits into 12, 000123 and 4 and becomes 12-123-4.
            strKonto = string.Format(@"{0}-{1}-{2}", strVS, strKto, strPN);
            return true;
        }

        public static string TransferFormatPK(string strKonto)
        {
            string strCode = strKonto;
            strCode = strCode.Replace("-", "");

            if (strCode.Length < 4 || strCode.Length > 9)
            {
                return strKonto;
            }

            string strVS = strCode.Substring(0, 2);
            string strKto = strCode.Substring(2, strCode.Length - 3);
            strKto = strKto.PadLeft(6, '0');

            string strPN = strCode.Substring(strCode.Length - 1, 1);
            strCode = string.Format(@"{0}{1}{2}", strVS, strKto, strPN);

            return strCode;
        }

        public static string TransferFormatRN(string strTN, string strRN)
        {
            string strCode = strRN.Replace(" ", "");

            // The length test below uses strTN in transfer form.
            strTN = TransferFormatTN(strTN);
            // If the transfer-form account has exactly 5 significant digits, the reference is
            // padded to 15. Otherwise it is padded to 27. Example: 12345 gives 000012345 and a
            // 15-digit reference.
            if (strTN.TrimStart(new char[] { '0' }).Length == 5)
            {
                return strCode.PadLeft(15, '0');
            }
            else
            {
                return strCode.PadLeft(27, '0');
            }
        }
    }
}
