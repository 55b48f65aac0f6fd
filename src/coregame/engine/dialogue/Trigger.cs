/*
 * Builds trigger descriptions from JSON according to their "type" field. "show" carries no data,
 * "health" carries one integer value, and "tile" carries a list of x, y pairs. Each subclass sets
 * TriggerType so that callers can switch on it.
 */
using System;
using System.Collections.Generic;
using utils.SimpleJSON;
using utils.lang;

namespace coregame.engine.dialogue
{
    public abstract class Trigger
    {
        public TriggerType TriggerType;        

        protected Trigger()
        {            
        }

        public static Trigger FromJson(JSONNode config)
        {
            switch (config["type"].Value)
            {
                case "show":
                    return new TriggerShow();
                case "health":
                    return new TriggerHealth(config);
                case "tile":
                    return new TriggerTile(config);                
                default:
                    // Any other type string, including an empty one, throws.
                    throw new ArgumentException("Unknown type " + config["type"].Value);
            }
        }
    }

    public class TriggerShow : Trigger
    {
        public TriggerShow()
        {
            TriggerType = TriggerType.Show;
        }
    }

    public class TriggerHealth : Trigger
    {        
        public readonly int Value;

        public TriggerHealth(JSONNode config)
        {
            TriggerType = TriggerType.Health;
            Value = config["value"].AsInt;
        }
    }

    public class TriggerTile : Trigger
    {
        public readonly List<Pair<int, int>> Tiles;

        public TriggerTile(JSONNode config)
        {
            TriggerType = TriggerType.Tile;

            Tiles = new List<Pair<int,int>>();
            foreach (JSONNode m in config["tiles"].AsArray)
            {
                // Each element is an [x, y] array; only the first two items are read.
                JSONArray xy = m.AsArray;
                Tiles.Add(new Pair<int, int>(xy[0].AsInt, xy[1].AsInt));
            }
        }
    }
}
