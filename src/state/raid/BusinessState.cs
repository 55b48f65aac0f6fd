/*
 * Keeps one BusinessItem for each library business entry, keyed by its id, and refreshes these
 * items from server JSON. The constructor subscribes Update to "business" state updates.
 * UpdateInternal matches each array entry to an item that InitFromLib built earlier, so an entry
 * whose id has no item is logged and skipped.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using state.@base;
using ui.x.prop;
using UnityEngine;
using utils.lang;
using utils.SimpleJSON;
using Debug = UnityEngine.Debug;

namespace state.raid
{
    public class BusinessState : BaseState
    {
        private readonly Dictionary<int, BusinessItem> _items = new Dictionary<int, BusinessItem>();

        public BusinessState(GsDispatcher dispatcher) : base(1, "businessGet")
        {
            dispatcher.OnUpdateState("business", Update);
        }

        protected override void InitFromLib(library.root.LibRoot root)
        {
            foreach (var b in root.Business)
            {
                var business = new BusinessItem(b);
                // If two library entries share an id, the later one replaces the earlier one.
                _items[business.Id] = business;
            }
        }

        protected override void UpdateInternal(JSONNode config)
        {
            foreach (var entry in config.AsArray)
            {
                var businessId = entry["id"].AsInt;
                // Ids that the library never listed are not added here.
                var item = _items.GetOrNull(businessId);
                if (item == null)
                {
                    Debug.LogWarning("Business " + businessId + " not found in lib");
                    continue;
                }
                item.UpdateFromJson(entry);
            }
        }

        [CanBeNull]
        public BusinessItem GetForStage(int stageId)
        {
            // Returns null when no business matches the stage. If several match, the one returned
            // depends on dictionary enumeration order.
            return _items.Values.FirstOrDefault(s => s.LibItem.StageId == stageId);
        }
    }
}
