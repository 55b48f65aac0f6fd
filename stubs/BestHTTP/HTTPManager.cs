// Stand-in for the BestHTTP library's HTTPManager, a small replacement over
// System.Net.WebSockets.ClientWebSocket: the global proxy, and the queue through which the
// background socket work hands its events to the frame loop, where they are raised.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace BestHTTP
{
    public static class HTTPManager
    {
        private static readonly ConcurrentQueue<Action> Pending = new ConcurrentQueue<Action>();
        private static HTTPUpdateDelegator _delegator;

        /// <summary>The proxy the game copies onto each socket; null means none.</summary>
        public static HTTPProxy Proxy { get; }

        /// <summary>
        /// Runs once per frame, on the main thread: raises every event queued before this call.
        /// A handler that throws is logged and the rest still run.
        /// </summary>
        public static void OnUpdate()
        {
            for (var n = Pending.Count; n > 0 && Pending.TryDequeue(out var action); n--)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>On first use (main thread) makes the scene object whose Update calls OnUpdate.</summary>
        internal static void Setup()
        {
            if (_delegator == null)
                _delegator = new GameObject("HTTPUpdateDelegator").AddComponent<HTTPUpdateDelegator>();
        }

        /// <summary>From any thread: the action runs on the main thread at the next OnUpdate.</summary>
        internal static void Enqueue(Action action)
        {
            Pending.Enqueue(action);
        }
    }

    /// <summary>The hidden script that drives HTTPManager.OnUpdate from the frame loop.</summary>
    internal sealed class HTTPUpdateDelegator : MonoBehaviour
    {
        private void Update()
        {
            HTTPManager.OnUpdate();
        }
    }
}
