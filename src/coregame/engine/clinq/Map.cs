using coregame.engine.mapobject;

namespace coregame.engine.clinq
{
    public static class Map
    {
        /// <summary>
        /// A query over every object on the map; Filter narrows it.
        /// </summary>
        public static CQuery<MapObject> Q
        {
            get { return new CQuery<MapObject>(null); }
        }
    }
}
