using System;
using System.Linq;
using coregame.engine.input;
using coregame.engine.skill;
using ui.layout.core;
using ui.x.prop;
using utils.lang;

namespace coregame.renderer.maneuver.raw {
    /// <summary>
    /// Waits for the player's next move and hands it on, first found first: the complete button
    /// (or the raid's time running out), a skill tapped in the footer, the autopilot, then the
    /// joystick's direction, which repeats while it is held.
    /// </summary>
    public class WaitPlayerInputManeuver : Maneuver {
        private static readonly PlayerInput[] SkillInputs = {
            PlayerInput.Kidd, PlayerInput.Heal, PlayerInput.Napalm, PlayerInput.Barrel, PlayerInput.Armor,
            PlayerInput.Ram, PlayerInput.Sniper, PlayerInput.Tripleshot, PlayerInput.Shaman, PlayerInput.Doctor,
            PlayerInput.Axe, PlayerInput.Lightning, PlayerInput.Poison
        };

        private readonly Wrapper<Skill> _usedSkill;
        private readonly Wrapper<bool> _manualComplete;
        private readonly AVar<bool> _auto;
        private readonly Action<PlayerInput> _handler;

        public WaitPlayerInputManeuver(Wrapper<Skill> usedSkill, Wrapper<bool> manualComplete, AVar<bool> auto, Action<PlayerInput> handler) {
            _usedSkill = usedSkill;
            _manualComplete = manualComplete;
            _auto = auto;
            _handler = handler;
        }

        protected override bool Execute() {
            var input = NextInput();
            if (input == null) {
                return false;
            }
            _handler(input);
            return true;
        }

        private PlayerInput NextInput() {
            if (_manualComplete.Value) {
                _manualComplete.Value = false;
                return PlayerInput.Complete;
            }
            if (_usedSkill.Value != null) {
                var type = _usedSkill.Value.GetSkillType();
                _usedSkill.Value = null;
                return SkillInputs.First(i => i.SkillType == type);
            }
            return _auto.Get() ? PlayerInput.Auto : Joystick.CurrentInput;
        }
    }
}
