/*
 * Holds one quest's progress and state code, using the constants 0 to 4 below. InitLibItem starts
 * it collapsed, shows the new marker unless local storage lists the quest as seen, and derives the
 * ready marker and availability from the state code. ToggleCollapsed also clears the new marker
 * and records the quest as not new.
 */
using System;
using JetBrains.Annotations;
using library.item.libraryItem;
using library.requirements;
using state.assetkey;
using state.reject;
using state.wheretoget;
using system;
using system.localization;
using system.storage;
using utils.lang;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.items
{
    public class SQuest : SBaseItem<LibraryItemQuest>
    {
        public const int NOT_YET_AVAILABLE = 0;
        public const int NEW = 1;
        public const int IN_PROGRESS = 2;
        public const int REWARD_READY = 3;
        public const int COMPLETED = 4;
        
        public readonly AVar<int> Progress = new AVar<int>(0);
        public readonly AVar<bool> Collapsed = new AVar<bool>(false);
        public readonly AVar<bool> ShowNewMarker = new AVar<bool>(false);
        public Prop<bool>/*show_ready_marker*/ ShowReadyMarker;
        public Prop<bool>/*availability*/ Available;

        public SQuest(LibraryItemQuest libItem)
            : base(libItem)
        {
        }

        public void ToggleCollapsed()
        {
            Collapsed.Set(!Collapsed.Get());
            ShowNewMarker.Set(false);
            QuestManager.SetQuestNotNew(this.TypeId);
        }

        public override void InitLibItem()
        {
            Collapsed.Set(true);
            ShowNewMarker.Set(!LocalStorage.NotNewQuests.Contains(TypeId));
            ShowReadyMarker = NumValue.Map(v => v == REWARD_READY);
            // Codes 1 to 3 count as available; not-yet-available (0) and completed (4) do not.
            Available = NumValue.Map(v => v >= NEW && v <= REWARD_READY);
        }
        
        public override void UpdateFromJson(JSONNode node)
        {
            Progress.Set(node["progress"].AsInt);
            // Progress is set before the state code, so listeners of the state see the new
            // progress.
            NumValue.Set(node["state"].AsInt);
        }
    }
}
