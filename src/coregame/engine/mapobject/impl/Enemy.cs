/*
 * Enemy stats come straight from prototype JSON, and the getters return these stored values
 * unchanged. The constructor sets full health, computes stats once and joins the enemy team.
 * Lifetime starts at -1, which Monster treats as dormant. A Default attack type is resolved from
 * Radius.
 */
using System.Linq;
using coregame.engine.boost;
using JetBrains.Annotations;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.impl
{
    public abstract class Enemy : Character
    {
        public int Lifetime { get; protected set; }

        private readonly double _baseAntiCrit;
        private readonly double _baseAntiDodge;
        private readonly int _baseArmor;
        private readonly int _baseAttack;
        private readonly double _baseCrit;
        private readonly double _baseDodge;
        private readonly int _baseHealth;
        private readonly int _baseIgnoreArmor;
        public readonly int Radius;

        protected Enemy([CanBeNull] JSONNode config, JSONNode proto) : base(config, proto)
        {
            _baseHealth = proto["health"].AsInt;
            _baseAttack = proto["attack"].AsInt;
            _baseArmor = proto["armor"].AsInt;
            _baseIgnoreArmor = proto["ignoreArmor"].AsInt;
            _baseCrit = proto["crit"].AsDouble;
            _baseAntiCrit = proto["antiCrit"].AsDouble;
            _baseDodge = proto["dodge"].AsDouble;
            _baseAntiDodge = proto["antiDodge"].AsDouble;
            Radius = proto["radius"].AsInt;
            // -1 marks a dormant enemy; Monster.Turn begins counting only when it is out of fog or
            // already counting.
            Lifetime = -1;
            MaxHealth = GetBaseMaxHealth();
            Health = MaxHealth;
            // No boosts are attached yet, so this yields base attack, base armor and no effect,
            // because BossArmor is still false.
            CalculateStats(out Damage, out Armor, out Effect);
            CurTeam = Team.Enemy;
        }

        protected int GetBaseMaxHealth()
        {
            return _baseHealth;
        }

        protected override int GetBaseAttack()
        {
            return _baseAttack;
        }

        protected override int GetBaseArmor()
        {
            return _baseArmor;
        }

        protected override int GetBaseIgnoreArmor()
        {
            return _baseIgnoreArmor;
        }

        protected override double GetBaseCrit()
        {
            return _baseCrit;
        }

        protected override double GetBaseAntiCrit()
        {
            return _baseAntiCrit;
        }

        protected override double GetBaseDodge()
        {
            return _baseDodge;
        }

        protected override double GetBaseAntiDodge()
        {
            return _baseAntiDodge;
        }

        /// <summary>
        /// This rule applies only when the prototype gave no attackType. Radius 2 or more gives
        /// Bullet, so radius 3 gives Bullet and radius 1 gives Slash.
        /// </summary>
        public override AttackType AttackType()
        {
            return _attackType == mapobject.AttackType.Default
                ? (Radius >= 2 ? mapobject.AttackType.Bullet : mapobject.AttackType.Slash)
                : _attackType;
        }

        /// <summary>
        /// A single attached stun boost is enough.
        /// </summary>
        public bool IsStunned()
        {
            return Boosts.Any(boost => boost.GetBoostType() == BoostType.Stun);
        }
    }
}
