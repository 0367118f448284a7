/*
 * Adds a predicate-based index search and a key-based distinct filter to sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public static class LinqExtensions
{
    public static int IndexOf<T>(this IEnumerable<T> list, Predicate<T> condition)
    {
        int i = -1;
        // Any stops at the first match, so i holds that element's index: for {3, 5, 7} and x > 4
        // it returns 1, and no match or an empty sequence gives -1.
        return list.Any(x => { i++; return condition(x); }) ? i : -1;
    }

    public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source,
                                                             Func<TSource, TKey> keySelector)
    {
        HashSet<TKey> hashSet = new HashSet<TKey>();
            
        foreach (TSource element in source)
            if (hashSet.Add(keySelector(element)))
                yield return element;
    }
}
