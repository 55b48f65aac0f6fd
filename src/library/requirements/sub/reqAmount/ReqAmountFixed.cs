/*
 * A fixed-amount requirement: the base constructor reads typeId first, this class adds "amount",
 * and GetReqAmountType returns Fixed so callers can branch without type checks.
 */
using utils.SimpleJSON;

namespace library.requirements.sub.reqAmount
{
    /// <summary>
    /// At least Amount of the item.
    /// </summary>
    public class ReqAmountFixed : ReqAmount
    {
        public readonly int Amount;
        public ReqAmountFixed(JSONNode config) : base(config) {
            Amount = config["amount"].AsInt;
        }

        public override ReqAmountType GetReqAmountType()
        {
            return ReqAmountType.Fixed;
        }
    }
}
