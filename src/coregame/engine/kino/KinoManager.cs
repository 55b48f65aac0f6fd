/*
 * Runs scripted tutorial scenarios during a mission. Scenarios are registered with AddScenario and
 * kept in a pending list. Game code calls a public On… hook when an event happens, and the hook
 * finds the first pending scenario whose trigger has the matching class and accepts the event's
 * data. A matching scenario fires once: it is removed from the list, reported to stats, marked
 * completed on the renderer, and its actions are built into a Chainable. RunActions puts the
 * actions into ordered groups, and DoAction sends each action to a handler that may change game
 * state at once and returns the renderer step that shows it.
 */
using System.Collections.Generic;
using System.Linq;
using library.tutorialItem.tutorialItem;
using library.tutorialItem.tutorialItem.trigger;
using library.tutorialItem.tutorialItem.trigger.inMissionTrigger;
using library.tutorialItem.tutorialItemActions;
using library.tutorialItem.tutorialItemActions.tutorialItemActions;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.mapobject.impl;
using coregame.engine.action.impl;
using coregame.engine.skill;
using coregame.engine.tile;
using system.stat;
using utils.lang;
using Action = coregame.engine.ext.Action;
using Q = coregame.engine.ext.Q;

namespace coregame.engine.kino
{
    public class KinoManager
    {
        /// <summary>
        /// Scenarios still waiting to fire. A scenario is removed when it fires, so it runs at most
        /// once per registration.
        /// </summary>
        private readonly List<TutorialItemInMission> _active = new List<TutorialItemInMission>();

        public void AddScenario(TutorialItemInMission item)
        {
            _active.Add(item);
        }

        private Chainable OnTrigger<T>(System.Predicate<T> predicate, Context ctx)
            where T : InMissionTrigger
        {
            // The match uses the exact runtime type of the trigger, so a subclass of T does not
            // count. Find returns only the first match in registration order, so one event starts
            // at most one scenario.
            var script = _active.Find(i => i.Trigger.GetType() == typeof (T) && predicate((T) i.Trigger));

            if (script != null)
            {
                // A nonzero SkillTypeId means the scenario needs that skill in the skill list. If
                // the skill is missing, the method returns an empty step and leaves the scenario
                // in the list, so the same event can fire it later once the skill exists.
                if (script.Trigger.SkillTypeId != 0)
                {
                    var index = ctx.SkillManager.SkillsList.FindIndex(s => s.SkillId == script.Trigger.SkillTypeId);
                    if (index < 0)
                        return ctx.Renderer.Empty();
                }

                StatEvents.Global.TutorialEvent(script.ScenarioId, "_", "start");
                // The scenario is removed before its actions are built, so any hook reached while
                // they are being built no longer finds it.
                _active.Remove(script);
                ctx.Renderer.MarkScenarioCompleted(script);
                return RunActions(script.Actions, ctx);
            }
            return ctx.Renderer.Empty();
        }

        public Chainable OnMissionStart(Context ctx)
        {
            return OnTrigger<InMissionTriggerStart>(t => true, ctx);
        }

        public Chainable OnMissionEnd(Context ctx)
        {
            return OnTrigger<InMissionTriggerEnd>(t => true, ctx);
        }

        public Chainable OnLowHealth(int health, int cap, Context ctx)
        {
            // Fires when health is at or below the threshold and cap is at least RequiredCap. With
            // threshold 3 and required cap 5, health 2 with cap 6 fires, but health 4 does not.
            return OnTrigger<InMissionTriggerLowHealth>(t => t.TriggerThreshold >= health && t.RequiredCap <= cap, ctx);
        }

        public Chainable OnTileStep(Tile location, Context ctx)
        {
            // Tiles are compared by X and Y only, so any listed coordinate equal to the stepped
            // tile matches.
            return OnTrigger<InMissionTriggerTile>(t => t.Tiles.Any(a => a.X == location.X && a.Y == location.Y), ctx);
        }

        public Chainable OnDie(int characterId, Context ctx)
        {
            return OnTrigger<InMissionTriggerDeath>(t => t.Id == characterId, ctx);
        }


