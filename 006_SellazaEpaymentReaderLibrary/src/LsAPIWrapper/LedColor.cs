/*
 * LED colour codes: 0 for the default, then 1, 2 and 4 for the colours.
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum LedColor
   {
       LED_COLOR_DEFAULT = 0,
       LED_COLOR_GREEN = 1,
       LED_COLOR_RED = 2,
       LED_COLOR_AMBER = 4
   }
}
