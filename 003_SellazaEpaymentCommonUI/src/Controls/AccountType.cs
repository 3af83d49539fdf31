/*
 * Defines four account type values: Swiss, SwissBC, SwissBCBIC and International.
 */
namespace Sellaza.Epayment.Common.UI.Controls
{
    public enum AccountType
    {
        Swiss,
        SwissBC,
        SwissBCBIC,
        International
    }
}
