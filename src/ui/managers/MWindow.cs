/*
 * Keeps the open popups in a list used as a stack and gives each one a z-order from its depth, so
 * a later window draws above earlier ones. Push opens a window and adds it to the UI root, and Pop
 * closes the top one. Notify, NoRubies and Tooltip build simple popups in place. The openers after
 * them build one window of the game each and push it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using api.R;
using coregame.pvp;
using state.items;
using state.promo;
using state.raid;
using state.reject;
using system.localization;
using ui.layout.windows;
using ui.layout.windows.ahoy;
using ui.layout.windows.arena;
using ui.layout.windows.basic;
using ui.layout.windows.lawka;
using ui.layout.windows.lootbox;
using ui.layout.windows.mission;
using ui.layout.windows.raid;
using ui.layout.windows.reward;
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
        /// <summary>
        /// The n-th window on the stack opens at BaseZ + StepZ·n: the first at 3100, the second at
        /// 3200. Windows only reach MOverlay's shade level of 20000 at the 170th window on the
        /// stack.
        /// </summary>
        private const int BaseZ = 3000, StepZ = 100;
        private static readonly List<Popup> Stack = new List<Popup>();

        public static int Count => Stack.Count;

        public static void Push(Popup window)
        {
            Stack.Add(window);
            // The window is added before its z is computed, so Count already includes it. On an
            // empty stack the new window gets 3100.
            UiRoot.Add(window.Open(BaseZ + StepZ * Stack.Count));
        }

        public static void Pop()
        {
            // Pop on an empty stack does nothing, so extra Pops have no effect.
            if (Stack.Count == 0)
            {
                return;
            }

            // The window leaves the stack before Close runs, so Count is already one lower during
            // Close. A window pushed from Close takes the z level that was freed.
            var top = Stack[Stack.Count - 1];
            Stack.RemoveAt(Stack.Count - 1);
            top.Close();
        }

        public static void PopAll()
        {
            // Closes windows from the top down until the stack is empty. A window pushed by a
            // Close during this loop is popped too.
            while (Stack.Count > 0)
            {
                Pop();
            }
        }

        public static void Notify(L title, L text)
        {
            // The OK button calls Pop, which closes the top window. That is this popup only as
            // long as nothing was pushed above it.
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
            Notify(L.Wnd.Title.Rpcerror, L.Error.Msg.Network);
        }

        public static void NoRubies()
        {
            Push(new SimplePopup(520, U.Content, L.Wnd.Title.Norubies, X.VDiv(U.Parent, null, 12, 12, 12, 12, 20)[
                Txt.NormalMultilineCenter(L.Notify.No.Rubies, U.Parent, U.Default),
                Btn.AlwaysGreen(L.Btn.Getrubies, () =>
                {
                    // PopAll closes every window, this one included, before the ruby shop opens.
                    // The shop therefore opens on an empty stack at z 3100.
                    PopAll();
                    RubyLawka();
                }, 240)
            ]));
        }

        /// <summary>
        /// A text for the thing at the given screen height (upward from the middle, as ScreenY), centred
        /// there; a tap closes it.
        /// </summary>
        public static void Tooltip(L text, double y = 0)
        {
            // y is handed to SimplePopup with its sign flipped; 150 becomes -150.
            Push(new SimplePopup(480, U.Content, L.Wnd.Title.Info, X.VDiv(U.Parent, null, 12, 12, 12, 12)[
                Txt.NormalMultilineCenter(text, U.Parent, U.Default)
            ], -y));
        }

        /// <summary>
        /// Where to get what is short; nothing is shown when nothing is.
        /// </summary>
        public static void WhereToGet(RejectEntry reject)
        {
            // A null reject opens no window.
            if (reject != null)
            {
                Push(InfoWindowUtils.WhereToGet(reject));
            }
        }

        /// <summary>
        /// Each opener below builds a new window on every call and pushes it, so calling one twice
        /// stacks two windows.
        /// </summary>
        public static void RestoreMap(SStage stage) => Push(new RestoreMapWindow(stage));
        public static void Shop() => Push(new ShopWnd());
        public static void RubyLawka() => Push(new RubyLawkaWindow());
        public static void SomethingPurchased(int typeId, int amount) => Push(new SomethingPurchasedWindow(typeId, amount));
        public static void LootboxPreview(List<int> rewards, int id) => Push(new LootboxPreview(rewards, id));
        public static void Business(BusinessItem business) => Push(new BusinessWindow(business));
        public static void Raid(RaidItem item) => Push(new RaidWindow(item));
        public static void RaidSelectTeam(RaidItem item) => Push(new RaidTeam(item));
        public static void AhoyRaidVictory(int totalHp, int myDamage, string bossIcon = null, bool showDamage = false) => Push(new AhoyRaidVictory(totalHp, myDamage, bossIcon, showDamage));
        public static void AhoyRaidDefeat(int fullHp, int remainingHp, int myDamage, string bossIcon, RaidItem item) => Push(new AhoyRaidDefeat(fullHp, remainingHp, myDamage, bossIcon, item));
        public static void AhoyRaidRewards(JSONNode raidInfo) => Push(new AhoyRaidRewards(raidInfo));
        public static void AhoyVictory(List<Pair<int, int>> rewards, List<Pair<int, int>> bonus, int missionId, int attemptId) => Push(new AhoyVictory(rewards, bonus, missionId, attemptId));
        public static void PlayerLevelUp() => Push(new AhoyPlayerLevel());
        public static void NewShip() => Push(new AhoyNewShip());
        public static void SkillUp(SSkill skill) => Push(new AhoySkillUp(skill));
        /// <summary>
        /// Reads the "rewards" array of data and wraps each element in a RewardItem, keeping their
        /// order.
        /// </summary>
        public static void Rewards(JSONNode data) => Push(new AhoyReward(data["rewards"].AsArray.Children.Select(r => new RewardItem(r)).ToList()));
        public static void ArenaReward(bool onLogin) => Push(new ArenaRewardWindow(onLogin));
        public static void ClanHelpReward(List<Pair<int, int>> rewards) => Push(new ClanHelpRewardWindow(rewards));
        public static void MissionPreview(SMission mission) => Push(new MissionPreviewWindow(mission));
        public static void CompletePvp(List<Fighter> fighters, int forTeam, int winTeam, int deltaPlace, List<Pair<int, int>> rewards) => Push(new PvpResultWindow(fighters, forTeam, winTeam, deltaPlace, rewards));
        public static void Team() => Push(new ui.layout.windows.team.TeamWindow());
        public static void DailyQuests() => Push(new ui.layout.windows.quests.QuestsWindow());
        public static void PlayerInfo() => Push(new ui.layout.windows.player.PlayerInfoWindow());
        public static void BuyFood(bool fromHeader) => Push(new ui.layout.windows.buy.BuyFoodWindow());
        public static void BuyArenaTokens() => Push(new ui.layout.windows.buy.BuyArenaTokensWindow());
        public static void BuyRaidTokens() => Push(new ui.layout.windows.buy.BuyRaidTokensWindow());
        public static void SlotPreview(SStageSlot slot, bool fromMission) => Push(new ui.layout.windows.slot.SlotPreviewWindow(slot));
        public static void Forge(SHeroItem item) => Push(new ui.layout.windows.forge.ForgeWindow(item));
        public static void CraftOk(SHeroItem item, int amount, int broken) => Push(new ui.layout.windows.forge.CraftOkWindow(item, amount, broken));
        public static void CraftFail(int broken) => Push(new ui.layout.windows.forge.CraftFailWindow(broken));
        public static void CraftWarn(List<int> heroes, SHeroItem item, bool ruby) => Push(new ui.layout.windows.forge.CraftWarnWindow(heroes, item, ruby));
        public static void Mail() => Push(new MailWindow());
        public static void UserInfo(JSONNode user, state.mail.ClanRequest request) => Push(new ui.layout.windows.clans.UserInfoWindow(user, request));
        public static void Clan() => Push(new ui.layout.windows.clans.ClanWindow());
        public static void Chat() => Push(new ChatWindow());
        public static void Ratings() => Push(new ui.layout.windows.journal.RatingsWindow());
        public static void Config() => Push(new ConfigWindow());
        public static void Arena() => Push(new ArenaWindow());
        /// <summary>
        /// All four promo openers build the same PromoWindow from the promo state they are given.
        /// </summary>
        public static void HeroArmorPromo(PromoState promo) => Push(new PromoWindow(promo));
        public static void HeroLightningPromo(PromoState promo) => Push(new PromoWindow(promo));
        public static void HeroWithEquipment(PromoState promo) => Push(new PromoWindow(promo));
        public static void ExpCoinsPromo(PromoState promo) => Push(new PromoWindow(promo));
    }
}
