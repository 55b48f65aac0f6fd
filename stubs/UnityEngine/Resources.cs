// Stand-in for the Unity engine's Resources, TextAsset and Sprite: files are read from the
// Resources folder beside the program. A missing file gives null, as in the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, object> Loaded = new Dictionary<string, object>();

        private static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            var key = typeof(T).Name + ":" + path;
            if (!Loaded.TryGetValue(key, out var asset))
                Loaded[key] = asset = Read(typeof(T), Path.Combine(Root, path));
            return asset as T;
        }

        private static Object Read(Type type, string file)
        {
            if (type == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".json", ".txt", ".bytes" })
                    if (File.Exists(file + ext))
                        return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(file) };
            }
            else if (type == typeof(Sprite) && File.Exists(file + ".png"))
            {
                // A PNG file gives its size in the header: width and height, big endian, at byte 16.
                var head = new byte[24];
                using (var s = File.OpenRead(file + ".png"))
                    s.ReadExactly(head, 0, head.Length);
                return new Sprite(Path.GetFileName(file), BigEndian(head, 16), BigEndian(head, 20));
            }
            return null;
        }

        private static int BigEndian(byte[] b, int at)
        {
            return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; }

        internal Sprite(string name, float width, float height)
        {
            this.name = name;
            rect = new Rect(0f, 0f, width, height);
        }
    }
}
