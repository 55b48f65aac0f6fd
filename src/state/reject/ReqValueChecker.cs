/*
 * Extension method that tests an amount directly against a library ReqAmount. It applies the same
 * rules as ReqValue: a fixed amount is a minimum, and a missing interval bound is open.
 */
using System;
using library.requirements.sub;
using library.requirements.sub.reqAmount;

namespace state.reject
{
    public static class ReqValueChecker
    {
        public static bool Check(this ReqAmount value, int amount)
        {
            switch (value.GetReqAmountType())
            {
                case ReqAmountType.Fixed:
                    // Passes when the amount is at least the fixed value. For example, 5 needed
                    // and 5 held passes.
                    return ((ReqAmountFixed) value).Amount <= amount;
                case ReqAmountType.Interval:
                    var interval = (ReqAmountInterval) value;
                    return (interval.Min == null || amount >= interval.Min) &&
                           (interval.Max == null || amount <= interval.Max);
                default:
                    // Unknown amount types throw.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
