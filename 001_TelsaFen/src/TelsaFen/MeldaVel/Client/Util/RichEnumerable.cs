/*
 * Null-safe emptiness and count checks for sequences, treating null as empty.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace TelsaFen.MeldaVel.Client.Util
{
    public static class RichEnumerable
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            if (null == enumerable)
            {
                return true;
            }

            ICollection<T> src = enumerable as ICollection<T>;

            if (null != src)
            {
                // Collections answer from Count without enumerating, while other sequences start
                // an enumeration through Any.
                return src.Count < 1;
            }

            return !enumerable.Any();
        }

        public static int CountSafe<T>(this IEnumerable<T> enumerable)
        {
            // A sequence that is not a collection is enumerated twice, once by the emptiness check
            // and once by Count.
            return enumerable.IsNullOrEmpty() ? 0 : enumerable.Count();
        }
    }
}
