/*
 * Parses one tutorial step. The base constructor always reads order, sKey and the raw type string.
 * FromJSON maps that string, ignoring case, to an enum member and then to the subclass that reads
 * the step's extra fields. A string that matches no member gives null.
 */
using System;
using utils.SimpleJSON;
using library.tutorialItem.tutorialItemActions.tutorialItemActions;

namespace library.tutorialItem.tutorialItemActions
{
    /// <summary>
    /// One step of a tutorial scenario. Steps with the same Order run together; SKey names the step
    /// in the statistics. Immortal and RunAutoPilot carry nothing more than this base.
    /// </summary>
    public class TutorialItemActions
    {
        public readonly int Order;
        public readonly string SKey;
        /// <summary>
        /// Kept as the raw JSON text, so GetTutorialItemActionsType can work out the kind again on
        /// any instance, plain base ones included.
        /// </summary>
        public readonly string Type;
        public TutorialItemActions(JSONNode config) {
            Order = config["order"].AsInt;
            SKey = config["sKey"].Value;
            Type = config["type"].Value;
        }

        public TutorialItemActionsType GetTutorialItemActionsType()
        {
            // Enum.Parse ignores case, so "openFog" gives OpenFog. Unlike FromJSON, it throws on a
            // string it cannot parse instead of returning null, which cannot happen for instances
            // FromJSON built.
            return (TutorialItemActionsType) Enum.Parse(typeof(TutorialItemActionsType), Type, true);
        }

        /// <summary>
        /// An unknown type gives null, and the scenario drops that step.
        /// </summary>
        public static TutorialItemActions FromJSON(JSONNode config)
        {
            TutorialItemActionsType type;
            // With ignoreCase true, "moveCamera" gives MoveCamera. TryParse also accepts numeric
            // strings: "3" gives UseSkill, and a number outside the enum still parses and lands in
            // default.
            if (!Enum.TryParse(config["type"].Value, true, out type)) {
                return null;
            }
            // A new step kind needs both an enum member and a case here. A member without a case
            // becomes a plain TutorialItemActions through default.
            switch (type)
            {
                case TutorialItemActionsType.OpenFog:
                    return new TutorialItemActionsOpenFog(config);
                case TutorialItemActionsType.MoveCamera:
                    return new TutorialItemActionsMoveCamera(config);
                case TutorialItemActionsType.MoveCameraToHero:
                    return new TutorialItemActionsMoveCameraToHero(config);
                case TutorialItemActionsType.UseSkill:
                    return new TutorialItemActionsUseSkill(config);
                case TutorialItemActionsType.Move:
                    return new TutorialItemActionsMove(config);
                case TutorialItemActionsType.Attack:
                    return new TutorialItemActionsAttack(config);
                case TutorialItemActionsType.Dialogue:
                    return new TutorialItemActionsDialogue(config);
                case TutorialItemActionsType.Hide:
                    return new TutorialItemActionsHide(config);
                case TutorialItemActionsType.Ani:
                    return new TutorialItemActionsAni(config);
                case TutorialItemActionsType.Wait:
                    return new TutorialItemActionsWait(config);
                case TutorialItemActionsType.Zoom:
                    return new TutorialItemActionsZoom(config);
                case TutorialItemActionsType.ShowHand:
                    return new TutorialItemActionsShowHand(config);
                case TutorialItemActionsType.HideHand:
                    return new TutorialItemActionsHideHand(config);
                case TutorialItemActionsType.ShowSwipe:
                    return new TutorialItemActionsShowSwipe(config);
                case TutorialItemActionsType.EndMission:
                    return new TutorialItemActionsEndMission(config);
                case TutorialItemActionsType.Arrow:
                    return new TutorialItemActionsArrow(config);
                case TutorialItemActionsType.Metagame:
                    return new TutorialItemActionsMetagame(config);
                default:
                    // The returned base still reports its real kind through
                    // GetTutorialItemActionsType, since Type keeps the JSON text.
                    return new TutorialItemActions(config);
            }
        }
    }
}
