/*
 * Two-value matching mode; Any is 0, so it is the default value.
 */
namespace Sellaza.Epayment.DotNetExtensions
{
    public enum FilterMatchEnum
    {
        Any,
        Explicit,
    }
}
