using System.Collections.Generic;
using coregame.engine.ctx;

namespace coregame.engine.ext
{
    /// <summary>
    /// Random picks with the mission's seeded random, so a replay picks the same. An empty list
    /// draws nothing.
    /// </summary>
    public static class Picker
    {
        public static T TakeRandom<T>(List<T> src)
        {
            return src.Count == 0 ? default(T) : Context.Instance.RandomItem(src);
        }

        /// <summary>
        /// Up to count different items, in the order drawn; the source list is left as it is.
        /// </summary>
        public static List<T> TakeRandom<T>(List<T> src, int count)
        {
            var left = new List<T>(src);
            var result = new List<T>();
            while (result.Count < count && left.Count > 0)
            {
                var index = Context.Instance.RandomInt(left.Count);
                result.Add(left[index]);
                left.RemoveAt(index);
            }

            return result;
        }
    }
}
