namespace coregame.pvp.fmod
{
    /// <summary>
    /// Napalm fire on a fighter: damage on each tick.
    /// </summary>
    public class ModFire : FMod
    {
        public ModFire(Fighter target, Fighter owner, int duration, int damage) : base(target, owner, duration, damage, "ani.burn")
        {
        }

        public override FModType GetModType()
        {
            return FModType.Fire;
        }
    }
}
