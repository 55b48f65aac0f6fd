/*
 * Names one of three TextMeshPro fonts by Resources path and loads it on the first read of
 * FontAsset, keeping it for later reads.
 */
using TMPro;
using UnityEngine;

namespace ui.q.types
{
    public class FontFace
    {
        private readonly string _asset;
        private TMP_FontAsset _cache;

        private FontFace(string asset)
        {
            _asset = asset;
        }

        public static FontFace Norm = new FontFace("Font/norm");
        public static FontFace Bold = new FontFace("Font/bold");
        public static FontFace Hdr = new FontFace("Font/hdr");

        public TMP_FontAsset FontAsset
        {
            get
            {
                // Comparing as UnityEngine.Object uses Unity's equality, which also treats a
                // destroyed asset as null and so reloads it.
                if (_cache as Object == null)
                {
                    _cache = Resources.Load<TMP_FontAsset>(_asset);
                }

                return _cache;
            }
        }
    }
}
