/*
 * Helpers that search a StringBuilder, remove text from it and fill in placeholders, each working
 * on the builder in place.
 */
using System;
using System.Text;

using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.DotNetExtensions
{
    public static class StringBuilders
    {
        public static int IndexOf(this StringBuilder builder, string str)
        {
            return builder.ToString().IndexOf(str, StringComparison.Ordinal);
        }

        public static void RemoveAll(this StringBuilder builder, string str)
        {
            // An empty string is found at index 0, so without this check the loop would never end.
            if (str == string.Empty)
                return;

            for (; ; )
            {
                // Each pass searches from the start again, so matches created by a removal are
                // also removed: removing "ab" from "aabb" leaves an empty builder.
                int index = builder.IndexOf(str);
                if (index == -1)
                    return;

                builder.Remove(index, str.Length);
            }
        }

        public static StringBuilder ReplacePlaceHolders(this StringBuilder builder, params Argument[] arguments)
        {
            foreach ( var arg in arguments )
            {
                var from = "{" + arg.Name + "}";
                var to = Convert.ToString( arg.Value );
                builder.Replace( from, to );
            }

            return builder;
        }
    }
}
