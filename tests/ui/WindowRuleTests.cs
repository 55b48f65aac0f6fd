/*
 * Checks how the window stack, the spinner and shade overlays, the mail marker and the
 * where-to-get window answer taps and state changes on the shared scene. Windows are pushed
 * straight through MWindow, drawn by one Frame and then tapped by label or screen point.
 * MWindow.Count after each tap shows what that tap closed.
 */
using System.Linq;
using state;
using state.reject;
using system.localization;
using ui.layout.resource;
using ui.layout.windows;
using ui.managers;
using ui.q.types;
using ui.x;
using utils.SimpleJSON;
using Xunit;

namespace Game.Tests.ui
{
    /// <summary>
    /// The window stack, the overlays, the markers and the where-to-get window.
    /// </summary>
    [Collection("ui")]
    public class WindowRuleTests
    {
        public WindowRuleTests()
        {
            MWindow.PopAll();
        }

        [Fact]
        public void TheTopWindowTakesTheTapsAndPopsFirst()
        {
            // Two notify windows are stacked, with Second on top and its OK button drawn after
            // First's.
            MWindow.Notify(L.Fixed("First"), L.Fixed("one"));
            MWindow.Notify(L.Fixed("Second"), L.Fixed("two"));
            UiScene.Frame();
            Assert.Equal(2, MWindow.Count);
            // Both OK buttons lie on the same spot; the tap goes to the top window's.
            UiScene.Tap("T_BTN_OK", 1);
            Assert.Equal(1, MWindow.Count);
            Assert.Contains("First", UiScene.Texts());
            Assert.DoesNotContain("Second", UiScene.Texts());
            // A tap on the window's text or frame leaves it open; a tap beside it closes it.
            UiScene.Tap("First");
            UiScene.Tap("ui.frame.popup");
            Assert.Equal(1, MWindow.Count);
            // x -450 is still on screen (within 540) but beside the popup frame, so it hits the
            // backdrop.
            UiScene.Tap(-450, 0);
            Assert.Equal(0, MWindow.Count);

            var restarts = 0;
            // restarts counts calls of the error window's callback, so the test can see that its
            // button ran it exactly once.
            MWindow.Push(new InitErrorWindow(() => restarts++));
            MWindow.Notify(L.Fixed("Over"), L.Fixed("it"));
            UiScene.Frame();
            // Popping the notify window leaves the error window alone on top.
            MWindow.Pop();
            UiScene.Frame();
            // The error window is locked: a tap beside it does nothing, its button restarts.
            UiScene.Tap(-450, 0);
            Assert.Equal(1, MWindow.Count);
            UiScene.Tap("Restart");
            Assert.Equal(1, restarts);
            Assert.Equal(0, MWindow.Count);
            // PopAll empties a two-window stack at once, and one frame later none of its text
            // shows.
            MWindow.Notify(L.Fixed("A"), L.Fixed("a"));
            MWindow.Notify(L.Fixed("B"), L.Fixed("b"));
            MWindow.PopAll();
            UiScene.Frame();
            Assert.DoesNotContain("A", UiScene.Texts());
        }

        [Fact]
        public void TheSpinnerAndTheShadeTakeEveryTap()
        {
            MFooter.Navigation(global::ui.layout.NavigationKind.InMap);
            UiScene.Frame();
            MOverlay.Spinner();
            // Two Spinner calls need two Unspinner calls: after only one, the shop tap still opens
            // nothing.
            MOverlay.Spinner();
            UiScene.Frame();
            UiScene.Tap("T_NAV_SHOP");
            Assert.Equal(0, MWindow.Count);
            MOverlay.Unspinner();
            UiScene.Frame();
            UiScene.Tap("T_NAV_SHOP");
            Assert.Equal(0, MWindow.Count);
            MOverlay.Unspinner();
            // The shade blocks taps the same way, until Unshade.
            MOverlay.Shade();
            UiScene.Frame();
            UiScene.Tap("T_NAV_SHOP");
            Assert.Equal(0, MWindow.Count);
            MOverlay.Unshade();
            UiScene.Frame();
            UiScene.Tap("T_NAV_SHOP");
            // Opening the shop calls the server, so the test waits for the spinner before counting
            // the window.
            UiScene.RunUntil(() => !MOverlay.IsSpinning);
            Assert.Equal(1, MWindow.Count);
            MWindow.PopAll();
        }

