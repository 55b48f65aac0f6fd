/*
 * Reward window for an arena placement, reading rewards straight from ArenaState. Farming marks
 * the reward as farmed, closes the window and, when shown at login, opens the arena.
 */
using System.Collections.Generic;
using system.localization;
using state;
using ui.managers;
using ui.x.support;
using utils.lang;

namespace ui.layout.windows.reward
{
   public class ArenaRewardWindow : SimpleRewardWindow
   {
      private readonly bool _onLogin;
      
      public ArenaRewardWindow(bool onLogin)
      {
         _onLogin = onLogin;
      }

      protected override L Text()
      {
         return L.Wnd.Arena.Reward.Place;
      }

      protected override L BtnTitle()
      {
         return L.Btn.Arena.Go;
      }
   
      protected override void FarmHandler()
      {
         // The reward is marked farmed before the window closes.
         GameState.ArenaState.SetRewardFarmed();
         MWindow.Pop();
         // Only the login path opens the arena afterwards.
         if (_onLogin) MWindow.Arena();
      }

      protected override List<Pair<int, int>> Rewards()
      {
         return GameState.ArenaState.Reward;
      }
   }
}
