/*
 * Holds validation parameters for alliance text input: a string of allowed characters, plus
 * minimum and maximum lengths for the title and for the description. The class only stores these
 * values and contains no checking logic of its own.
 */
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.allianceInputValidate
{
    public class AllianceInputValidate
    {
        public readonly string AllowedCharacters;
        public readonly int TitleMinLength;
        public readonly int TitleMaxLength;
        public readonly int DescriptionMinLength;
        public readonly int DescriptionMaxLength;
        public AllianceInputValidate(JSONNode config) {
            AllowedCharacters = config["allowedCharacters"].Value;
            TitleMinLength = config["titleMinLength"].AsInt;
            TitleMaxLength = config["titleMaxLength"].AsInt;
            DescriptionMinLength = config["descriptionMinLength"].AsInt;
            DescriptionMaxLength = config["descriptionMaxLength"].AsInt;
        }
    }
}
