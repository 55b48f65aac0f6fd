using System.Collections.Generic;
using coregame.engine.tile;
using coregame.renderer.maneuver;
using state;
using state.assetkey;
using ui.x;
using ui.x.iface;
using UnityEngine;

namespace coregame.renderer
{
    /// <summary>
    /// Loot picked up on the field: each item's icon rises from its tile and fades out in
    /// Duration. Ready says whether every icon is gone, so the battle ends after its loot.
    /// </summary>
    public class RewardController
    {
        private const double Duration = 0.8, Rise = 120;
        private const int RewardZ = 1500;

        private readonly IObj _root;
        private readonly IObj _pane;
        private readonly List<Flying> _flying = new List<Flying>();

        public RewardController(IObj root, IObj pane)
        {
            _root = root;
            _pane = pane;
        }

        /// <summary>
        /// In PvP the icons rise from the middle of the screen instead of from a tile.
        /// </summary>
        public Chainable RequireRewards(List<int> typeIds, Tile location, bool pvpMode)
        {
            return M.Lambda(() =>
            {
                for (var i = 0; i < typeIds.Count; i++)
                {
                    var key = GameState.OfTypeId(typeIds[i]).AssetKey(AssetSize.Small);
                    var dx = (i - (typeIds.Count - 1) / 2.0) * 60;
                    IObj icon = pvpMode
                        ? X.ImgFixed(key, x: dx, zIndex: RewardZ)
                        : X.ImgFixed(key, x: location.X * Conf.TileSize + dx, y: location.Y * Conf.TileSize, zIndex: RewardZ);
                    (pvpMode ? _pane : _root).Add(icon);
                    _flying.Add(new Flying {Icon = icon, Start = Time.time, Y = icon.Y});
                }
            });
        }

        public bool Ready()
        {
            return _flying.Count == 0;
        }

        public void Tick()
        {
            for (var i = _flying.Count - 1; i >= 0; i--)
            {
                var flying = _flying[i];
                var perc = (Time.time - flying.Start) / Duration;
                if (perc >= 1)
                {
                    flying.Icon.Destroy();
                    _flying.RemoveAt(i);
                    continue;
                }

                flying.Icon.Y = flying.Y - Rise * perc;
                flying.Icon.Opacity = 1 - perc;
            }
        }

        private class Flying
        {
            public IObj Icon;
            public double Start;
            public double Y;
        }
    }
}
