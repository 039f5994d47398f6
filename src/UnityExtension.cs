/*
 * Sorting and summing helpers over IEnumerable that return concrete results. MyOrderBy and
 * MyOrderByDescending both delegate to OrderBy, a selection sort that picks the smallest or
 * largest remaining item by key through Compare and moves it to the result list. The MySum
 * overloads add up an int, float or double key in index order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class UnityExtension
{

    public static List<TSource> MyOrderBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
        return OrderBy(source, keySelector, false);
    }


    public static List<TSource> MyOrderByDescending<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
        return OrderBy(source, keySelector, true);
    }

    /// <summary>
    /// Selection sort: each pass scans the remaining items, keeps the extreme one and removes it,
    /// so n items take n passes. Only a strictly better item replaces the current pick, so equal
    /// keys keep their input order. Example with ascending keys 3, 1, 2: the passes pick 1, then 2,
    /// then 3.
    /// </summary>
    public static List<TSource> OrderBy<TSource, TKey>(IEnumerable<TSource> source, Func<TSource, TKey> keySelector, bool isdesc)
    {
        List<TSource> result = new List<TSource>();
        // ToList makes a working copy, so removing picked items does not touch the caller's
        // collection.
        var list = source.ToList();

        while (list.Count > 0)
        {
            TSource currentItem = default(TSource);
            for (int i = 0; i < list.Count; i++)
            {
                if (i == 0)
                {
                    currentItem = list[i];
                }
                else if (isdesc)
                {
                    // A negative result means currentItem is less than list[i], so the greater
                    // item is taken for descending.
                    if (Compare(currentItem, list[i], keySelector) < 0)
                    {
                        currentItem = list[i];
                    }
                }
                else
                {
                    if (Compare(currentItem, list[i], keySelector) > 0)
                    {
                        currentItem = list[i];
                    }
                }
            }
            result.Add(currentItem);
            // Remove deletes the first element equal to the pick under default equality.
            list.Remove(currentItem);
        }
        return result;
    }

    /// <summary>
    /// Compare currentItem and list[i]（当前项与集合中第i项比较）
    /// </summary>
    /// <typeparam name="TSource">Compare Value's Type（比较值的类型）</typeparam>
    /// <typeparam name="TKey">Field's Type（排序字段类型）</typeparam>
    /// <param name="x">currentItem（当前项）</param>
    /// <param name="y">list[i]</param>
    /// <param name="keySelector">sort Field（排序字段）</param>
    /// <returns></returns>
    public static int Compare<TSource, TKey>(object x, object y, Func<TSource, TKey> keySelector)
    {
        var xitem = (TSource)x;
        var yitem = (TSource)y;
        // Dispatch is on the declared key type. int, float, string, DateTime, enum, Guid, double,
        // long and decimal are handled; any other key type returns 0, which makes every pick the
        // first remaining item and so keeps the input order.
        if (typeof(TKey) == typeof(Int32))
        {
            return Convert.ToInt32(keySelector(xitem)).CompareTo(keySelector(yitem));
        }

        if (typeof(TKey) == typeof(Single))
        {
            // float keys are widened to double before comparing.
            return Convert.ToDouble(keySelector(xitem)).CompareTo(Convert.ToDouble(keySelector(yitem)));
        }

        if ((typeof(TKey) == typeof(string)))
        {
            return ((string)((object)keySelector(xitem))).CompareTo(keySelector(yitem));
        }

        if ((typeof(TKey) == typeof(DateTime)))
        {
            return Convert.ToDateTime(keySelector(xitem)).CompareTo(keySelector(yitem));
        }

        if (typeof(TKey).IsEnum)
        {
            // Enum keys compare by their integer value, not by their name.
            return Convert.ToInt32(keySelector(xitem)).CompareTo(Convert.ToInt32(keySelector(yitem)));
        }
        if ((typeof(TKey) == typeof(Guid)))
        {
            // Guid keys are compared by their string text.
            return keySelector(xitem).ToString().CompareTo(keySelector(yitem).ToString());
        }
        if (typeof(TKey) == typeof(Double) || typeof(TKey) == typeof(Int64) || typeof(TKey) == typeof(Decimal))
        {
            return Comparer<TKey>.Default.Compare(keySelector(xitem), keySelector(yitem));
        }
        return 0;
    }

    public static int MySum<TSource>(this IEnumerable<TSource> source, Func<TSource, int> keySelector)
    {
        var result = 0;
        // The sum starts at 0 and adds the key of each element fetched by index, so an empty
        // source yields 0.
        for (int i = 0; i < source.Count(); i++)
        {
            result = result + keySelector(source.ElementAt(i));
        }
        return result;
    }

    public static float MySum<TSource>(this IEnumerable<TSource> source, Func<TSource, float> keySelector)
    {
        var result = 0f;
        for (int i = 0; i < source.Count(); i++)
        {
            result = result + keySelector(source.ElementAt(i));
        }
        return result;
    }

    public static double MySum<TSource>(this IEnumerable<TSource> source, Func<TSource, double> keySelector)
    {
        var result = 0d;
        for (int i = 0; i < source.Count(); i++)
        {
            result = result + keySelector(source.ElementAt(i));
        }
        return result;
    }
}
