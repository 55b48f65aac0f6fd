using library.item.libraryItem;
using ui.scene;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.items
{
    /// <summary>
    /// A repeatable mission slot on a region map. Difficulty comes from the server; the slot
    /// refills at refillTimestamp, and SecondsToRefill is negative once it has.
    /// </summary>
    public class SStageSlot : SBaseItem<LibraryItemStageSlot>
    {
        public readonly AVar<int> Difficulty = new AVar<int>(0);
        private readonly AVar<int> _refillTs = new AVar<int>(0);
        public readonly Prop<int> SecondsToRefill;

        public SStageSlot(LibraryItemStageSlot libItem) : base(libItem)
        {
            SecondsToRefill = AFunc<int>.Of(_refillTs, Ticker.ServerClock, (r, c) => r - c);
        }

        public override void UpdateFromJson(JSONNode node)
        {
            Difficulty.Set(node["difficulty"].AsInt);
            _refillTs.Set(node["refillTimestamp"].AsInt);
        }
    }
}
