/*
 * A non-steppable story character is configured from JSON with dialogue keys, a bubble text, and
 * activation and deactivation triggers. Each turn it ticks mod cooldowns and redraws. On the first
 * turn its activation trigger fires, it opens fog over its tile if needed, plays every dialogue in
 * configured order, and then checks the deactivation trigger. Once activated, only the
 * deactivation check runs, and when it fires the NPC is taken off its tile and hidden.
 */
using System.Collections.Generic;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.ext;
using coregame.engine.mapobject.boss.activation;
using coregame.engine.mapobject.mod;
using coregame.engine.tile;
using utils.lang;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.impl {
    public class Npc : StaticItem {
        private string _bubble;
        public readonly string AssetKeyFrame;
        private readonly CoreTrigger _activation;
        private readonly CoreTrigger _deactivation;
        private bool _active;

        /// <summary>
        /// Each pair holds a dialogue text key (First) and the "left" flag (Second) passed to
        /// ShowStoryDialog, kept in config order.
        /// </summary>
        private readonly List<Pair<string, bool>> _dialogues = new List<Pair<string, bool>>();

        public Npc(JSONNode config, JSONNode proto) : base(config, proto) {
            AssetKeyFrame = proto["assetKeyFrame"].Value;
            foreach (JSONNode item in config["texts"].AsArray) {
                _dialogues.Add(new Pair<string, bool>(item["key"].Value, item["left"].AsBool));
            }

            _bubble = config["bubble"].Value;
            _activation = CoreTrigger.FromJson(config["activation"], this);
            _deactivation = CoreTrigger.FromJson(config["deactivation"], this);
            Steppable = false;
        }

        public override Chainable Turn(Context ctx) {
            Mods.DecCooldowns();
            Chainable result = ctx.Renderer.UpdateMapObject(this);
            // Activation happens at most once and checks deactivation itself. After that, only
            // the deactivation check runs each turn.
            if (!_active && _activation.IsFired(ctx)) {
                result.Then(Activate(ctx));
            } else if (_active) {
                result.Then(CheckDeactivate(ctx));
            }

            return result;
        }

        public Chainable Activate(Context ctx) {
            // The flag is set before anything is chained, so Turn never runs activation twice,
            // even while the dialogues are still playing.
            _active = true;
            Chainable chainable = ctx.Renderer.Empty();
            // Opening fog is queued first, ahead of the dialogues in the same chain.
            if (Location.FogOfWar) {
                chainable.Then(engine.ext.Action.OpenMap(Location, 0));
            }

            foreach (Pair<string, bool> dialogue in _dialogues) {
                chainable.Then(ctx.Renderer.ShowStoryDialog(dialogue.First, AssetKey, dialogue.Second));
            }

            chainable.Then(CheckDeactivate(ctx));
            return chainable;
        }

        public Chainable ShowBubble(Context ctx) {
            // This replaces any current bubble mod with the configured text, then redraws so the
            // renderer picks up the change.
            Mods.Bubble = new MBubble(_bubble, 2);
            return ctx.Renderer.UpdateMapObject(this);
        }

        /// <summary>
        /// This returns an empty chainable when the trigger hasn't fired, so callers can always
        /// chain the result. When it fires, the NPC leaves its tile before the hide is queued.
        /// </summary>
        private Chainable CheckDeactivate(Context ctx) {
            if (_deactivation.IsFired(ctx)) {
                Location.RemoveObject(this);
                return ctx.Renderer.HideMapObject(this);
            }

            return ctx.Renderer.Empty();
        }

        public override MapObjectType GetMapObjectType() {
            return MapObjectType.Npc;
        }
    }
}
