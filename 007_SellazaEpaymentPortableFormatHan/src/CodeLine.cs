/*
 * Parses and builds payment-slip code lines in CHF, EUR and WIR variants. The public checks call
 * VerifyCode or VerifySpecialCode. These normalise the spacing, choose a slip layout from the
 * total length, the leading digits and the position of the last '+', and then hand off to
 * Verify51, Verify52, Verify91_93 or Verify92_94. Those methods cut out fields at fixed offsets,
 * run Modulo-10 and Modulo-11 checks and fill a CodeLineData. ConvertToCodelineString goes the
 * other way: it assembles a code line from account, reference and amount in the layouts that the
 * parser accepts. Failures are reported as StringResources messages, and both convert methods
 * throw FormatException with that message.
 */
using System;
using System.Linq;
using Sellaza.Epayment.Portable.FormatHandler.Resources;

namespace Sellaza.Epayment.Portable.FormatHandler
{
    /// <summary>
    /// All methods are static and work only on their arguments and the CodeLineData passed in, so
    /// instances carry no state.
    /// </summary>
    public class CodeLine
    {
        #region "Public Function"

        #region "IsValid"

        /// <summary>
        /// Proves a code line.
        /// </summary>
        /// <param name="codeLineNumber">Codeline number.</param>
        /// <returns>True, if code line is valid. On the other hand false is returned.</returns>
        public static bool IsValid(string codeLineNumber)
        {
            var result = new CodeLineData();
            var errorMessage = String.Empty;
            // The parsed CodeLineData is thrown away, and only the verdict is returned.
            return VerifyCode(ref errorMessage, codeLineNumber, ref result);
        }

        /// <summary>
        /// Proves a code line.
        /// </summary>
        /// <param name="codeLineNumber">Codeline number.</param>
        /// <param name="errorMessage">Error Message.</param>
        /// <returns>True, if code line is valid. On the other hand false is returned.</returns>
        public static bool IsValid(string codeLineNumber, out string errorMessage)
        {
            var result = new CodeLineData();
            errorMessage = String.Empty;
            // On failure errorMessage holds the StringResources text set by VerifyCode; on success
            // it stays empty.
            if (!VerifyCode(ref errorMessage, codeLineNumber, ref result))
                return false;
            return true;
        }

        #endregion
 
        #region "IsSpecialValid"

        /// <summary>
        /// Proves a code line for use with special rule settings.
        /// </summary>
        /// <param name="codeLineNumber">Codeline number.</param>
        /// <returns>True, if code line is valid. On the other hand false is returned.</returns>
        public static bool IsSpecialValid(string codeLineNumber)
        {
            var result = new CodeLineData();
            String errorMessage = String.Empty;
            return VerifySpecialCode(ref errorMessage, codeLineNumber, ref result);
        }

        /// <summary>
        /// Proves a code line for use with special rule settings.
        /// </summary>
        /// <param name="codeLineNumber">Codeline number.</param>
        /// <param name="errorMessage">Error Message.</param>
        /// <returns>True, if code line is valid. On the other hand false is returned.</returns>
        public static bool IsSpecialValid(string codeLineNumber, out string errorMessage)
        {
            var result = new CodeLineData();
            errorMessage = String.Empty;
            if (!VerifySpecialCode(ref errorMessage, codeLineNumber, ref result))
                return false;
            return true;
        }

        #endregion
 
        #region "ConvertToSplittedStrings"

        /// <summary>
        /// Costumize a code line.
        /// </summary>
        /// <param name="codeLineNumber">Codeline number with mask.</param>
        /// <returns>CodeLineData object or throws exception.</returns>
        public static CodeLineData ConvertToSplittedStrings(string codeLineNumber)
        {
            String errorMessage = String.Empty;
            var result = new CodeLineData();

            // The special rule is tried only after the normal rule has failed, and on the same
            // result object. VerifySpecialCode resets errorMessage, so the exception always
            // carries the message from that second attempt.
            if (!VerifyCode(ref errorMessage, codeLineNumber, ref result) && !VerifySpecialCode(ref errorMessage, codeLineNumber, ref result))
                throw new FormatException(errorMessage);
            return result;
        }

        #endregion

        #region "ConvertToCodelineString"

        /// <summary>
        /// Creates a code line.
        /// </summary>
        /// <param name="account">Account Number.</param>
        /// <param name="ESR">ESR Reference Number.</param>
        /// <param name="amount">The amount.</param>
        /// <returns>Codeline number or throws exception.</returns>
        public static string ConvertToCodelineString(string account, string ESR, decimal amount)
        {
            String errorMessage = String.Empty;
            String resultstring = String.Empty;
            bool success = false;
            
            // A five-character account with no dash selects the 15/5 slip layout. Every other
            // account goes to the 9-digit builder, which rejects five-character accounts itself.
            if (account.Length == 5 && !account.Contains("-"))
            {
                success = VerifyElementsOf15_5_Slip(ref errorMessage, account, ESR, amount, ref resultstring);
            }
            else
            {
                success = VerifyElements(ref errorMessage, account, ESR, amount, ref resultstring);
            }

            if (!success)
                throw new FormatException(errorMessage);
            return resultstring;
        }

