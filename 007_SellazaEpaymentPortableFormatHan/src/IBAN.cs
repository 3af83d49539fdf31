using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Portable.FormatHandler
{
    /// <summary>
    /// Functions, and structures to handle the International Bank Account Number (IBAN)
    /// </summary>
    internal class IBAN
    {
        /// <summary>
        /// Set up static meanings for the columns of the CSV array
        /// </summary>
        private const int Country = 0, ISO3166 = 1, Chars = 2, BBANFormat = 3, IBANFields = 4, BankClearingFormat = 5, AccountNumberFormat = 6; 

        /// <summary>
        /// Character offset for test of IBAN
        /// </summary>
        private const int CharacterOffset = 55;

        /// <summary>
        /// Zero
        /// </summary>
        private const int Zero = 48;

        /// <summary>
        /// Array of specific stuff.
        /// From the CSV: The country name; Alpha-2 code; nb of chars; BBAN format; IBAN format; Bank and clearing code pattern; Account pattern
        /// </summary>
        private static readonly List<string[]> CountrySpecifics;

        /// <summary>
        /// The CSV is read once when the type initialises. A missing resource or a row with fewer
        /// than 7 fields throws TypeInitializationException on first use.
        /// </summary>
        static IBAN()
        {
            CountrySpecifics = new List<string[]>();
            Assembly assembly = Epayment.DotNetExtensions.Types.GetAssembly(typeof(IBAN));

            // Find the embedded resource that ends with the specified name.
            string resourceName = assembly.GetManifestResourceNames()
                .First(n => n.EndsWith("IBAN Specification Per Country.csv"));

            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                StreamReader reader = new StreamReader(stream);

                while (!reader.EndOfStream)
                {
                    // A plain comma split is used, so fields may not contain commas or quotes.
                    string[] dataSplitted = reader.ReadLine().Split(',');
                    CountrySpecifics.Add(new string[] {dataSplitted[0],     // country
                                                       dataSplitted[1],     // code
                                                       dataSplitted[2],     // nb of chars
                                                       dataSplitted[3],     // BBAN format
                                                       dataSplitted[4],     // IBAN format
                                                       dataSplitted[5],     // clearing length
                                                       dataSplitted[6]});   // account number length
                }
            }
        }

        /// <summary>
        /// Checks if the input string is a valid IBAN according to ISO 13616
        /// </summary>
        /// <param name="theIban">string with the contents</param>
        /// <returns>true if valid, otherwise false</returns>
        internal bool IsValid(string theIban)
        {
            if (string.IsNullOrEmpty(theIban))
            {
                return false;
            }

            return DoIsValid(theIban.RemoveWhitespace().ToUpper());
        }

        internal bool IsQrIban(string theIban)
        {
            if (string.IsNullOrEmpty(theIban))
            {
                return false;
            }

            if (!DoIsValid(theIban.RemoveWhitespace().ToUpper()))
            {
                return false;
            }

            string country = theIban.RemoveWhitespace().ToUpper().Substring(0, 2);
            if (!CountrySpecifics.Any(entry_ => entry_[ISO3166] == country))
            {
                return false;
            }

            // This call cannot throw here, because the same normalised string has just passed
            // DoIsValid and its country is listed in the CSV.
            var ibanData = GetIBANData(theIban.RemoveWhitespace().ToUpper(), false);

            if (ibanData == null)
            {
                return false;
            }

            // Only in Switzerland and Liechtenstein QR-IBAN is available
            if (ibanData.CountryCode != "CH" && ibanData.CountryCode != "LI")
            {
                return false;
            }

            // Cast the BC number into an integer (fails if the BC number contains non-numeric characters)
            int bcNumber;
            if (!int.TryParse(ibanData.BCNumber, out bcNumber))
            {
                return false;
            }

            // A QR-IBAN, has a BC number between 30'000 and 31'999 both inclusive.
            if ((bcNumber < QrEntities.IBANFunc.QR_IID_MIN) || (bcNumber > QrEntities.IBANFunc.QR_IID_MAX))
            {
                return false; // Not a QR-IBAN because the BC number does not match.
            }

            return true;
        }

        /// <summary>
        /// Checks if the input string is a valid IBAN according to ISO 13616
        /// </summary>
        /// <param name="theIban">string with the contents</param>
        /// <returns>true if valid, otherwise false</returns>
        private bool DoIsValid(string theIban)
        {
            if (string.IsNullOrEmpty(theIban))
            {
                return false;
            }

            // Checking the basic pattern
            if (!Regex.IsMatch(theIban, "^[A-Z]{2,2}[0-9]{2,2}[a-zA-Z0-9]{1,30}$"))
            {
                return false;
            }

            // Make sure the length matches the country
            string country = theIban.Substring(0, 2);
            string[] entry = CountrySpecifics.Where(entry_ => entry_[ISO3166] == country).FirstOrDefault();
            
            // Countries missing from the CSV skip the length check and rely on the mod-97 check
            // alone.
            if (entry != null)
            {
                int length = int.Parse(entry[Chars]);

                if (theIban.Length != length)
                {
                    return false;
                }
            }

            // As ISO 13616 requires, the country code and check digits are moved to the end before
            // letters become numbers.
            string bbanCheck = theIban.Substring(4, theIban.Length - 4) + theIban.Substring(0, 4);
            StringBuilder builder = new StringBuilder();

            // Iterate through the string, replacing characters with numbers
            foreach (char c in bbanCheck)
            {
                // CharToDigit maps 'A' (65) to 10 through 'Z' to 35, so each letter becomes two
                // digits.
                builder.Append(char.IsLetter(c) ? CharToDigit(c).ToString() : c.ToString());
            }

            // Calculate modulo
            return Mod97Calc(builder.ToString()) == 1;
        }

        /// <summary>
        /// Converts a string to a unified displayformat
        /// </summary>
        /// <param name="theIban">the input string containing the iban</param>
        /// <param name="removeNonAlphanumericCharacters">If true, it removes all non-alphanumeric characters (i.e. dashes, stars, minuses, etc)</param>
        /// <returns>the display format, which is "NNNN NNNN NNNN ..."</returns>
        internal string GetDisplayFormat(string theIban, bool removeNonAlphanumericCharacters = false)
        {
            if (string.IsNullOrEmpty(theIban))
            {
                throw new ArgumentNullException("Argument cannot be null or empty string");
            }

            if (removeNonAlphanumericCharacters)
            {
                theIban = theIban.RemoveNonAlphanumericCharacters();
            }
            else
            {
                theIban = theIban.RemoveWhitespace();
            }

            string iban = theIban.ToUpper();

            if (!DoIsValid(iban))
            {
                throw new ArgumentException("The argument must be valid IBAN");
            }

            StringBuilder builder = new StringBuilder();
            int count = 0;

            foreach (char c in iban)
            {
                // A space goes before every fourth character except the first, for example "CH93
                // 0076 2011 6238 5295 7".
                if (count > 0 && count % 4 == 0)
                {
                    builder.Append(' ');
                }

                builder.Append(c);
                count++;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Converts a string to a unified format.
        /// </summary>
        /// <param name="theIban">the input string containing the iban</param>
        /// <param name="removeNonAlphanumericCharacters">If true, it removes all non-alphanumeric characters (i.e. dashes, stars, minuses, etc)</param>
        /// <returns>the technical format, which is "NNNNN..."</returns>
        internal string GetTechnicalFormat(string theIban, bool removeNonAlphanumericCharacters = false)
        {
            if (string.IsNullOrEmpty(theIban))
            {
                throw new ArgumentNullException("Argument cannot be null or empty string");
            }
            
            if (removeNonAlphanumericCharacters)
            {
                theIban = theIban.RemoveNonAlphanumericCharacters();
            }
            else
            {
                theIban = theIban.RemoveWhitespace();
            }

            string iban = theIban.ToUpper();

            if (!DoIsValid(iban))
            {
                throw new ArgumentException("The argument must be valid IBAN");
            }
            
            return iban;
        }

        /// <summary>
        /// Converts a country code, clearing number and an account number into an IBAN
        /// </summary>
        /// <param name="theISOCountryCode">the country alpha-2 country code</param>
        /// <param name="theClearingNumber">the clearing number</param>
        /// <param name="theAccountNumber">the account number</param>
        /// <returns>the IBAN</returns>
        internal string ConvertToIBAN(string theISOCountryCode, string theClearingNumber, string theAccountNumber)
        {
            if (string.IsNullOrEmpty(theISOCountryCode) || string.IsNullOrEmpty(theClearingNumber) || string.IsNullOrEmpty(theAccountNumber))
            {
                throw new ArgumentNullException("Argument cannot be null or empty string");
            }
            
            // Remove all non-alphanumeric characters and leading zeros
            theClearingNumber = theClearingNumber.RemoveNonAlphanumericCharacters().TrimStart(new char[] { '0' });

            // Postal accounts are expanded only with clearing number 9000, and this comparison is
            // made after leading zeros are removed.
            if (Account.IsValidPostalAccount(theAccountNumber) && theClearingNumber == "9000")
            {
                theAccountNumber = Account.GetTechnicalFormatPostalAccount(theAccountNumber);
            }
            else 
            {
                theAccountNumber = theAccountNumber.RemoveNonAlphanumericCharacters();
            }

            string[] entry = CountrySpecifics.Where(entry_ => entry_[ISO3166] == theISOCountryCode).FirstOrDefault();

            if (entry == null)
            {
                throw new ArgumentException(string.Format("Country code '{0}' is not supported.", theISOCountryCode));
            }

            // The value is right-aligned in a field of the CSV width, and the padding spaces are
            // then turned into zeros. An overlong value is not truncated.
            string bankClearingAccordingFormat = string.Format("{0," + short.Parse(entry[BankClearingFormat]).ToString() + "}", theClearingNumber).Replace(" ", "0");
            string accountNumberAccordingFormat = string.Format("{0," + short.Parse(entry[AccountNumberFormat]).ToString() + "}", theAccountNumber).Replace(" ", "0");
            // The check digits are calculated with "00" as a placeholder and the country code
            // moved to the end.
            string ibanConstruct = bankClearingAccordingFormat + accountNumberAccordingFormat + theISOCountryCode + "00";

            StringBuilder builder = new StringBuilder();

            // Replacing all letters with its correspondning number:
            foreach (char c in ibanConstruct)
            {
                if (char.IsLetter(c))
                {
                    builder.Append(CharToDigit(c).ToString());
                }
                else 
                {
                    builder.Append(c);
                }
            }

            return string.Format("{0}{1:D2}{2}{3}", 
                                 theISOCountryCode, 
                                 98 - Mod97Calc(builder.ToString()), 
                                 bankClearingAccordingFormat, 
                                 accountNumberAccordingFormat);
        }

        /// <summary>
        /// Parses an IBAN into its country code, clearing number and account number
        /// </summary>
        /// <param name="theIban">IBAN</param>
        /// <param name="removeNonAlphanumericCharacters">If TRUE, the non-alphanumeric characters will be deleted.</param>
        /// <returns>IBANData object that holds the data</returns>
        internal IBANData GetIBANData(string theIban, bool removeNonAlphanumericCharacters = false)
        {
            if (string.IsNullOrEmpty(theIban))
            {
                throw new ArgumentNullException("Argument cannot be null or empty string");
            }

            if (removeNonAlphanumericCharacters)
            {
                theIban = theIban.RemoveNonAlphanumericCharacters();
            }
            else
            {
                theIban = theIban.RemoveWhitespace();
            }

            string iban = theIban.ToUpper();

            if (!DoIsValid(iban))
            {
                throw new ArgumentException("The argument must be valid IBAN");
            }

            IBANData ibanData = new IBANData();

            ibanData.CountryCode = iban.Substring(0, 2);
            string[] entry = CountrySpecifics.Where(entry_ => entry_[ISO3166] == ibanData.CountryCode).FirstOrDefault();

            if (entry == null)
            {
                throw new ArgumentException(string.Format("Country code '{0}' is not supported.", ibanData.CountryCode));
            }

            short clearingLength = short.Parse(entry[BankClearingFormat]);   
            short accountNumberLength = short.Parse(entry[AccountNumberFormat]);
            
            // iban format: SSAAAAAABBBBBBBBBBBBBBBBBBBBBB
            // S = country code; A = BC number; B = account number
            ibanData.BCNumber = iban.Substring(4, clearingLength);
            ibanData.AccountNumber = iban.Substring(4 + clearingLength, accountNumberLength);            
            
            return ibanData;
        }

        /// <summary>
        /// Determines if the input IBAN is a Swiss IBAN
        /// </summary>
        /// <param name="theIban">the input IBAN</param>
        /// <returns>returns true if Swiss IBAN, otherwise false</returns>
        internal bool IsSwissIBAN(string theIban)
        {
            if (string.IsNullOrEmpty(theIban))
            {
                throw new ArgumentNullException("Argument cannot be null or empty string");
            }

            string iban = theIban.RemoveWhitespace().ToUpper();

            if (!DoIsValid(iban))
            {
                return false;
            }

            // Country code must be either CH or LI
            string countryCode = iban.Substring(0, 2);
            if (!countryCode.Equals("CH") && !countryCode.Equals("LI"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines if the input an IBAN, that is a swiss postal account number
        /// </summary>
        /// <param name="theIban">a string containing an IBAN</param>
        /// <returns>returns true if input is a swiss postal account, otherwise false</returns>
        internal bool IsIBANSwissPostalAccount(string theIban)
        {
            if (string.IsNullOrEmpty(theIban))
            {
                throw new ArgumentNullException("Argument cannot be null or empty string");
            }

            string iban = theIban.RemoveWhitespace().ToUpper();

            if (!DoIsValid(iban))
            {
                return false;
            }

            // Country code must be CH
            if (!iban.Substring(0, 2).Equals("CH"))
            {
                return false;
            }

            // Account type must be 09000
            if (!iban.Substring(4, 5).Equals("09000"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The digit corresponding to the alphanumeric character
        /// </summary>
        /// <param name="character">an alphanumeric character</param>
        /// <returns>numerical digit</returns>
        private int CharToDigit(char character)
        {
            // The offset 55 maps 'A' to 10. Callers pass only letters; lower case would map
            // wrongly, which is why input is upper-cased first.
            return character - CharacterOffset;
        }

        /// <summary>
        /// ISO modulo 97 calculation
        /// </summary>
        /// <param name="digits">Input string to calculate.</param>
        /// <returns>the remainder of the modulo 97 division</returns>
        private long Mod97Calc(string digits)
        {
            long remainder = 0;

            foreach (char c in digits)
            {
                long number = c - Zero;
                // Reducing after each digit keeps the remainder below 97, so IBANs of any length
                // cannot overflow.
                remainder = ((remainder * 10) + number) % 97;
            }

            return remainder;
        }
    }
}
