/*
 * Checks, formats and takes apart IBANs. IsIBAN(string, bool) is the core check: it normalizes the
 * input, tests its shape, verifies the check digits through IBANHasCorrectPruefziffer and
 * CalcPruefziffer, and can also require a Swiss or Liechtenstein layout. The Swiss helpers build
 * on each other: IsSwissIBAN feeds ExtractClearing, whose result the QR-IID and clearing-number
 * tests compare, while the display and transfer helpers reformat only input that passes the check.
 */
namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// IBAN formatting and parsing functions.
    /// </summary>
    public class IBANFunc
    {
        /// <summary>
        /// qr-iid start value
        /// </summary>
        public const int QR_IID_MIN = 30000;

        /// <summary>
        /// qr-iid end value
        /// </summary>
        public const int QR_IID_MAX = 31999;

        /// <summary>
        /// The number of digits an IBAN for Switzerland and Liechtenstein have.
        /// </summary>
        public const int CH_IBAN_LENGTH = 21;

        public static IBANType IsIBAN(string strKonto)
        {
            return IsIBAN(strKonto, false);
        }

        public static bool IsSwissIBAN(string strIBAN)
        {
            return IsIBAN(strIBAN, true) == IBANType.IBAN_YES;
        }

        public static bool IsSwissWirIBAN(string strIBAN)
        {
            // ExtractClearing strips leading zeros, so the comparison is against the trimmed
            // value; a clearing field of 08391 yields 8391 and matches.
            return IsSwissIBAN(strIBAN) && ExtractClearing(strIBAN) == "8391";
        }

        public static bool IsPostfinanceIBAN(string strIBAN)
        {
            return IsSwissIBAN(strIBAN) && ExtractClearing(strIBAN) == "9000";
        }

        public static bool IsSwissQRIBAN(string strIBAN)
        {
            if (IsSwissIBAN(strIBAN))
            {
                // IsSwissIBAN guarantees that positions 4 to 8 hold digits, but TrimStart of
                // "00000" leaves "", which cannot be parsed and is not in the range from 30000
                // to 31999.
                int clearingNr;
                if (!int.TryParse(ExtractClearing(strIBAN), out clearingNr))
                {
                    return false;
                }

                // Both bounds are inclusive, so clearing fields 30000 and 31999 count as QR-IBANs
                // while 32000 does not.
                return clearingNr >= QR_IID_MIN && clearingNr <= QR_IID_MAX;
            }

            return false;
        }

        public static IBANType IsIBAN(string strKonto, bool bMustBeSwiss)
        {
            if (String.IsNullOrEmpty(strKonto))
            { 
                return IBANType.IBAN_NO;
            }
            // Spaces are removed and letters uppercased before any check, so a lowercase,
            // space-grouped IBAN passes the same as its compact form.
            strKonto = strKonto.Replace(" ", "").ToUpper();

            // Two letters, two digits, then at least four letters or digits; this guarantees the
            // minimum length that the substrings in IBANHasCorrectPruefziffer need.
            if (Regex.IsMatch(strKonto, @"^[A-Z]{2}\d{2}[A-Z0-9]{4,}$") == false)
            {
                return IBANType.IBAN_NO;
            } 

            if (IBANHasCorrectPruefziffer(strKonto) == false)
            {
                return IBANType.IBAN_WRONG_PZ;
            }

            if (bMustBeSwiss == true)
            {
                // Exactly 21 characters, starting with CH or LI followed by seven digits: the two
                // check digits and the five-digit clearing field that ExtractClearing reads.
                if ((strKonto.Length != CH_IBAN_LENGTH) || ! Regex.IsMatch(strKonto, @"^(CH|LI)\d{7}"))
                {
                    return IBANType.IBAN_NOTSWISS;
                }
            }

            return IBANType.IBAN_YES;
        }
 
        public static bool IBANHasCorrectPruefziffer(string iBan)
        {
            if (String.IsNullOrEmpty(iBan))
            {   
                return false;
            }

            // The first four characters move to the end, with the check digits replaced by 00, so
            // the value CalcPruefziffer returns can be compared directly with positions 2 and 3.
            string rearranged = iBan.Substring(4);
            rearranged += iBan.Substring(0, 2);
            rearranged += "00";

            return (iBan.Substring(2, 2) == CalcPruefziffer(rearranged));

        }

        /// <summary>
        /// Calculates the IBAN modulo 97 check digits.
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static string CalcPruefziffer(string strData)
        {
            // Letters become two-digit numbers, A as 10 through Z as 35, which turns the whole
            // string into a decimal number.
            strData = strData.ToUpper();
            strData = strData.Replace("A", "10");
            strData = strData.Replace("B", "11");
            strData = strData.Replace("C", "12");
            strData = strData.Replace("D", "13");
            strData = strData.Replace("E", "14");
            strData = strData.Replace("F", "15");
            strData = strData.Replace("G", "16");
            strData = strData.Replace("H", "17");
            strData = strData.Replace("I", "18");
            strData = strData.Replace("J", "19");
            strData = strData.Replace("K", "20");
            strData = strData.Replace("L", "21");
            strData = strData.Replace("M", "22");
            strData = strData.Replace("N", "23");
            strData = strData.Replace("O", "24");
            strData = strData.Replace("P", "25");
            strData = strData.Replace("Q", "26");
            strData = strData.Replace("R", "27");
            strData = strData.Replace("S", "28");
            strData = strData.Replace("T", "29");
            strData = strData.Replace("U", "30");
            strData = strData.Replace("V", "31");
            strData = strData.Replace("W", "32");
            strData = strData.Replace("X", "33");
            strData = strData.Replace("Y", "34");
            strData = strData.Replace("Z", "35");

            string n = strData;
            string s;
            // The first chunk has nine digits, and each later chunk has seven digits behind the
            // two-digit remainder, so every value fits in an int. The i == 9 condition makes the
            // loop run at least once.
            int i = 9;
            int x = 0;
            while ((n.Length > 2) || (i == 9))
            {
                s = n.Substring(0, (i > n.Length ? n.Length : i));
                i = 7;
                x = Convert.ToInt32(s) % 97;
                n = String.Format("{0:00}", x) + n.Substring(s.Length);
            }

            // Worked example: for 1200 the loop computes 1200 % 97 = 36, the string shrinks to 36,
            // and the result is 98 - 36 = 62.
            return String.Format("{0:00}", 98 - x);
        }


        /// <summary>
        /// ESR/QR-IBAN vernünftig darstellen
        /// </summary>
        /// <param name="accountNr"></param>
        /// <returns></returns>
        public static string DisplayFormat(string accountNr)
        {
            if (string.IsNullOrEmpty(accountNr))
            {
                return string.Empty;
            }

            // Clean AccountNr
            string accountUnformated = Regex.Replace(accountNr, "[^a-zA-Z0-9]", string.Empty);

            // Any country is accepted here; when the cleaned string is not a valid IBAN, the
            // original input is returned with its punctuation intact.
            if (IsIBAN(accountUnformated) == IBANType.IBAN_YES)
            {
                // Group by 4 digits
                return string.Join(" ", accountUnformated.Partition(4).Select(r => new string(r.ToArray())).ToList());
            }

            // Return without change
            return accountNr;
        }

        /// <summary>
        /// Entfernt die Leerzeichen aus einer gültigen IBAN
        /// </summary>
        /// <param name="strIBAN"></param>
        /// <returns></returns>
        public static string TransferFormat(string strIBAN) 
        {
            if (IsIBAN(strIBAN) == IBANType.IBAN_YES)
            {
                return strIBAN.Replace(" ", ""); 
            }

            return strIBAN;

        } 

        /// <summary>
        /// Ermittelt die Clearingnummer aus der IBAN
        /// </summary>
        /// <param name="strIBAN"></param>
        /// <returns></returns>
        public static string ExtractClearing(string strIBAN)
        {   
            if (IsIBAN(strIBAN, true) == IBANType.IBAN_YES)
            {
                // Positions 4 to 8 are the clearing field, and leading zeros are trimmed, so 00762
                // becomes 762 and 00000 becomes an empty string.
                return TransferFormat(strIBAN).Substring(4, 5).TrimStart('0');
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the account number from a iban. Returns 
        /// an empty string if the account isn't swiss or 
        /// the IBAN is invalid.
        /// </summary>
        /// <param name="strIBAN"></param>
        /// <returns></returns>
        public static string GetAccountNrFromSwissIBAN(string strIBAN)
        {
            if (IsSwissIBAN(strIBAN))
            {
                // Everything after the clearing field, which is the last 12 characters of a
                // 21-character IBAN.
                return TransferFormat(strIBAN).Substring(9);
            }

            return string.Empty;
        }
    }

}
