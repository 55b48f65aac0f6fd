/*
 * Tracks one mission; the server gives its completion count as NumValue. It also reports whether
 * its stage is unlocked and whether it is available or locked under its requirements.
 */
using JetBrains.Annotations;
using library.item.libraryItem;
using library.requirements;
using state.assetkey;
using state.checker;
using state.raid;
using state.reject;
using state.wheretoget;
using system.localization;
using ui.x.prop;
using utils.lang;
using utils.SimpleJSON;

namespace state.items
{
    public class SMission : SBaseItem<LibraryItemMission>
    {
        public SMission(LibraryItemMission libItem) : base(libItem)
        {
        }

        public override void UpdateFromJson(JSONNode node)
        {
            NumValue.Set(node["completed"].AsInt);
        }

        public bool IsStageAvailable()
        {
            // Looks up the stage by the library stage id and asks whether it is unlocked.
            return GameState.OfTypeId<SStage>(LibItem.StageId).IsUnlocked();
        }

        /// <summary>
        /// Available and locked both need a repeatable mission or one whose count is not 1; they
        /// differ only on requirements.
        /// </summary>
        public bool IsAvailable()
        {
            // For example, a non-repeatable mission completed once is neither available nor
            // locked.
            return (LibItem.Repeatable == 1 || NumValue.Get() != 1) && ReqChecker.CheckOk(LibItem.Requirements);
        }

        public bool IsLocked()
        {
            return (LibItem.Repeatable == 1 || NumValue.Get() != 1) && !ReqChecker.CheckOk(LibItem.Requirements);
        }
    }
}
