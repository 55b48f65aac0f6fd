/*
 * A pickup applies its prototype action when the hero stands on its tile during the potion's turn.
 * In that order, it leaves the tile, hides, applies the action, and reports its death to the kino
 * manager.
 */
using System;
using coregame.engine.action.impl;
using coregame.engine.ctx;
using coregame.engine.tile;
using UnityEngine;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.impl {
    public class Potion : StaticItem {
        private readonly action.Action _action;
        /// <summary>
        /// Value holds the heal amount when the action is an ActionHeal, and stays 0 for any other
        /// action.
        /// </summary>
        public readonly int Value;

        public Potion(JSONNode config, JSONNode proto) : base(config, proto) {
            _action = action.Action.FromJson(proto["action"]);
            if (_action is ActionHeal healAction) {
                Value = healAction.Value;
            }
        }

        public override Chainable Turn(Context ctx) {
            Chainable chainable = ctx.Renderer.Empty();
            Hero hero = ctx.Hero;
            if (hero.Location == Location) {
                Location.RemoveObject(this);
                chainable.Then(ctx.Renderer.HideMapObject(this)).Then(_action.Apply(ctx)).Then(ctx.KinoManager.OnDie(Id, ctx));
            }

            return chainable;
        }

        public override MapObjectType GetMapObjectType() {
            return MapObjectType.Potion;
        }
    }
}
