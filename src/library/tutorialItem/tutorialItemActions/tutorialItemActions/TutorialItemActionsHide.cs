using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Takes the map object Id off the map.
    /// </summary>
    public class TutorialItemActionsHide : TutorialItemActions
    {
        public readonly int Id;
        public TutorialItemActionsHide(JSONNode config) : base(config) {
            Id = config["id"].AsInt;
        }
    }
}
