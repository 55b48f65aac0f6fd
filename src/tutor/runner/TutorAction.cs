using library.tutorialItem.tutorialItemActions.tutorialItemActions;
using tutor.tag;
using ui;
using ui.managers;
using ui.x;
using ui.x.iface;

namespace tutor.runner
{
    /// <summary>
    /// One step of a tutorial outside the battle: the button tagged by the step is lifted over the
    /// tutorial shade with a hand pointing at it, and the player's tap on it, which does what the
    /// button always does, moves the tutorial on. A step without a tag moves on at once.
    /// </summary>
    public class TutorAction
    {
        private readonly TutorialItemActionsMetagame _action;

        public TutorAction(TutorialItemActionsMetagame action)
        {
            _action = action;
        }

        public void Execute()
        {
            if (_action.Tag.Length == 0)
            {
                Runner.Ready();
                return;
            }

            var target = TagStorage.Find(_action.Tag);
            var z = target.Z;
            target.Z = MOverlay.ShadeZ + 10;
            IObj hand = X.ImgFixed("ui.tutor.hand", x: target.ScreenX, y: -target.ScreenY + 40, zIndex: MOverlay.ShadeZ + 50);
            UiRoot.Add(hand);
            target.Intercept(() =>
            {
                target.Intercept(null);
                target.Z = z;
                hand.Destroy();
                Runner.Ready();
            });
        }
    }
}
