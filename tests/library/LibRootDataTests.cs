using System;
using System.IO;
using System.Linq;
using library.item;
using library.item.libraryItem;
using library.item.libraryItem.hero;
using library.item.libraryItem.heroItem;
using library.requirements.sub.reqAmount;
using library.root;
using library.root.billingItem;
using utils.SimpleJSON;
using Xunit;

namespace Game.Tests.library
{
    public class LibRootDataTests
    {
        private static JSONNode LoadDataFile()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs/server/data/library.json")))
            {
                dir = dir.Parent;
            }
            return JSON.Parse(File.ReadAllText(Path.Combine(dir.FullName, "stubs/server/data/library.json")));
        }

        private static T Item<T>(LibRoot root, int typeId) where T : LibraryItem
        {
            return (T) root.Item.Single(i => i.TypeId == typeId);
        }

        [Fact]
        public void TheProgramsDataFileLoadsIntoEverySection()
        {
            var json = LoadDataFile();
            var root = new LibRoot(json);

            // Every list holds one typed entry per JSON entry, in JSON order.
            Assert.Equal(json["item"].AsArray.Children.Select(i => i["typeId"].AsInt), root.Item.Select(i => i.TypeId));
            Assert.Equal(json["shopItem"].Count, root.ShopItem.Count);
            Assert.Equal(json["lootBox"].Count, root.LootBox.Count);
            Assert.Equal(json["billing"].Count, root.Billing.Count);
            Assert.Equal(json["business"].Count, root.Business.Count);
            Assert.Equal(json["raidBoss"].Count, root.RaidBoss.Count);
            Assert.Equal(json["promoEvent"].Count, root.PromoEvent.Count);
            Assert.Equal(json["split"].Count, root.Split.Count);
            Assert.Equal(json["heroSkillLevel"].Count, root.HeroSkillLevel.Count);
            Assert.Equal(json["level"].Count, root.Level.Count);
            Assert.Equal(json["journal"].Count, root.Journal.Count);

            // The fixed resource ids of state.PermanentId, food being refillable.
            foreach (var id in new[] { 1, 2, 3, 6, 16, 609, 1428, 1429, 1446, 1699 })
            {
                Assert.Equal(LibraryItemType.Resource, root.Item.Single(i => i.TypeId == id).GetLibraryItemType());
            }
            var food = Item<LibraryItemRefillable>(root, 33);
            Assert.Equal(new[] { 60, 300 }, new[] { food.Capacity, food.GenerateDuration });
            Assert.Contains("common", Item<LibraryItemResource>(root, 3).Tags);
            Assert.IsType<LibraryItemBonus>(Item<LibraryItem>(root, 40));

            // One stage with two missions and a slot.
            var stage = Item<LibraryItemStage>(root, 100);
            Assert.Equal(new[] { 120, 5 }, new[] { stage.UnlockCost[0].TypeId, stage.UnlockCost[0].Amount });
            Assert.Equal(new[] { 60, 60 }, new[] { stage.BackBtnCoords.X, stage.BackBtnCoords.Y });
            Assert.Equal(new[] { 90, 60, 30 }, stage.FrameColor);
            var missions = root.Item.OfType<LibraryItemMission>().ToList();
            Assert.Equal(new[] { 100, 100 }, missions.Select(m => m.StageId));
            Assert.Empty(missions[0].Requirements.Sub);
            var needsFirst = (ReqAmountFixed) missions[1].Requirements.Sub.Single();
            Assert.Equal(new[] { 101, 1 }, new[] { needsFirst.TypeId, needsFirst.Amount });
            Assert.Equal("ui.banner.boss", missions[1].Goals[0].BannerAssetKey);
            Assert.Equal(100, Item<LibraryItemStageSlot>(root, 110).StageId);

            // Two heroes with levels, a tier and a skill each.
            var captain = Item<LibraryItemHero>(root, 200);
            Assert.Equal(HeroPirateClass.Warrior, captain.HeroPirateClass);
            Assert.Equal(1.5f, captain.Attributes.StaStep);
            Assert.Equal(new[] { 0, 100 }, captain.Levels.Select(l => l.Experience));
            var level2 = (ReqAmountInterval) captain.Levels[1].Requirements.Sub.Single();
            Assert.Equal(2, level2.Min);
            Assert.Null(level2.Max);
            var gunner = Item<LibraryItemHero>(root, 201);
            Assert.Equal(HeroPirateClass.Range, gunner.HeroPirateClass);
            var skill = Item<LibraryItemHeroSkill>(root, gunner.Tiers.Single(t => t.TierLevel == 1).SkillId);
            Assert.Equal(new[] { 40, 1.5 }, skill.Levels.Find(l => l.Level == 1).Params);
            Assert.Equal(skill.ParamsCount, skill.Levels[0].Params.Count);

            // Hero items, a collection, a quest and an achievement.
            var saber2 = Item<LibraryItemHeroItem>(root, 301);
            Assert.Equal(HeroEquipType.Warrior, saber2.HeroEquipType);
            Assert.Equal(new[] { 0, 0, 2, 1 }, new[] { saber2.Slot, saber2.CraftGroup, saber2.Level, saber2.VariantId });
            Assert.Equal(new[] { 9.0, 0.01 }, saber2.BonusList.Select(b => b.Value));
            var collection = Item<LibraryItemCollection>(root, 400);
            Assert.Equal(new[] { 0, 1 }, collection.Levels.Select(l => l.Level));
            Assert.Equal(500, collection.Levels[1].Cost[0].Amount);
            Assert.Equal(new[] { 40, 44 }, collection.Levels[1].BonusList.Select(b => b.BonusId));
            Assert.Equal(200, Item<LibraryItemQuest>(root, 500).Rewards[0].Max);
            Assert.IsType<LibraryItemAchievement>(Item<LibraryItem>(root, 510));

            // Shop lots, lootbox, billing, business, raid boss, promo, split, levels, journal.
            Assert.Equal(new[] { 33, 2 }, new[] { root.ShopItem[0].Reward[0].TypeId, root.ShopItem[0].Cost[0].TypeId });
            Assert.Equal(new[] { 3, 302, 2 }, root.LootBox[0].Rewards.SelectMany(r => r.Reward).Select(r => r.TypeId));
            Assert.Equal(BillingItemMarker.Hot, root.Billing[0].EnumMarker);
            Assert.True(root.Billing[0].Multiplied);
            Assert.Equal(200, root.Billing[0].MultipliedAmount);
            Assert.Equal(1000, root.Business[0].Levels[1].UpgradeCost[0].Amount);
            Assert.Equal("raid.kraken", root.RaidBoss[0].AssetData.Main);
            Assert.Equal(1699, root.RaidBoss[0].RewardsByPlace[0].Rewards[0].TypeId);
            Assert.Equal(900, root.PromoEvent[0].Position.X);
            Assert.Equal(new[] { 1, 2 }, root.Split[0].Groups.Select(g => g.Group));
            Assert.Equal(2, root.HeroSkillLevel[1].RequirementHeroLevel);
            Assert.Equal(200, root.Level[1].Experience);
            Assert.Equal(101, root.Journal[0].Requirements.Sub[0].TypeId);

            // Every settings block under its key.
            var settings = root.Settings;
            Assert.Equal(10, settings.Alliance.DailyHelp.LimitPerDay);
            Assert.Equal(20, settings.AllianceInputValidate.TitleMaxLength);
            Assert.Equal(5, settings.ArenaTokenBuyCost.Lots[0].TokenAmount);
            Assert.Equal(25, settings.Coregame.InBattleCost.X10[0].Amount);
            Assert.Single(settings.Coregame.SpeedUpRechargeCost);
            Assert.Equal(30, settings.FoodBuyCost.Lots[0].FoodAmount);
            Assert.Equal(1000, settings.GoldBuyCost.Lots[0].GoldAmount);
            Assert.Equal(16, settings.NameValidate.MaxLength);
            Assert.Equal(301, settings.PvpArena.Shop.Lots[0].Rewards[0].TypeId);
            Assert.Equal(1428, settings.PvpArena.PvpCost[0].TypeId);
            Assert.Equal(30, settings.RaidBossConfig.RaidBossPowerUpCost);
            Assert.Equal(2, settings.RaidBossConfig.ShowMinLevel);
            Assert.Equal(10, settings.DailyQuestRefreshCost[0].Amount);
            Assert.Equal(0.29, settings.HeroItemUpgrade.First(u => u.Level == 2).Chance);
        }
    }
}
