/*
 * Turns a monster to the hero's side for a set number of world turns. Attach saves the owner's
 * team and sets Team.Hero. UseBoost counts down each turn, then restores the saved team and
 * returns true. Attach must run before UseBoost, which uses the saved owner.
 */
using coregame.engine.ctx;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;

namespace coregame.engine.boost.impl
{
    /// <summary>
    /// Enchantment: for duration turns the monster fights on the hero's side, then goes back to
    /// its own.
    /// </summary>
    public class BoostShaman : Boost
    {
        private int _duration;
        private Character _owner;
        private int _team;

        public BoostShaman(int duration)
        {
            _duration = duration;
        }

        public override BoostType GetBoostType()
        {
            return BoostType.Shaman;
        }

        public override void Attach(Character owner)
        {
            _owner = owner;
            _team = owner.CurTeam;
            owner.CurTeam = Team.Hero;
        }

        public override bool UseBoost(Context ctx)
        {
            // With a duration of 3, turns one and two return false and turn three restores the
            // team; a duration of 0 or less ends on the first turn.
            if (--_duration > 0)
            {
                return false;
            }

            _owner.CurTeam = _team;
            MapManager.UpdateFlags(_owner);
            return true;
        }
    }
}
