/*
 * Static factory that gives each maneuver type a short call, so animation code can build chains
 * without naming the raw classes. Each method only creates a new maneuver and forwards its
 * arguments; the shown maneuver types do their work only once activated and ticked. A few helpers
 * add small conversions: tile coordinates become positions and a missing easing falls back to
 * linear.
 */
using System;
using UnityEngine;
using coregame.renderer.maneuver.raw;
using ui.x.iface;
using utils.lang;

namespace coregame.renderer.maneuver {
    public static class M {
        /// <summary>
        /// The returned maneuver finishes on its first tick, which makes it a neutral start or end
        /// point for a chain.
        /// </summary>
        public static Chainable Empty() {
            return new EmptyManeuver();
        }

        public static Chainable SkipFrames(int count) {
            return new SkipFramesManeuver(count);
        }

        public static Chainable Create(IObj root, IObj el) {
            return new CreateElementManeuver(root, el);
        }

        public static Chainable Destroy(IObj w) {
            return new RemoveElementManeuver(w);
        }

        public static Chainable WaitInput(Wrapper<engine.skill.Skill> usedSkill, Wrapper<bool> manualComplete, ui.x.prop.AVar<bool> auto, Action<engine.input.PlayerInput> handler) {
            return new WaitPlayerInputManeuver(usedSkill, manualComplete, auto, handler);
        }

        public static Chainable Wait(double duration) {
            return new WaitManeuver(duration);
        }
        
        public static Chainable Move(IObj el, double x1, double y1, double duration, Easing easing = null) {
            return new MoveElementManeuver(el, x1, y1, duration, easing);
        }

        public static Chainable Push(IObj el, double x1, double y1, double duration, Easing easing = null) {
            return new PushManeuver(el, x1, y1, duration, easing);
        }

        public static Chainable CurveMove(IObj el, double duration, Func<double, double> xMap,
            Func<double, double> yMap) {
            return new CurveMoveManeuver(el, duration, xMap, yMap);
        }

        public static Chainable MoveCenter(FieldController controller, double x1, double y1, double duration) {
            return new MoveCenterManeuver(controller, x1, y1, duration);
        }

        /// <summary>
        /// Passing Easing.Linear here matches the constructor's own fallback, so a null easing
        /// always fades linearly.
        /// </summary>
        public static Chainable Fade(IObj el, double toOpacity, double duration, Easing easing = null) {
            return new FadeElementManeuver(el, toOpacity, duration, easing ?? Easing.Linear);
        }

        public static Chainable Scale(IObj el, double fromScale, double toScale, double duration,  Easing easing = null) {
            return new ScaleElementManeuver(el, fromScale, toScale, duration, easing ?? Easing.Linear);  
        }

        /// <summary>
        /// Converts grid cells to positions: tile (3, 2) targets (3 * Conf.TileSize, 2 *
        /// Conf.TileSize). The element still starts from wherever it is at activation.
        /// </summary>
        public static Chainable MoveToTile(IObj el, int x, int y, double duration, Easing easing = null) {
            return Move(el, x * Conf.TileSize, y * Conf.TileSize, duration, easing);
        }

        public static Chainable PushToTile(IObj el, int x, int y, double duration, Easing easing = null) {
            return Push(el, x * Conf.TileSize, y * Conf.TileSize, duration, easing);
        }

        /// <summary>
        /// The action runs once, inside the first tick after activation, and the maneuver completes
        /// in that same tick.
        /// </summary>
        public static Chainable Lambda(Action action) {
            return new LambdaManeuver(action);
        }

        public static Chainable WaitCompleted() {
            return new WaitCompletedManeuver();
        }

        public static Chainable WaitCondition(Func<bool> predicate) {
            return new WaitConditionManeuver(predicate);    
        }

        public static Chainable ShowStoryDialog(IObj pane, string text, string npcAssetKey, bool left) {
            return new ShowStoryDialogManeuver(pane, text, npcAssetKey, left);
        }

        /// <summary>
        /// Returns the concrete type rather than Chainable so callers can reach members of
        /// ZoomManeuver before chaining it.
        /// </summary>
        public static ZoomManeuver Zoom(FieldController controller) {
            return new ZoomManeuver(controller);    
        }

        public static Chainable ZoomTrap(IObj trap) {
            return new ZoomTrapManeuver(trap);
        }

        public static Chainable PvpAnimation(IObj root, engine.support.PlayerInfo attacker,
            engine.support.PlayerInfo defender) {
            return new PvpAnimationManeuver(root, attacker, defender);
        }
    }
}
