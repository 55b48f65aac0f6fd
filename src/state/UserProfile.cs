/*
 * Holds a Splits dictionary that maps int keys to int values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace state
{
    public class UserProfile
    {
        public Dictionary<int, int> Splits = new Dictionary<int, int>();
    }
}