        #endregion

        #endregion

        #region "Private Function"

        /// <summary>
        /// Checks run from cheap to specific: empty input, the IPI shortcut, trimming, minimum
        /// length, character set and spacing normalisation. The layout is then chosen, with special
        /// lengths first and finally the '+'-based ESR table. Each branch sets only the
        /// CodeLineData fields that its layout defines.
        /// </summary>
        private static bool VerifyCode(ref string errorMessage, string codeLineNumber, ref CodeLineData result)
        {
            errorMessage = String.Empty;
            // The two checksum fields are cleared first because only some layouts set them, and a
            // reused result would otherwise keep values from an earlier line.
            result.ChecksumEntireCodeline = String.Empty;
            result.ChecksumVoucherTypCodeAndAmount = String.Empty;


            if (String.IsNullOrEmpty(codeLineNumber))
            {
                errorMessage = StringResources.FaultyCodeLine;
                return false;
            }

            // This test runs before Trim, so it uses the raw length. A 223-character line that
            // starts with "IPI" is accepted without any other field being checked.
            if (codeLineNumber.Length == 223 && (codeLineNumber.Substring(0, 3).CompareTo("IPI") == 0))
            {
                result.PaymentSlipTyp = PaymentSlipTyp.IPI;
                result.EsrType = ESRType.IPI_BELEG;
                return true;
            }

            codeLineNumber = codeLineNumber.Trim();

            if (codeLineNumber.Length < 4)
            {
                errorMessage = StringResources.FaultyCodeLine;
                return false;
            }

            // A line longer than 10 characters must contain '+'. Only the 10-character ES account
            // line and "420>" are valid without one.
            if ((codeLineNumber.Length > 10) && (codeLineNumber.IndexOf('+') == -1))
            {
                errorMessage = StringResources.FaultyCodeLine;
                return false;
            }

            int i;
            var fehler = false;
            // Only digits and the separators '<', '>', ' ' and '+' are allowed, and the first
            // other character rejects the line.
            for (i = 0; i < codeLineNumber.Length; i++)
            {
                char zchar = codeLineNumber.ToCharArray()[i];
                if ((zchar < '0') || (zchar > '9'))
                {
                    if (zchar == '<')
                        continue;
                    if (zchar == '>')
                        continue;
                    if (zchar == ' ')
                        continue;
                    if (zchar == '+')
                        continue;
                    fehler = true;
                    break;
                }
            }

            if (fehler)
            {
                errorMessage = StringResources.FaultyCodeLine;
                return false;
            }

            // Compact lines typed without spaces are brought to the spaced form that the length
            // table below expects. A space goes after each '+', and also after each '>' when the
            // line starts with '<'; the space after the final '>' is then trimmed. A compact 5/15
            // line of 39 characters becomes 41, and a compact 9/27 line of 52 becomes 53. A line
            // that already contains any space is left as it is.
            if (codeLineNumber.IndexOf(' ') == -1)
            {
                if ((i = codeLineNumber.IndexOf('+')) > -1)
                {
                    codeLineNumber = codeLineNumber.Replace("+", "+ ");
                    if (codeLineNumber.ToCharArray()[0] == '<')
                    {
                        if ((i = codeLineNumber.IndexOf('>')) > -1)
                        {
                            codeLineNumber = codeLineNumber.Replace(">", "> ");
                            codeLineNumber = codeLineNumber.TrimEnd();
                        }
                    }
                }
            }

            // The length is taken after normalisation, so spaced and compact input reach the same
            // branch.
            long len = codeLineNumber.Length;
            result.Currency = "CHF";

            // Length 39 is the ES reference layout and length 10 is the ES layout holding only a
            // nine-digit account and one closing character.
            if ((len == 39) || (len == 10))
            {
                result.PaymentSlipTyp = PaymentSlipTyp.ES;
                if (len == 39)
                {
                    // The clearing number is the five characters that start eight from the end,
                    // with leading zeros removed, so "00785" is stored as "785".
                    result.ClearingNumber = codeLineNumber.Substring(codeLineNumber.Length - 8).Substring(0, 5);
                    result.ClearingNumber = result.ClearingNumber.TrimStart('0');

                    result.ESR = codeLineNumber.Substring(0, 27);
                    result.ESRDisplayFormat = ESRNumber.GetDisplayFormat(result.ESR, 27);

                    if (!ESRFunctions.Modulo10(result.ESR))
                    {
                        errorMessage = StringResources.ChecksumRefNum;
                        return false;
                    }
                    
                    result.AccountNumber = string.Empty;
                    result.AccountNumberRaw = string.Empty;
                    result.EsrType = ESRType.ESR_TYP_ROT_9_27;
                    result.VoucherTypCode = string.Empty;
                }

                else
                {
                    result.ClearingNumber = string.Empty;
                    result.AccountNumber = codeLineNumber.Substring(0, 9);
                    result.AccountNumberRaw = result.AccountNumber;
                    string displayFormatPK = result.AccountNumber;

                    // DisplayFormatPK rewrites its ref argument. Modulo10 is then run on the raw
                    // nine digits, and the formatted copy replaces AccountNumber only after both
                    // checks have passed.
                    if (!ESRFunctions.DisplayFormatPK(ref displayFormatPK))
                    {
                        errorMessage = StringResources.FormatAccount;
                        return false;
                    }

                    if (!ESRFunctions.Modulo10(result.AccountNumber))
                    {
                        errorMessage = StringResources.ChecksumAccount;
                        return false;
                    }

                    result.AccountNumber = displayFormatPK;
                    result.EsrType = ESRType.ESR_TYP_ROT_9_0;
                    result.VoucherTypCode = string.Empty;
                }
                return true;
            }


            // Other 43-character lines do not end here: they fall through to the '+' table, which
            // handles the 04, 31 and 33 layouts.
            if (len == 43)
            {
                if (codeLineNumber.Substring(0, 3) == "415" || codeLineNumber.Substring(0, 3) == "431")
                {
                    result.PaymentSlipTyp = PaymentSlipTyp.ES;

                    if (codeLineNumber.Substring(0, 3) == "415")
                    {
                        result.ClearingNumber = string.Empty;
                        // The account is the nine characters before the final closing character.
                        result.AccountNumber = codeLineNumber.Substring(codeLineNumber.Length - 10).Substring(0, 9);
                        result.AccountNumberRaw = result.AccountNumber;
                        string displayFormatPK = result.AccountNumber;

                        if (!ESRFunctions.DisplayFormatPK(ref displayFormatPK))
                        {
                            errorMessage = StringResources.ChecksumAccount;
                            return false;
                        }

                        if (!ESRFunctions.Modulo10(result.AccountNumber))
                        {
                            errorMessage = StringResources.ChecksumAccount;
                            return false;
                        }

                        result.AccountNumber = displayFormatPK;
                        result.Currency = "EUR";
                        result.EsrType = ESRType.ESR_TYP_EURO_POST;
                        // In these EUR layouts the first two digits are the voucher type and the
                        // third is their check digit.
                        result.VoucherTypCode = codeLineNumber.Substring(0, 2);
                        result.ChecksumVoucherTypCodeAndAmount = codeLineNumber.Substring(2, 1);
                        return true;
                    }
                    if (codeLineNumber.Substring(0, 3) == "431")
                    {
                        result.ClearingNumber = codeLineNumber.Substring(codeLineNumber.Length - 8).Substring(0, 5);
                        result.ClearingNumber = result.ClearingNumber.TrimStart('0');
                        // The 27-digit reference starts at index 4, after the three-digit prefix
                        // and one separator.
                        result.ESR = codeLineNumber.Substring(4, 27);
                        result.ESRDisplayFormat = ESRNumber.GetDisplayFormat(result.ESR, 27);

                        if (!ESRFunctions.Modulo10(result.ESR))
                        {
                            errorMessage = StringResources.ChecksumRefNum;
                            return false;
                        }
                        result.AccountNumber = string.Empty;
                        result.AccountNumberRaw = string.Empty;
                        result.Currency = "EUR";
                        result.EsrType = ESRType.ESR_TYP_EURO_BANK;
                        result.VoucherTypCode = codeLineNumber.Substring(0, 2);
                        result.ChecksumVoucherTypCodeAndAmount = codeLineNumber.Substring(2, 1);
                        return true;
                    }

                    errorMessage = StringResources.FaultyCodeLine;
                    return false;
                }
            }

            // Only the exact trimmed text "420>" is accepted. It carries no account or reference,
            // so those fields are set to empty.
            if (codeLineNumber == "420>")
            {
                result.PaymentSlipTyp = PaymentSlipTyp.ES;
                result.ClearingNumber = string.Empty;
                result.AccountNumber = string.Empty;
                result.AccountNumberRaw = string.Empty;
                result.ESR = string.Empty;
                result.ESRDisplayFormat = string.Empty;
                result.Currency = "EUR";
                result.EsrType = ESRType.ESR_TYP_EURO_NEUTRAL;
                result.VoucherTypCode = codeLineNumber.Substring(0, 2);
                result.ChecksumVoucherTypCodeAndAmount = codeLineNumber.Substring(2, 1);
                return true;
            }

            // Every remaining line is read as an ESR slip in CHF; the branches below may change
            // the slip type and the currency.
            result.PaymentSlipTyp = PaymentSlipTyp.ESR;
            result.Currency = "CHF";

            var zeile = codeLineNumber;

            var laenge = zeile.Length;
            // The distance from the last '+' to the end gives the account width. 8 means "+ ",
            // five digits and '>', and 12 means "+ ", nine digits and '>'.
            var einpos = zeile.LastIndexOf('+');
            if (einpos == -1)
            {
                errorMessage = StringResources.FaultyCodeLine;
                return false;
            }

            if ((laenge - einpos == 8))
            {
                // A 41-character line is the 5/15 layout with an amount: '<', a two-digit check,
                // four digits, a nine-digit amount, "> ", a 15-digit reference, "+ ", the account
                // and '>'. A 23-character line holds only the reference, "+ ", the account and
                // '>'.
                if (laenge == 41)
                {
                    result.EsrType = ESRType.ESR_TYP_5_15;
                    result.VoucherTypCode = zeile.Substring(5, 2);
                    // The two-digit Modulo-11 check follows the leading '<'. The voucher type is
                    // the last two of the four digits after it.
                    result.ChecksumEntireCodeline = zeile.Substring(1, 2);
                    return Verify51(zeile, ref errorMessage, result);
                }

                if (laenge == 23)
                {
                    result.EsrType = ESRType.ESR_TYP_5_15_PLUS;
                    result.VoucherTypCode = string.Empty;
                    return Verify52(zeile, ref errorMessage, result);
                }

                errorMessage = StringResources.FaultyCodeLine;
                return false;
            }
            
            if (laenge - einpos == 12)
            {
                // A nine-digit account of all zeros marks a WIR slip. The EUR branches below set
                // the currency back to EUR but leave PaymentSlipTyp as WIRESR.
                if (zeile.Substring(einpos + 2, 9) == "000000000")
                {
                    result.PaymentSlipTyp = PaymentSlipTyp.WIRESR;
                    result.Currency = "WIR";
                }

                // The prefix and length pick the layout. 42 is two type digits, a ten-digit
                // amount, a check digit, '>', 16 reference digits, "+ ", nine account digits and
                // '>'. 53 is the same with 27 reference digits. 32 and 43 drop the amount, leaving
                // type, check digit and '>' before the reference.
                if ((zeile.Substring(0, 2).CompareTo("01") == 0) && (laenge == 42))
                {
                    result.EsrType = ESRType.ESR_TYP_9_16;
                    result.VoucherTypCode = zeile.Substring(0, 2);
                    // With an amount, the check digit sits at index 12, right after the ten amount
                    // digits.
                    result.ChecksumVoucherTypCodeAndAmount = zeile.Substring(12, 1);
                    return Verify91_93(zeile, ref errorMessage, 91, result);
                }

                if ((zeile.Substring(0, 2).CompareTo("04") == 0) && (laenge == 32))
                {
                    result.EsrType = ESRType.ESR_TYP_9_16_PLUS;
                    result.VoucherTypCode = zeile.Substring(0, 2);
                    result.ChecksumVoucherTypCodeAndAmount = zeile.Substring(2, 1);
                    return Verify92_94(zeile, ref errorMessage, 92, result);
                }

                if ((zeile.Substring(0, 2).CompareTo("01") == 0) && (laenge == 53))
                {
                    result.EsrType = ESRType.ESR_TYP_9_27;
                    result.VoucherTypCode = zeile.Substring(0, 2);
                    result.ChecksumVoucherTypCodeAndAmount = zeile.Substring(12, 1);
                    return Verify91_93(zeile, ref errorMessage, 93, result);
                }

                if ((zeile.Substring(0, 2).CompareTo("21") == 0) && (laenge == 53))
                {
                    result.Currency = "EUR";
                    result.EsrType = ESRType.ESR_TYP_EURO;
                    result.VoucherTypCode = zeile.Substring(0, 2);
                    result.ChecksumVoucherTypCodeAndAmount = zeile.Substring(12, 1);
                    return Verify91_93(zeile, ref errorMessage, 93, result);
                }

                if ((zeile.Substring(0, 2).CompareTo("04") == 0) && (laenge == 43))
                {
                    result.EsrType = ESRType.ESR_TYP_9_27_PLUS;
                    result.VoucherTypCode = zeile.Substring(0, 2);
                    result.ChecksumVoucherTypCodeAndAmount = zeile.Substring(2, 1);
                    return Verify92_94(zeile, ref errorMessage, 94, result);
                }

                if ((zeile.Substring(0, 2).CompareTo("31") == 0) && (laenge == 43))
                {
                    result.Currency = "EUR";
                    result.EsrType = ESRType.ESR_TYP_EURO_PLUS;
                    result.VoucherTypCode = zeile.Substring(0, 2);
                    result.ChecksumVoucherTypCodeAndAmount = zeile.Substring(2, 1);
                    return Verify92_94(zeile, ref errorMessage, 94, result);
                }

                if ((zeile.Substring(0, 2).CompareTo("33") == 0) && (laenge == 43))
                {
                    result.Currency = "EUR";
                    result.EsrType = ESRType.ESR_TYP_EURO_GUTSCHRIFT_PLUS;
                    result.VoucherTypCode = zeile.Substring(0, 2);
                    result.ChecksumVoucherTypCodeAndAmount = zeile.Substring(2, 1);
                    return Verify92_94(zeile, ref errorMessage, 94, result);
                }
            }
            // This is also reached when the account width matched but no prefix and length pair in
            // the table did.
            errorMessage = StringResources.FaultyCodeLine;
            return false;
        }

