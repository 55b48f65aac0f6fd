/*
 * Stores one pair of integers, Might and HpPercent, read from the "might" and "hpPercent" keys of
 * a config node.
 */
using UnityEngine;
using utils.SimpleJSON;

namespace library.root.raidBossAvailabilityData
{
    public class AvailableMightByHp
    {
        public readonly int Might;
        public readonly int HpPercent;
        public AvailableMightByHp(JSONNode config) {
            Might = config["might"].AsInt;
            HpPercent = config["hpPercent"].AsInt;
        }
    }
}
