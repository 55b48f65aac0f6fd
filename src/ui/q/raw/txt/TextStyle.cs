using ui.q.types;
using UnityEngine;

namespace ui.q.raw.txt
{
    /// <summary>
    /// Look of a text: font, size in interface units and colour. With Gradient set, the glyphs run
    /// from Top at the top to Bottom at the bottom, over the base colour.
    /// </summary>
    public class TextStyle
    {
        public readonly FontFace Face;
        public readonly int Size;
        public readonly Color32 Color;
        public readonly bool Gradient;
        public readonly Color32 Top, Bottom;

        public TextStyle(int id, FontFace face, int size, Color32 color, bool gradient = false, Color32 top = default, Color32 bottom = default)
        {
            Face = face;
            Size = size;
            Color = color;
            Gradient = gradient;
            Top = top;
            Bottom = bottom;
        }
    }
}