        /// <summary>
        /// Runs the same front end as VerifyCode but has no IPI, ES or EUR-neutral branches. Only a
        /// 53-character line is accepted, and neither its prefix nor the position of its '+' is
        /// examined.
        /// </summary>
        private static bool VerifySpecialCode(ref string errorMessage, string codeLineNumber, ref CodeLineData result)
        {
            errorMessage = String.Empty;
            result.ChecksumEntireCodeline = String.Empty;
            result.ChecksumVoucherTypCodeAndAmount = String.Empty;
            if (String.IsNullOrEmpty(codeLineNumber))
            {
                errorMessage = StringResources.FaultyCodeLine;
                return false;
            }

            codeLineNumber = codeLineNumber.Trim();

            if (codeLineNumber.Length < 4)
            {
                errorMessage = StringResources.FaultyCodeLine;
                return false;
            }

            if ((codeLineNumber.Length > 10) && (codeLineNumber.IndexOf('+') == -1))
            {
                errorMessage = StringResources.FaultyCodeLine;
                return false;
            }

            int i;
            var fehler = false;
            for (i = 0; i < codeLineNumber.Length; i++)
            {
                char zchar = codeLineNumber.ToCharArray()[i];
                if ((zchar < '0') || (zchar > '9'))
                {
                    if (zchar == '<')
                        continue;
                    if (zchar == '>')
                        continue;
                    if (zchar == ' ')
                        continue;
                    if (zchar == '+')
                        continue;
                    fehler = true;
                    break;
                }
            }

            if (fehler)
            {
                errorMessage = StringResources.FaultyCodeLine;
                return false;
            }

            if (codeLineNumber.IndexOf(' ') == -1)
            {
                if ((i = codeLineNumber.IndexOf('+')) > -1)
                {
                    codeLineNumber = codeLineNumber.Replace("+", "+ ");
                    if (codeLineNumber.ToCharArray()[0] == '<')
                    {
                        if ((i = codeLineNumber.IndexOf('>')) > -1)
                        {
                            codeLineNumber = codeLineNumber.Replace(">", "> ");
                            codeLineNumber = codeLineNumber.TrimEnd();
                        }
                    }
                }
            }

            long len = codeLineNumber.Length;
            // Because the prefix is not read and there is no WIR test, every accepted line is
            // reported as an ESR slip in CHF.
            result.PaymentSlipTyp = PaymentSlipTyp.ESR;
            result.Currency = "CHF";

            var zeile = codeLineNumber;
            // Dieser Fall nur für Special Rule nötig, da Ident statt ArtCode2 im 2. Block erwartet wird
            if ((len == 53))
            {
                result.EsrType = ESRType.ESR_TYP_9_27;
                result.VoucherTypCode = zeile.Substring(0, 2);
                result.ChecksumVoucherTypCodeAndAmount = zeile.Substring(12, 1);
                return Verify91_93(zeile, ref errorMessage, 93, result);
            }

            errorMessage = StringResources.FaultyCodeLine;
            return false;
        }

