using System.Collections.Generic;
using library.requirements.sub.reqAmount;
using utils.SimpleJSON;

namespace library.requirements
{
    /// <summary>
    /// What must hold to open something: each entry of Sub names an item and the amount of it
    /// needed. An absent "requirements" gives an empty list, which every check passes.
    /// </summary>
    public class Requirements
    {
        public readonly List<ReqAmount> Sub;
        public Requirements(JSONNode config) {
            Sub = new List<ReqAmount>();
            JSONArray subArray = config["sub"].AsArray;
            foreach (JSONNode subItem in subArray)
            {
                // Like items, amounts come from a factory, and an unknown amount type is dropped.
                ReqAmount parser_sub = ReqAmount.FromJSON(subItem);
                if (parser_sub != null) {
                    Sub.Add(parser_sub);
                }
            }
        }
    }
}
