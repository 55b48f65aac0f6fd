using System.Collections.Generic;
using System.Linq;
using library.lootBox;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.lootbox
{
    /// <summary>
    /// The loot boxes of the shop; the marker is on while one can be opened.
    /// </summary>
    public class LootboxState
    {
        public List<SLootBox> Items = new List<SLootBox>();
        public Prop<bool> LootboxMarker;

        public void InitLib(List<LootBox> boxes)
        {
            Items = boxes.Select(b => new SLootBox(b)).ToList();
            LootboxMarker = AList<int>.Of(Items.Select(i => (Prop<int>) i.Amount).ToList()).Map(a => a.Any(n => n > 0));
        }

        public void UpdateState(JSONNode list)
        {
            foreach (var entry in list.AsArray.Children)
            {
                Items.FirstOrDefault(i => i.LibItem.TypeId == entry["typeId"].AsInt)?.UpdateFromJson(entry);
            }
        }
    }
}