        /// <summary>
        /// Reads the 41-character 5/15 layout described in VerifyCode. The Modulo-11 check covers
        /// the amount block, the reference and the account, and the account also gets its own
        /// Modulo-10 check.
        /// </summary>
        private static bool Verify51(string zeile, ref string errorString, CodeLineData result)
        {
            errorString = String.Empty;
            int pz;
            // If the two characters do not parse, pz stays 0, and the line then only passes if the
            // computed check digit is also 0.
            Int32.TryParse(zeile.Substring(1, 2), out pz);

            // The concatenation is the four-digit block plus the amount, then the reference, then
            // the account. This is exactly the string that VerifyElementsOf15_5_Slip hashes, so
            // built and parsed lines agree.
            string pruefzeile = zeile.Substring(3, 13) + zeile.Substring(18, 15) + zeile.Substring(35, 5);
            // A separator inside these slices means the fields are not at the expected offsets.
            if (pruefzeile.IndexOf('<') > -1 || pruefzeile.IndexOf('>') > -1 || pruefzeile.IndexOf(' ') > -1)
            {
                errorString = StringResources.FaultyCodeLine;
                return false;
            }

            if (!Modulo11(pruefzeile, pz))
            {
                errorString = StringResources.ChecksumCodeLine;
                return false;
            }

            // The account is the five characters before the final '>'.
            result.AccountNumber = zeile.Substring(zeile.Length - 6).Substring(0, 5);
            result.AccountNumberRaw = result.AccountNumber;

            if (!ESRFunctions.Modulo10(result.AccountNumber))
            {
                errorString = StringResources.ChecksumAccount;
                return false;
            }

            result.ESR = zeile.Substring(18, 15);
            result.ESRDisplayFormat = ESRNumber.GetDisplayFormat(result.ESR, 15);

            decimal BetragDec;
            // The nine digits are in cents, so "000012550" gives 125.50. If parsing fails, the out
            // value is 0 and Amount becomes 0.
            if (decimal.TryParse(zeile.Substring(7, 9), out BetragDec))
            {
                BetragDec = BetragDec / 100;
            }
            result.Amount = BetragDec;

            return true;
        }

