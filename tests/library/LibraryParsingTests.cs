using System;
using System.Linq;
using library.item;
using library.item.libraryItem;
using library.item.libraryItem.hero;
using library.item.libraryItem.heroItem;
using library.requirements;
using library.requirements.sub.reqAmount;
using library.root;
using library.root.billingItem;
using utils.SimpleJSON;
using Xunit;

namespace Game.Tests.library
{
    public class LibraryParsingTests
    {
        [Theory]
        [InlineData("achievement", LibraryItemType.Achievement, typeof(LibraryItemAchievement))]
        [InlineData("bonus", LibraryItemType.Bonus, typeof(LibraryItemBonus))]
        [InlineData("collection", LibraryItemType.Collection, typeof(LibraryItemCollection))]
        [InlineData("hero", LibraryItemType.Hero, typeof(LibraryItemHero))]
        [InlineData("heroItem", LibraryItemType.HeroItem, typeof(LibraryItemHeroItem))]
        [InlineData("heroSkill", LibraryItemType.HeroSkill, typeof(LibraryItemHeroSkill))]
        [InlineData("mission", LibraryItemType.Mission, typeof(LibraryItemMission))]
        [InlineData("quest", LibraryItemType.Quest, typeof(LibraryItemQuest))]
        [InlineData("refillable", LibraryItemType.Refillable, typeof(LibraryItemRefillable))]
        [InlineData("resource", LibraryItemType.Resource, typeof(LibraryItemResource))]
        [InlineData("shop", LibraryItemType.Shop, typeof(LibraryItemShop))]
        [InlineData("stage", LibraryItemType.Stage, typeof(LibraryItemStage))]
        [InlineData("stageSlot", LibraryItemType.StageSlot, typeof(LibraryItemStageSlot))]
        public void ItemTypePicksTheSubclass(string type, LibraryItemType expected, Type expectedClass)
        {
            var item = LibraryItem.FromJSON(JSON.Parse(
                "{\"type\": \"" + type + "\", \"typeId\": 7, \"assetKey\": \"a.b\", \"heroPirateClass\": \"support\", \"heroEquipType\": \"range\"}"));

            Assert.IsType(expectedClass, item);
            Assert.Equal(expected, item.GetLibraryItemType());
            Assert.Equal(7, item.TypeId);
            Assert.Equal("a.b", item.AssetKey);
        }

        [Fact]
        public void UnknownItemTypesAreDroppedAndOrderIsKept()
        {
            Assert.Null(LibraryItem.FromJSON(JSON.Parse("{\"typeId\": 1}")));
            Assert.Null(LibraryItem.FromJSON(JSON.Parse("{\"type\": \"Resource\", \"typeId\": 1}")));

            var root = new LibRoot(JSON.Parse(
                "{\"item\": [{\"type\": \"stage\", \"typeId\": 9}, {\"type\": \"ship\", \"typeId\": 8}, {\"type\": \"bonus\", \"typeId\": 4}]}"));

            Assert.Equal(new[] { 9, 4 }, root.Item.Select(i => i.TypeId));
        }

        [Fact]
        public void HeroAndEquipmentClassesParseByNameAndRejectUnknownOnes()
        {
            var hero = (LibraryItemHero) LibraryItem.FromJSON(JSON.Parse("{\"type\": \"hero\", \"heroPirateClass\": \"Support\"}"));
            var item = (LibraryItemHeroItem) LibraryItem.FromJSON(JSON.Parse("{\"type\": \"heroItem\", \"heroEquipType\": \"warrior\"}"));

            Assert.Equal(HeroPirateClass.Support, hero.HeroPirateClass);
            Assert.Equal(HeroEquipType.Warrior, item.HeroEquipType);
            Assert.Throws<ArgumentException>(() => LibraryItem.FromJSON(JSON.Parse("{\"type\": \"hero\", \"heroPirateClass\": \"cook\"}")));
            Assert.Throws<ArgumentException>(() => LibraryItem.FromJSON(JSON.Parse("{\"type\": \"heroItem\"}")));
        }

