/*
 * Two LINQ-style helpers: a lazy DistinctBy that keeps the first element per key, and a
 * BinarySearch overload that takes a comparison delegate by wrapping it in ComparisonComparer, an
 * IComparer adapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace PelvoNia.ImageService
{
    public static class LinqExtention
    {
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                // HashSet.Add returns false for a key already seen, so only the first element per
                // key is yielded, in source order.
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }

        /// <summary>
        /// List.BinarySearch needs the list already sorted by compare; it returns the match index
        /// or the bitwise complement of the insertion point.
        /// </summary>
        public static int BinarySearch<T>(this List<T> list, T item, Func<T, T, int> compare)
        {
            return list.BinarySearch(item, new ComparisonComparer<T>(compare));
        }

    }
    public class ComparisonComparer<T> : IComparer<T>
    {
        private readonly Comparison<T> comparison;

        public ComparisonComparer(Func<T, T, int> compare)
        {
            if (compare == null)
                throw new ArgumentNullException("comparison");
            this.comparison = new Comparison<T>(compare);
        }

        public int Compare(T x, T y)
        {
            return this.comparison(x, y);
        }
    }
}