        /// <summary>
        /// Reads the 23-character 5/15 line that has no amount: the reference is the first 15
        /// characters and the account the five before the final '&gt;'. Only the account gets a
        /// Modulo-10 test, and Amount is left untouched.
        /// </summary>
        private static bool Verify52(string zeile, ref string errorString, CodeLineData result)
        {
            errorString = String.Empty;
            result.AccountNumber = zeile.Substring(zeile.Length - 6).Substring(0, 5);
            result.AccountNumberRaw = result.AccountNumber;

            if (!ESRFunctions.Modulo10(result.AccountNumber))
            {
                errorString = StringResources.ChecksumAccount;
                return false;
            }

            result.ESR = zeile.Substring(0, 15);
            result.ESRDisplayFormat = ESRNumber.GetDisplayFormat(result.ESR, 15);

            return true;
        }

        /// <summary>
        /// Handles the layouts that carry an amount. nType 93 takes a 27-digit reference and any
        /// other value takes 16. The reference always starts at index 14, after the type, the
        /// amount, the check digit and '&gt;'.
        /// </summary>
        private static bool Verify91_93(string strCodeLine, ref string errorString, int nType, CodeLineData result)
        {
            errorString = String.Empty;
            result.AccountNumber = strCodeLine.Substring(strCodeLine.Length - 10).Substring(0, 9);
            result.AccountNumberRaw = result.AccountNumber;

            string displayAccount = result.AccountNumber;
            // DisplayFormatTN rewrites displayAccount. The raw digits are kept for the Modulo10
            // check, and the formatted account is stored only after that check passes.
            if (!ESRFunctions.DisplayFormatTN(ref displayAccount))
            {
                errorString = StringResources.FormatAccount;
                return false;
            }

            if (!ESRFunctions.Modulo10(result.AccountNumber))
            {
                errorString = StringResources.ChecksumAccount;
                return false;
            }

            result.AccountNumber = displayAccount;

            if (nType == 93)
            {
                result.ESR = strCodeLine.Substring(14, 27);
                result.ESRDisplayFormat = ESRNumber.GetDisplayFormat(result.ESR, 27);
            }
            else
            {
                result.ESR = strCodeLine.Substring(14, 16);
                result.ESRDisplayFormat = ESRNumber.GetDisplayFormat(result.ESR, 16);
            }

            if (!ESRFunctions.Modulo10(result.ESR))
            {
                errorString = StringResources.ChecksumRefNum;
                return false;
            }

            // The first 13 characters are the type, the amount and their check digit, so one
            // Modulo10 call validates all three.
            if (!ESRFunctions.Modulo10(strCodeLine.Substring(0, 13)))
            {
                errorString = StringResources.ChecksumAmount;
                return false;
            }

            decimal decimalAmount;
            // The ten amount digits are in cents, so "0000012550" gives 125.50. A failed parse
            // leaves the amount at 0.
            if (decimal.TryParse(strCodeLine.Substring(2, 10), out decimalAmount))
            {
                decimalAmount = decimalAmount / 100;
            }
            result.Amount = decimalAmount;

            // The WIR label is set only after all checks, so the all-zero account has still gone
            // through formatting and Modulo10.
            if (result.PaymentSlipTyp == PaymentSlipTyp.WIRESR)
            {
                result.AccountNumber = "WIR-ESR";
                result.AccountNumberRaw = result.AccountNumber;
            }

            return true;
        }

