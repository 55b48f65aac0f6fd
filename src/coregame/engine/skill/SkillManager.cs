/*
 * Holds the configured skills, keyed by type for casting and listed for energy handouts and
 * purchases, and tracks how much energy each skill gains at the next AddEnergy call. OnKill,
 * OnAttack and OnGetDamage only raise the pending gain to the highest event seen this turn rather
 * than adding them up. AddEnergy then hands that amount to every listed skill and resets it to the
 * step rate.
 */
using System;
using System.Collections.Generic;
using coregame.engine.ctx;
using coregame.engine.input;
using utils.SimpleJSON;

namespace coregame.engine.skill
{
    public class SkillManager
    {
        /// <summary>
        /// Holds one skill per type: a later config entry of the same type replaces the earlier one
        /// here, while both stay in SkillsList and both receive energy.
        /// </summary>
        private readonly Dictionary<SkillType, Skill> _skills = new Dictionary<SkillType, Skill>();
        public readonly List<Skill> SkillsList = new List<Skill>();
        public readonly int KillRecharge;
        public readonly int StepRecharge;
        public readonly int AttackRecharge;
        public readonly int DamageRecharge;
        private int _energyPerTurn;

        public SkillManager(JSONNode config, JSONNode rechargeConfig)
        {
            // A null skill config leaves both collections empty, but rechargeConfig is still read
            // below.
            if (config != null)
                foreach (var cfg in config.AsArray)
                {
                    var skill = Skill.FromJson(cfg);
                    _skills[skill.GetSkillType()] = skill;
                    SkillsList.Add(skill);
                }

            KillRecharge = rechargeConfig["kill"];
            StepRecharge = rechargeConfig["step"];
            AttackRecharge = rechargeConfig["attack"];
            DamageRecharge = rechargeConfig["receiveDamage"];
            _energyPerTurn = StepRecharge;
        }

        public Chainable ProcessUseSkillInput(SkillType skillType, Context ctx)
        {
            // The dictionary indexer throws KeyNotFoundException when no skill of that type was
            // configured.
            return _skills[skillType].Apply(ctx);
        }

        public void OnKill()
        {
            // Uses max, not sum: a kill at 5 after an attack at 3 leaves 5, and a later attack
            // keeps 5.
            _energyPerTurn = Math.Max(_energyPerTurn, KillRecharge);    
        }

        public void OnAttack()
        {
            _energyPerTurn = Math.Max(_energyPerTurn, AttackRecharge);
        }

        public void OnGetDamage()
        {
            _energyPerTurn = Math.Max(_energyPerTurn, DamageRecharge);    
        }

        public void AddEnergy(Context ctx)
        {
            foreach (var skill in SkillsList)
            {
                skill.Add(_energyPerTurn);
            }

            // Resets the gain so the next turn's events start again from the step rate.
            _energyPerTurn = StepRecharge;
        }

        public void BuySkill(PlayerInput input, Context ctx)
        {
            // Fills the matched skill by adding its whole Cap. List.Find returns null when no
            // skill has the requested id.
            var skill = SkillsList.Find(s => s.SkillId == input.BuySkillId);
            skill.Add(skill.Cap);
        }
    }
}
