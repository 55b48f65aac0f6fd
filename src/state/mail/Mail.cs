/*
 * Keeps the mailbox as a reactive list fed by the dispatcher. Full "mailBox" state updates replace
 * the list, and websocket messages append single letters or clan requests. Every change ends in
 * Deduplicate, which keeps one letter per Id and re-sorts. Marker is derived from the list and is
 * true while any letter reports Marker().
 */
using System.Collections.Generic;
using System.Linq;
using ui.x.prop;
using UnityEngine;
using utils.SimpleJSON;

namespace state.mail {
    public class Mail : @base.BaseState {
        public readonly AVar<List<Letter>> Letters;
        public readonly Prop<bool> Marker;

        public Mail(GsDispatcher dispatcher) : base(5, "mailbox") {
            dispatcher.OnWs("ally.requestFromUser", AddRequest);
            dispatcher.OnWs("ally.requestFromAlliance", AddRequest);
            dispatcher.OnWs("mailBox.msg", AddLetter);
            dispatcher.OnUpdateState("mailBox", Update);
            Letters = new AVar<List<Letter>>(new List<Letter>());
            Marker = Letters.Map(r => r.Any(m => m.Marker()));
        }

        protected override void UpdateInternal(JSONNode config) {
            Debug.Log(config);
            Letters.Set(config["list"].AsArray.Children.Select(Letter.Parse).Where(l => l != null).ToList());
            Deduplicate();
        }

        public void AddLetter(JSONNode config) {
            var letter = Letter.Parse(config);
            if (letter != null) {
                // The list is changed in place, and the Set inside Deduplicate then publishes the
                // rebuilt list.
                Letters.Get().Add(letter);
                Deduplicate();
            }
        }

        public void AddRequest(JSONNode config) {
            // Skips Letter.Parse and always builds a ClanRequest, whatever the payload's type
            // field says.
            Letters.Get().Add(new ClanRequest(config));
            Deduplicate();
        }

        public void DropRequest(string requestId) {
            Letters.Set(Letters.Get().Where(r => r.Id != requestId).ToList());
            Deduplicate();
        }

        /// <summary>
        /// GroupBy keeps first-appearance order, and Last() takes the most recently added copy. For
        /// example, letters a(order 2, Ts 5), b(order 1, Ts 3) and then a newer a give b first,
        /// followed by the newer a.
        /// </summary>
        void Deduplicate() {
            Letters.Set(Letters.Get()
                .GroupBy(r => r.Id)
                .Select(g => g.Last())
                .OrderBy(g => g.SortOrder()).ThenByDescending(g => g.Ts).ToList()
            );
        }
    }
}
