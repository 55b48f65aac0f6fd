/*
 * Shows the quest-completed window by supplying the AhoyUpgrade hooks with this quest's data: its
 * rewards become the listed items, sharing posts a quest-complete message, and the now-available
 * text is hidden. The handler given at construction runs from OnClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using library.rangedReward;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using utils.lang;
using Item = state.items.Item;
using L = system.localization.L;

namespace ui.layout.windows.ahoy
{
	public class AhoyQuestCompleted : AhoyUpgrade
	{
		private readonly state.items.SQuest _quest;

		private readonly Action _handler;

		public AhoyQuestCompleted(state.items.SQuest quest, Action handler)
		{
			_quest = quest;
			_handler = handler;
		}

		protected override L Title()
		{
			return L.Wnd.Title.Ahoy.Quest;
		}

		protected override IObj TapeValue()
		{
			return X.HDiv(U.Content, null, 0, 0, 0, 0, 8)[
				Txt.AhoyYellow(L.Wnd.Ahoy.Quest.Reward)
			];
		}

		protected override List<Triplet<Item, L, L>> NowAvailable()
		{
			// Each reward becomes a triplet of the item, the item's name and r.Max cast to L as
			// the shown amount. The item is looked up by type id separately for each of the first
			// two fields.
			return
				_quest
					.LibItem
					.Rewards
					.Select(
						r => 
							new Triplet<Item, L, L>
							{
								First = state.GameState.OfTypeId(r.TypeId),
								Second = state.GameState.OfTypeId(r.TypeId).Name(),
								Third = (L) r.Max
							}
					)
					.ToList();
		}

		protected override void ShareAction()
		{
			system.fb.Share.Posting.QuestComplete(GetType().Name);
		}

		protected override void OnClose()
		{
			_handler();
		}

        protected override bool ShowNowAvailableText()
        {
            return false;
        }
    }
}
