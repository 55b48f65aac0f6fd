using System;
using System.Collections.Generic;
using coregame.pvp;
using state.items;
using state.promo;
using state.raid;
using state.reject;
using system.localization;
using ui.layout.windows.basic;
using ui.q.lego.@alias;
using ui.x;
using ui.x.iface;
using ui.x.support;
using utils.lang;
using utils.SimpleJSON;

namespace ui.managers
{
    /// <summary>
    /// The window stack. A window opens on top of the others and closes with Pop (the top one) or
    /// PopAll; each opener below builds one window of the game and pushes it.
    /// </summary>
    public static class MWindow
    {
        private const int BaseZ = 3000, StepZ = 100;
        private static readonly List<Popup> Stack = new List<Popup>();

        public static int Count => Stack.Count;

        public static void Push(Popup window)
        {
            Stack.Add(window);
            UiRoot.Add(window.Open(BaseZ + StepZ * Stack.Count));
        }

        public static void Pop()
        {
            if (Stack.Count == 0)
            {
                return;
            }

            var top = Stack[Stack.Count - 1];
            Stack.RemoveAt(Stack.Count - 1);
            top.Close();
        }

        public static void PopAll()
        {
            while (Stack.Count > 0)
            {
                Pop();
            }
        }

        public static void Notify(L title, L text)
        {
            Push(new SimplePopup(520, U.Content, title, X.VDiv(U.Parent, null, 12, 12, 12, 12, 20)[
                Txt.NormalMultilineCenter(text, U.Parent, U.Default),
                Btn.AlwaysGreen(L.Btn.Ok, Pop, 160)
            ]));
        }

        /// <summary>
        /// A call to the server that got no answer.
        /// </summary>
        public static void RpcError(string error)
        {
            Notify(L.Wnd.Title.Error, L.Error.Msg.Network);
        }

        public static void NoRubies()
        {
            Push(new SimplePopup(520, U.Content, L.Wnd.Title.Error, X.VDiv(U.Parent, null, 12, 12, 12, 12, 20)[
                Txt.NormalMultilineCenter(L.Notify.No.Rubies, U.Parent, U.Default),
                Btn.AlwaysGreen(L.Btn.Getrubies, () =>
                {
                    PopAll();
                    RubyLawka();
                }, 240)
            ]));
        }

        private static void NotYet(string window)
        {
            throw new NotImplementedException(window + ": not in the build yet");
        }

        public static void Tooltip(L text, double y = 0) => NotYet("Tooltip");
        public static void WhereToGet(RejectEntry reject) => NotYet("WhereToGet");
        public static void RestoreMap(SStage stage) => NotYet("RestoreMapWindow");
        public static void Shop() => NotYet("ShopWnd");
        public static void RubyLawka() => NotYet("RubyLawkaWindow");
        public static void LootboxPreview(List<int> rewards, int id) => NotYet("LootboxPreview");
        public static void Business(BusinessItem business) => NotYet("BusinessWindow");
        public static void Raid(RaidItem item) => NotYet("RaidWindow");
        public static void RaidSelectTeam(RaidItem item) => NotYet("RaidTeam");
        public static void AhoyRaidVictory(int totalHp, int myDamage, string bossIcon = null, bool showDamage = false) => NotYet("AhoyRaidVictory");
        public static void AhoyRaidDefeat(int fullHp, int remainingHp, int myDamage, string bossIcon, RaidItem item) => NotYet("AhoyRaidDefeat");
        public static void AhoyRaidRewards(JSONNode raidInfo) => NotYet("AhoyRaidRewards");
        public static void AhoyVictory(List<Pair<int, int>> rewards, List<Pair<int, int>> bonus, int missionId, int attemptId) => NotYet("AhoyVictory");
        public static void PlayerLevelUp() => NotYet("AhoyPlayerLevel");
        public static void Rewards(JSONNode data) => NotYet("AhoyReward");
        public static void ClanHelpReward(List<Pair<int, int>> rewards) => NotYet("ClanHelpRewardWindow");
        public static void MissionPreview(SMission mission) => NotYet("MissionPreview");
        public static void CompletePvp(List<Fighter> fighters, int forTeam, int winTeam, int deltaPlace, List<Pair<int, int>> rewards) => NotYet("CompletePvp");
        public static void Team() => NotYet("Team");
        public static void DailyQuests() => NotYet("DailyQuests");
        public static void PlayerInfo() => NotYet("PlayerInfo");
        public static void BuyFood(bool fromHeader) => NotYet("BuyFood");
        public static void BuyArenaTokens() => NotYet("BuyArenaTokens");
        public static void BuyRaidTokens() => NotYet("BuyRaidTokens");
        public static void SlotPreview(SStageSlot slot, bool fromMission) => NotYet("SlotPreview");
        public static void Forge(SHeroItem item) => NotYet("Forge");
        public static void CraftOk(SHeroItem item, int amount, int broken) => NotYet("CraftOk");
        public static void CraftFail(int broken) => NotYet("CraftFail");
        public static void CraftWarn(List<int> heroes, SHeroItem item, bool ruby) => NotYet("CraftWarn");
        public static void Mail() => NotYet("Mail");
        public static void UserInfo(JSONNode user, state.mail.ClanRequest request) => NotYet("UserInfo");
        public static void Clan() => NotYet("Clan");
        public static void Chat() => NotYet("Chat");
        public static void Ratings() => NotYet("Ratings");
        public static void Config() => NotYet("Config");
        public static void Arena() => NotYet("Arena");
        public static void HeroArmorPromo(PromoState promo) => NotYet("HeroArmorPromo");
        public static void HeroLightningPromo(PromoState promo) => NotYet("HeroLightningPromo");
        public static void HeroWithEquipment(PromoState promo) => NotYet("HeroWithEquipment");
        public static void ExpCoinsPromo(PromoState promo) => NotYet("ExpCoinsPromo");
    }
}
