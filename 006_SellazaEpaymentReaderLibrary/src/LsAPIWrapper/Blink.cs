/*
 * Two-value blink switch: BLINK_NO is 0 and BLINK_YES is 1.
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum Blink
    {
        BLINK_NO = 0,
        BLINK_YES = 1
    }
}
