/*
 * Shows a story line over the battle and holds its step until the player taps. Init builds a
 * full-screen tap button holding a popup frame with the speaker's image and the localized text,
 * then adds it to the pane. Execute returns false while the dialog is open and true once a tap has
 * set the closed flag, removing the dialog first.
 */
using system.localization;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.support;

namespace coregame.renderer.maneuver.raw {
    /// <summary>
    /// A story line at the bottom of the battle screen: the speaker on the left or right and the
    /// text; a tap anywhere closes it, and then the step completes.
    /// </summary>
    public class ShowStoryDialogManeuver : Maneuver {
        private readonly IObj _pane;
        private readonly string _textKey;
        private readonly string _npcAssetKey;
        private readonly bool _left;
        /// <summary>
        /// Null until Init builds it.
        /// </summary>
        private IObj _dialog;
        private bool _closed;

        public ShowStoryDialogManeuver(IObj pane, string textKey, string npcAssetKey, bool left) {
            _pane = pane;
            _textKey = textKey;
            _npcAssetKey = npcAssetKey;
            _left = left;
        }

        protected override void Init() {
            // The button spans the whole parent, so a tap anywhere sets _closed. The speaker image
            // goes before the text when _left and after it otherwise, with null in the unused
            // slot.
            _dialog = X.BtnSliced("ui.shade.white00", () => _closed = true, U.Parent, U.Parent, zIndex: 1700)[
                X.ImgSlicedFixed("ui.frame.popup", 1000, 320, 32, 32, 24, 24, Anchor.MiddleBottom, 0, 200)[
                    X.HDiv(U.Parent, U.Parent, 0, 0, 0, 0, 24, _left ? Anchor.LeftMiddle : Anchor.RightMiddle)[
                        _left ? X.Img(_npcAssetKey) : null,
                        Txt.NormalMultiline(L.OfKey(_textKey), 640, U.Default),
                        _left ? null : X.Img(_npcAssetKey)
                    ],
                    X.DivFixed(null, null, Anchor.MiddleBottom, 0, -40)[Txt.SmallerLight(L.Coregame.Click.To.Continue)]
                ]
            ];
            _pane.Add(_dialog);
        }

        /// <summary>
        /// After a tap, the next call destroys the dialog and reports completion.
        /// </summary>
        protected override bool Execute() {
            if (_closed) {
                _dialog.Destroy();
            }
            return _closed;
        }
    }
}
