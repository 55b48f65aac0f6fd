/*
 * Builds the whole static game library from one JSON config object in a single constructor pass.
 * Each top-level key is read as an array, and each element is handed to its entry type's
 * constructor or FromJSON factory. That entry type parses its own nested fields in turn, so the
 * full tree is built at once here. All members are readonly and assigned only in the constructor,
 * so a LibRoot reflects the config it was built from, and a changed config needs a new instance.
 * List order follows the JSON array order.
 */
using System.Collections.Generic;
using library.dailyBonus;
using library.item;
using library.lootBox;
using library.promo;
using library.root.rootJournal;
using library.root.rootLevel;
using library.rootSplit;
using library.heroSkillLevel;
using library.settings;
using library.tutorialItem;
using library.userShopItem;
using utils.SimpleJSON;
using library.heroLevelData;

namespace library.root
{
    /// <summary>
    /// Root holder of the parsed library; callers reach each sub-table through its public fields,
    /// so root.RaidBoss[0] is built from the first element of the "raidBoss" array.
    /// </summary>
    public class LibRoot {
        public readonly List<UserShopItem> ShopItem;
        public readonly List<DailyQuest> DailyQuest;
        /// <summary>
        /// Filled from the "business" key with StageBusinessData entries, which carry X, Y and
        /// UnlockMissionId in addition to the fields that StageBusiness has.
        /// </summary>
        public readonly List<StageBusinessData> Business;
        public readonly List<RaidBossData> RaidBoss;
        public readonly List<LootBox> LootBox;
        public readonly List<DailyBonusPeriod> DailyBonus;
        public readonly List<DailyBonusReward> DailyBonusReward;
        /// <summary>
        /// Empty when the config lookup for "promoEvent" is null, since that is the only key tested
        /// before it is read.
        /// </summary>
        public readonly List<TemporaryPromoEvent> PromoEvent;
        /// <summary>
        /// Built through LibraryItem.FromJSON rather than a constructor, and null results are left
        /// out, so Item.Count can be smaller than the JSON array length.
        /// </summary>
        public readonly List<LibraryItem> Item;
        public readonly List<BillingItem> Billing;
        public readonly List<TutorialItem> Tutorial;
        public readonly List<Split> Split;
        public readonly List<HeroLevelData> HeroLevel;
        public readonly List<HeroSkillLevel> HeroSkillLevel;
        /// <summary>
        /// The only member parsed from a single object instead of an array.
        /// </summary>
        public readonly Settings Settings;
        public readonly List<UserLevel> Level;
        public readonly List<JournalItem> Journal;
        /// <summary>
        /// Keys are parsed in the fixed order of the field assignments below; an exception thrown
        /// by any entry constructor propagates out, and no LibRoot is produced.
        /// </summary>
        public LibRoot(JSONNode config) {
            ShopItem = new List<UserShopItem>();
            // Each element of the "shopItem" array becomes one UserShopItem, so a config with
            // three shop items yields ShopItem.Count == 3, in the same order.
            JSONArray shopItemArray = config["shopItem"].AsArray;
            foreach (JSONNode shopItemItem in shopItemArray)
            {
                UserShopItem parser_shopItem = new UserShopItem(shopItemItem);
                if (parser_shopItem != null) {
                    ShopItem.Add(parser_shopItem);
                }
            }
            DailyQuest = new List<DailyQuest>();
            JSONArray dailyQuestArray = config["dailyQuest"].AsArray;
            foreach (JSONNode dailyQuestItem in dailyQuestArray)
            {
                DailyQuest parser_dailyQuest = new DailyQuest(dailyQuestItem);
                if (parser_dailyQuest != null) {
                    DailyQuest.Add(parser_dailyQuest);
                }
            }
            Business = new List<StageBusinessData>();
            JSONArray businessArray = config["business"].AsArray;
            foreach (JSONNode businessItem in businessArray)
            {
                StageBusinessData parser_business = new StageBusinessData(businessItem);
                if (parser_business != null) {
                    Business.Add(parser_business);
                }
            }
            RaidBoss = new List<RaidBossData>();
            JSONArray raidBossArray = config["raidBoss"].AsArray;
            foreach (JSONNode raidBossItem in raidBossArray)
            {
                RaidBossData parser_raidBoss = new RaidBossData(raidBossItem);
                if (parser_raidBoss != null) {
                    RaidBoss.Add(parser_raidBoss);
                }
            }
            LootBox = new List<LootBox>();
            JSONArray lootBoxArray = config["lootBox"].AsArray;
            foreach (JSONNode lootBoxItem in lootBoxArray)
            {
                LootBox parser_lootBox = new LootBox(lootBoxItem);
                if (parser_lootBox != null) {
                    LootBox.Add(parser_lootBox);
                }
            }
            DailyBonus = new List<DailyBonusPeriod>();
            JSONArray dailyBonusArray = config["dailyBonus"].AsArray;
            foreach (JSONNode dailyBonusItem in dailyBonusArray)
            {
                DailyBonusPeriod parser_dailyBonus = new DailyBonusPeriod(dailyBonusItem);
                if (parser_dailyBonus != null) {
                    DailyBonus.Add(parser_dailyBonus);
                }
            }
            DailyBonusReward = new List<DailyBonusReward>();
            JSONArray dailyBonusRewardArray = config["dailyBonusReward"].AsArray;
            foreach (JSONNode dailyBonusRewardItem in dailyBonusRewardArray)
            {
                DailyBonusReward parser_dailyBonusReward = new DailyBonusReward(dailyBonusRewardItem);
                if (parser_dailyBonusReward != null) {
                    DailyBonusReward.Add(parser_dailyBonusReward);
                }
            }
            PromoEvent = new List<TemporaryPromoEvent>();
            // Unlike the other arrays, "promoEvent" is read only when the key lookup is non-null,
            // so a config without promo events still leaves PromoEvent as an empty list rather
            // than null.
            if (config["promoEvent"] != null) {
                JSONArray promoEventArray = config["promoEvent"].AsArray;
                foreach (JSONNode promoEventItem in promoEventArray)
                {
                    TemporaryPromoEvent parser_promoEvent = new TemporaryPromoEvent(promoEventItem);
                    if (parser_promoEvent != null) {
                        PromoEvent.Add(parser_promoEvent);
                    }
                }
            }
            Item = new List<LibraryItem>();
            JSONArray itemArray = config["item"].AsArray;
            foreach (JSONNode itemItem in itemArray)
            {
                // A null result from FromJSON is dropped by the check below; if one of five
                // elements yields null, Item holds the other four in their JSON order.
                LibraryItem parser_item = LibraryItem.FromJSON(itemItem);
                if (parser_item != null) {
                    Item.Add(parser_item);
                }
            }
            Billing = new List<BillingItem>();
            JSONArray billingArray = config["billing"].AsArray;
            foreach (JSONNode billingItem in billingArray)
            {
                BillingItem parser_billing = new BillingItem(billingItem);
                if (parser_billing != null) {
                    Billing.Add(parser_billing);
                }
            }
            Tutorial = new List<TutorialItem>();
            JSONArray tutorialArray = config["tutorial"].AsArray;
            foreach (JSONNode tutorialItem in tutorialArray)
            {
                // As with Item, entries come from a factory method, and null results are not
                // added.
                TutorialItem parser_tutorial = TutorialItem.FromJSON(tutorialItem);
                if (parser_tutorial != null) {
                    Tutorial.Add(parser_tutorial);
                }
            }
            Split = new List<Split>();
            JSONArray splitArray = config["split"].AsArray;
            foreach (JSONNode splitItem in splitArray)
            {
                Split parser_split = new Split(splitItem);
                if (parser_split != null) {
                    Split.Add(parser_split);
                }
            }
            HeroLevel = new List<HeroLevelData>();
            JSONArray heroLevelArray = config["heroLevel"].AsArray;
            foreach (JSONNode heroLevelItem in heroLevelArray)
            {
                HeroLevelData parser_heroLevel = new HeroLevelData(heroLevelItem);
                if (parser_heroLevel != null) {
                    HeroLevel.Add(parser_heroLevel);
                }
            }
            HeroSkillLevel = new List<HeroSkillLevel>();
            JSONArray heroSkillLevelArray = config["heroSkillLevel"].AsArray;
            foreach (JSONNode heroSkillLevelItem in heroSkillLevelArray)
            {
                HeroSkillLevel parser_heroSkillLevel = new HeroSkillLevel(heroSkillLevelItem);
                if (parser_heroSkillLevel != null) {
                    HeroSkillLevel.Add(parser_heroSkillLevel);
                }
            }
            // Settings receives the "settings" node itself, not an array, and parses its own
            // sub-objects from it.
            Settings = new Settings(config["settings"]);
            Level = new List<UserLevel>();
            // Rows keep the JSON array order; the constructor neither sorts them nor keys them by
            // their UserLevel.Level value.
            JSONArray levelArray = config["level"].AsArray;
            foreach (JSONNode levelItem in levelArray)
            {
                UserLevel parser_level = new UserLevel(levelItem);
                if (parser_level != null) {
                    Level.Add(parser_level);
                }
            }
            Journal = new List<JournalItem>();
            // Each "journal" element becomes a JournalItem, which in turn parses its own
            // requirements and comments.
            JSONArray journalArray = config["journal"].AsArray;
            foreach (JSONNode journalItem in journalArray)
            {
                JournalItem parser_journal = new JournalItem(journalItem);
                if (parser_journal != null) {
                    Journal.Add(parser_journal);
                }
            }
        }
    }
}
