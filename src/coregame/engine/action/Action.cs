using System;
using coregame.engine.action.impl;
using coregame.engine.ctx;
using utils.SimpleJSON;

namespace coregame.engine.action
{
    /// <summary>
    /// What a potion does, read from its prototype's "action": {"type": "heal", "value": n}.
    /// </summary>
    public abstract class Action
    {
        public static Action FromJson(JSONNode config)
        {
            var type = config["type"].Value;
            if (type == "heal")
            {
                return new ActionHeal(config);
            }

            throw new InvalidOperationException("Unknown action type: " + type);
        }

        public abstract Chainable Apply(Context ctx);
    }
}
