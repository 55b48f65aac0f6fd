using utils.SimpleJSON;

namespace library.types
{
    /// <summary>
    /// A map position. Missing coordinates read as 0.
    /// </summary>
    public class Coords
    {
        public readonly int X;
        public readonly int Y;
        public Coords(JSONNode config) {
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
        }
    }
}
