/*
 * Models the creditor address block of a QR payment record as a GroupBase, whose values are stored
 * and read by property key through GetPropertyValue and SetProperty. Validation has two layers.
 * InitializeRules registers one regex per key in a static GroupRule that all instances share.
 * GetBrokenRules starts from the base class result and adds checks that depend on the address
 * type. FormattedStringValue builds a multi-line printable address whose layout follows the same
 * address type. AddressTypeAsEnum and AddressType are two views of one stored value, so setting
 * either one changes both.
 */
using System.Collections.Generic;
using System.Text;

using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    /// <summary>
    /// From wiki:
    /// Sender
    /// Entite ultimement crediteur
    /// Beitrag an
    /// </summary>
    public class Creditor : GroupBase
    {
        /// <summary>
        /// Constant for AddressType
        /// </summary>
        public const string ADDRESSTYPE = "CreditorAddressType";

        /// <summary>
        /// Constant for Name
        /// </summary>
        public const string NAME = "CreditorName";

        /// <summary>
        /// Constant for Street
        /// </summary>
        public const string STREET = "CreditorStreet";

        /// <summary>
        /// Constant for HouseNumber
        /// </summary>
        public const string HOUSENUMBER = "CreditorHouseNumber";

        /// <summary>
        /// Constant for PostalCode
        /// </summary>
        public const string POSTALCODE = "CreditorPostalCode";

        /// <summary>
        /// Constant for Town
        /// </summary>
        public const string TOWN = "CreditorTown";

        /// <summary>
        /// Constant for Country
        /// </summary>
        public const string COUNTRYCODE = "CreditorCountryCode";

        /// <summary>
        /// Every Creditor shares this field. It stays null until InitializeRules first runs and is
        /// only assigned while null, so Rules returns null before that call.
        /// </summary>
        private static GroupRule singletonGroupRule;

        /// <summary>
        /// Determines whether postal address information follows the combined or structured format.
        /// </summary>
        public SwissQRCodeAddressType AddressTypeAsEnum
        {
            // Reads and writes the same ADDRESSTYPE key as AddressType, translated by
            // SwissQRCodeAddressTypeExtensions. It keeps no separate state.
            get { return SwissQRCodeAddressTypeExtensions.AsEnum(AddressType); }
            set { AddressType = SwissQRCodeAddressTypeExtensions.AsString(value); }
        }

        /// <summary>
        /// Address type code (S = structured, K = combined).
        /// </summary>
        public string AddressType
        {
            get { return GetPropertyValue(ADDRESSTYPE); }
            set { SetProperty(ADDRESSTYPE, value); }
        }

        /// <summary>
        /// Begründer des Schuldverhältnisses.Person, an welche die Zahlung geht.
        /// </summary>
        public string Name
        {
            get { return GetPropertyValue(NAME); }
            set { SetProperty(NAME, value); }
        }

        /// <summary>
        /// Contains the street or the address line 1.
        /// </summary>
        public string StreetOrAddressLine1
        {
            get { return GetPropertyValue(STREET); }
            set { SetProperty(STREET, value); }
        }

        /// <summary>
        /// Contains the no of the house or the address line 2
        /// </summary>
        public string HouseNumberOrAddressLine2
        {
            get { return GetPropertyValue(HOUSENUMBER); }
            set { SetProperty(HOUSENUMBER, value); }
        }

        /// <summary>
        /// Postalcode
        /// </summary>
        public string PostalCode
        {
            get { return GetPropertyValue(POSTALCODE); }
            set { SetProperty(POSTALCODE, value); }
        }

        /// <summary>
        /// Town
        /// </summary>
        public string Town
        {
            get { return GetPropertyValue(TOWN); }
            set { SetProperty(TOWN, value); }
        }

        /// <summary>
        /// Country, ht://www.iso.org/iso/en/prods-services/iso3166ma/02iso-3166-code-lists/index.html#iso-3166-code
        /// </summary>
        public string CountryCode
        {
            get { return GetPropertyValue(COUNTRYCODE); }
            set { SetProperty(COUNTRYCODE, value); }
        }

        /// <summary>
        /// Get the Group Rules
        /// </summary>
        protected override GroupRule Rules
        {
            get { return singletonGroupRule; }
        }

        /// <summary>
        /// This method is called in static constructor.
        /// Only once time per static http://stackoverflow.com/questions/3403854/static-constructors-overriding-copy-pasting-code
        /// </summary>
        protected override void InitializeRules()
        {
            if (singletonGroupRule == null)
            {
                singletonGroupRule = new GroupRule(GetType().Name, false);
                // The pattern accepts exactly one S or K and does not itself match an empty value.
                singletonGroupRule.AddPropertyRule(ADDRESSTYPE, @"^(S|K)$", false);
                // Name must match GetLatin with 1 to 70 characters, while street and house number
                // allow 0 to 70. The tighter 16-character house-number limit for structured
                // addresses is added later in GetBrokenRules.
                singletonGroupRule.AddPropertyRule(NAME,
                    RegexPatterns.GetLatin(1, 70, true), false);
                singletonGroupRule.AddPropertyRule(STREET,
                    RegexPatterns.GetLatin(0, 70, true), true);
                singletonGroupRule.AddPropertyRule(HOUSENUMBER,
                    RegexPatterns.GetLatin(0, 70, true), true);
                // Postal code allows 1 to 16 characters and town 1 to 35. Whether these fields are
                // required at all depends on the address type and is decided in GetBrokenRules.
                singletonGroupRule.AddPropertyRule(POSTALCODE,
                    RegexPatterns.GetLatin(1, 16, true), true);
                singletonGroupRule.AddPropertyRule(TOWN,
                    RegexPatterns.GetLatin(1, 35, true), true);
                // Country must be exactly two upper-case letters, so CH passes and ch fails.
                singletonGroupRule.AddPropertyRule(COUNTRYCODE, @"^[A-Z]{2}$", false);
            }
        }

        public override string FormattedStringValue
        {
            get
            {
                StringBuilder returnValue = new StringBuilder();

                // The name always forms the first line. Each later part is prefixed with CRLF
                // rather than followed by it, so the result has no trailing line break.
                returnValue.Append(Name);

                // In structured form, street and house number share one line separated by a space,
                // or whichever one is set stands alone. Country, postal code and town then form
                // the last line. Example: name N, street S, number 7, country CH, postal code P
                // and town T give "N", "S 7" and "CH-P T" on three lines.
                if (AddressTypeAsEnum == SwissQRCodeAddressType.Structured)
                {
                    if (!string.IsNullOrEmpty(StreetOrAddressLine1) && !string.IsNullOrEmpty(HouseNumberOrAddressLine2))
                    {
                        returnValue.Append("\r\n");
                        returnValue.Append(StreetOrAddressLine1);
                        returnValue.Append(" ");
                        returnValue.Append(HouseNumberOrAddressLine2);
                    }
                    else if (!string.IsNullOrEmpty(StreetOrAddressLine1))
                    {
                        returnValue.Append("\r\n");
                        returnValue.Append(StreetOrAddressLine1);
                    }
                    else if (!string.IsNullOrEmpty(HouseNumberOrAddressLine2))
                    {
                        returnValue.Append("\r\n");
                        returnValue.Append(HouseNumberOrAddressLine2);
                    }

                    // With a country code the last line reads CC-postal town. Without one it is
                    // just postal code and town.
                    if (!string.IsNullOrEmpty(CountryCode))
                    {
                        returnValue.Append("\r\n");
                        returnValue.Append(CountryCode);
                        returnValue.Append("-");
                        returnValue.Append(PostalCode);
                        returnValue.Append(" ");
                        returnValue.Append(Town);
                    }
                    else
                    {
                        // Postal code and town start on a new line, without a country prefix.
                        returnValue.Append("\r\n");
                        returnValue.Append(PostalCode);
                        returnValue.Append(" ");
                        returnValue.Append(Town);
                    }
                }
                else
                {
                    // Any type other than structured, including combined, prints the two address
                    // lines separately and leaves out postal code, town and country. Empty lines
                    // are skipped, so name plus one line gives two lines.
                    if (!string.IsNullOrEmpty(StreetOrAddressLine1))
                    {
                        returnValue.Append("\r\n");
                        returnValue.Append(StreetOrAddressLine1);
                    }
                    if (!string.IsNullOrEmpty(HouseNumberOrAddressLine2))
                    {
                        returnValue.Append("\r\n");
                        returnValue.Append(HouseNumberOrAddressLine2);
                    }
                }

                return returnValue.ToString();
            }
        }
     
        /// <summary>
        /// Get the Broken Rules
        /// </summary>
        /// <returns></returns>
        protected override List<string> GetBrokenRules()
        {
            // Starts from the keys the base class already flagged. Each addition below checks
            // Contains first, so a key appears at most once in the result.
            var brokenRules = base.GetBrokenRules();

            if (this.AddressTypeAsEnum == SwissQRCodeAddressType.Structured)
            {
                // For structured addresses, a house number longer than 16 characters is broken
                // even though the registered pattern accepts up to 70. A 17-character value is
                // flagged, and a 16-character one is not.
                if (!string.IsNullOrEmpty(HouseNumberOrAddressLine2) && HouseNumberOrAddressLine2.Length > 16)
                {
                    if (!brokenRules.Contains(HOUSENUMBER))
                    {
                        brokenRules.Add(HOUSENUMBER);
                    }
                }

                // Structured addresses require postal code, town and country. Null, empty and
                // whitespace-only values all count as missing here.
                if (string.IsNullOrWhiteSpace(PostalCode))
                {
                    if (!brokenRules.Contains(POSTALCODE))
                    {
                        brokenRules.Add(POSTALCODE);
                    }
                }

                if (string.IsNullOrWhiteSpace(Town))
                {
                    if (!brokenRules.Contains(TOWN))
                    {
                        brokenRules.Add(TOWN);
                    }
                }

                if (string.IsNullOrWhiteSpace(CountryCode))
                {
                    if (!brokenRules.Contains(COUNTRYCODE))
                    {
                        brokenRules.Add(COUNTRYCODE);
                    }
                }
            }
            else
            {
                // For every non-structured type, postal code and town must stay empty. Any
                // non-blank value is reported as broken, whatever its content.
                if ((!string.IsNullOrWhiteSpace(PostalCode)) && (!brokenRules.Contains(POSTALCODE)))
                {
                    brokenRules.Add(POSTALCODE);
                }
                if ((!string.IsNullOrWhiteSpace(Town)) && (!brokenRules.Contains(TOWN)))
                {
                    brokenRules.Add(TOWN);
                }
            }

            // The list may hold base-rule keys and the address-type keys added above, each once.
            return brokenRules;
        }
    }
}
