using UnityEngine;

namespace system {
    /// <summary>
    /// Checks that log a failure instead of throwing, so callers go on and handle the bad case
    /// themselves.
    /// </summary>
    public static class Assert {
        public static void True(bool condition, string message) {
            if(!condition) {
                Debug.LogError("Assertion failed: " + message);
            }
        }
    }
}
