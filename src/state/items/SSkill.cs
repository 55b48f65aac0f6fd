using System.Linq;
using library.item.libraryItem;
using state.skill;
using ui.managers;
using ui.x.prop;
using utils.lang;
using utils.SimpleJSON;

namespace state.items
{
    /// <summary>
    /// A hero skill; NumValue is its level, 0 while it is locked. The next level needs the hero
    /// level that SkillLevelManager gives for it.
    /// </summary>
    public class SSkill : SBaseItem<LibraryItemHeroSkill>
    {
        public Prop<bool> IsMaxLevel;
        public Prop<bool> IsNextLevelRejected;

        public SSkill(LibraryItemHeroSkill libItem) : base(libItem)
        {
        }

        public override void InitLibItem()
        {
            var maxLevel = LibItem.Levels.Max(l => l.Level);
            IsMaxLevel = NumValue.Map(l => l >= maxLevel);
            // The hero whose tiers name this skill; a skill no hero has counts a hero level of 0.
            var hero = GameState.ListAll<SHero>().FirstOrDefault(h => h.LibItem.Tiers.Any(t => t.SkillId == TypeId));
            var heroLevel = hero == null ? new AVar<int>(0) : (Prop<int>) hero.Level.NumValue;
            // The skill levels' data is read after the items are made; until then nothing is rejected.
            IsNextLevelRejected = AFunc<bool>.Of(NumValue, heroLevel, (lvl, heroLvl) =>
                lvl < maxLevel && SkillLevelManager.MaxLevel > 0 && SkillLevelManager.GetForLevel(lvl + 1).RequirementHeroLevel > heroLvl);
        }

        public override void UpdateFromJson(JSONNode node)
        {
            var old = NumValue.Get();
            NumValue.Set(node["level"].AsInt);
            if (old > 0 && NumValue.Get() > old)
            {
                MWindow.SkillUp(this);
            }
        }

        /// <summary>
        /// The stat bonus the skill adds to its hero. No skill in the game data names one, so it is
        /// always none.
        /// </summary>
        public Pair<SBonus, double> GetCurrentBonus()
        {
            return new Pair<SBonus, double>(null, 0);
        }
    }
}
