/*
 * Keeps the unlocked journal entries, each paired with its display date. Init restores saved
 * entries and publishes them first, then watches the remaining items and persists each one whose
 * requirements become met.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using library.root.rootJournal;
using state;
using state.checker;
using ui.x.prop;
using utils.lang;

namespace ui.layout.windows.journal {
  public static class JournalManager {
    public static readonly AVar<List<Pair<string, JournalItem>>> JournalEvents = new(null);

    public static void Init(List<JournalItem> rootJournal) {
      var completeCache = new HashSet<int>();
      var existingEntries = system.storage.LocalStorage.Journal;
      // For duplicate JournalIds only the first item is kept. Restored ids are removed so they are
      // not watched again, and saved ids missing from the root are not shown.
      var actualItems = rootJournal.GroupBy(e => e.JournalId).ToDictionary(e => e.Key, e => e.First());
      var actualEntries = new List<Pair<string, JournalItem>>();

      foreach (var saved in existingEntries) {
        if (actualItems.ContainsKey(saved.First)) {
          actualEntries.Add(new Pair<string, JournalItem>(saved.Second, actualItems[saved.First]));
          actualItems.Remove(saved.First);
        }
      }
      JournalEvents.Set(actualEntries);

      foreach (var item in actualItems.Values) {
        var reqOk = ReqChecker.CheckOkProp(item.Requirements);
        var id = item.JournalId;
        var changed = reqOk.Cached((a, b) => a != b).MapAction(v => {
          // completeCache stops an entry from being added twice if its requirement turns true
          // again.
          if (v && !completeCache.Contains(id)) {
            completeCache.Add(id);
            var date = GetDateForJournal();
            existingEntries.Add(new Pair<int, string>(id, date));
            system.storage.LocalStorage.Journal = existingEntries;
            actualEntries.Add(new Pair<string, JournalItem>(date, item));
            JournalEvents.Set(actualEntries);
            GameState.MarkerManager.JournalMarker.Set(true);
          }
        });
        JournalEvents.DependOn(changed);
      }
    }

    static string GetDateForJournal() {
      var date = DateTime.Now;
      // Uses the year minus 400 with two-digit month and day, so 5 March 2024 gives 1624.03.05.
      return $"{(date.Year-400):0000}.{date.Month:00}.{date.Day:00}";
    }
  }
}
