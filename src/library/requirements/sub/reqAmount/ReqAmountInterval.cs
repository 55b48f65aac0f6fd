using utils.SimpleJSON;

namespace library.requirements.sub.reqAmount
{
    /// <summary>
    /// Between Min and Max of the item, both inclusive. An absent bound is null, leaving that
    /// side open.
    /// </summary>
    public class ReqAmountInterval : ReqAmount
    {
        public readonly int? Min;
        public readonly int? Max;
        public ReqAmountInterval(JSONNode config) : base(config) {
            Min = config["min"] != null ? config["min"].AsInt : null;
            Max = config["max"] != null ? config["max"].AsInt : null;
        }

        public override ReqAmountType GetReqAmountType()
        {
            return ReqAmountType.Interval;
        }
    }
}
