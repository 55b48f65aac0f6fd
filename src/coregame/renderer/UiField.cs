/*
 * Draws the field's tiles under one root and keeps each tile's base, fog and highlight image in
 * arrays indexed by TileId, which must be below width times height. SpawnField returns a deferred
 * step that builds all bases and fogs; the other methods later replace or clear one tile's slot.
 */
using coregame.engine.tile;
using coregame.renderer.maneuver;
using ui.x;
using ui.x.iface;
using UnityEngine;

namespace coregame.renderer
{
    /// <summary>
    /// The field's tiles: each tile's base art, the fog over it until it is opened, and a
    /// highlight colour (0 = none).
    /// </summary>
    public class UiField
    {
        private const int BaseZ = 1100, HighlightZ = 1150, FogZ = 1250;

        private readonly Tile[] _map;
        private readonly IObj _root;
        private readonly IImg[] _bases;
        private readonly IImg[] _fogs;
        private readonly IImg[] _highlights;

        public UiField(int width, int height, Tile[] map, IObj root)
        {
            _map = map;
            _root = root;
            _bases = new IImg[width * height];
            _fogs = new IImg[width * height];
            _highlights = new IImg[width * height];
        }

        private static IImg OnTile(string key, Tile tile, int zIndex)
        {
            // Each image is a TileSize square placed at the grid position times TileSize: with a
            // size of 64, tile (3, 2) sits at x 192, y 128.
            return X.ImgFixed(key, Conf.TileSize, Conf.TileSize, x: tile.X * Conf.TileSize, y: tile.Y * Conf.TileSize, zIndex: zIndex);
        }

        public Chainable SpawnField()
        {
            return M.Lambda(() =>
            {
                foreach (var tile in _map)
                {
                    _root.Add(_bases[tile.TileId] = OnTile(tile.AssetKeyBase, tile, BaseZ));
                    if (tile.FogOfWar)
                    {
                        // Tiles without FogOfWar keep a null fog slot, which RemoveFog reads as
                        // already open.
                        _root.Add(_fogs[tile.TileId] = OnTile("coregame.tile.fog", tile, FogZ));
                    }
                }
            });
        }

        public Chainable RemoveFog(int x, int y)
        {
            var tile = System.Array.Find(_map, t => t.X == x && t.Y == y);
            var fog = _fogs[tile.TileId];
            if (fog == null)
            {
                return M.Empty();
            }

            // The slot is cleared before the fade runs, so a repeat call for this tile returns an
            // empty step.
            _fogs[tile.TileId] = null;
            return M.Fade(fog, 0, Conf.Duration.OpenFog).Then(M.Destroy(fog));
        }

        public void UpdateTileHighlight(Tile tile, int color)
        {
            _highlights[tile.TileId]?.Destroy();
            _highlights[tile.TileId] = null;
            if (color != 0)
            {
                var highlight = OnTile("coregame.tile.highlight", tile, HighlightZ);
                // color is read as 0xRRGGBB, each cast keeping the low eight bits: 0x33CC99 gives
                // red 0x33, green 0xCC, blue 0x99, at alpha 128.
                highlight.Color = new Color32((byte) (color >> 16), (byte) (color >> 8), (byte) color, 128);
                _root.Add(_highlights[tile.TileId] = highlight);
            }
        }

        public void UpdateTileBase(Tile tile)
        {
            _bases[tile.TileId]?.Destroy();
            _root.Add(_bases[tile.TileId] = OnTile(tile.AssetKeyBase, tile, BaseZ));
        }
    }
}
