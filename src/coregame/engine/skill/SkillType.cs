/*
 * Skill kinds; Robo picks a full skill's input by matching its SkillType here.
 */
namespace coregame.engine.skill
{
    public enum SkillType
    {
        None,
        Kidd,
        Heal,
        Napalm,
        Barrel,
        Armor,
        Ram,
        Sniper,
        Tripleshot,
        Shaman,
        Doctor,
        Axe,
        Lightning,
        Poison
    }
}
