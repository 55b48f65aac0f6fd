using system.storage;

namespace state
{
    /// <summary>
    /// The main quests' bookkeeping on the device.
    /// </summary>
    public static class QuestManager
    {
        /// <summary>
        /// Remembers that the player has opened the quest, so its new marker stays off.
        /// </summary>
        public static void SetQuestNotNew(int typeId)
        {
            var seen = LocalStorage.NotNewQuests;
            if (!seen.Contains(typeId))
            {
                seen.Add(typeId);
                LocalStorage.NotNewQuests = seen;
            }
        }
    }
}
