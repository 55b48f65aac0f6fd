/*
 * Plays a 2.5 second versus intro over the root: a logo that fades in and out, colored bands in
 * two containers, and each player's name and optional crest. The defender goes in the top
 * container and the attacker in the bottom one. Each element is wrapped in an AniHelper with start
 * and end times in seconds; the iterator ticks all helpers once per frame until they all finish,
 * then destroys both containers.
 */
using System.Collections.Generic;
using coregame.engine.support;
using coregame.renderer.maneuver.raw.helpers;
using ui.layout.windows.clans;
using system.localization;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.support;
using UnityEngine;
using L = system.localization.L;

namespace coregame.renderer.maneuver.raw {
    public class PvpAnimationManeuver : EnumeratorManeuver {

        private readonly IObj _root;
        private readonly PlayerInfo _attacker;
        private readonly PlayerInfo _defender;
        public PvpAnimationManeuver(IObj root, PlayerInfo attacker, PlayerInfo defender) {  
            _root = root;
            _attacker = attacker;
            _defender = defender;
        }

        protected override IEnumerable<int> Actions() {


            // The local user id must parse as an integer; it is compared with each player's Id to
            // choose the blue color for the local side and orange otherwise, and to flag the
            // names.
            var myId = int.Parse(system.storage.LocalStorage.UserId);
            var orange = new Color32(0xFF, 0xB7, 0x00, 0xFF);
            var blue = new Color32(0x00, 0xCF, 0xFF, 0xFF);
            
            // The container named top sits at y -360 and holds the defender's bands; bottom
            // mirrors it at +360 for the attacker.
            var top = X.DivFixed(null, null, null, 0, -360, 0 , 0, 0, 0, 1400);
            _root.Add(top);

            var topBarA = X.ImgFilledRight("ui.pvp.band");
            topBarA.Color = _defender.Id == myId ? blue : orange;
            var topBarB = X.ImgFilledLeft("ui.pvp.band");
            topBarB.Color = _defender.Id == myId ? blue : orange;

            var bottom = X.DivFixed(null, null, null, 0, 360, 0 , 0, 0, 0, 1400);
            _root.Add(bottom);

            var bottomBarA = X.ImgFilledLeft("ui.pvp.band");
            bottomBarA.Color = _attacker.Id == myId ? blue : orange;
            var bottomBarB = X.ImgFilledRight("ui.pvp.band");
            bottomBarB.Color = _attacker.Id == myId ? blue : orange; 

            var iterations = new List<AniHelper>();
            
            var logo = X.Img("ui.pvp.icon", null, null, 0, 1400);
            iterations.Add(new AniHelper(() => {
                _root.Add(logo);
            }, v => {
                // Opacity ramps from 0 to 1 over the first fifth of the window, holds, then ramps
                // down over the last fifth; scale goes from 1.5 at opacity 0 to 1 at full opacity,
                // so v = 0.1 gives opacity 0.5 and scale 1.25.
                var o = v < 0.2 ? v * 5 : (v > 0.8 ? (1 - v) * 5 : 1);
                logo.Opacity = o;
                logo.ScaleX = 1.5 - o / 2;
                logo.ScaleY = 1.5 - o / 2;
            }, () => {
                logo.Destroy();
            }, 0, 2.5));
            
            iterations.Add(new AniHelper(() => {
                top.Add(topBarA);
            }, v => {
                // Over the 0 to 2 s window the fill value reaches 1 at v = 0.25, half a second in;
                // at 2 s this band is removed and band B takes over.
                topBarA.FillPercent = v * 4;
            }, () => {
                topBarA.Destroy();
            }, 0, 2));
            
            iterations.Add(new AniHelper(() => {
                top.Add(topBarB);
            }, v => {
                // Band B starts full at 2 s and empties to 0 by 2.5 s.
                topBarB.FillPercent = 1 - v;
            }, () => {
                topBarB.Destroy();
            }, 2, 2.5));
            
            iterations.Add(new AniHelper(() => {
                bottom.Add(bottomBarA);
            }, v => {
                bottomBarA.FillPercent = v * 4;
            }, () => {
                bottomBarA.Destroy();
            }, 0, 2));
            
            iterations.Add(new AniHelper(() => {
                bottom.Add(bottomBarB);
            }, v => {
                bottomBarB.FillPercent = 1 - v;
            }, () => {
                bottomBarB.Destroy();
            }, 2, 2.5));

            // With a crest the name moves from y -360 to -480, leaving -360 for the crest; names
            // and crests show from 0.5 s to 2 s with no per-frame update.
            var topName = Txt.PvpName(L.Fixed(_defender.Name), _defender.Id == myId, _defender.Crest == -1 ? -360 : -480, 1402);
            iterations.Add(new AniHelper(() => {
                _root.Add(topName);
            }, v => {
                return;                
            }, () => {
                topName.Destroy();
            }, 0.5, 2));

            if (_defender.Crest != -1) {
                var topCrest = X.DivFixed(null, null, null, 0, -360, 0 , 0, 0, 0, 1402)[
                    CrestUtils.Large(_defender.Crest)];
                iterations.Add(new AniHelper(() => {
                    _root.Add(topCrest);
                }, v => {
                    return;                
                }, () => {
                    topCrest.Destroy();
                }, 0.5, 2));
            }
            
            var bottomName = Txt.PvpName(L.Fixed(_attacker.Name), _attacker.Id == myId, _attacker.Crest == -1 ? 360 : 480, 1402);
            iterations.Add(new AniHelper(() => {
                _root.Add(bottomName);
            }, v => {
                return;                
            }, () => {
                bottomName.Destroy();
            }, 0.5, 2));

            if (_attacker.Crest != -1) {
                var bottomCrest = X.DivFixed(null, null, null, 0, 360, 0 , 0, 0, 0, 1402)[
                    CrestUtils.Large(_attacker.Crest)];
                iterations.Add(new AniHelper(() => {
                    _root.Add(bottomCrest);
                }, v => {
                    return;                
                }, () => {
                    bottomCrest.Destroy();
                }, 0.5, 2));
            }

            while (true) {
                var done = true;
                // &= evaluates Tick for every helper even after one returns false, so all helpers
                // advance each frame; ElapsedTime is 0 on the activation tick, so helpers starting
                // at 0 appear at once.
                foreach (var x in iterations) done &= x.Tick(ElapsedTime);
                if (done) break;
                yield return 0;
            }
            top.Destroy();
            bottom.Destroy();
        }
    }
}