        /// <summary>
        /// Handles the layouts without an amount. The first three characters, type and check digit,
        /// must pass Modulo10. The reference starts at index 4, and nType 94 selects 27 digits
        /// while other values select 16.
        /// </summary>
        private static bool Verify92_94(string strCodeLine, ref string errorString, int nType, CodeLineData result)
        {
            errorString = String.Empty;
            if (!ESRFunctions.Modulo10(strCodeLine.Substring(0, 3)))
            {
                errorString = StringResources.ChecksumAmount;
                return false;
            }

            result.AccountNumber = strCodeLine.Substring(strCodeLine.Length - 10).Substring(0, 9);
            // The account is formatted and checked only for ESR slips. For WIRESR it is left raw
            // and later replaced with "WIR-ESR". Amount is not set on either path.
            if (result.PaymentSlipTyp == PaymentSlipTyp.ESR)
            {
                result.AccountNumberRaw = result.AccountNumber;
                string displayAccount = result.AccountNumber;
                if (!ESRFunctions.DisplayFormatTN(ref displayAccount))
                {
                    errorString = StringResources.FormatAccount;
                    return false;
                }

                if (!ESRFunctions.Modulo10(result.AccountNumber))
                {
                    errorString = StringResources.ChecksumAccount;
                    return false;
                }

                result.AccountNumber = displayAccount;
            }

            if (nType == 94)
            {
                result.ESR = strCodeLine.Substring(4, 27);
                result.ESRDisplayFormat = ESRNumber.GetDisplayFormat(result.ESR, 27);
            }
            else
            {
                result.ESR = strCodeLine.Substring(4, 16);
                result.ESRDisplayFormat = ESRNumber.GetDisplayFormat(result.ESR, 16);
            }
            if (!ESRFunctions.Modulo10(result.ESR))
            {
                errorString = StringResources.ChecksumRefNum;
                return false;
            }

            if (result.PaymentSlipTyp == PaymentSlipTyp.WIRESR)
            {
                result.AccountNumber = "WIR-ESR";
                result.AccountNumberRaw = result.AccountNumber;
            }

            return true;
        }

