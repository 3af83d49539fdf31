/*
 * Two-value switch for beeping: NO_BEEP is 0 and BEEP is 1.
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum Beep
    {
        NO_BEEP = 0,
        BEEP = 1
    }
}
