namespace state.assetkey
{
    /// <summary>
    /// The size an item's art is drawn at; Suffix ends its asset key.
    /// </summary>
    public sealed class AssetSize
    {
        public static readonly AssetSize Tiny = new AssetSize("tiny");
        public static readonly AssetSize Small = new AssetSize("small");
        public static readonly AssetSize Normal = new AssetSize("normal");

        public readonly string Suffix;

        private AssetSize(string suffix)
        {
            Suffix = suffix;
        }
    }
}
