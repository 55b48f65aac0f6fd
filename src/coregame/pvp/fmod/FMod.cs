using coregame.engine.ctx;
using coregame.engine.effect;

namespace coregame.pvp.fmod
{
    /// <summary>
    /// A lasting effect a skill puts on a fighter. Init puts it on; each Tick deals its damage (if
    /// any) and counts Cooldown down, and at 0 takes it off again (Active false).
    /// </summary>
    public abstract class FMod
    {
        protected readonly Fighter Target;
        protected readonly Fighter Owner;
        public int Cooldown { get; private set; }
        public bool Active { get; private set; }
        private readonly int _damage;
        private readonly string _aniKey;

        protected FMod(Fighter target, Fighter owner, int cooldown, int damage = 0, string aniKey = null)
        {
            Target = target;
            Owner = owner;
            Cooldown = cooldown;
            _damage = damage;
            _aniKey = aniKey;
        }

        public abstract FModType GetModType();

        public Chainable Init(Context ctx)
        {
            Active = true;
            Target.Mods.Add(this);
            return ctx.Renderer.UpdateMapObject(Target);
        }

        public Chainable Tick(Context ctx)
        {
            if (!Active)
            {
                return ctx.Renderer.Empty();
            }

            var chain = _damage > 0
                ? ctx.Renderer.ShowEffect(new AniEffect(_aniKey), Target.Location).Then(Target.IncreaseHp(-_damage, Owner, ctx))
                : ctx.Renderer.Empty();
            if (--Cooldown <= 0)
            {
                Cooldown = 0;
                chain.Then(Remove(ctx));
            }

            return chain;
        }

        public Chainable Remove(Context ctx)
        {
            Active = false;
            Cooldown = 0;
            Target.Mods.Remove(this);
            return ctx.Renderer.UpdateMapObject(Target);
        }
    }
}
