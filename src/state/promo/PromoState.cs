/*
 * Holds per-event state for a timed promo built from its library item. Init supplies the server
 * expiry timestamp. TimeToEnd follows the server clock, and Timer and Show are derived from it.
 * DailyLimitOk and ShowPromo share LocalStorage.PromoShow, a map from promo type id to (day index,
 * shows that day): the first checks it and the second records a showing, then opens the window for
 * the type.
 */
using api.R;
using library.promo;
using state.@base;
using ui.managers;
using ui.scene;
using ui.x.prop;
using UnityEngine;
using system.storage;
using utils.lang;

namespace state.promo {
    public class PromoState {
        public readonly TemporaryPromoEvent LibItem;

        private AVar<int> _expireTimestamp;

        public readonly Prop<int> TimeToEnd;
        public readonly Prop<system.localization.L> Timer;
        public readonly Prop<bool> Show;

        public PromoState(TemporaryPromoEvent libItem) {
            LibItem = libItem;
            // Starts at 0, so before Init runs TimeToEnd is negative whenever the server clock is
            // positive, and Show is false.
            _expireTimestamp = new AVar<int>(0);
            TimeToEnd = AFunc<int>.Of(_expireTimestamp, Ticker.ServerClock, (e, c) => e - c);
            Timer = TimeToEnd.Map(v => system.localization.L.Fixed(global::utils.lang.TimeFormat.Format(v)));
            // The promo is still shown when exactly zero seconds remain.
            Show = TimeToEnd.Map(v => v >= 0);
        }

        public void Init(GetPromoEventsResponse.SpecialPromoEvent evt) {
            _expireTimestamp.Set(evt.ExpireTimestamp);
        }

        public bool IsActive() {
            return Show.Get();
        }

        public bool DailyLimitOk() {
            var dailyLimit = LibItem.DailyShowLimit;
            // A limit of zero means no daily cap.
            if (dailyLimit == 0) return true;
            var limitOk = true;
            // The day index is the clock divided by 86400 with integer division. For example,
            // 172800 gives day 2.
            var currentDay = Ticker.ServerClock.Get() / 86400;
            var showTypes = LocalStorage.PromoShow;
            if (showTypes.ContainsKey(LibItem.TypeId)) {
                var lastShow = showTypes[LibItem.TypeId];
                // Allowed when the last record is from another day or its count is below the
                // limit. With a limit of 2 and a record of (today, 2), this returns false.
                limitOk = lastShow.First != currentDay || lastShow.Second < dailyLimit;
            }

            return limitOk;
        }

        public void ShowPromo() {
            var currentDay = Ticker.ServerClock.Get() / 86400;
            var showTypes = LocalStorage.PromoShow;
            if (showTypes.ContainsKey(LibItem.TypeId)) {
                var lastShow = showTypes[LibItem.TypeId];
                // On the same day the count is incremented. On a new day the count restarts at 1.
                showTypes[LibItem.TypeId] = lastShow.First == currentDay
                    ? new Pair<int, int>(currentDay, lastShow.Second + 1)
                    : new Pair<int, int>(currentDay, 1);
            }
            else {
                showTypes[LibItem.TypeId] = new Pair<int, int>(currentDay, 1);
            }

            // Writes the updated map back through the PromoShow setter.
            LocalStorage.PromoShow = showTypes;
            // The showing has already been counted at this point, even for an unknown type id,
            // which only logs a warning.
            switch (LibItem.TypeId) {
                case 1:
                    MWindow.HeroArmorPromo(this);
                    break;
                case 2:
                    MWindow.Shop();
                    break;
                case 3:
                    MWindow.HeroLightningPromo(this);
                    break;
                case 4:
                    MWindow.HeroWithEquipment(this);
                    break;
                case 5:
                    MWindow.ExpCoinsPromo(this);
                    break;
                default:
                    Debug.LogWarning("Unknown promo " + LibItem.TypeId);
                    break;
            }
        }
    }
}
