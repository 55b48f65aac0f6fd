/*
 * Builds and updates the raid boss header: a player level badge, the boss banner and portrait, a
 * remaining over required counter with a progress bar, and a countdown timer. The constructor
 * first derives the progress value from the remaining count, then builds the widget tree once and
 * hands it to MHeader.Coregame. Later UpdateParam calls push new numbers into the observable
 * values the widgets are bound to, and Shutdown destroys those values.
 */
using coregame.engine.mission;
using coregame.renderer.maneuver;
using ui.managers;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace coregame.renderer.header {
    public class RaidHeader : ICoreHeader {
        public const int IdTime = 1;
        private readonly MissionEntry _boss;
        private AVar<int> _hpLeft = new AVar<int>(0);
        private Prop<double> _progress;
        /// <summary>
        /// Starts at int.MaxValue so the first timer update differs from it and gets formatted;
        /// after that, repeated identical values skip rebuilding the timer text.
        /// </summary>
        private int _timeoutCache = int.MaxValue;
        private AVar<system.localization.L> _timeout = new AVar<system.localization.L>(null);

        public RaidHeader(MissionEntry boss) {
            _boss = boss;
            // Multiplying by 1.0 forces floating-point division: with 30 left of a required 120
            // the bar gets 0.25, where integer division would give 0.
            _progress = _hpLeft.Map(v => (v * 1.0) / _boss.Required);
            MakeHeader();
        }

        /// <summary>
        /// Id 0 carries the remaining count and IdTime the timer value; any other id is ignored.
        /// The returned empty maneuver finishes on its first tick, so callers can chain on it
        /// without waiting.
        /// </summary>
        public Chainable UpdateParam(int id, int value) {
            if (id == 0) {
                _hpLeft.Set(value);
            } else if (id == IdTime) {
                if (value != _timeoutCache) {
                    _timeoutCache = value;
                    _timeout.Set(system.localization.L.Fixed(utils.lang.TimeFormat.Format(value)));
                }
            }
            return M.Empty();
        }

        public void Shutdown() {
            _hpLeft.Destroy();
            _timeout.Destroy();
        }

        private void MakeHeader() {
            IObj header = 
                X.Div(U.Parent, U.Parent, 0, 0, 0, 0, null, 1, 1, 10000, null)[
                    X.ImgSlicedFixed("ui.marginal.header.back", U.Parent, null, 0, 0, 0, 0, Anchor.MiddleTop, 0, 0, 1, 1, 1)[
                        X.HDiv(U.Parent, null, 20, 20, 0, 0, 12, null, 1, null)[
                            X.Div(70, null, 0, 0, 0, 0, Anchor.RightTop, 1, 1, 1, null)[
                                X.Img("res.playerlevel.header", null,null, 0, 1)[
                                    Txt.HeaderPlayerLvl(global::state.GameState.OfTypeId(global::state.PermanentId.IdPlayerLevel).NumValue.CastToT())]],
                            X.Div(U.Parent, null, 34, 0, 2, 0)[
                                X.ImgFixed(_boss.BannerAssetKey, null, null, 0, 0, 16, 0, Anchor.LeftMiddle,
                                    Anchor.MiddleTop, 0, 12, 1, 1, 0, 2)[
                                    X.Img("ui.frame.small2", null, null, 0,2)[
                                        X.ImgFixed(_boss.AssetKey, null, null, 0, 0, 0, 0)]],
                                X.ImgSliced("ui.bar.light", U.Parent, 62, 58, 4, 2, 6, null, 1, 1, 1, null)[
                                    X.VDiv(U.Parent, null, 0, 0, 0, 0, 2, null, 1, 1, 1, null)[
                                        X.HDiv(null, null, 0, 0, 0, 0, 0, null, 1, null)[
                                            Txt.Accent(_hpLeft.CastToT()), Txt.Accent(system.localization.L.Fixed("/")), Txt.Accent(_boss.Required)],
                                        X.ProgressBar(286, _progress)
                                    ]]],
                            X.Div(null, null, 0, 0, 4, 0, null, 1, 1, 1, null)[X.ImgSliced(
                                "village.ui.frame", 184, null, 32, 0, 0, 4, null, 1, 1, 1, null)[
                                X.ImgFixed("ui.timer_small", null, null, 0, 0, 0, 0, Anchor.LeftMiddle, null, 10, -2, 1, 1, 0, 1),
                                Txt.SkillAmount(_timeout)]]]]];
            // No field keeps the tree; once MHeader.Coregame receives it, later changes reach the
            // widgets only through the bound values.
            MHeader.Coregame(header);
        }
    }
}
