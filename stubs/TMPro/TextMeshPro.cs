// Stand-in for TextMeshPro (TMPro): a text component keeps its text, font, size, colours and
// alignment, and measures text with a fixed average glyph width; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object
    {
    }

    public enum TextAlignmentOptions { Left, Center, Right }

    public enum TextOverflowModes { Overflow, Ellipsis }

    public struct VertexGradient
    {
        public VertexGradient(Color topLeft, Color topRight, Color bottomLeft, Color bottomRight)
        {
        }
    }

    public class TextMeshProUGUI : Component, IClippable
    {
        /// <summary>Average glyph width and line height, as fractions of the font size.</summary>
        private const float GlyphWidth = 0.5f, LineHeight = 1.2f;

        public string text = "";
        public TMP_FontAsset font;
        public float fontSize = 36f;
        public Color color = Color.white;
        public bool enableVertexGradient;
        public VertexGradient colorGradient;
        public TextAlignmentOptions alignment = TextAlignmentOptions.Left;
        public bool enableWordWrapping = true;
        public TextOverflowModes overflowMode;

        public void SetClipRect(Rect rect, bool validRect)
        {
        }

        /// <summary>
        /// Size the text needs: with a width above zero and word wrapping on, lines break at spaces to
        /// fit that width; otherwise only line breaks in the text start new lines.
        /// </summary>
        public Vector2 GetPreferredValues(string value, float width, float height)
        {
            var glyph = fontSize * GlyphWidth;
            int maxChars = enableWordWrapping && width > 0 ? Math.Max(1, (int)(width / glyph)) : int.MaxValue;
            int lines = 0, widest = 0;
            foreach (var line in (value ?? "").Split('\n'))
            {
                int len = 0;
                lines++;
                foreach (var word in line.Split(' '))
                {
                    int add = len == 0 ? word.Length : len + 1 + word.Length;
                    if (add > maxChars && len > 0)
                    {
                        widest = Math.Max(widest, len);
                        lines++;
                        len = word.Length;
                    }
                    else
                        len = add;
                }
                widest = Math.Max(widest, len);
            }
            return new Vector2(widest * glyph, lines * fontSize * LineHeight);
        }
    }
}