        [Fact]
        public void AbsentSectionsAndKeysGiveEmptyListsZerosAndDefaults()
        {
            var root = new LibRoot(JSON.Parse("{}"));

            Assert.Empty(root.Item);
            Assert.Empty(root.ShopItem);
            Assert.Empty(root.PromoEvent);
            Assert.Empty(root.Tutorial);
            Assert.Empty(root.Level);
            Assert.Empty(root.Settings.HeroItemUpgrade);
            Assert.Empty(root.Settings.DailyQuestRefreshCost);
            Assert.Empty(root.Settings.PvpArena.Shop.Lots);
            Assert.Empty(root.Settings.Coregame.InBattleCost.X1);
            Assert.Equal(0, root.Settings.RaidBossConfig.ShowMinLevel);
            Assert.Equal(0, root.Settings.Alliance.DailyHelp.LimitPerDay);

            var mission = (LibraryItemMission) LibraryItem.FromJSON(JSON.Parse("{\"type\": \"mission\"}"));
            Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { mission.TypeId, mission.StageId, mission.Repeatable, mission.X });
            Assert.Equal("", mission.AssetKey);
            Assert.Empty(mission.Requirements.Sub);
            Assert.Empty(mission.Goals);
            var stage = (LibraryItemStage) LibraryItem.FromJSON(JSON.Parse("{\"type\": \"stage\"}"));
            Assert.Empty(stage.UnlockCost);
            Assert.Equal(0, stage.BackBtnCoords.Y);
            var hero = (LibraryItemHero) LibraryItem.FromJSON(JSON.Parse("{\"type\": \"hero\", \"heroPirateClass\": \"range\"}"));
            Assert.Empty(hero.Tiers);
            Assert.Equal(0f, hero.Attributes.AglStep);
        }

        [Theory]
        [InlineData("{}", BillingItemMarker.None)]
        [InlineData("{\"enumMarker\": \"hot\"}", BillingItemMarker.Hot)]
        [InlineData("{\"enumMarker\": \"Hit\"}", BillingItemMarker.Hit)]
        [InlineData("{\"enumMarker\": \"sale\"}", BillingItemMarker.None)]
        public void BillingMarkerIsNoneUnlessNamed(string json, BillingItemMarker expected)
        {
            Assert.Equal(expected, new BillingItem(JSON.Parse(json)).EnumMarker);
        }

        [Theory]
        [InlineData("{\"type\": \"fixed\", \"typeId\": 6, \"amount\": 3}", ReqAmountType.Fixed, 3, null, null)]
        [InlineData("{\"type\": \"fixed\", \"typeId\": 6}", ReqAmountType.Fixed, 0, null, null)]
        [InlineData("{\"type\": \"interval\", \"typeId\": 6, \"min\": 2, \"max\": 5}", ReqAmountType.Interval, null, 2, 5)]
        [InlineData("{\"type\": \"interval\", \"typeId\": 6, \"min\": 0}", ReqAmountType.Interval, null, 0, null)]
        [InlineData("{\"type\": \"interval\", \"typeId\": 6, \"min\": null, \"max\": 4}", ReqAmountType.Interval, null, null, 4)]
        public void RequirementAmountsAreFixedOrOpenIntervals(string json, ReqAmountType type, int? amount, int? min, int? max)
        {
            var req = new Requirements(JSON.Parse("{\"sub\": [" + json + "]}")).Sub.Single();

            Assert.Equal(6, req.TypeId);
            Assert.Equal(type, req.GetReqAmountType());
            if (req is ReqAmountFixed fixedAmount)
            {
                Assert.Equal(amount, fixedAmount.Amount);
            }
            else
            {
                Assert.Equal(min, ((ReqAmountInterval) req).Min);
                Assert.Equal(max, ((ReqAmountInterval) req).Max);
            }
        }

        [Fact]
        public void UnknownRequirementAmountsAreDroppedAndOrderIsKept()
        {
            var req = new Requirements(JSON.Parse(
                "{\"sub\": [{\"type\": \"interval\", \"typeId\": 1}, {\"type\": \"atLeast\", \"typeId\": 2}, {\"type\": \"fixed\", \"typeId\": 3}]}"));

            Assert.Null(ReqAmount.FromJSON(JSON.Parse("{\"typeId\": 4, \"amount\": 1}")));
            Assert.Equal(new[] { 1, 3 }, req.Sub.Select(r => r.TypeId));
        }
    }
}
