/*
 * Opens social windows from the navigation and checks each round trip through the game's state
 * classes and the server reached by UiScene.Server and Rpc. xUnit makes a fresh instance per test,
 * so the constructor closes windows and redraws the map navigation before every test. Websocket
 * pushes, RPC replies and the windows they produce are waited for with RunUntil and Settle.
 * Results are then read back as texts, window counts and item amounts. The settings test restores
 * the language in a finally block, so later tests still see English text keys.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using global::ui.layout;
using global::ui.rpc;
using state;
using state.chat.message;
using state.items;
using state.utils;
using system.localization;
using system.storage;
using system.ws;
using ui.managers;
using Xunit;

namespace Game.Tests.ui
{
    /// <summary>
    /// Mail, clan, chat, ratings, settings, arena and promos: from the tap that opens each window
    /// through the game's classes against the server stand-in.
    /// </summary>
    [Collection("ui")]
    public class SocialJobTests
    {
        public SocialJobTests()
        {
            MWindow.PopAll();
            MFooter.Navigation(NavigationKind.InMap);
            UiScene.Frame();
        }

        [Fact]
        public void AClanRequestIsAcceptedFromTheMail()
        {
            // A push can arrive only once the client holds one connection and its websocket
            // reports connected.
            UiScene.RunUntil(() => UiScene.Server.Connections == 1 && WebSocketWrapper.Instance.Connected.Get());
            var ts = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The request carries the current time in Unix seconds and expires 86400 seconds, one
            // day, later. It arrives as a mail letter with id req-1.
            UiScene.Server.Push("ally.requestFromUser", JsonNode.Parse("{\"data\": {\"id\": \"req-1\", \"requestId\": 41, \"by\": \"user\", " +
                "\"userId\": 3, \"userName\": \"Anne\", \"userLevel\": 3, \"ts\": " + ts + ", \"expireTs\": " + (ts + 86400) + "}}"));
            UiScene.RunUntil(() => Gs.Mail.Letters.Get().Any(l => l.Id == "req-1"));

            UiScene.Tap("ui.chat.mail");
            Assert.Contains("Anne", UiScene.Texts());
            UiScene.Tap("T_BTN_CLAN_REQUEST_ACCEPT");
            UiScene.Settle();
            // Accepting opens a second window over the mail, and that window shows 150.
            Assert.Equal(2, MWindow.Count);
            Assert.Contains("150", UiScene.Texts());
            UiScene.Tap("T_BTN_CLAN_ACTION_ACCEPT");
            UiScene.Settle();
            // The test waits until the requesting user is a clan member. Then the letter is gone,
            // the second window is closed, and the mail no longer lists the name.
            UiScene.RunUntil(() => GameState.ClanState.Members.Get().Any(m => m.Name == "Anne"));
            Assert.DoesNotContain(Gs.Mail.Letters.Get(), l => l.Id == "req-1");
            Assert.Equal(1, MWindow.Count);
            Assert.DoesNotContain("Anne", UiScene.Texts());
            MWindow.PopAll();
        }

        [Fact]
        public void ClanHelpIsSentAndItsRewardTaken()
        {
            var sent = Gs.ClanHelp.Sent.Get();
            UiScene.Tap("ui.nav.clan");
            // Opening the clan screen waits until the clan state reports membership, so the clan
            // texts are read only after that.
            UiScene.RunUntil(() => GameState.ClanState.InClan.Get());
            Assert.Contains("Sea Dogs", UiScene.Texts());
            Assert.Contains("Blackbeard", UiScene.Texts());

            UiScene.Tap("T_BTN_CLAN_HELP_SEND");
            UiScene.Settle();
            // Sending help adds one to Sent. Taking the reward clears CanFarm and sets the
            // client's food to the server's amount for 33.
            Assert.Equal(sent + 1, Gs.ClanHelp.Sent.Get());
            UiScene.Tap("T_BTN_CLAN_HELP_GET");
            UiScene.Settle();
            Assert.False(Gs.ClanHelp.CanFarm.Get());
            Assert.Equal(UiScene.Server.Amount(33), Pm.Food.NumValue.Get());
            Assert.Contains("T_WND_CLAN_REWARD", UiScene.Texts());
            // The tap with 1 closes the reward window, leaving one window open.
            UiScene.Tap("T_BTN_CLAN_HELP_GET", 1);
            Assert.Equal(1, MWindow.Count);
            MWindow.PopAll();
        }

        [Fact]
        public void AChatMessageIsSentAndEchoed()
        {
            UiScene.Tap("ui.chat.icon");
            UiScene.Type("Ahoy there");
            UiScene.Tap("T_BTN_CHAT_SEND");
            // The outbox message is the one holding the typed text. The test waits for its status
            // to reach 2 before checking that it shows and that the global chat is no longer
            // marked new.
            var message = GameState.ChatState["global"].Messages.Get().OfType<PlainOutboxMessage>().Single(m => m.Message == "Ahoy there");
            UiScene.RunUntil(() => message.Status == 2);
            Assert.Contains("Ahoy there", UiScene.Texts());
            Assert.False(GameState.ChatState["global"].New.Get());
            MWindow.PopAll();
        }

        [Fact]
        public void TheRatingsShowThisWeeksTop()
        {
            // This week's top shows 320 and last week's tab does not; the clan tab lists clans
            // instead of players.
            UiScene.Tap("ui.chat.journal");
            UiScene.Settle();
            Assert.Contains("Blackbeard", UiScene.Texts());
            Assert.Contains("320", UiScene.Texts());
            UiScene.Tap("T_WND_RATING_LASTWEEK");
            UiScene.Settle();
            Assert.Contains("Anne", UiScene.Texts());
            Assert.DoesNotContain("320", UiScene.Texts());
            UiScene.Tap("T_WND_RATING_BY_CLAN");
            UiScene.Settle();
            Assert.Contains("Kraken Riders", UiScene.Texts());
            MWindow.PopAll();
        }

        [Fact]
        public void TheLanguageIsChangedInTheSettings()
        {
            try
            {
                UiScene.Tap("ui.settings.gear.small");
                Assert.Contains("T_WND_TITLE_CONFIG_MAIN", UiScene.Texts());
                // Choosing ru stores it and shows the Russian titles, and choosing en brings the
                // keys back.
                UiScene.Tap("ru");
                Assert.Equal("ru", LocalStorage.Language.Get());
                Assert.Contains("Настройки", UiScene.Texts());
                Assert.Contains("Деревня", UiScene.Texts());
                UiScene.Tap("en");
                Assert.Contains("T_WND_TITLE_CONFIG_MAIN", UiScene.Texts());
                Assert.Contains("T_NAV_VILLAGE", UiScene.Texts());
            }
            finally
            {
                // Runs even when an assertion fails: English is stored and applied again, and the
                // windows are closed.
                LocalStorage.Language.Set("en");
                L.SetLanguage();
                MWindow.PopAll();
            }
        }

        [Fact]
        public void TheArenaShowsTheTournamentAndSellsALot()
        {
            // The server is given 60 arena coins. Buying the lot leaves 10, so the lot costs 50,
            // and it adds one of item 301.
            UiScene.Server.SetAmount(Pm.ArenaCoin.TypeId, 60);
            var saber = GameState.OfTypeId<SHeroItem>(301).NumValue.Get();
            // Open at the player's level: the map's arena icon fetches the new tournament.
            MMain.StageMap();
            UiScene.Frame();
            // The arena opens as a single window showing the player's place from the arena state.
            UiScene.Tap("ui.pvp.mapicon");
            UiScene.Settle();
            Assert.Equal(1, MWindow.Count);
            Assert.Contains("T_WND_ARENA_YOURPLACE", UiScene.Texts());
            Assert.Contains(GameState.ArenaState.Place.Get().ToString(), UiScene.Texts());

            UiScene.Tap("T_TAB_ARENA_LAWKA");
            UiScene.Tap("res.arenacoin.tiny");
            UiScene.Settle();
            Assert.Equal(saber + 1, GameState.OfTypeId<SHeroItem>(301).NumValue.Get());
            Assert.Equal(10, Pm.ArenaCoin.NumValue.Get());
            Assert.Contains("T_BTN_ARENA_SOLD", UiScene.Texts());
            MWindow.PopAll();
        }

        [Fact]
        public void APromoLotIsBoughtFromTheMap()
        {
            // With fewer than 20 rubies, the server's amount is set to 100, and a userState query
            // brings the client up to date before buying.
            if (Pm.Ruby.NumValue.Get() < 20)
            {
                UiScene.Server.SetAmount(Pm.Ruby.TypeId, 100);
                Rpc.BgQuery("userState", null, GameState.UpdateState);
                UiScene.RunUntil(() => Pm.Ruby.NumValue.Get() == 100);
            }
            // Buying the single promo of type 1 costs 20 rubies, adds one of item 302 and shows
            // the congratulation. The test then waits until the promo stops showing.
            var promo = GameState.ListPromos().Single(p => p.LibItem.TypeId == 1);
            var rubies = Pm.Ruby.NumValue.Get();
            var coat = GameState.OfTypeId<SHeroItem>(302).NumValue.Get();
            MMain.StageMap();
            UiScene.Frame();
            UiScene.Tap("promo.armor.map");
            Assert.Contains("T_WND_TITLE_PROMO_1", UiScene.Texts());

            UiScene.Tap("T_WND_AHOY_DO_BUY");
            UiScene.Settle();
            Assert.Equal(rubies - 20, Pm.Ruby.NumValue.Get());
            Assert.Equal(coat + 1, GameState.OfTypeId<SHeroItem>(302).NumValue.Get());
            Assert.Contains("T_WND_TITLE_CONGRATULATION", UiScene.Texts());
            UiScene.RunUntil(() => !promo.Show.Get());
            MWindow.PopAll();
        }
    }
}
