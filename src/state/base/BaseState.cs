using System.Collections.Generic;
using library.root;
using ui.rpc;
using ui.scene;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.@base
{
    /// <summary>
    /// A part of the client state that the server sends as one state object, built from the game
    /// data at start. Invalidate reloads it with its reload method. ExpireTs is when the server's
    /// data goes stale (0: never); when the clock reaches it the state reloads by itself.
    /// </summary>
    public abstract class BaseState
    {
        private static readonly List<BaseState> States = new List<BaseState>();

        private readonly string _reloadMethod;
        public readonly AVar<int> ExpireTs = new AVar<int>(0);
        public readonly Prop<int> ExpiresIn;

        protected BaseState(int id, string reloadMethod)
        {
            _reloadMethod = reloadMethod;
            States.Add(this);
            ExpiresIn = AFunc<int>.Of(ExpireTs, Ticker.ServerClock, (e, c) => e - c);
            ExpiresIn.OnChange((was, now) =>
            {
                if (ExpireTs.Get() > 0 && was > 0 && now <= 0)
                {
                    Invalidate();
                }
            });
        }

        public static void OnLibInit(LibRoot root)
        {
            foreach (var state in States)
            {
                state.InitFromLib(root);
            }
        }

        protected virtual void InitFromLib(LibRoot root)
        {
        }

        protected abstract void UpdateInternal(JSONNode config);

        /// <summary>
        /// Applies the state object's data, from a snapshot, a push or a reload.
        /// </summary>
        public void Update(JSONNode config)
        {
            UpdateInternal(config);
        }

        /// <summary>
        /// Asks the server for the state again; a state without a reload method has nothing to ask.
        /// </summary>
        public void Invalidate()
        {
            if (_reloadMethod != null)
            {
                Rpc.BgQuery(_reloadMethod, null, Update);
            }
        }
    }
}
