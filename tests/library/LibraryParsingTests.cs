/*
 * Checks that LibraryItem.FromJSON uses the "type" string to pick the concrete subclass and the
 * LibraryItemType it reports. One JSON shape serves all thirteen rows, with the hero class and
 * equip type fields present for the item kinds that read them.
 */
using System;
using library.item;
using library.item.libraryItem;
using library.item.libraryItem.hero;
using library.item.libraryItem.heroItem;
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
            // Only the type value changes between rows. The typeId, assetKey and hero fields stay
            // the same, so a failure points at the type switch alone.
            var item = LibraryItem.FromJSON(JSON.Parse(
                "{\"type\": \"" + type + "\", \"typeId\": 7, \"assetKey\": \"a.b\", \"heroPirateClass\": \"support\", \"heroEquipType\": \"range\"}"));

            Assert.IsType(expectedClass, item);
            Assert.Equal(expected, item.GetLibraryItemType());
        }
    }
}
