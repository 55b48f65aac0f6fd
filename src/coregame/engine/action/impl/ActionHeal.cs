/*
 * Heals the hero: a heal sound plays, the heal animation and a floating heal number fork beside
 * it, and the health gain follows.
 */
using coregame.engine.ctx;
using coregame.engine.effect;
using utils.SimpleJSON;

namespace coregame.engine.action.impl
{
    /// <summary>
    /// Gives the hero Value health, up to the maximum.
    /// </summary>
    public class ActionHeal : Action
    {
        public readonly int Value;

        public ActionHeal(JSONNode config)
        {
            Value = config["value"].AsInt;
        }

        public override Chainable Apply(Context ctx)
        {
            var hero = ctx.Hero;
            // The forks play beside the sound, so IncreaseHp follows the sound step, not the
            // animations.
            return ctx.Renderer.ShowEffect(SoundEffect.Heal)
                .Fork(ctx.Renderer.HealCharacter(hero))
                .Fork(ctx.Renderer.ShowEffect(new HealTextEffect(Value), hero.Location))
                .Then(hero.IncreaseHp(Value, ctx));
        }
    }
}
