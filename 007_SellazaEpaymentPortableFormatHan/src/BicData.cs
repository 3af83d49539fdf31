/*
 * Plain settable holder for four string parts of a bank identifier: bank, country, city and branch
 * codes.
 */
namespace Sellaza.Epayment.Portable.FormatHandler
{
    public class BicData
    {
        public string BankCode { get; set; } 

        public string CountryCode { get; set; }

        public string Citycode { get; set; }

        public string BranchCode { get; set; }

    }
}
