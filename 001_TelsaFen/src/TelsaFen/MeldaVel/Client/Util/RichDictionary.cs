/*
 * Null-tolerant dictionary helpers: a missing dictionary counts as having no keys, yields default
 * values, and is created on the first put.
 */
using System.Collections.Generic;

namespace TelsaFen.MeldaVel.Client.Util
{
    public static class RichDictionary
    {
        public static bool ContainsKeySafe<T, V>(this Dictionary<T, V> dictionary, T key)
        {
            if (null == dictionary)
            {
                return false;
            }

            return dictionary.ContainsKey(key);
        }

        public static Dictionary<T, V> PutSafe<T, V>(this Dictionary<T, V> dictionary, T key, V value)
        {
            if (null != dictionary)
            {
                // Add throws on a duplicate key instead of overwriting the stored value.
                dictionary.Add(key, value);

                return dictionary;
            }
            else
            {
                // The new dictionary can only be reached through the return value, so callers must
                // reassign the result.
                Dictionary<T, V> newDictionary = new Dictionary<T, V>();
                newDictionary.Add(key, value);

                return newDictionary;
            }
        }

        public static V GetSafe<T, V>(this Dictionary<T, V> dictionary, T key)
        {
            if (null != dictionary && dictionary.ContainsKeySafe(key))
            {
                return dictionary[key];
            }

            // Callers cannot tell a missing key from a stored default value such as 0 or null.
            return default(V);
        }
    }
}
