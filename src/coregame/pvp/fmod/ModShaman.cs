namespace coregame.pvp.fmod
{
    /// <summary>
    /// Enchantment: while it lasts the fighter attacks its own team.
    /// </summary>
    public class ModShaman : FMod
    {
        public ModShaman(Fighter owner, Fighter target, int duration) : base(target, owner, duration)
        {
        }

        public override FModType GetModType()
        {
            return FModType.Shaman;
        }
    }
}
