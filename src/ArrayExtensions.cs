/*
 * Sorts an array in place by the key from selector1, and uses selector2 only when those keys
 * compare equal; Array.Sort is not stable.
 */
using DequeUtility;
using System;

public static class ArrayExtensions
{
    public static void Sort<TSource, TResult>(this TSource[] array,
            Func<TSource, TResult> selector1,
            Func<TSource, TResult> selector2) where TResult : IComparable
    {
        Array.Sort(array, (x, y) =>
        {
            int result = selector1(x).CompareTo(selector1(y));
            return result != 0
                    ? result
                    : selector2(x).CompareTo(selector2(y));
        });
    }
}
