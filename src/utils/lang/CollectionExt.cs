using System;
using System.Collections.Generic;
using System.Linq;

namespace utils.lang
{
    public static class CollectionExt
    {
        /// <summary>
        /// The value under the key, or the type's default (null for classes) when it is absent.
        /// </summary>
        public static V GetOrNull<K, V>(this Dictionary<K, V> dict, K key)
        {
            V value;
            return dict.TryGetValue(key, out value) ? value : default(V);
        }

        public static V GetOrDefault<K, V>(this Dictionary<K, V> dict, K key, V def)
        {
            V value;
            return dict.TryGetValue(key, out value) ? value : def;
        }

        public static IEnumerable<T> Filter<T>(this List<T> source, Func<T, bool> predicate)
        {
            return source.Where(predicate);
        }
    }
}
