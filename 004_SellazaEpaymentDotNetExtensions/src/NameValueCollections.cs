/*
 * Extension methods that test for a key in a NameValueCollection and read its value as a string,
 * int or bool.
 */
using System;
using System.Linq;
using System.Collections.Specialized;


namespace Sellaza.Epayment.DotNetExtensions
{
    public static class NameValueCollections
    {
        /// <summary>
        /// The indexer returns null both for a missing key and for a key stored with a null value,
        /// so AllKeys tells the two apart.
        /// </summary>
        public static bool ContainsKey(this NameValueCollection nameValueCollection, string key)
        {
            return nameValueCollection[key] != null || nameValueCollection.AllKeys.Contains(key);
        }


        /// <summary>
        /// On a miss, value becomes null and the method returns false. A key present with a null
        /// value gives null and true.
        /// </summary>
        public static bool TryGetValue(this NameValueCollection nameValueCollection, string key, ref string value)
        {
            if (nameValueCollection.ContainsKey(key))
            {
                value = nameValueCollection[key];
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }

        /// <summary>
        /// On a miss, value is left as it was, which lets callers pass a preset default. Parsing is
        /// handed to Ints.TryParse.
        /// </summary>
        public static bool TryGetValue(this NameValueCollection nameValueCollection, string key, ref int value)
        {
            if (nameValueCollection.ContainsKey(key))
            {
                string svalue = nameValueCollection[key];
                return Ints.TryParse(svalue, ref value);
            }
            else
                return false;
        }
        
        /// <summary>
        /// Works like the int overload, but parses with Bools.TryParse.
        /// </summary>
        public static bool TryGetValue(this NameValueCollection nameValueCollection, string key, ref bool value)
        {
            if (nameValueCollection.ContainsKey(key))
            {
                string svalue = nameValueCollection[key];
                return Bools.TryParse(svalue, ref value);
            }
            else
                return false;
        }
    }
}
