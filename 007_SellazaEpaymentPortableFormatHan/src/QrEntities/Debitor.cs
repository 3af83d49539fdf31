/*
 * Models the debtor address block of a QR payment record on GroupBase, keeping every value under a
 * string key read and written through GetPropertyValue and SetProperty. InitializeRules fills one
 * static GroupRule shared by all instances, and GetBrokenRules adds checks on top of the base
 * result that depend on the address type. FormattedStringValue renders a multi-line address from
 * the same fields. Unlike structured and combined types, an empty or unrecognised address type
 * triggers no extra checks and prints only the name.
 */
using System.Collections.Generic;
using System.Text;

using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    /// <summary>
    /// From wiki: Zahlungspflichtiger
    /// From QR-Bill-Specification: Debitor (optional, contain the debtor of the bill, if defined the value Combined or Structured must contain)
    /// </summary>
    public class Debitor : GroupBase
    {
        /// <summary>
        /// Constant for AddressType
        /// </summary>
        public const string ADDRESSTYPE = "DebitorAddressType";

        /// <summary>
        /// Constant for Name
        /// </summary>
        public const string NAME = "DebitorName";

        /// <summary>
        /// Constant for Street
        /// </summary>
        public const string STREET = "DebitorStreet";

        /// <summary>
        /// Constant for HouseNumber
        /// </summary>
        public const string HOUSENUMBER = "DebitorHouseNumber";

        /// <summary>
        /// Constant for PostalCode
        /// </summary>
        public const string POSTALCODE = "DebitorPostalCode";

        /// <summary>
        /// Constant for Town
        /// </summary>
        public const string TOWN = "DebitorTown";
        
        /// <summary>
        /// Constant for Country
        /// </summary>
        public const string COUNTRYCODE = "DebitorCountryCode";

        /// <summary>
        /// All Debitor instances share this field. It is assigned only while null, so Rules returns
        /// null until InitializeRules has run once.
        /// </summary>
        private static GroupRule singletonGroupRule;

        /// <summary>
        /// Determines whether postal address information follows the combined or structured format.
        /// </summary>
        public SwissQRCodeAddressType AddressTypeAsEnum
        {
            // AddressTypeAsEnum and AddressType are two views of the single ADDRESSTYPE value, so
            // setting either one updates both.
            get { return SwissQRCodeAddressTypeExtensions.AsEnum(AddressType); }
            set { AddressType = SwissQRCodeAddressTypeExtensions.AsString(value); }
        }

        public string AddressType
        {
            get { return GetPropertyValue(ADDRESSTYPE); }
            set { SetProperty(ADDRESSTYPE, value); }
        }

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

        public string PostalCode
        {
            get { return GetPropertyValue(POSTALCODE); }
            set { SetProperty(POSTALCODE, value); }   
        }

        public string Town
        {
            get { return GetPropertyValue(TOWN); }
            set { SetProperty(TOWN, value); }            
        }

        public string CountryCode
        {
            get { return GetPropertyValue(COUNTRYCODE); }
            set { SetProperty(COUNTRYCODE, value); }            
        }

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
                singletonGroupRule = new GroupRule(GetType().Name, true);

                // The trailing ? makes the address-type pattern accept an empty string as well as
                // S or K.
                singletonGroupRule.AddPropertyRule(ADDRESSTYPE, @"^(S|K)?$", false);
                // Name needs 1 to 70 characters and street and house number allow 0 to 70. Postal
                // code allows 1 to 16, town 1 to 35, and country exactly two upper-case letters
                // such as CH.
                singletonGroupRule.AddPropertyRule(NAME, RegexPatterns.GetLatin(1, 70, true), false);
                singletonGroupRule.AddPropertyRule(STREET, RegexPatterns.GetLatin(0, 70, true), true);
                singletonGroupRule.AddPropertyRule(HOUSENUMBER, RegexPatterns.GetLatin(0, 70, true), true);
                singletonGroupRule.AddPropertyRule(POSTALCODE, RegexPatterns.GetLatin(1, 16, true), true);
                singletonGroupRule.AddPropertyRule(TOWN, RegexPatterns.GetLatin(1, 35, true), true);
                singletonGroupRule.AddPropertyRule(COUNTRYCODE, @"^[A-Z]{2}$", false);
            }
        }

        public override string FormattedStringValue
        {
            get
            {
                StringBuilder returnValue = new StringBuilder();

                // The name is the first line. Later parts are each preceded by CRLF, so the text
                // never ends with a line break.
                returnValue.Append(Name);

                // Structured layout: street and house number on one line joined by a space, or the
                // one that is set. Then a last line of country-postal code and town, e.g. "CH-P
                // T", or "P T" when no country is set.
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
                else if (AddressTypeAsEnum == SwissQRCodeAddressType.Combined)
                {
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


        protected override List<string> GetBrokenRules()
        {
            // Extends the base result. Each key is added only if not already present, so no key is
            // listed twice.
            var brokenRules = base.GetBrokenRules();

            if (this.AddressTypeAsEnum == SwissQRCodeAddressType.Structured)
            {
                // Structured house numbers are capped at 16 characters here, below the 70 the
                // regex allows. A 20-character value is flagged.
                if (!string.IsNullOrEmpty(HouseNumberOrAddressLine2) && HouseNumberOrAddressLine2.Length > 16)
                {
                    if (!brokenRules.Contains(HOUSENUMBER))
                    {
                        brokenRules.Add(HOUSENUMBER);
                    }
                }

                // Structured form requires postal code, town and country. Values that are null,
                // empty or only whitespace count as missing.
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
            else if (AddressTypeAsEnum == SwissQRCodeAddressType.Combined)
            {
                // Combined form must leave postal code and town blank, and any non-blank value is
                // flagged. When the type is neither structured nor combined, neither branch runs
                // and only base-rule failures remain.
                if ((!string.IsNullOrWhiteSpace(PostalCode)) && (!brokenRules.Contains(POSTALCODE)))
                {
                    brokenRules.Add(POSTALCODE);
                }
                if ((!string.IsNullOrWhiteSpace(Town)) && (!brokenRules.Contains(TOWN)))
                {
                    brokenRules.Add(TOWN);
                }
            }

            return brokenRules;
        }
    }
}
