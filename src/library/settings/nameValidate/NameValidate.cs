/*
 * Stores name validation parameters: a string of allowed characters and minimum and maximum
 * lengths. The class only holds the values and performs no checks itself.
 */
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.nameValidate
{
    public class NameValidate
    {
        public readonly string AllowedCharacters;
        public readonly int MinLength;
        public readonly int MaxLength;
        public NameValidate(JSONNode config) {
            AllowedCharacters = config["allowedCharacters"].Value;
            MinLength = config["minLength"].AsInt;
            MaxLength = config["maxLength"].AsInt;
        }
    }
}
