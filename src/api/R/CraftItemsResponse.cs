using System.Collections.Generic;
using System.Linq;
using utils.SimpleJSON;

namespace api.R
{
    /// <summary>
    /// The reply to a craft: the items made, and how many pairs broke.
    /// </summary>
    public class CraftItemsResponse
    {
        public readonly List<RewardItem> Items;
        public readonly int Broken;

        public CraftItemsResponse(JSONNode config)
        {
            Items = config["items"].AsArray.Children.Select(i => new RewardItem(i)).ToList();
            Broken = config["broken"].AsInt;
        }
    }
}
