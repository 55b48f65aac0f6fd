/*
 * Parses one row of the "level" table into five integers: the level number, experience, stamina,
 * agility and strength. Each is read with AsInt from the key of the same lowercase name.
 */
using library.simpleReward;
using UnityEngine;
using utils.SimpleJSON;

namespace library.root.rootLevel
{
    public class UserLevel
    {
        public readonly int Level;
        public readonly int Experience;
        public readonly int Stamina;
        public readonly int Agility;
        public readonly int Strength;
        public UserLevel(JSONNode config) {
            Level = config["level"].AsInt;
            Experience = config["experience"].AsInt;
            Stamina = config["stamina"].AsInt;
            Agility = config["agility"].AsInt;
            Strength = config["strength"].AsInt;
        }
    }
}