        [Fact]
        public void TheMailMarkerFollowsTheLettersThatWantAttention()
        {
            MFooter.Navigation(global::ui.layout.NavigationKind.InMap);
            Gs.Mail.Update(JSON.Parse(@"{""list"": [{""id"": ""m1"", ""type"": ""raidBoss.expired"", ""ts"": 1, ""data"": {""bossId"": 700}}]}"));
            UiScene.Frame();
            UiScene.Frame();
            Assert.False(Gs.Mail.Marker.Get());
            // Markers drawn elsewhere are counted first, so only the one the new letter adds is
            // checked.
            var shown = UiScene.Drawn("ui.chat.marker");
            // A killed boss with a reward available is the letter that wants attention, unlike the
            // expired one before it.
            Gs.Mail.AddLetter(JSON.Parse(@"{""id"": ""m2"", ""type"": ""raidBoss.killed"", ""ts"": 2, ""data"": {""bossId"": 700, ""bossRoomId"": 10, ""status"": ""rewardAvailable""}}"));
            UiScene.Frame();
            UiScene.Frame();
            Assert.True(Gs.Mail.Marker.Get());
            Assert.Equal(shown + 1, UiScene.Drawn("ui.chat.marker"));
            Gs.Mail.Invalidate();
            // The wait ends only once m2 has left the list, so the letter does not carry over into
            // later tests.
            UiScene.RunUntil(() => Gs.Mail.Letters.Get().All(l => l.Id != "m2"));
        }

        [Fact]
        public void WhereToGetListsThePlacesOfAShortItemOrSendsToTheMap()
        {
            // Item 120 is ten short; a mission that gives it shows by name or as locked, depending
            // on its stage.
            MWindow.WhereToGet(new RejectEntry(GameState.OfTypeId(120), 10));
            UiScene.Frame();
            // Mission 102 gives fragments; it is named while its stage is open.
            Assert.Contains(UiScene.Texts(), t => t == "T_ITEM_102_NAME" || t == "T_WND_HOWTOGET_MISSION_LOCKED");
            MWindow.PopAll();

            // Item 1429 has no source, so the window offers the map, and its button closes every
            // window.
            MWindow.WhereToGet(new RejectEntry(GameState.OfTypeId(1429), 10));
            UiScene.Frame();
            Assert.Contains("T_WND_HOWTOGET_NOWHERE", UiScene.Texts());
            UiScene.Tap("T_BTN_MAP");
            Assert.Equal(0, MWindow.Count);
            Assert.Contains("T_ITEM_100_NAME", UiScene.Texts());

            // A null entry opens no window.
            MWindow.WhereToGet(null);
            Assert.Equal(0, MWindow.Count);
        }

        [Fact]
        public void AnItemsTooltipOpensAtItsFrame()
        {
            var frame = UiScene.Add(X.DivFixed(0, 0, Anchor.Middle, 0, 600)[Frame.SmallWithTooltip(GameState.OfTypeId(3))]);
            UiScene.Frame();
            // The frame sits 600 below the centre; Where reports y up, so its centre is at -600
            // and its lower edge at -666.
            UiScene.Tap(0, 600);
            UiScene.Frame();
            Assert.Equal(1, MWindow.Count);
            // Centred at the frame's lower edge: 66 below its centre.
            Assert.Equal(-666, UiScene.Where("ui.frame.popup").y, 1);
            // The test's own node is removed, since the scene stays for the other tests.
            frame.Destroy();
            MWindow.PopAll();
        }
    }
}
