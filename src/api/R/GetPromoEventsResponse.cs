/*
 * Reads a promo-events JSON node into a list of typed entries: each element of its "events" array
 * becomes one SpecialPromoEvent holding the int "typeId" and "expireTimestamp" fields.
 */
using System.Collections.Generic;
using System.Linq;
using utils.SimpleJSON;

namespace api.R
{
    /// <summary>
    /// The "promoEvents" state object: the promos running now and when each ends.
    /// </summary>
    public class GetPromoEventsResponse
    {
        public readonly List<SpecialPromoEvent> Events;

        public GetPromoEventsResponse(JSONNode config)
        {
            // The list keeps the order of the JSON array.
            Events = config["events"].AsArray.Children.Select(e => new SpecialPromoEvent(e)).ToList();
        }

        public class SpecialPromoEvent
        {
            public readonly int TypeId;
            public readonly int ExpireTimestamp;

            public SpecialPromoEvent(JSONNode config)
            {
                TypeId = config["typeId"].AsInt;
                ExpireTimestamp = config["expireTimestamp"].AsInt;
            }
        }
    }
}
