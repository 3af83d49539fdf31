/*
 * Clamps an integer into an inclusive range: MinMax(12, 0, 10) gives 10, MinMax(-3, 0, 10) gives
 * 0.
 */
namespace Sellaza.Epayment.DotNetExtensions
{
    public class MathEx
    {
        public static int MinMax(int val, int min, int max)
        {
            if (val < min)
                return min;
            else if (val > max)
                return max;
            else
                return val;
        }
    }
}
