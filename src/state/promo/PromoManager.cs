/*
 * Tracks the last promo id list and raises NewPromos when an update brings an id that was not in
 * the previous list. View clears the flag.
 */
using System.Collections.Generic;
using System.Linq;
using ui.x.prop;
using UnityEngine;

namespace state.promo {
    public class PromoManager {
        private static List<int> curPromos = new List<int>();

        public static AVar<bool> NewPromos = new AVar<bool>(false);
        public static Prop<bool> HasPromos;
        public static Prop<bool> PromoMarker;

        public PromoManager() {
        }

        public static void View() {
            NewPromos.Set(false);
        }

        public static void UpdatePromos(List<int> newPromos) {
            // If the current list is [1,2] and the new one is [2,3], then 3 is new and the flag
            // becomes true. The flag stays true through later updates with nothing new until View
            // is called.
            var anyNew = newPromos.Any(v => !curPromos.Contains(v));
            NewPromos.Set(NewPromos.Get() || anyNew);
            curPromos = newPromos;
        }
    }
}
