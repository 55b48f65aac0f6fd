using System.Linq;
using library.requirements;
using state.reject;
using ui.x.prop;

namespace state.checker
{
    /// <summary>
    /// Whether requirements hold: each entry's item must have the amount it names. Empty
    /// requirements always hold.
    /// </summary>
    public static class ReqChecker
    {
        public static bool CheckOk(Requirements requirements)
        {
            return requirements.Sub.All(r => r.Check(GameState.OfTypeId(r.TypeId).NumValue.Get()));
        }

        /// <summary>
        /// The same check as a value that follows the items it reads.
        /// </summary>
        public static Prop<bool> CheckOkProp(Requirements requirements)
        {
            return AList<bool>.Of(requirements.Sub
                    .Select(r => GameState.OfTypeId(r.TypeId).NumValue.Map(v => r.Check(v)))
                    .ToList())
                .Map(oks => oks.All(ok => ok));
        }
    }
}
