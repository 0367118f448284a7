/*
 * Lazily yields each element whose key has not appeared before, so the first element for each key
 * survives, in source order.
 */
using System;
using System.Collections.Generic;

public static class EnumerableExtensions
{
    public static IEnumerable<TSource> Distinct<TSource, TKey>(
        this IEnumerable<TSource> source,
        Func<TSource, TKey> keySelector)
    {
        var seenKeys = new HashSet<TKey>();
        foreach (TSource element in source)
        {
            var elementValue = keySelector(element);
            // HashSet.Add returns false for a repeated key.
            if (seenKeys.Add(elementValue))
            {
                yield return element;
            }
        }
    }
}
