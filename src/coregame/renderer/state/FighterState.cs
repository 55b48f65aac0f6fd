using coregame.pvp;

namespace coregame.renderer.state
{
    /// <summary>
    /// A fighter of a PvP battle: a character whose health bar is red on the opponent's team.
    /// </summary>
    public class FighterState : CharacterState
    {
        private readonly Fighter _fighter;

        public FighterState(Fighter fighter) : base(fighter)
        {
            _fighter = fighter;
        }

        protected override int BarStyle => _fighter.Team == engine.ctx.Context.Instance.TargetTeam ? 0 : 2;
    }
}
