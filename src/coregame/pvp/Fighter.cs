using System.Collections.Generic;
using System.Linq;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.skill;
using coregame.pvp.fmod;
using utils.SimpleJSON;

namespace coregame.pvp
{
    /// <summary>
    /// A PvP fighter: {"id", "typeId", "team", "turnOrder", "skill"} plus the combat stats a
    /// monster prototype has. On its turn it uses its skill when full and a target is there,
    /// otherwise it strikes an enemy in range or steps towards the nearest one.
    /// </summary>
    public class Fighter : Enemy
    {
        public readonly int Team;
        public readonly int TurnOrder;
        public readonly Skill Skill;
        public new readonly List<FMod> Mods = new List<FMod>();

        public Fighter(JSONNode config) : base(config, AsPrototype(config))
        {
            Team = config["team"].AsInt;
            TurnOrder = config["turnOrder"].AsInt;
            CurTeam = Team;
            Skill = Skill.FromJson(config["skill"]);
            Skill.PvpOwner = this;
        }

        /// <summary>
        /// The fighter's own entry is its prototype; its "typeId" is the prototype id.
        /// </summary>
        private static JSONNode AsPrototype(JSONNode config)
        {
            var proto = new JSONObject();
            foreach (var pair in (JSONObject) config)
            {
                proto.Add(pair.Key, pair.Value);
            }

            proto["prototypeId"] = config["typeId"];
            return proto;
        }

        public override MapObjectType GetMapObjectType()
        {
            return MapObjectType.Fighter;
        }

        public bool IsEnchanted()
        {
            return Mods.Any(m => m.GetModType() == FModType.Shaman);
        }

        /// <summary>
        /// The fighters this one strikes: the other team, or its own while enchanted.
        /// </summary>
        private CQuery<Fighter> Foes()
        {
            var foes = IsEnchanted() ? Map.Q.PvpAlly(Team) : Map.Q.PvpEnemy(Team);
            return foes.Filter(f => f != this);
        }

        public Chainable SkillTick(Context ctx)
        {
            return Skill.Tick(ctx);
        }

        public override Chainable Turn(Context ctx)
        {
            if (Skill.Amount >= Skill.Cap)
            {
                var cast = Skill.PvpApply(ctx, this);
                if (cast != null)
                {
                    return cast;
                }
            }

            var found = Foes().ClosestAttackable(Location, Radius);
            if (found.First == null)
            {
                return ctx.Renderer.Empty();
            }

            if (found.Second != Location)
            {
                MoveToLocation(found.Second);
                return ctx.Renderer.EnemyMove(this, found.Second);
            }

            return Attack(ctx);
        }

        /// <summary>
        /// One blow at a random foe in range; the target's skill gains the damage recharge and the
        /// striker's the attack or kill recharge.
        /// </summary>
        public override Chainable Attack(Context ctx)
        {
            var target = Foes().Filter(f => Location.CanXRayAttack(f.Location, Radius)).Random();
            if (target == null)
            {
                return ctx.Renderer.Empty();
            }

            var damage = target.CalculateDamage(this, ctx);
            var chain = ctx.Renderer.Attack(Location, target.Location, damage, AttackType())
                .Then(target.IncreaseHp(-damage.Value, this, ctx))
                .Then(target.Skill.AddForPvp(ctx.SkillManager.DamageRecharge, ctx));
            return chain.Then(Skill.AddForPvp(target.IsAlive() ? ctx.SkillManager.AttackRecharge : ctx.SkillManager.KillRecharge, ctx));
        }

        public override Chainable IncreaseHp(int value, Context ctx)
        {
            return IncreaseHp(value, null, ctx);
        }

        /// <summary>
        /// Health stays within 0..max. At 0 the fighter leaves the field and its skill is marked
        /// dead (Amount -1); when a fighter of the side not shown dies, the PvP rewards appear.
        /// </summary>
        public Chainable IncreaseHp(int value, Fighter source, Context ctx)
        {
            if (!IsAlive())
            {
                return ctx.Renderer.Empty();
            }

            Health += value;
            if (Health > MaxHealth)
            {
                Health = MaxHealth;
            }

            if (Health > 0)
            {
                return ctx.Renderer.UpdateMapObject(this);
            }

            Health = 0;
            Location.RemoveObject(this);
            Skill.Amount = -1;
            var chain = Hide(ctx).Then(ctx.Renderer.UpdateSkillNode(Skill, Team != ctx.TargetTeam));
            if (Team != ctx.TargetTeam && ctx.PvpReward != null)
            {
                chain.Then(ctx.PvpReward.ShowRewards(Location, ctx));
            }

            return chain;
        }
    }
}
