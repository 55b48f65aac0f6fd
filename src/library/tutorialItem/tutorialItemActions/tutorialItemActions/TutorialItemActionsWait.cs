/*
 * Holds a tutorial pause whose length in milliseconds comes from the config's "ms" field.
 */
using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// A pause of Ms milliseconds.
    /// </summary>
    public class TutorialItemActionsWait : TutorialItemActions
    {
        public readonly int Ms;
        public TutorialItemActionsWait(JSONNode config) : base(config) {
            Ms = config["ms"].AsInt;
        }
    }
}
