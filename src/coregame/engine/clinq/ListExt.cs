/*
 * Extension forms of Picker's draws, so a list can call TakeRandom directly with the mission's
 * seeded random.
 */
using System.Collections.Generic;
using coregame.engine.ext;

namespace coregame.engine.clinq
{
    public static class ListExt
    {
        public static T TakeRandom<T>(this List<T> list)
        {
            return Picker.TakeRandom(list);
        }

        public static List<T> TakeRandom<T>(this List<T> list, int count)
        {
            return Picker.TakeRandom(list, count);
        }
    }
}
