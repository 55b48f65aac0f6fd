/*
 * Builds layout trees with X, adds each to the scene through Show, runs one frame, and reads sizes
 * and positions from the engine objects. On those objects y points up, and positions are child
 * centres measured from the parent's centre. Padding arguments run left, right, top, bottom, as
 * the worked sums show, and are followed by spacing and an anchor. Drawn tests whether an active
 * object of a given name sits directly under the root, which is how culling and visibility are
 * observed. Each test destroys its tree so it does not stay in the shared scene.
 */
using System.Linq;
using ui;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.ui
{
    /// <summary>Layout, culling, visibility and opacity rules, read off the engine objects after a frame.</summary>
    [Collection("ui")]
    public class LayoutRulesTests
    {
        /// <summary>
        /// Returns the same tree so the test can keep it and destroy it later.
        /// </summary>
        private static IObj Show(IObj tree)
        {
            UiScene.Add(tree);
            UiScene.Frame();
            return tree;
        }

        /// <summary>
        /// Drawn looks only at the root's direct children and skips inactive ones, so a node whose
        /// object is missing or inactive counts as not drawn.
        /// </summary>
        private static bool Drawn(string key)
        {
            var root = UiRoot.GetRootRt();
            return Enumerable.Range(0, root.childCount).Select(root.GetChild)
                .Any(c => c.gameObject.activeSelf && c.gameObject.name == key);
        }

        [Fact]
        public void RowGivesParentWidthChildrenTheRestAfterFixedOnesAndSpacing()
        {
            IObj a = X.Img("k", 50, 20), fill = X.Img("k", U.Parent, 20), b = X.Img("k", 30, 20);
            var row = Show(X.HDiv(300, 20, 10, 20, 0, 0, 5)[a, fill, b]);
            // Inside 270 less 80 fixed and 10 spacing leaves 180; children run from x -140.
            Assert.Equal(180f, UiScene.Rt(fill).sizeDelta.x);
            Assert.Equal(-115f, UiScene.Rt(a).localPosition.x);
            Assert.Equal(5f, UiScene.Rt(fill).localPosition.x);
            Assert.Equal(115f, UiScene.Rt(b).localPosition.x);
            row.Destroy();
        }

        [Theory]
        [InlineData("left", -115)]
        [InlineData("right", 70)]
        [InlineData("middle", -22.5)]
        public void RowAlignsItsChildrenAsAGroup(string align, float firstX)
        {
            // The two images and one spacing make an 85-wide group inside -140..130. Left starts
            // the group at -140 (a at -115), right ends it at 130 (a at 45 + 25 = 70), and middle
            // centres it on -5 (a at -47.5 + 25 = -22.5). b sits 25 + 5 + 15 = 45 to the right of
            // a.
            var anchor = align == "left" ? Anchor.LeftMiddle : align == "right" ? Anchor.RightMiddle : Anchor.Middle;
            IObj a = X.Img("k", 50, 20), b = X.Img("k", 30, 20);
            var row = Show(X.HDiv(300, 20, 10, 20, 0, 0, 5, anchor)[a, b]);
            Assert.Equal(firstX, UiScene.Rt(a).localPosition.x, 3);
            Assert.Equal(firstX + 45, UiScene.Rt(b).localPosition.x, 3);
            row.Destroy();
        }

        [Theory]
        [InlineData("rightTop", 85, 38)]
        [InlineData("leftBottom", -85, -38)]
        [InlineData("middle", 5, -7)]
        public void FreeChildIsPlacedFromItsAnchorOnTheParent(string at, float x, float y)
        {
            // Offsets are taken inward from the anchored edges of the 200 x 100 box. rightTop
            // gives x 100 - 10 - 5 = 85 and y 50 - 5 - 7 = 38, leftBottom mirrors that to -85,
            // -38, and middle moves the centre 5 right and 7 down.
            var anchor = at == "rightTop" ? Anchor.RightTop : at == "leftBottom" ? Anchor.LeftBottom : Anchor.Middle;
            var child = X.ImgFixed("k", 20, 10, anchor: anchor, x: 5, y: 7);
            var box = Show(X.Div(200, 100)[child]);
            Assert.Equal(new Vector3(x, y, 0), UiScene.Rt(child).localPosition);
            box.Destroy();
        }

        [Fact]
        public void ContentSizeIsTheWidestChildPlusPaddingAndParentChildrenGetTheInside()
        {
            IObj small = X.Img("k", 50, 20), follow = X.Img("k", U.Parent, U.Parent);
            // The box's padding is 4 left, 6 right, 8 top and 2 bottom. Its content size comes
            // from the 50 x 20 image, and the Parent-sized image gets that same inside.
            var box = X.Div(null, null, 4, 6, 8, 2)[small, follow];
            var row = Show(X.HDiv()[box, X.Img("k", 10, 10)]);
            Assert.Equal(new Vector2(50, 20), UiScene.Rt(follow).sizeDelta);
            // The row is 60 + 10 wide, so the padded box starts at -35 and its inside at -31.
            Assert.Equal(-6f, UiScene.Rt(follow).localPosition.x);
            // Vertically the box is 20 + 8 + 2 = 30 high with its top at 15, so its inside runs
            // from 7 down to -13, centred on -3.
            Assert.Equal(-3f, UiScene.Rt(follow).localPosition.y);
            row.Destroy();
        }

        [Fact]
        public void GridFillsCellsRowByRow()
        {
            IObj a = X.Img("k", 20, 20), b = X.Img("k", 20, 20), c = X.Img("k", 20, 20);
            // Cell centres are measured from the centre of the 90 x 65 grid: a at -45 + 20 = -25
            // and 32.5 - 15 = 17.5. b is one 40-wide column plus 10 to the right, and c is one
            // 30-high row plus 5 down.
            var grid = Show(X.GridDiv(U.Content, U.Content, 2, 40, 30, 0, 0, 0, 0, 10, 5, Anchor.LeftTop)[a, b, c]);
            // Two columns of 40 with 10 between: 90 wide; two rows of 30 with 5 between: 65 high.
            Assert.Equal(new Vector3(-25, 17.5f, 0), UiScene.Rt(a).localPosition);
            Assert.Equal(new Vector3(25, 17.5f, 0), UiScene.Rt(b).localPosition);
            Assert.Equal(new Vector3(-25, -17.5f, 0), UiScene.Rt(c).localPosition);
            grid.Destroy();
        }

        [Fact]
        public void ScrollCullsContentOutsideAndADragOnAButtonScrollsWithoutATap()
        {
            int taps = 0;
            IObj a = X.Img("s.a", 200, 80), c = X.Img("s.c", 200, 80);
            var b = X.Btn("s.b", () => taps++, 200, 80);
            var scroll = Show(X.ScrollBox(200, 100, Anchor.MiddleTop)[X.VDiv(200)[a, b, c]]);
            // Content 240 high starts at the top of the 100 high box: a -50..30, b 30..110, c 110..190.
            Assert.True(Drawn("s.a") && Drawn("s.b"));
            Assert.False(Drawn("s.c"));

            // Mouse positions are screen pixels with y up. Pressing, moving 100 up and releasing
            // over the box drags the content up by 100, so a leaves the view and c enters it.
            Input.mousePosition = new Vector3(540, 920, 0);
            Input.SetMouseButton(0, true);
            UiScene.Frame();
            Input.mousePosition = new Vector3(540, 1020, 0);
            UiScene.Frame();
            Input.SetMouseButton(0, false);
            UiScene.Frame();
            UiScene.Frame();

            // The press started on the button, yet a press that moved is taken as a scroll, and no
            // tap reaches the handler.
            Assert.Equal(0, taps);
            Assert.False(Drawn("s.a"));
            Assert.True(Drawn("s.c"));
            // b now spans -70..10; a tap on it goes to the button drawn over the scroll area.
            UiScene.Tap(0, 0);
            Assert.Equal(1, taps);
            scroll.Destroy();
        }

        [Fact]
        public void HiddenNodesHaveNoEngineObjectAndOpacityMultipliesDownTheTree()
        {
            // The child's own visibility starts false, so it has no drawn object even though its
            // parent is shown.
            var outer = new AVar<bool>(true);
            var inner = new AVar<bool>(false);
            var child = X.Img("v.child", inner, 10, 10);
            var box = X.Div(outer, 100, 100)[child];
            Show(box);
            Assert.False(Drawn("v.child"));

            inner.Set(true);
            // Opacities multiply down the tree: 0.5 on the box times 0.5 on the image gives an
            // Image alpha of 0.25.
            box.Opacity = 0.5;
            child.Opacity = 0.5;
            UiScene.Frame();
            Assert.True(Drawn("v.child"));
            Assert.Equal(0.25f, UiScene.Rt(child).GetComponent<Image>().color.a);

            // Hiding the parent takes the child's object away too, even though the child's own
            // variable stays true.
            outer.Set(false);
            UiScene.Frame();
            Assert.False(Drawn("v.child"));
            box.Destroy();
        }
    }
}
