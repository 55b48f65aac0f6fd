/*
 * Exercises how BaseProp.Propagate moves changes through derived values: Set only records a
 * change, and a pass recomputes each affected value and runs its handlers. The tests check five
 * rules. A value with two changed parents is recomputed once, and one built on a stale parent is
 * corrected in the next pass. Cached filters changes, and AWatch reads only at passes. Destroying
 * a node releases its hold on the nodes below, and Repeat rebuilds children when its list changes.
 */
using System.Collections.Generic;
using System.Linq;
using ui;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.raw;
using Xunit;

namespace Game.Tests.ui
{
    /// <summary>How changes travel through the property graph in a pass (BaseProp.Propagate).</summary>
    [Collection("ui")]
    public class PropertyRulesTests
    {
        [Fact]
        public void ANodeBelowTwoChangedParentsUpdatesOnceAfterBoth()
        {
            var a = new AVar<int>(1);
            var twice = a.Map(v => v * 2);
            var plusOne = a.Map(v => v + 1);
            int runs = 0;
            // The function runs once at creation (4 = 2 + 2), so the second run is the single
            // recompute for both parents: 10 + 6 = 16.
            var sum = AFunc<int>.Of(twice, plusOne, (x, y) => { runs++; return x + y; });
            Assert.Equal(4, sum.Get());

            a.Set(5);
            Assert.Equal(4, sum.Get());
            BaseProp.Propagate();
            Assert.Equal(16, sum.Get());
            Assert.Equal(2, runs);
        }

        [Fact]
        public void ANodeBuiltOnAStaleParentIsCorrectedInTheNextPassAndTellsItsHandlers()
        {
            var a = new AVar<int>(1);
            var twice = a.Map(v => v * 2);
            BaseProp.Propagate();
            a.Set(5);
            // twice still holds 2 because a.Set waits for the pass, so next starts at 3. The pass
            // makes twice 10 and next 11, and the handler sees only 11.
            var next = twice.Map(v => v + 1);
            var seen = new List<int>();
            next.MapAction(seen.Add);
            Assert.Equal(3, next.Get());

            BaseProp.Propagate();
            Assert.Equal(11, next.Get());
            Assert.Equal(new[] { 11 }, seen);
        }

        [Fact]
        public void CachedStopsChangesItsTestRejectsAndHandlersRunOnlyOnChanges()
        {
            var src = new AVar<int>(1);
            var tens = new List<int>();
            var pairs = new List<(int, int)>();
            // The test lets a new value through only when its tens digit differs. OnChange
            // receives each previous and new value of src, the first with a previous value of 0.
            var cached = src.Cached((now, before) => now / 10 != before / 10);
            src.OnChange((before, now) => pairs.Add((before, now)));
            BaseProp.Propagate();
            cached.MapAction(tens.Add);
            Assert.Empty(tens);
            Assert.Equal(new[] { (0, 1) }, pairs);

            // 5 keeps tens 0 and is rejected, 15 moves to 1 and passes, 17 keeps 1, and 3 returns
            // to 0, so the handler sees 15 and then 3.
            foreach (var v in new[] { 5, 15, 17, 3 }) {
                src.Set(v);
                BaseProp.Propagate();
            }
            Assert.Equal(new[] { 15, 3 }, tens);
            Assert.Equal((17, 3), pairs.Last());
        }

        [Fact]
        public void AWatchReadsAtEachPassNotAtCreation()
        {
            int reads = 0;
            // Nothing is read at creation. Each pass calls the function once, so after two passes
            // the value is 2 and the handler has seen 1 and 2.
            var watch = AWatch<int>.Watch(() => ++reads);
            var seen = new List<int>();
            watch.MapAction(seen.Add);
            Assert.Equal(0, reads);
            BaseProp.Propagate();
            BaseProp.Propagate();
            Assert.Equal(2, watch.Get());
            Assert.Equal(new[] { 1, 2 }, seen);
            watch.Destroy();
        }

        [Fact]
        public void ADestroyedNodeWithAChangePendingDoesNotHoldBackTheNodesBelow()
        {
            var a = new AVar<int>(1);
            var mid = a.Map(v => v + 1);
            var below = mid.Map(v => v * 10);
            a.Set(2);
            // ModifiedParents counts parents with a change still to apply. Destroying mid while
            // its change is pending must not leave that count above zero on below after the pass.
            mid.Destroy();
            BaseProp.Propagate();
            Assert.Equal(NodeState.Valid, below.State);
            Assert.Equal(0, below.ModifiedParents);
        }

        [Fact]
        public void RepeatRemakesTheChildrenWhenTheListChanges()
        {
            var items = new AVar<List<int>>(new List<int> { 1, 2 });
            var list = X.VDiv()[items.Repeat(i => X.Img("rep." + i, 10, 10))];
            UiScene.Add(list);
            UiScene.Frame();
            Assert.Equal(new[] { "rep.1", "rep.2" }, Drawn("rep."));

            // The new list drops rep.1 and rep.2 and draws rep.3 alone.
            items.Set(new List<int> { 3 });
            UiScene.Frame();
            Assert.Equal(new[] { "rep.3" }, Drawn("rep."));
            list.Destroy();
        }

        /// <summary>
        /// Names are sorted so the comparison does not depend on sibling order.
        /// </summary>
        private static string[] Drawn(string prefix)
        {
            var root = UiRoot.GetRootRt();
            return Enumerable.Range(0, root.childCount).Select(root.GetChild)
                .Where(c => c.gameObject.activeSelf && c.gameObject.name.StartsWith(prefix))
                .Select(c => c.gameObject.name).OrderBy(n => n).ToArray();
        }
    }
}
