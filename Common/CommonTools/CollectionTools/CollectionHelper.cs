using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZALNERO.Common.CommonTools.CollectionTools
{
    /// <summary>Extensions for walking sequences; a null sequence counts as empty.</summary>
    public static class CollectionHelper
    {
        /// <summary>Calls <paramref name="action"/> for each item.</summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }

        /// <summary>Joins three sequences item by item, as long as the shortest one lasts.</summary>
        public static IEnumerable<Tuple<TA, TB, TC>> Combine<TA, TB, TC>(this IEnumerable<TA> first, IEnumerable<TB> second, IEnumerable<TC> third)
        {
            return (first ?? Enumerable.Empty<TA>())
                .Zip(second ?? Enumerable.Empty<TB>(), (a, b) => new { a, b })
                .Zip(third ?? Enumerable.Empty<TC>(), (ab, c) => Tuple.Create(ab.a, ab.b, c));
        }

        /// <summary>Calls <paramref name="action"/> for each triple that <see cref="Combine{TA,TB,TC}"/> gives.</summary>
        public static void ForEach3<TA, TB, TC>(this IEnumerable<TA> first, IEnumerable<TB> second, IEnumerable<TC> third, Action<TA, TB, TC> action)
        {
            foreach (var tuple in first.Combine(second, third))
                action(tuple.Item1, tuple.Item2, tuple.Item3);
        }

        /// <summary>The items that are not null.</summary>
        public static IEnumerable<T> AllNotNull<T>(this IEnumerable<T> items) where T : class
        {
            return items.Where(item => item != null);
        }

        /// <summary>Adds each item to <paramref name="list"/>.</summary>
        public static void AddRange(this IList list, IEnumerable items)
        {
            foreach (object item in items)
                list.Add(item);
        }
    }
}
