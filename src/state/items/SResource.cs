/*
 * Holds the count of one generic resource, set from the server's amount. Depending on the resource
 * id, an update also reports profile values, a team-level event, a new-ship window or gem
 * spending. WhereToGet lists mission sources and adds buy-gold and raid entries where they apply.
 */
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
            // The player level starts at 1, so the first server update, seen as old value 1, still
            // reports a team level.
            if (TypeId == PermanentId.IdPlayerLevel)
            {
                 NumValue.Set(1);
            }
        }

        public override void UpdateFromJson(JSONNode node)
        {
            int oldValue = NumValue.Get();
            NumValue.Set(node["amount"].AsInt);
            var newValue = NumValue.Get();
            if (TypeId == PermanentId.IdGold)
            {
                DStat.Profile.ChangeProfileValues(
                    DStat.Misc.GetFieldFromResourceId(TypeId), newValue);
            }

            if (TypeId == PermanentId.IdPlayerLevel && oldValue > 0)
            {
                DStat.Profile.ChangeProfileValues(
                    DStat.Misc.GetFieldFromResourceId(TypeId),
                    newValue);
                StatEvents.Complete.TeamLevel(newValue);
            }

            // The new-ship window opens only when the count rises after a nonzero previous value,
            // so the first load does not trigger it.
            if (TypeId == PermanentId.IdShip && oldValue > 0 && newValue > oldValue)
            {
                MWindow.NewShip();
            }

            if (TypeId == PermanentId.IdGem)
            {
                DStat.Profile.ChangeProfileValues(
                    DStat.Misc.GetFieldFromResourceId(TypeId), newValue);
                // Spending is reported only after authentication and only on a decrease, for
                // example 120 to 95 reports 25; gains are not reported here.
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
            if (TypeId == PermanentId.IdPlayerLevel || TypeId == PermanentId.IdExperience)
            {
                // The player level and experience share the mission sources of experience.
                missions = MissionFinder.WhereToFind(PermanentId.IdExperience);
            }
            else if (TypeId == PermanentId.TeamXp)
            {
                missions = MissionFinder.WhereToFind(PermanentId.TeamXp);
            }
            else
            {
                missions = MissionFinder.WhereToFind(TypeId);
            }
            // Mission entries come first, in the finder's order.
            var ret = missions
                .Select(m =>  (ItemLocation) new MissionLocation(m))
                .ToList();
            if (TypeId == PermanentId.IdGold)
            {
                // Gold can also be bought; the needed amount is taken as a single value.
                ret.Add(new BuyGoldLocation(requirement.Needed.GetSingleValue()));
            }
            var raidItem = Gs.Raid.GetForRes(TypeId);
            // A raid entry is added only when the raid data has an item for this resource.
            if (raidItem != null)
            {
                ret.Add(new RaidLocation(raidItem));
            }
            return ret;
        }
    }
}
