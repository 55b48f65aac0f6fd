/*
 * Counts items per prototype id. Put adds to the stored amount and starts a new id from the given
 * amount. Put does not check the sign, so a negative amount lowers the count. GetAmount returns 0
 * for ids that were never put.
 */
using System.Collections.Generic;

namespace coregame.engine.inventory
{
    public class Inventory
    {
        private Dictionary<int, int> _content = new Dictionary<int, int>();

        public Inventory()
        {
        }

        public void Put(int protoId, int amount)
        {
            if (_content.ContainsKey(protoId))
            {
                _content[protoId] += amount;
            }
            else
            {
                _content[protoId] = amount;
            }
        }

        public int GetAmount(int protoId)
        {
            return _content.ContainsKey(protoId) ? _content[protoId] : 0;
        }
    }
}
