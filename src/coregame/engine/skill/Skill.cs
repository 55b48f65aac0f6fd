using System;
using coregame.engine.ctx;
using coregame.pvp;
using utils.SimpleJSON;

namespace coregame.engine.skill
{
    /// <summary>
    /// An active skill: {"skillId", "type", "cap", "assetKey", "params"}. It gains energy each
    /// turn up to Cap and can be used once full. In PvP it belongs to a fighter (PvpOwner), and
    /// Amount below 0 marks a dead fighter's skill.
    /// </summary>
    public abstract class Skill
    {
        public readonly int SkillId;
        public readonly int Cap;
        private readonly string _assetKey;

        public int Amount { get; set; }
        public Fighter PvpOwner;

        protected Skill(JSONNode config)
        {
            SkillId = config["skillId"].AsInt;
            Cap = config["cap"].AsInt;
            _assetKey = config["assetKey"].Value;
        }

        /// <summary>
        /// The "type" picks the class; a type without one here throws.
        /// </summary>
        public static Skill FromJson(JSONNode config)
        {
            switch (config["type"].Value)
            {
                case "lightning":
                    return new SkillLightning(config);
                case "napalm":
                    return new SkillNapalm(config);
                case "poison":
                    return new SkillPoison(config);
                case "ram":
                    return new SkillRam(config);
                case "shaman":
                    return new SkillShaman(config);
                case "sniper":
                    return new SkillSniper(config);
                case "tripleshot":
                    return new SkillTripleshot(config);
                default:
                    throw new InvalidOperationException("Unknown skill type: " + config["type"].Value);
            }
        }

        public abstract SkillType GetSkillType();

        public string GetAssetKey()
        {
            return _assetKey;
        }

        /// <summary>
        /// Adds energy, never past Cap; a dead fighter's skill gains nothing.
        /// </summary>
        public void Add(int amount)
        {
            if (Amount >= 0)
            {
                Amount = Math.Min(Cap, Amount + amount);
            }
        }

        /// <summary>
        /// Uses the skill if it is full, spending all its energy; otherwise nothing happens.
        /// </summary>
        public Chainable Apply(Context ctx)
        {
            if (Amount < Cap)
            {
                return ctx.Renderer.Empty();
            }

            Amount = 0;
            return ApplyInternal(ctx);
        }

        protected abstract Chainable ApplyInternal(Context ctx);

        /// <summary>
        /// PvP: uses the skill for owner; null when it found no target (the energy is kept).
        /// </summary>
        public abstract Chainable PvpApply(Context ctx, Fighter owner);

        /// <summary>
        /// Ticks what the skill left on fighters (fire, poison, enchantment); null when there is
        /// nothing to show.
        /// </summary>
        public virtual Chainable Tick(Context ctx)
        {
            return null;
        }

        public Chainable AddForPvp(int amount, Context ctx)
        {
            Add(amount);
            return ctx.Renderer.UpdateSkillNode(this, PvpOwner.Team != ctx.TargetTeam);
        }
    }
}
