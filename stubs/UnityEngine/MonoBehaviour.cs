// Stand-in for the Unity engine's script components and frame loop: MonoBehaviour (Awake, Start,
// Update and coroutines), WaitForSeconds, WaitUntil, and PlayerLoop, which the host calls once per
// frame in place of the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        private static readonly List<MonoBehaviour> Live = new List<MonoBehaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        private readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private bool _started;

        /// <summary>Like the engine, Awake runs when the component is added.</summary>
        internal override void OnAdded()
        {
            Live.Add(this);
            Call("Awake");
        }

        /// <summary>The coroutine runs at once up to its first yield, then one step per frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(routine);
            c.Step();
            if (!c.Done)
                _coroutines.Add(c);
            return c;
        }

        private void Call(string method)
        {
            var key = (GetType(), method);
            if (!Methods.TryGetValue(key, out var info))
                Methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            info?.Invoke(this, null);
        }

        internal static void RunFrame()
        {
            var live = Live.ToArray();
            foreach (var b in live)
            {
                if (!b.gameObject.activeSelf)
                    continue;
                if (!b._started)
                {
                    b._started = true;
                    b.Call("Start");
                }
                b.Call("Update");
            }
            foreach (var b in live)
            {
                if (!b.gameObject.activeSelf)
                    continue;
                foreach (var c in b._coroutines.ToArray())
                    c.Step();
                b._coroutines.RemoveAll(c => c.Done);
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private static readonly object NextFrame = new object();
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;

        internal bool Done { get; private set; }

        internal Coroutine(IEnumerator routine)
        {
            _stack.Push(routine);
        }

        internal void Step()
        {
            if (_wait != null && !Ready(_wait))
                return;
            _wait = null;
            while (_stack.Count > 0)
            {
                var top = _stack.Peek();
                if (!top.MoveNext())
                {
                    _stack.Pop();
                    continue;
                }
                // A yielded enumerator runs as a nested coroutine.
                if (top.Current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                if (top.Current is WaitForSeconds w)
                    w.Until = Time.time + w.Seconds;
                _wait = top.Current ?? NextFrame;
                return;
            }
            Done = true;
        }

        private static bool Ready(object wait)
        {
            if (wait is WaitForSeconds w)
                return Time.time >= w.Until;
            if (wait is WaitUntil u)
                return u.Predicate();
            if (wait is Coroutine c)
                return c.Done;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        internal float Until;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            Predicate = predicate;
        }
    }

    /// <summary>
    /// Not an engine type: the host's hook into the stand-in. Each call is one frame: the clock moves
    /// on, then each active script gets Start (once) and Update, then its coroutines step.
    /// </summary>
    public static class PlayerLoop
    {
        public static void Frame(float deltaTime)
        {
            Time.time += deltaTime;
            MonoBehaviour.RunFrame();
        }
    }
}
