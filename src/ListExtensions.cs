/*
 * Sorts a copy of a list by two keys, and strips null or default entries from a list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class ListExtensions
{
    public static List<TSource> OrderThenBy<TSource, TResult>(
            this List<TSource> list,
            Func<TSource, TResult> selector1,
            Func<TSource, TResult> selector2) where TResult : IComparable
    {
        var array = list.ToArray();
        array.Sort(selector1, selector2);
        return array.ToList();
    }

	public static void RemoveNullOrMissing<T>(this List<T> list)
	{
        // Value-type lists also lose their default values, such as 0.
        list.RemoveAll(x => x == null || x.Equals(default(T)));
	}
}
