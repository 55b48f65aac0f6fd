using System.Linq;
using library.item.libraryItem;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.items
{
    /// <summary>
    /// A world map stage; NumValue is 1 once it is unlocked (restored with its fragments).
    /// </summary>
    public class SStage : SBaseItem<LibraryItemStage>
    {
        /// <summary>
        /// The lock chain drawn over a stage that is not restored yet.
        /// </summary>
        public readonly Prop<bool> Chain;
        public Prop<bool> Marker;

        public SStage(LibraryItemStage libItem) : base(libItem)
        {
            Chain = NumValue.Map(v => v != 1);
        }

        public override void UpdateFromJson(JSONNode node)
        {
            NumValue.Set(node["unlocked"].AsInt);
        }

        /// <summary>
        /// Marked when a locked stage can be restored, or when the stage's business wants
        /// attention.
        /// </summary>
        public void InitMarker()
        {
            var cost = LibItem.UnlockCost[0];
            Prop<bool> restore = AFunc<bool>.Of(NumValue, GameState.OfTypeId(cost.TypeId).NumValue, (u, f) => u != 1 && f >= cost.Amount);
            var business = Gs.Business.GetForStage(TypeId);
            Marker = business == null ? restore : AFunc<bool>.Of(restore, business.Marker, (r, b) => r || b);
        }

        public bool IsUnlocked()
        {
            return NumValue.Get() == 1;
        }

        /// <summary>
        /// True when every mission of the stage is completed.
        /// </summary>
        public bool IsCompleted()
        {
            return GameState.ListAll<SMission>().Where(m => m.LibItem.StageId == TypeId).All(m => m.NumValue.Get() == 1);
        }

        public string GetMapBack()
        {
            return "stage.map." + TypeId;
        }

        public string GetFragment(int index)
        {
            return "stage.map." + TypeId + ".fragment" + index;
        }

        public string GetRegionBack()
        {
            return "mission.map.back." + TypeId;
        }
    }
}
