/*
 * Holds the live state of one hero: its level, an optional tier, a four-entry skill array, six
 * equipment slots, and a base and an extra value for each bonus id. The constructor builds the
 * level, tier and slot objects and seeds zero bonuses. InitLibItem then links skills from the tier
 * list and sets team membership and class text. InitMarker must come after that, because it reads
 * the skills, level, tier and slot markers. Each server update rewrites level, tier and four slot
 * items, then recomputes base bonuses from attributes and level; UpdateExtraBonuses adds equipment
 * and skill bonuses and derives Might from the combined sums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using library.item.libraryItem;
using library.item.libraryItem.heroItemBonusList;
using library.item.libraryItem.heroTiers;
using library.item.libraryItem.hero;
using state.assetkey;
using state.equip;
using state.reject;
using state.skill;
using state.utils;
using state.wheretoget;
using system;
using system.localization;
using system.stat;
using system.storage;
using ui.x.prop;
using utils;
using utils.lang;
using utils.SimpleJSON;

namespace state.items
{
    public class SHero : SBaseItem<LibraryItemHero>
    {
        public L ClassName;
        public string ClassAssetKey;
        /// <summary>
        /// True when the library item lists no tiers; Tier then stays null and every tier step is
        /// skipped.
        /// </summary>
        public bool IsFake;
        public Prop<bool> IsInTeam;
        public SLevel Level;
        public STier Tier;
        public Prop<bool> GlobalMarker;
        public Prop<bool> EquipmentMarker;

        /// <summary>
        /// Indexed by tier level minus one; entries for tiers that are not listed stay null, so
        /// every reader checks for null.
        /// </summary>
        [NotNull] public readonly SSkill[] Skills = new SSkill[4];
        [NotNull] public AVar<bool> TempTeamMark = new AVar<bool>(false);
        /// <summary>
        /// Six slot states are created, but server updates and EquipmentMarker only use the first
        /// four.
        /// </summary>
        public HeroSlotState[] Slots = new HeroSlotState[6];

        /// <summary>
        /// Keyed by bonus id and seeded only with the ids in PermanentId.Bonuses. Equipment and
        /// skill bonus ids must be among them, because the dictionary indexer throws
        /// KeyNotFoundException for any other key.
        /// </summary>
        [NotNull] public readonly Dictionary<int, AVar<double>> BaseBonuses = new Dictionary<int, AVar<double>>();
        [NotNull] public readonly Dictionary<int, AVar<double>> ExtraBonuses = new Dictionary<int, AVar<double>>();
        [NotNull] public readonly AVar<int> Might = new AVar<int>(0);


        public SHero(LibraryItemHero libItem) : base(libItem)
        {
            Level = new SLevel(libItem);
            IsFake = libItem.Tiers.Count == 0;
            if (!IsFake)
            {
                Tier = new STier(libItem);
            }

            for (var i = 0; i < 6; i++)
            {
                Slots[i] = new HeroSlotState(this, i);
            }

            foreach (var pId in PermanentId.Bonuses)
            {
                BaseBonuses[pId] = new AVar<double>(0.0);
                ExtraBonuses[pId] = new AVar<double>(0.0);
            }
        }
        
        /// <summary>
        /// Stores the opposite of the current membership through TeamManager; IsInTeam is assigned
        /// in InitLibItem, so this needs that call first.
        /// </summary>
        public void ToggleInTeam()
        {
            TeamManager.SetInTeamValue(TypeId, !IsInTeam.Get());
        }

        public override void InitLibItem()
        {
            Level.InitLibItem();
            if (!IsFake)
            {
                Tier.InitLibItem();
            }

            // A tier level of 1 fills Skills[0], so tier levels must lie in 1..4 to fit the array.
            foreach (var tier in LibItem.Tiers)
            {
                Skills[tier.TierLevel - 1] = GameState.OfTypeId<SSkill>(tier.SkillId);
            }

            // Membership is derived from the stored team list, so it follows every change to
            // LocalStorage.Team.
            IsInTeam = LocalStorage.Team.Map(t => t.Contains(TypeId));
            switch (LibItem.HeroPirateClass)
            {
                case HeroPirateClass.Warrior:
                    ClassName = L.Wnd.Equip.Class.Warrior;
                    ClassAssetKey = "ui.equipment.class.warrior";
                    break;
                case HeroPirateClass.Range:
                    ClassName = L.Wnd.Equip.Class.Range;
                    ClassAssetKey = "ui.equipment.class.shooter";
                    break;
                case HeroPirateClass.Support:
                    ClassName = L.Wnd.Equip.Class.Support;
                    ClassAssetKey = "ui.equipment.class.support";
                    break;
                // Every hero must belong to one of the three classes; any other class value
                // throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Needs InitLibItem on this hero and on its level and tier first, since Skills, LevelInfo
        /// and TierInfo are read here.
        /// </summary>
        public void InitMarker()
        {
            // True when any present skill is neither at max level nor blocked from its next level.
            var skillsMarker = AList<bool>.Of(Skills.Where(s => s != null)
                .Select<SSkill, Prop<bool>>(s => AFunc<bool>.Of(s.IsMaxLevel, s.IsNextLevelRejected, (max, rej) => !max && !rej)).ToList()).Map(v => v.Contains(true));
            // The level marker also needs enough team experience to pay for the next level.
            Prop<bool> levelMarker = AFunc<bool>.Of(Level.LevelInfo.IsMaxLevel, Level.LevelInfo.IsNextLevelRejected,
                Level.EnoughExp, (max, rej, enough) => !max && !rej && enough);
            // A fake hero has no tier, so its tier marker is a constant false.
            Prop<bool> tierMarker = this.IsFake ? new AVar<bool>(false) : AFunc<bool>.Of(Tier.TierInfo.IsMaxLevel, Tier.TierInfo.IsNextLevelRejected, 
                (max, rej) => !max && !rej);
            // Only the first four slots feed the equipment marker.
            EquipmentMarker = AFunc<bool>.Of(Slots[0].Marker, Slots[1].Marker, Slots[2].Marker, Slots[3].Marker, (a, b, c, d) => a || b || c || d);
            
            // At level 0 no marker shows, even if a part could be upgraded.
            GlobalMarker = AFunc<bool>.Of(Level.NumValue, skillsMarker, levelMarker, tierMarker, EquipmentMarker,
                (lvl, s, l, t, e) => lvl > 0 && (s || l || t || e));
        }


        /// <summary>
        /// Level is updated first because the attribute formulas below use the new level.
        /// </summary>
        public override void UpdateFromJson(JSONNode node)
        {
            int oldLevel = Level.NumValue.Get();
            Level.UpdateFromJson(node);
            // The stat event fires only when the level actually changed.
            if (Level.NumValue.Get() != oldLevel)
            {
                StatEvents.Complete.HeroLevel(TypeId, Level.NumValue.Get());
            }

            if (!IsFake)
            {
                int oldTier = Tier.NumValue.Get();
                Tier.UpdateFromJson(node);
                if (Tier.NumValue.Get() != oldTier)
                {
                    StatEvents.Complete.HeroTier(TypeId, Tier.NumValue.Get());
                }
            }

            // Expects a "slots" array with at least four entries; slots 4 and 5 are not touched
            // here.
            var nodeSlots = node["slots"].AsArray;
            for (var i = 0; i < 4; i++)
            {
                Slots[i].Update(nodeSlots[i].AsInt, TypeId);
            }

            int lvl = Level.NumValue.Get();
            // Attributes grow linearly with the full level, for example base Str 10, step 2, level
            // 5 gives 20.
            float str = LibItem.Attributes.Str + LibItem.Attributes.StrStep * lvl;
            float sta = LibItem.Attributes.Sta + LibItem.Attributes.StaStep * lvl;
            float agl = LibItem.Attributes.Agl + LibItem.Attributes.AglStep * lvl;
            
            BaseBonuses[PermanentId.BonusStrength].Set(str);
            BaseBonuses[PermanentId.BonusStamina].Set(sta);
            BaseBonuses[PermanentId.BonusAgility].Set(agl);
            // For example, Sta 10 at level 5 gives 50 + 9*25 + 4*3 = 287.
            BaseBonuses[PermanentId.BonusHealth].Set(JsRound(50f + (sta - 1) * 25 + (lvl - 1) * 3));
            
            // Attack never drops below 1; for example, level 5, Agl 10, Str 20 gives 5 + 10 + 60 -
            // 40 = 35.
            BaseBonuses[PermanentId.BonusAttack].Set(Math.Max(1, JsRound(lvl + agl + str * 3 - 40)));
            // The cast truncates toward zero; for example, Agl 10 at level 5 gives 50 * 12 / 835 ≈
            // 0.72, which becomes 0.
            BaseBonuses[PermanentId.BonusArmor].Set((int)(agl * lvl * (agl * 1.2 / (agl + 400f + 85 * lvl))));
            
            // A fraction rounded to three decimals; for example, Agl 15 gives (1 + 10) / 100 =
            // 0.11. Dodge uses the same formula.
            BaseBonuses[PermanentId.BonusCrit].Set(ToFixed3((1.0 + agl / 1.5) / 100));
            BaseBonuses[PermanentId.BonusCritMultiplier].Set(2.0);
            BaseBonuses[PermanentId.BonusDodge].Set(ToFixed3((1.0 + agl / 1.5) / 100));
            // Divides agility by 2.25 instead of 1.5; for example, Agl 9 gives (1 + 4) / 100 =
            // 0.05.
            BaseBonuses[PermanentId.BonusAntiCrit].Set(ToFixed3((1.0 + agl / 2.25) / 100));
            
            BaseBonuses[PermanentId.BonusAntiDodge].Set(ToFixed3((1.0 + agl / 2.25) / 100));

            // Same shape as armor, with a 1.5 factor, and rounded half up instead of truncated.
            BaseBonuses[PermanentId.BonusIgnoreArmor].Set(JsRound(agl * lvl * (agl * 1.5 / (agl + 400f + 85 * lvl)))); 
            
            // Re-derives the extra bonuses and Might so they match the new base values.
            UpdateExtraBonuses();
        }

        /// <summary>
        /// Resets every extra bonus first, so repeated calls do not pile up. It then adds the
        /// bonuses of items in all six slots and each skill's current bonus, and computes Might.
        /// </summary>
        public void UpdateExtraBonuses()
        {
            // Reset
            foreach (var equipBonus in ExtraBonuses.Values)
            {
                equipBonus.Set(0d);
            }

            // Equipment
            foreach (var heroSlotState in Slots)
            {
                if (heroSlotState.Item.Get() != null)
                {
                    var bonusList = heroSlotState.Item.Get().LibItem.BonusList;
                    foreach (var bonus in bonusList)
                    {
                        ExtraBonuses[bonus.Id].Set(ExtraBonuses[bonus.Id].Get() + bonus.Value);
                    }
                }
            }

            // Skill
            foreach (var skill in Skills)
            {
                if (skill != null)
                {
                    var bonus = skill.GetCurrentBonus();
                    // A skill bonus with no bonus item adds nothing.
                    if (bonus.First != null)
                    {
                        ExtraBonuses[bonus.First.TypeId].Set(ExtraBonuses[bonus.First.TypeId].Get() + bonus.Second);
                    }
                }
            }

            // A hero whose first skill was never set (a fake one, with no tiers) counts it as 0.
            double might = 1
                + 0.35 * (Skills[0] == null ? 0 : Skills[0].NumValue.Get())
                + 0.16 * Bonus(PermanentId.BonusHealth)
                + 0.10 * Bonus(PermanentId.BonusArmor)
                + 0.50 * Bonus(PermanentId.BonusAttack)
                + 50 * Bonus(PermanentId.BonusCrit)
                + 50 * Bonus(PermanentId.BonusDodge)
                + 60 * Bonus(PermanentId.BonusAntiCrit)
                + 60 * Bonus(PermanentId.BonusAntiDodge)
                + 0.10 * Bonus(PermanentId.BonusIgnoreArmor)
            ;
            // Might weights the first skill's value and each combined bonus; the percentage-like
            // fractions get weights of 50 or 60. Adding 0.99999 before truncating rounds up: 120.2
            // becomes 121, while 120.0 stays 120.
            Might.Set((int)(might + 0.99999));
        }

        private double Bonus(int id)
        {
            // Combined value used by Might: the base part plus the extra part for one bonus id.
            return BaseBonuses[id].Get() + ExtraBonuses[id].Get();
        }

        private static int JsRound(double input)
        {
            // Adds 0.5 and truncates toward zero, so 2.5 becomes 3; negative inputs move toward
            // zero, so -2.7 becomes -2.
            return (int) (input + 0.5);
        }

        private static double ToFixed3(double input)
        {
            // Rounds to three decimals, for example 0.11234 → 112.84 → 112 → 0.112; the result is
            // a double and can carry binary error.
            return 0.001 * JsRound(input * 1000);
        }
    }
}
