/*
 * Holds two helpers: one rounds an int up to a power of two by bit smearing, and one counts a
 * sequence, reading Count directly from collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace DequeUtility
{
    internal class Utility
    {
        public static int ClosestPowerOfTwoGreaterThan(int x)
        {
            // Decrementing first keeps exact powers unchanged, and the shifts copy the top set bit
            // into every lower bit: 5 becomes 4, then 7, and adding one gives 8, while 8 gives 8.
            x--;
            x |= (x >> 1);
            x |= (x >> 2);
            x |= (x >> 4);
            x |= (x >> 8);
            x |= (x >> 16);
            return x + 1;
        }

        public static int Count<TSource>(IEnumerable<TSource> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            var collectionoft = source as ICollection<TSource>;
            if (collectionoft != null)
            {
                return collectionoft.Count;
            }

            var collection = source as ICollection;
            if (collection != null)
            {
                return collection.Count;
            }

            var count = 0;
            using (var e = source.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    // checked makes a count past int.MaxValue throw OverflowException instead of
                    // wrapping.
                    checked
                    {
                        count++;
                    }
                }
            }

            return count;
        }
    }
}
