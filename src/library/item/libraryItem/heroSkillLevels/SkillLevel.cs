/*
 * Reads one skill level from JSON: its level number and its parameter list.
 */
using System.Collections.Generic;
using utils.SimpleJSON;

namespace library.item.libraryItem.heroSkillLevels
{
    /// <summary>
    /// One skill level and its parameter values; Params[0] is parameter 1.
    /// </summary>
    public class SkillLevel
    {
        public readonly int Level;
        public readonly List<double> Params;
        public SkillLevel(JSONNode config) {
            Level = config["level"].AsInt;
            Params = new List<double>();
            // Parameters are read as doubles in array order, so parameter n sits at index n - 1;
            // for example, parameter 2 is at Params[1].
            JSONArray paramsArray = config["params"].AsArray;
            foreach (JSONNode paramsItem in paramsArray)
            {
                Params.Add(paramsItem.AsDouble);
            }
        }
    }
}
