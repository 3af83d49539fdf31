/*
 * Comparison outcome: NotComparable is -2, so Less, Equal and Greater become -1, 0 and 1.
 */
namespace Sellaza.Epayment.DotNetExtensions
{
    public enum CompareResult
    {
        NotComparable = -2,
        Less,
        Equal,
        Greater
    }
}
