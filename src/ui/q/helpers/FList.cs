using System;
using ui.x.core;

namespace ui.q.helpers
{
    /// <summary>
    /// List of nodes over a plain array. Items is the backing array itself, so only the first Count
    /// entries are valid; Remove keeps the order of the rest.
    /// </summary>
    public class FList
    {
        public XObj[] Items = new XObj[4];
        public int Count;

        public XObj this[int index] => Items[index];

        public void Add(XObj obj)
        {
            if (Count == Items.Length)
                Array.Resize(ref Items, Count * 2);
            Items[Count++] = obj;
        }

        public void Remove(XObj obj)
        {
            int i = Array.IndexOf(Items, obj, 0, Count);
            if (i < 0)
                return;
            Count--;
            Array.Copy(Items, i + 1, Items, i, Count - i);
            Items[Count] = null;
        }

        public void Clear()
        {
            Array.Clear(Items, 0, Count);
            Count = 0;
        }
    }
}
