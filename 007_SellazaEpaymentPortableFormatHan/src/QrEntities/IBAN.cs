/*
 * Declares two enumerations whose members take implicit values starting at zero, in declaration
 * order.
 */
namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    public enum IBANType
    {
        IBAN_NO,
        IBAN_WRONG_PZ,
        IBAN_YES,
        IBAN_NOTSWISS,
    }

    public enum SwissQRCodeAddressType
    {
        Unknown,
        Structured,
        Combined,
    }

}
