/*
 * Picks speech bubbles for monsters from configured entries. Each entry lists monster ids, a
 * duration and candidate texts. A bubble uses the first entry that lists the monster, with a text
 * drawn from the context's random source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using coregame.engine.ctx;
using coregame.engine.mapobject;
using coregame.engine.mapobject.mod;
using utils.SimpleJSON;

namespace coregame.engine.dialogue
{
    public class BubbleManager
    {
        private List<BubblePoolEntry> _entries = new List<BubblePoolEntry>();

        public BubbleManager(JSONNode config)
        {
            foreach (JSONNode node in config.AsArray)
            {
                _entries.Add(new BubblePoolEntry(node));
            }
        }

        public MBubble MakeBubbleForMonster(int monsterId, Context ctx)
        {
            // If a monster id appears in several entries, only the first matching entry is used.
            BubblePoolEntry entry = _entries.FirstOrDefault(e => e.Monsters.Contains(monsterId));

            if (entry == null)
            {
                // A monster without an entry gets no bubble.
                return null;
            }

            // The entry's Texts list must not be empty.
            return new MBubble(ctx.RandomItem(entry.Texts), entry.Duration);
        }
    }

    internal class BubblePoolEntry
    {
        public List<int> Monsters;
        public int Duration;
        public List<string> Texts;

        public BubblePoolEntry(JSONNode config)
        {
            Monsters = new List<int>();
            foreach (JSONNode m in config["monsters"].AsArray)
            {
                Monsters.Add(m.AsInt);
            }

            Duration = config["duration"].AsInt;

            Texts = new List<string>();
            foreach (JSONNode m in config["texts"].AsArray)
            {
                Texts.Add(m.Value);
            }
        }
    }
}