        /// <summary>
        /// Weights 2 to 7 repeat from the rightmost character leftwards. A non-digit adds nothing
        /// but still uses up a weight. For "12": 2×2 + 1×3 = 7, and 11 − 7 = 4.
        /// </summary>
        private static bool Modulo11(string strZeile, int nPZ)
        {
            int nSumme = 0;
            int nGewicht = 2;
            int nWert = 0;

            for (int pos = strZeile.Length - 1; pos >= 0; pos--)
            {
                if (int.TryParse(strZeile.Substring(pos, 1), out nWert))
                {
                    nSumme += nGewicht * nWert;
                }
                nGewicht++;

                if (nGewicht > 7)
                {
                    nGewicht = 2;
                }
            }

            // 11 − sum % 11 is between 1 and 11. Only 11 maps to 0, so a check value of 10 is
            // possible, which is why the 5/15 check field has two digits.
            int nPruefziffer = 11 - nSumme % 11;

            if (nPruefziffer == 11)
            {
                nPruefziffer = 0;
            }

            return nPruefziffer == nPZ;
        }

        /// <summary>
        /// Uses the same weighting as Modulo11 but returns the check value, from 0 to 10, for
        /// building a line instead of comparing it.
        /// </summary>
        private static int CalculateModulo11(string strZeile)
        {
            int nSumme = 0;
            int nGewicht = 2;
            int nWert = 0;

            for (int pos = strZeile.Length - 1; pos >= 0; pos--)
            {
                if (int.TryParse(strZeile.Substring(pos, 1), out nWert))
                {
                    nSumme += nGewicht * nWert;
                }
                nGewicht++;

                if (nGewicht > 7)
                {
                    nGewicht = 2;
                }
            }

            int nPruefziffer = 11 - nSumme % 11;

            if (nPruefziffer == 11)
            {
                nPruefziffer = 0;
            }

            return nPruefziffer;
        }

