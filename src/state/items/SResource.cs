using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using library;
using library.item.libraryItem;
using state.reject;
using state.wheretoget;
using system;
using system.localization;
using system.stat;
using ui.managers;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.items
{
    public class SResource : SBaseItem<LibraryItemResource>
    {
        public SResource(LibraryItemResource libItem) : base(libItem)
        {
            // Resource 6 starts at 1, so the first server update, seen as old value 1, still
            // reports a team level.
            if (TypeId == 6)
            {
                 NumValue.Set(1);
            }
        }

        public override void UpdateFromJson(JSONNode node)
        {
            int oldValue = NumValue.Get();
            NumValue.Set(node["amount"].AsInt);
            var newValue = NumValue.Get();
            if (TypeId == 3)
            {
                DStat.Profile.ChangeProfileValues(
                    DStat.Misc.GetFieldFromResourceId(TypeId), newValue);
            }

            // Only reported when an earlier value exists, so the initial 0 does not send an event.
            if (TypeId == 6 && oldValue > 0)
            {
                DStat.Profile.ChangeProfileValues(
                    DStat.Misc.GetFieldFromResourceId(TypeId),
                    newValue);
                StatEvents.Complete.TeamLevel(newValue);
            }

            if (TypeId == 609 && oldValue > 0 && newValue > oldValue)
            {
                MWindow.NewShip();
            }

            if (TypeId == 2)
            {
                DStat.Profile.ChangeProfileValues(
                    DStat.Misc.GetFieldFromResourceId(TypeId), newValue);
                // Spending is tracked only after auth, so the initial load is not counted as a
                // change.
                if (GameState.AuthCompleted)
                {
                    if (oldValue != newValue)
                    {
                        var change = newValue - oldValue;
                        // decreased
                        if (change < 0)
                        {
                            StatEvents.Spend.Resource(TypeId, Math.Abs(change));
                        }
                    }
                }
            }
        }

        public override List<ItemLocation> WhereToGet(RejectEntry requirement)
        {
            List<Item> missions;
            if (TypeId == 6 || TypeId == 1)
            {
                // Resources 6 and 1 share the mission sources of resource 1.
                missions = MissionFinder.WhereToFind( 1);
            }
            else if (TypeId == 16)
            {
                missions = MissionFinder.WhereToFind(16);
            }
            else
            {
                missions = MissionFinder.WhereToFind(TypeId);
            }
            var ret = missions
                .Select(m =>  (ItemLocation) new MissionLocation(m))
                .ToList();
            if (TypeId == 3)
            {
                // Resource 3 can also be bought; the needed amount is taken as a single value.
                ret.Add((ItemLocation)new BuyGoldLocation(requirement.Needed.GetSingleValue()));
            }
            var raidItem = Gs.Raid.GetForRes(TypeId);
            if (raidItem != null)
            {
                ret.Add((ItemLocation)new RaidLocation(raidItem));
            }
            return ret;
        }
    }
}
