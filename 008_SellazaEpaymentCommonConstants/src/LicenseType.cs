/*
 * Distinguishes a single license from a license bundle, numbered 0 and 1 implicitly.
 */
namespace Sellaza.Epayment.Common.Constants
{
    public enum LicenseType
    {
        License,
        LicenseBundle
    }
}
