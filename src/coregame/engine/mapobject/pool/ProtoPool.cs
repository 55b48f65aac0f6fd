/*
 * Indexes prototype JSON nodes by their prototypeId. A later node with the same id overwrites an
 * earlier one. The indexer throws KeyNotFoundException for an id not in the pool.
 */
using System.Collections.Generic;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.pool
{
    public class ProtoPool
    {
        private Dictionary<int, JSONNode> _pool = new Dictionary<int, JSONNode>();

        public ProtoPool(JSONNode config)
        {
            foreach (JSONNode node in config.AsArray)
            {
                _pool[node["prototypeId"].AsInt] = node;
            }
        }

        public JSONNode this[int id]
        {
            get
            {
                return _pool[id];
            }
        }
    }
}
