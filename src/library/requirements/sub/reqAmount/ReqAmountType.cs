/*
 * Tags each ReqAmount subclass; Fixed is the zero member.
 */
namespace library.requirements.sub.reqAmount
{
    public enum ReqAmountType
    {
        Fixed,
        Interval
    }
}
