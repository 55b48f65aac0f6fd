/*
 * A resource that regenerates over time. The server gives the amount and the time of the last
 * generation. The value is a watched function: each time it is evaluated, it adds at most one
 * point if a full generation period has passed and capacity is not reached, and moves the
 * timestamp forward by that period. SecondsToNext reads the countdown written by that same
 * evaluation.
 */
using System;
using JetBrains.Annotations;
using library.item.libraryItem;
using state.assetkey;
using state.reject;
using state.wheretoget;
using system.localization;
using ui.x.prop;
using utils;
using utils.SimpleJSON;

namespace state.items
{
    public class SRefillable : SBaseItem<LibraryItemRefillable>
    {
        private int _lastAmount;
        private int _lastGenTimestamp;
        public int Capacity;
        private int _timeToNext;
        public Prop<int>/*remaining sec till next point*/ SecondsToNext;


        public SRefillable(LibraryItemRefillable libItem) : base(libItem)
        {
        }

        public override void InitLibItem()
        {
            Capacity = LibItem.Capacity;
        }

        public override void UpdateFromJson(JSONNode item)
        {
            _lastGenTimestamp = item["lastGenTimestamp"];
            _lastAmount = item["amount"].AsInt;
        }

        protected override AAttr<int> CreateValue()
        {
            var value = AWatch<int>.Watch(() =>
            {
                double now = UnixTime.Microtime();
                // Simple generation
                if (now - _lastGenTimestamp > LibItem.GenerateDuration && _lastAmount < LibItem.Capacity)
                {
                    _lastAmount++;
                    _lastGenTimestamp += LibItem.GenerateDuration;
                }

                // Rounded up, for example 300 - (1650 - 1600) = 250. At capacity the timestamp
                // stops moving, so the countdown can fall below zero.
                _timeToNext = (int) Math.Ceiling(LibItem.GenerateDuration - (now - _lastGenTimestamp));

                return _lastAmount;
            });

            // Reads the field written by the value watch, so it is only as fresh as the last
            // evaluation of that watch.
            SecondsToNext = AWatch<int>.Watch(() => _timeToNext);

            var ret = new AAttr<int>(0);
            // The returned attribute listens to a cached copy of the watched amount, compared with
            // !=.
            ret.Listen(value.Cached((a, b) => a != b));

            return ret;
        }
        
    }
}