        /// <summary>
        /// Groups the actions by Order and plays the groups one after another in ascending order.
        /// Actions that share an Order run together through WhenAll. For orders 2, 1, 1, the two
        /// order-1 actions play side by side and the order-2 action plays after them. Every
        /// DoAction call happens here while the chain is built, so state changes such as moves,
        /// hides or immortality take effect before any animation plays.
        /// </summary>
        private Chainable RunActions(List<TutorialItemActions> actions, Context ctx)
        {
            var chains = ctx.Renderer.Empty();

            foreach (var group in actions.GroupBy(a => a.Order).OrderBy(g => g.Key))
            {
                var act = group.ToList();

                // A single action is chained directly. Several actions are wrapped in one empty
                // step that waits for all of them.
                chains.Then(act.Count == 1 ? DoAction(act[0], ctx) : ctx.Renderer.Empty().WhenAll(act.Select(a => DoAction(a, ctx)).ToArray()));
            }

            return chains;
        }

        /// <summary>
        /// Dispatches on the action's kind and casts the action to the matching class. An unknown
        /// kind throws ArgumentOutOfRangeException.
        /// </summary>
        private Chainable DoAction(TutorialItemActions action, Context ctx)
        {
            switch (action.GetTutorialItemActionsType())
            {
                case TutorialItemActionsType.OpenFog:
                    return DoOpenMap(action as TutorialItemActionsOpenFog, ctx);

                case TutorialItemActionsType.MoveCamera:
                    return DoMoveCamera(action as TutorialItemActionsMoveCamera, ctx);

                case TutorialItemActionsType.MoveCameraToHero:
                    return DoMoveCameraToHero(action as TutorialItemActionsMoveCameraToHero, ctx);

                case TutorialItemActionsType.UseSkill:
                    return DoUseSkill(action as TutorialItemActionsUseSkill, ctx);

                case TutorialItemActionsType.Move:
                    return DoMove(action as TutorialItemActionsMove, ctx);

                case TutorialItemActionsType.Attack:
                    return DoAttack(action as TutorialItemActionsAttack, ctx);

                case TutorialItemActionsType.Dialogue:
                    return DoDialogue(action as TutorialItemActionsDialogue, ctx);

                case TutorialItemActionsType.Hide:
                    return DoHide(action as TutorialItemActionsHide, ctx);

                case TutorialItemActionsType.Ani:
                    return DoAni(action as TutorialItemActionsAni, ctx);

                case TutorialItemActionsType.Wait:
                    return DoWait(action as TutorialItemActionsWait, ctx);

                case TutorialItemActionsType.Zoom:
                    return DoZoom(action as TutorialItemActionsZoom, ctx);

                case TutorialItemActionsType.ShowHand:
                    return DoShowHand(action as TutorialItemActionsShowHand, ctx);

                case TutorialItemActionsType.HideHand:
                    return DoHideHand(action as TutorialItemActionsHideHand, ctx);

                case TutorialItemActionsType.ShowSwipe:
                    return DoShowSwipe(action as TutorialItemActionsShowSwipe, ctx);

                case TutorialItemActionsType.EndMission:
                    return DoEndMission(action as TutorialItemActionsEndMission, ctx);

                case TutorialItemActionsType.Arrow:
                    return DoArrow(action as TutorialItemActionsArrow, ctx);

                case TutorialItemActionsType.Immortal:
                    return DoImmortal(ctx);

                case TutorialItemActionsType.RunAutoPilot:
                    return DoAutoPilot(ctx);

                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// An unknown id shows nothing. Otherwise the object leaves its tile at once and its hide
        /// animation is returned.
        /// </summary>
        private Chainable DoHide(TutorialItemActionsHide action, Context ctx)
        {
            var o = ctx.IdPool.GetOrNull(action.Id);
            if (o == null)
                return ctx.Renderer.Empty();
            o.Location.RemoveObject(o);
            return o.Hide(ctx);
        }

        /// <summary>
        /// Uses the first skill in the list with this id. If no skill has it, nothing happens.
        /// </summary>
        private Chainable DoUseSkill(TutorialItemActionsUseSkill action, Context ctx)
        {
            var skill = ctx.SkillManager.SkillsList.Find(v => v.SkillId == action.SkillId);
            return skill == null ? ctx.Renderer.Empty() : skill.Apply(ctx);
        }

        private Chainable DoMoveCameraToHero(TutorialItemActionsMoveCameraToHero action, Context ctx)
        {
            return ctx.Renderer.CameraMove(ctx.Hero.Location.X, ctx.Hero.Location.Y);
        }

        /// <summary>
        /// Clears fog around the given tile using the action's radius. Coordinates off the map give
        /// Q.Null instead of a renderer step.
        /// </summary>
        private Chainable DoOpenMap(TutorialItemActionsOpenFog action, Context ctx)
        {
            var location = ctx.GetTileOrNullAt(action.X, action.Y);
            return location != null ? Action.OpenMap(location, action.Radius, true) : Q.Null;
        }

        private Chainable DoMoveCamera(TutorialItemActionsMoveCamera action, Context ctx)
        {
            return ctx.Renderer.CameraMove(action.X, action.Y);
        }

        /// <summary>
        /// The object is moved in the game state before the animation is returned. An unknown id or
        /// an unknown target tile gives an empty step. The object must be a Character, because both
        /// branches cast it; the hero gets the hero move animation and any other object gets the
        /// enemy one.
        /// </summary>
        private Chainable DoMove(TutorialItemActionsMove action, Context ctx)
        {
            var mapObject = ctx.IdPool.GetOrNull(action.Id);
            if (mapObject == null)
                return ctx.Renderer.Empty();
            var target = ctx.GetTileOrNullAt(action.X, action.Y);
            if (target == null)
                return ctx.Renderer.Empty();
            mapObject.MoveToLocation(target);
            return mapObject == ctx.Hero ? ctx.Renderer.HeroMove((Character) mapObject, target) : ctx.Renderer.EnemyMove((Character) mapObject, target, true);
        }

        /// <summary>
        /// Both ids are read through the pool's indexer and cast to Character. A normal
        /// AttackAction is then applied between them.
        /// </summary>
        private Chainable DoAttack(TutorialItemActionsAttack action, Context ctx)
        {
            var attacker = (Character) ctx.IdPool[action.AttackerId];
            var target = (Character) ctx.IdPool[action.TargetId];
            return new AttackAction(attacker, target).Apply(ctx);
        }

        private Chainable DoDialogue(TutorialItemActionsDialogue action, Context ctx)
        {
            return ctx.Renderer.ShowStoryDialog(action.TextKey, action.NpcKey, action.Left);
        }

        private Chainable DoAni(TutorialItemActionsAni action, Context ctx)
        {
            // Plays the named animation asset on the tile at the action's coordinates.
            return ctx.Renderer.ShowEffect(new AniEffect(action.AssetKey, 0, 0, 0), ctx.GetTileOrNullAt(action.X, action.Y));
        }

        private Chainable DoWait(TutorialItemActionsWait action, Context ctx)
        {
            // Ms is in milliseconds and Wait takes seconds, so 1500 becomes 1.5.
            return ctx.Renderer.Wait(action.Ms * 0.001);
        }

        private Chainable DoZoom(TutorialItemActionsZoom action, Context ctx)
        {
            return ctx.Renderer.Zoom(action.Normal);
        }

        private Chainable DoShowHand(TutorialItemActionsShowHand action, Context ctx)
        {
            // Passing true shows the tutorial hand at the tile. DoHideHand passes false with no
            // tile to remove it.
            return ctx.Renderer.ShowEffect(new TutorHandEffect(true), ctx.GetTileOrNullAt(action.X, action.Y));
        }

        private Chainable DoHideHand(TutorialItemActionsHideHand action, Context ctx)
        {
            return ctx.Renderer.ShowEffect(new TutorHandEffect(false), null);
        }

        private Chainable DoShowSwipe(TutorialItemActionsShowSwipe action, Context ctx)
        {
            return ctx.Renderer.ShowEffect(new HandSwipe(), null);
        }

        private Chainable DoEndMission(TutorialItemActionsEndMission action, Context ctx)
        {
            return ctx.Renderer.ShowEffect(new EffectEndMission(), null);
        }

        private Chainable DoArrow(TutorialItemActionsArrow action, Context ctx)
        {
            return ctx.Renderer.ShowEffect(new CompleteArrow(), null);
        }

        private Chainable DoImmortal(Context ctx)
        {
            // Changes the hero at once and returns an empty step, since there is nothing to
            // animate.
            ctx.Hero.Immortal();
            return ctx.Renderer.Empty();
        }

        private Chainable DoAutoPilot(Context ctx)
        {
            return ctx.Renderer.RunAutopilot(true);
        }
    }
}
