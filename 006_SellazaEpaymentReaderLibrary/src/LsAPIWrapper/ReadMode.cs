/*
 * Read mode selector with the fixed values 0, 1 and 2.
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum ReadMode
    {
        READMODE_BRUTTO = 0,
        READMODE_NETTO = 1,
        READMODE_ALL = 2
    }
}