        /// <summary>
        /// Builds a line for a nine-digit account in the layouts that VerifyCode reads through
        /// Verify91_93 and Verify92_94.
        /// </summary>
        private static bool VerifyElements(ref string errorMessage, string account, string esr, decimal amount, ref string resultstring)
        {
            errorMessage = String.Empty;
            var esrAccount = new ESRAccount();
            var currency = "CHF";
            if (!esrAccount.IsValid(account))
            {
                errorMessage = StringResources.FormatAccount;
                return false;
            }

            // ConvertToCodelineString sends such accounts to the 15/5 builder, so this rejection
            // only applies when this method is reached some other way.
            if (account.Length == 5 && !account.Contains("-"))
            {
                errorMessage = StringResources.NotSupportedAccount;
                return false;
            }

            // The account is written in display format and then stripped of dashes, so it is the
            // digit-only form used in the code line.
            var technicalAccount = ESRFunctions.GetDisplayFormat(account).Replace("-", String.Empty);

            // The currency comes from the raw account prefix: "03" gives EUR, and every other
            // prefix keeps the CHF default.
            if (account.Substring(0, 2) == "01")
            {
                currency = "CHF";
            }
            else if (account.Substring(0, 2) == "03")
            {
                currency = "EUR";
            }

            if (!ESRNumber.IsValid(esr))
            {
                errorMessage = StringResources.FormatRefNum;
                return false;
            }
            
		    var technicalReference = ESRFunctions.TransferFormatRN(technicalAccount, esr);
		    var amountDigits = String.Empty;
        
            // Ten digits in cents top out at 99,999,999.99, so 100,000,000 and above cannot be
            // written.
            if (amount >= 100000000)
            {
                errorMessage = StringResources.AmountToHigh;
                return false;
            }

            if (amount > 0)
            {
                // The format "#.00#" shows a third decimal if there is one, and that is rejected.
                // For example, 12.5 becomes "12.50" and then "0000001250".
                amountDigits = amount.ToString("#.00#", System.Globalization.CultureInfo.InvariantCulture);
                // This counts the characters after the decimal point; more than two means a third
                // decimal survived the format.
                if (((amountDigits.Length - 1) - amountDigits.IndexOf('.')) > 2)
                {
                    errorMessage = StringResources.FormatAmount;
                    return false;
                }
                amountDigits = amountDigits.Replace(".", "");
                amountDigits = amountDigits.PadLeft(10, '0');
            }
            else if (amount < 0)
		    {
                errorMessage = StringResources.AmountNegative;
				return false;
		    }
            // An amount of zero leaves amountDigits empty and selects the layouts without an
            // amount, "04" for CHF or "31" for EUR. A positive amount selects "01" or "21". These
            // are the prefixes the parser's table expects.
            var voucherTypeCode = "01";
            if (amountDigits == String.Empty)
            {
                if (currency == "EUR")
                {
                    voucherTypeCode = "31";
                }
                else
                {
                    voucherTypeCode = "04";
                }
            }
            else if (currency == "EUR")
            {
                voucherTypeCode = "21";
            }
            else
            {
                voucherTypeCode = "01";
            }

            amountDigits = voucherTypeCode + amountDigits;

            // The check digit covers the type and amount digits, the same characters that
            // Verify91_93 later checks as its first 13.
            var checkSum = ESRFunctions.CalculateCheckSum(amountDigits);

			// With a 27-digit reference the result is 53 characters with an amount and 43 without,
			// matching the 01/21 and 04/31 branches of VerifyCode.
			resultstring = amountDigits + checkSum.ToString() + ">" + technicalReference + "+ " + technicalAccount + ">";
            return true;
        }

        /// <summary>
        /// Builds the 15/5 layouts that Verify51 and Verify52 read back, using a five-digit account
        /// and a 15-digit reference.
        /// </summary>
        private static bool VerifyElementsOf15_5_Slip(ref string errorMessage, string account, string esr, decimal amount, ref string resultstring)
        {
            errorMessage = String.Empty;
            var esrAccount = new ESRAccount();
            if (!esrAccount.IsValid(account) || account.Length != 5 || account.Contains("-"))
            {
                errorMessage = StringResources.FormatAccount;
                return false;
            }
            
            var technicalReference = ESRFunctions.TransferFormatRN(account, esr);
            // Verify51 and Verify52 cut the reference at fixed 15-character offsets, so any other
            // length is rejected.
            if (technicalReference.Length != 15)
            {
                errorMessage = StringResources.FormatRefNum;
                return false;
            }

            var amountDigits = String.Empty;

            // Nine digits in cents top out at 9,999,999.99, so 10,000,000 and above cannot be
            // written.
            if (amount >= 10000000)
            {
                errorMessage = StringResources.AmountToHigh;
                return false;
            }

            if (amount > 0)
            {
                amountDigits = amount.ToString("#.00#", System.Globalization.CultureInfo.InvariantCulture);
                if (((amountDigits.Length - 1) - amountDigits.IndexOf('.')) > 2)
                {
                    errorMessage = StringResources.FormatAmount;
                    return false;
                }
                amountDigits = amountDigits.Replace(".", "");
                amountDigits = amountDigits.PadLeft(9, '0');
            }
            else if (amount < 0)
            {
                errorMessage = StringResources.AmountNegative;
                return false;
            }

            // Without an amount the line is 23 characters, as Verify52 expects. With one it is 41
            // characters, as Verify51 expects.
            if (amountDigits == String.Empty)
            {
                resultstring = technicalReference + "+ " + account + ">";
            }
            else
            {
                // The "00" format keeps the check at two characters, including the value 10 that
                // CalculateModulo11 can return.
                var checkSum = CalculateModulo11("0001" + amountDigits + technicalReference + account);

                resultstring = "<" + checkSum.ToString("00") + "0001" + amountDigits + "> " + technicalReference + "+ " + account + ">";
            }

            return true;
        }

        #endregion
    }
}
