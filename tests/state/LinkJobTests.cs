using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Game.Tests.ui;
using GameServerStandIn;
using state;
using state.items;
using state.mail;
using state.utils;
using system.ws;
using ui.managers;
using UnityEngine;
using Xunit;

namespace Game.Tests.state
{
    /// <summary>
    /// The jobs of the client state and the server link, through the started game against the
    /// server stand-in.
    /// </summary>
    [Collection("ui")]
    public class LinkJobTests
    {
        [Fact]
        public void StartLoadsAssetsGameDataAndThePlayersState()
        {
            // Start leaves the asset library and the English locale on disk and the library
            // loaded. The gold matches the amount the server holds for type 3.
            Assert.True(File.Exists(Application.persistentDataPath + "/assets/library.json"));
            Assert.True(File.Exists(Application.persistentDataPath + "/assets/locale/en.json"));
            Assert.True(GameState.LibInit);
            Assert.Equal(UiScene.Server.Amount(3), Pm.Gold.NumValue.Get());
            Assert.Equal(15, Pm.Level.NumValue.Get());
            var hero = GameState.OfTypeId<SHero>(200);
            Assert.Equal(1, hero.Level.NumValue.Get());
            Assert.Equal(300, hero.Slots[0].Item.Get().TypeId);
            Assert.Equal("Captain", GameState.Name.Get());
            Assert.Contains(Gs.Mail.Letters.Get(), l => l is RaidBossKilled);
            Assert.Contains(AppMetrica.Instance.Reports, r => r.StartsWith("profile "));
        }

        [Fact]
        public void AReplyChangesStateAndAnErrorKeyShowsItsNotice()
        {
            var lot = Gs.Shop.Items[1];
            // Waits for the shop lot to be back at one, since an earlier test may have bought it.
            UiScene.RunUntil(() => lot.Amount.Get() == 1);
            var rubies = Pm.Ruby.NumValue.Get();

            lot.Buy();
            UiScene.RunUntil(() => lot.Amount.Get() == 0);
            // A buy takes 10 rubies and sets food to the server's amount for type 33. A second buy
            // of the sold-out lot is refused with a notice, and the ruby count stays unchanged.
            Assert.Equal(rubies - 10, Pm.Ruby.NumValue.Get());
            Assert.Equal(UiScene.Server.Amount(33), Pm.Food.NumValue.Get());

            lot.Buy();
            UiScene.RunUntil(() => MWindow.Count == 1);
            Assert.Contains("This offer is not available.", UiScene.Texts());
            UiScene.Tap("T_BTN_OK");
            Assert.Equal(0, MWindow.Count);
            Assert.Equal(rubies - 10, Pm.Ruby.NumValue.Get());

            // A call the server does not answer shows the network notice, in the served language.
            var buy = Rpcs.Methods["globalShopBuy"];
            // Removing the handler leaves the call unanswered. The handler is put back as soon as
            // the notice window opens, so the next buy and later tests still reach it.
            Rpcs.Methods.Remove("globalShopBuy");
            lot.Buy();
            UiScene.RunUntil(() => MWindow.Count == 1);
            Rpcs.Methods["globalShopBuy"] = buy;
            Assert.Contains("No connection to the server.", UiScene.Texts());
            MWindow.PopAll();
        }

        [Fact]
        public void APushedLetterReachesTheMailAndTheLinkComesBackAfterAClose()
        {
            // A push sent over the socket turns into a letter in the mail.
            UiScene.RunUntil(() => UiScene.Server.Connections == 1 && WebSocketWrapper.Instance.Connected.Get());
            UiScene.Server.Push("mailBox.msg", JsonNode.Parse(
                "{\"data\": {\"id\": \"push-1\", \"type\": \"raidBoss.expired\", \"ts\": 100, \"data\": {\"bossId\": 700}}}"));
            UiScene.RunUntil(() => Gs.Mail.Letters.Get().Any(l => l.Id == "push-1"));

            // After the server closes the sockets, the client reconnects on its own and a second
            // push still arrives.
            UiScene.Server.CloseSockets();
            UiScene.RunUntil(() => !WebSocketWrapper.Instance.Connected.Get());
            UiScene.RunUntil(() => UiScene.Server.Connections == 1 && WebSocketWrapper.Instance.Connected.Get());
            UiScene.Server.Push("mailBox.msg", JsonNode.Parse(
                "{\"data\": {\"id\": \"push-2\", \"type\": \"raidBoss.expired\", \"ts\": 200, \"data\": {\"bossId\": 700}}}"));
            UiScene.RunUntil(() => Gs.Mail.Letters.Get().Any(l => l.Id == "push-2"));
        }

        [Fact]
        public void ADisconnectHoldsUntilStartConnect()
        {
            UiScene.RunUntil(() => UiScene.Server.Connections == 1 && WebSocketWrapper.Instance.Connected.Get());
            // After a manual disconnect no new try is made until StartConnect is called.
            WebSocketWrapper.Disconnect();
            StaysDown();
            // Again while the next try waits to connect.
            WebSocketWrapper.StartConnect();
            // One frame after StartConnect the try is waiting to connect. Disconnecting at that
            // point must cancel it.
            UiScene.Frame();
            WebSocketWrapper.Disconnect();
            StaysDown();
            WebSocketWrapper.StartConnect();
            UiScene.RunUntil(() => UiScene.Server.Connections == 1 && WebSocketWrapper.Instance.Connected.Get());
        }

        /// <summary>Eight seconds of frames, past the three a try waits, with no link.</summary>
        private static void StaysDown()
        {
            var end = Time.time + 8;
            // Stops early if a link comes up, so a wrong reconnect fails at once instead of after
            // the full eight seconds.
            UiScene.RunUntil(() => Time.time > end || WebSocketWrapper.Instance.Connected.Get());
            Assert.False(WebSocketWrapper.Instance.Connected.Get());
            Assert.Equal(0, UiScene.Server.Connections);
        }
    }
}
