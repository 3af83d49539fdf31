using System.Collections.Generic;
using System.Linq;

namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    /// <summary>
    /// EnumerableExtensions
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Paritions
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static IEnumerable<List<T>> Partition<T>(this IEnumerable<T> source, int size)
        {
            // Splits the source into lists of size items each; the last list holds the rest. An
            // empty source yields no lists.
            List<T> partition = new List<T>(size);
            foreach (var item in source)
            {
                partition.Add(item);
                if (partition.Count == size)
                {
                    yield return partition;
                    // A fresh list is made after each yield, so lists already handed out are not
                    // changed afterwards.
                    partition = new List<T>(size);
                }
            }

            if (partition.Any())
            {
                yield return partition; // then last partion is leftover size
            }
        }
    }
}
