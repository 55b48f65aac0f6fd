/*
 * Records whether an item fails one requirement, plus a priority used to choose which failed
 * requirement to report. Each item constructor turns the required amount into a ReqValue and
 * checks it once, either against the item's current value or against an explicit actual value.
 * GetMainReject then picks the rejected entry with the highest priority. The bool-only constructor
 * leaves Item and Needed null and Priority at 0.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using library.requirements.sub;
using library.requirements.sub.reqAmount;
using state.items;
using state.utils;
using UnityEngine;

namespace state.reject
{
    public class RejectEntry
    {
        public readonly bool Rejected;
        public readonly ReqValue Needed;
        public readonly Item Item;
        public readonly int Priority;

        public RejectEntry(Item item, ReqAmount required)
        {
            Item = item;
            Needed = ReqValue.Of(required);
            // Rejection is decided only at construction. Later changes to the item's value do not
            // update it.
            Rejected = Needed.IsRejected(item.NumValue.Get());
            Priority = GetPriority(item);
        }

        public RejectEntry(Item item, int required)
        {
            Item = item;
            Needed = ReqValue.Of(required);
            Rejected = Needed.IsRejected(item.NumValue.Get());
            Priority = GetPriority(item);
        }

        /// <summary>
        /// Checks the supplied actual value instead of the item's NumValue.
        /// </summary>
        public RejectEntry(Item item, int actual, int required)
        {
            Item = item;
            Needed = ReqValue.Of(required);
            Rejected = Needed.IsRejected(actual);
            Priority = GetPriority(item);
        }

        public RejectEntry(bool rejected)
        {
            Rejected = rejected;
        }

        /// <summary>
        /// Higher number means more important; the player level outranks every type except
        /// refillables and hero items.
        /// </summary>
        public static int GetPriority(Item item)
        {
            // Resources are ranked by type id first and then by tags: gold 1, player level 12,
            // common 3, rare 4, otherwise 2. A resource tagged both common and rare counts as
            // common.
            if (item is SResource)
            {
                if (item.TypeId == PermanentId.IdGold)
                {
                    return 1;
                }

                if (item.TypeId == PermanentId.IdPlayerLevel)
                {
                    return 12;
                }

                var resource = (item as SResource).LibItem;
                if (resource.Tags.Contains("common"))
                {
                    return 3;
                }

                if (resource.Tags.Contains("rare"))
                {
                    return 4;
                }

                return 2;
            }

            // Missions tie with rare resources at 4.
            if (item is SMission)
            {
                return 4;
            }

            if (item is SStage)
            {
                return 5;
            }

            if (item is SQuest)
            {
                return 6;
            }

            if (item is SAchievement)
            {
                return 7;
            }

            if (item is SSkill)
            {
                return 8;
            }

            if (item is SCollection)
            {
                return 9;
            }

            if (item is SLevel)
            {
                return 10;
            }

            if (item is STier)
            {
                return 11;
            }

            if (item is SRefillable)
            {
                return 13;
            }

            if (item is SHeroItem)
            {
                return 14;
            }

            // Any other item type throws, so each new Item subclass needs a rank here.
            throw new InvalidOperationException("Cannot calculate priority for item " + item);
        }

        [CanBeNull]
        public static RejectEntry GetMainReject(List<RejectEntry> rejectEntries)
        {
            RejectEntry result = null;
            // Starting at -1 lets a rejected priority-0 entry from the bool-only constructor still
            // be chosen.
            int maxPriority = -1;
            if (rejectEntries != null)
            {
                foreach (var re in rejectEntries)
                {
                    // The strict comparison keeps the first entry among equal priorities. For
                    // example, rejected priorities 4, 7, 7 pick the first 7. A null list, or one
                    // with no rejections, returns null.
                    if (re.Rejected && re.Priority > maxPriority)
                    {
                        result = re;
                        maxPriority = re.Priority;
                    }
                }
            }

            return result;
        }
    }
}
