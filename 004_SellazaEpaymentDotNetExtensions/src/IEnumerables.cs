/*
 * Extension helpers for untyped sequences: joining items into one string, comparing two sequences
 * item by item, hashing a sequence, and running an action on each item of a typed sequence. Equals
 * and GetHashCode both walk the items in enumeration order and use each item's own Equals and
 * GetHashCode. This way, two sequences that compare equal also give the same hash, as long as
 * their items' hashes agree with their Equals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Sellaza.Epayment.DotNetExtensions
{
    public static class IEnumerables
    {
        public static string ToString(this IEnumerable items, string separator)
        {
            // Separator only. The prefix and suffix are empty, so [1, 2] with ", " gives "1, 2".
            return ToString(items, string.Empty, separator, string.Empty);
        }

        /// <summary>
        /// Joins the items as prefix + item + separator + item ... + suffix; each item is written with itemFormat ("{0}" if none).
        /// </summary>
        public static string ToString(this IEnumerable items, string prefix, string separator, string suffix, string itemFormat = null)
        {
            StringBuilder text = new StringBuilder(prefix);
            // The separator goes before every item except the first, so no separator trails the
            // last item. An empty sequence gives just prefix + suffix.
            bool first = true;
            foreach (object item in items)
            {
                if (!first)
                    text.Append(separator);
                text.AppendFormat(itemFormat ?? "{0}", item);
                first = false;
            }
            return text.Append(suffix).ToString();
        }

        /// <summary>
        /// True if obj is an enumeration with equal items in the same order.
        /// </summary>
        public static bool Equals(IEnumerable items, object obj)
        {
            // Any non-enumerable obj, null included, is unequal.
            IEnumerable other = obj as IEnumerable;
            if (other == null)
                return false;
            IEnumerator a = items.GetEnumerator();
            IEnumerator b = other.GetEnumerator();
            while (true)
            {
                bool hasA = a.MoveNext();
                // Both enumerators advance in lockstep. If one runs out first, the lengths differ:
                // for [1, 2] against [1, 2, 3], the third step has hasA false but b true, so the
                // result is false.
                if (hasA != b.MoveNext())
                    return false;
                if (!hasA)
                    return true;
                if (!object.Equals(a.Current, b.Current))
                    return false;
            }
        }

        public static int GetHashCode(IEnumerable items)
        {
            // Starts at 17 and folds in each item as hash * 31 + itemHash, with null counting as
            // 0. For [1, 2] this is 17*31+1 = 528, then 528*31+2 = 16370. An empty sequence gives
            // 17.
            int hash = 17;
            foreach (object item in items)
                hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
            return hash;
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }
    }
}
