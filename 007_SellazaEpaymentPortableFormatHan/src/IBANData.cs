namespace Sellaza.Epayment.Portable.FormatHandler
{   
    /// <summary>
    /// Holds the attributes of an IBAN
    /// </summary>
    public class IBANData
    {
        /// <summary>
        /// Property to handles the BC-number of the IBAN
        /// </summary>
        public string BCNumber { get; set; }

        /// <summary>
        /// Property to handles the domestic bank account number
        /// (Formerly known as the account/postal number)
        /// </summary>
        public string AccountNumber { get; set; }

        /// <summary>
        /// Property to handles the country code of the IBAN
        /// </summary>
        public string CountryCode { get; set; }
    }
}
