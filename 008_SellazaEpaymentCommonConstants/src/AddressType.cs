/*
 * Defines six address kinds with explicit values; Custom is 0 and so the default value.
 */
namespace Sellaza.Epayment.Common.Constants
{
    public enum AddressType
    {
        Custom = 0,
        EMail = 1,
        Fax = 2,
        Postal = 3,
        Telephone = 4,
        Mobile = 5
    }
}
