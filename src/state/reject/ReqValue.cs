/*
 * Models a required amount as either a fixed minimum or an interval with optional bounds. Callers
 * can ask whether a value fails it and get one representative number. Of converts a library
 * ReqAmount according to its reported type, or wraps a plain int as a fixed minimum.
 */
using System;
using library.requirements.sub;
using library.requirements.sub.reqAmount;

namespace state.reject
{
    public abstract class ReqValue
    {
        public abstract bool IsRejected(int value);

        public abstract int GetSingleValue();

        public static ReqValue Of(ReqAmount amount)
        {
            switch (amount.GetReqAmountType())
            {
                case ReqAmountType.Fixed:
                    return new ReqValueFixed
                    {
                        Value = ((ReqAmountFixed) amount).Amount
                    };
                case ReqAmountType.Interval:
                    return new ReqValueInterval
                    {
                        Min = ((ReqAmountInterval) amount).Min,
                        Max = ((ReqAmountInterval) amount).Max
                    };
                default:
                    // Any other amount type throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static ReqValue Of(int value)
        {
            return new ReqValueFixed
            {
                Value = value
            };
        }
    }

    public class ReqValueFixed : ReqValue
    {
        public int Value;

        public override bool IsRejected(int value)
        {
            // A fixed requirement is a minimum. With Value 5, a value of 4 is rejected and 5 or
            // more passes.
            return value < Value;
        }

        public override int GetSingleValue()
        {
            return Value;
        }
    }

    public class ReqValueInterval : ReqValue
    {
        public int? Min;
        public int? Max;

        public override bool IsRejected(int value)
        {
            // A null bound is open. With Min 3 and Max 7, the values 2 and 8 fail and 3 through 7
            // pass.
            return (Min != null  && value < Min) ||
                   (Max != null && value > Max);
        }

        public override int GetSingleValue()
        {
            // Returns -1 when the interval has no lower bound.
            return Min ?? -1;
        }
    }
}
