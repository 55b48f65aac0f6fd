/*
 * Reward window for clan help that shows the reward list given to its constructor. Farming only
 * closes the window. No state or server call is made here, unlike the arena variant.
 */
using System.Collections.Generic;
using system.localization;
using state;
using ui.managers;
using ui.rpc;
using ui.x.support;
using utils.lang;

namespace ui.layout.windows.reward
{
   public class ClanHelpRewardWindow : SimpleRewardWindow
   {
      /// <summary>
      /// Held as given, without copying, and returned as is by Rewards.
      /// </summary>
      private List<Pair<int, int>> _rewards;

      public ClanHelpRewardWindow(List<Pair<int, int>> rewards)
      {
         _rewards = rewards;
      }
      
      protected override L Text()
      {
         return L.Wnd.Clan.Reward;
      }

      protected override L BtnTitle()
      {
         return L.Btn.Clan.Help.Get;
      }
   
      protected override void FarmHandler()
      {
         MWindow.Pop();
      }

      protected override List<Pair<int, int>> Rewards()
      {
         return _rewards;
      }
   }
}
