namespace coregame.pvp.fmod
{
    /// <summary>
    /// Poison on a fighter: damage on each tick.
    /// </summary>
    public class ModPoison : FMod
    {
        public ModPoison(Fighter target, Fighter owner, int moves, int damage) : base(target, owner, moves, damage, "ani.poisonsmoke")
        {
        }

        public override FModType GetModType()
        {
            return FModType.Poison;
        }
    }
}
