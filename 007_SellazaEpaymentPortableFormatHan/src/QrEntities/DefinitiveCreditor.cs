using System.Collections.Generic;
namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    /// <summary>
    /// From wiki:
    /// Ende Creditor
    /// Rechnungssteller im Rechnungslayout
    /// Endgultiger creancier
    /// </summary>
    public class DefinitiveCreditor : GroupBase
    {
        /// <summary>
        /// Constant for AddressType
        /// </summary>
        public const string ADDRESSTYPE = "FinalCreditorAddressType";

        /// <summary>
        /// Constant for Name
        /// </summary>
        public const string NAME = "FinalCreditorName";

        /// <summary>
        /// Constant for Street
        /// </summary>
        public const string STREET = "FinalCreditorStreet";

        /// <summary>
        /// Constant for HouseNumber
        /// </summary>
        public const string HOUSENUMBER = "FinalCreditorHouseNumber";

        /// <summary>
        /// Constant for PostalCode
        /// </summary>
        public const string POSTALCODE = "FinalCreditorPostalCode";

        /// <summary>
        /// Constant for Town
        /// </summary>
        public const string TOWN = "FinalCreditorTown";

        /// <summary>
        /// Constant for Country
        /// </summary>
        public const string COUNTRYCODE = "FinalCreditorCountryCode";

        private const bool IgnoreThis = true;

        private static GroupRule singletonGroupRule;

        /// <summary>
        /// From wiki: Strukturierter Rechnungssteller
        /// </summary>
        public SwissQRCodeAddressType AddressTypeAsEnum
        {
            get { return SwissQRCodeAddressTypeExtensions.AsEnum(AddressType); }
            set { AddressType = SwissQRCodeAddressTypeExtensions.AsString(value); }
        }


        /// <summary>
        /// Determinates whether postal address information follows the combined or structured format.
        /// </summary>
        public string AddressType
        {
            get { return GetPropertyValue(ADDRESSTYPE); }
            set { SetProperty(ADDRESSTYPE, value); }
        }

        /// <summary>
        /// From wiki:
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
                // Optional group: the final creditor may be absent entirely.
                singletonGroupRule = new GroupRule(GetType().Name, true);

                // Here the address type and country code rules pass true, unlike Creditor, so they
                // may be empty.
                singletonGroupRule.AddPropertyRule(ADDRESSTYPE, @"^(S|K)?$", true);
                singletonGroupRule.AddPropertyRule(NAME, RegexPatterns.GetLatin(1, 70, true), false);
                singletonGroupRule.AddPropertyRule(STREET, RegexPatterns.GetLatin(0, 70, true), true);
                singletonGroupRule.AddPropertyRule(HOUSENUMBER, RegexPatterns.GetLatin(0, 70, true), true);
                singletonGroupRule.AddPropertyRule(POSTALCODE, RegexPatterns.GetLatin(1, 16, true), true);
                singletonGroupRule.AddPropertyRule(TOWN, RegexPatterns.GetLatin(1, 35, true), true);
                singletonGroupRule.AddPropertyRule(COUNTRYCODE, @"^[A-Z]{2}$", true);
            }
        }

        /// <summary>
        /// This String is not shown to the sender and has no use within the context of QR-Bill
        /// </summary>            
        public override string FormattedStringValue
        {
            // Always empty; the final creditor is never rendered.
            get
            {
                return string.Empty;
            }
        }

        
        protected override List<string> GetBrokenRules()
        {
            var brokenRules = base.GetBrokenRules();

            // Applies the same cross-field rules as Creditor, but only for an explicit Structured
            // or Combined type.
            if (this.AddressTypeAsEnum == SwissQRCodeAddressType.Structured)
            {
                if (!string.IsNullOrEmpty(HouseNumberOrAddressLine2) && HouseNumberOrAddressLine2.Length > 16)
                {
                    if (!brokenRules.Contains(HOUSENUMBER))
                    {
                        brokenRules.Add(HOUSENUMBER);
                    }
                }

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
                // Combined addresses must leave postal code and town empty.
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
