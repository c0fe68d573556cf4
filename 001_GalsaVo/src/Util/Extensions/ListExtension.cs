/*
 * Splits a list into consecutive chunks of the given size, with the last chunk shorter; for
 * example, 5 items with size 2 give chunks of 2, 2 and 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalsaVo.Util.Extensions
{
    public static class ListExtension
    {
        public static IEnumerable<List<T>> Partition<T>(this IList<T> source, int size)
        {
            for (int i = 0; i < Math.Ceiling(source.Count / (double)size); i++)
                yield return new List<T>(source.Skip(size * i).Take(size));
        }
    }
}
