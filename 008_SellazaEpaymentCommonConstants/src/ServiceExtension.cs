/*
 * Three service extension levels with explicit values; None is 0 and so the default.
 */
namespace Sellaza.Epayment.Common.Constants
{
    public enum ServiceExtension
    {
        None = 0,
        Extended = 1,
        WebShop = 2,
    }
}
