/*
 * Adds a lazy DistinctBy extension that filters a sequence using one or more key selectors, each
 * with its own set of seen keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mobile.Helpers
{
    public static class LinqHelper
    {
        public static IEnumerable<TSource> DistinctBy<TSource>(this IEnumerable<TSource> source, params Func<TSource, object>[] keySelectors)
        {
            var seenKeysTable = keySelectors.ToDictionary(x => x, 
                                                           x => new HashSet<object>());
            foreach (TSource elem in source)
            {
                var flag = true;

                foreach(var pair in seenKeysTable)
                {
                    // The && short-circuits, so an element is kept only if every key is new, and
                    // keys after the first repeat are not recorded. Example with selectors a and b
                    // over (1,x), (2,x), (1,y): only (1,x) is yielded, 2 is recorded for a, and y
                    // is never recorded for b.
                    flag = flag && pair.Value.Add(pair.Key(elem));
                }

                if (flag)
                    yield return elem;
            }
        }
    }
}
