/*
 * Builds the raid window with three tabs. The boss tab shows the boss's progress, the top damage
 * dealers, the attack button and the power-up. The reward tab lists rewards by place range. The
 * rating tab fetches a ranked list from the server for the chosen period. Opening the window
 * switches the header to raid mode and marks the raid item's window as open, and OnClose undoes
 * both. The rating tab keeps its state in reactive AVar values that the period buttons,
 * UpdateRating's server callback and the bound widgets share, so changing a value redraws the
 * widgets bound to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using library.root;
using library.simpleReward;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.layout.windows.clans;
using ui.managers;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using UnityEngine.Events;
using Btn = ui.q.lego.@alias.Btn;
using Area = ui.q.lego.@alias.Area;

namespace ui.layout.windows.raid
{
	public class RaidWindow : TabbedWindow {
		/// <summary>
		/// Every tab reads from this raid item: its Id, library data, progress, remaining HP, top
		/// list and power-up flag.
		/// </summary>
		private readonly state.raid.RaidItem _item;

		public RaidWindow(state.raid.RaidItem item) : base(true) {
			_item = item;
			MHeader.Raid();
			// Paired with SetWindowOpenState(false) in OnClose, so the item can tell whether this
			// window is currently shown.
			item.SetWindowOpenState(true);
		}
		protected override double TabWidth() { return 160; }
		protected override int Width() { return 704; }
		protected override int Height() { return 880; }
		protected override system.localization.L Title() { return system.localization.L.Wnd.Title.Raid(_item.Id); }
		protected override void OnClose() { 
			// Restores the header that the constructor switched to raid mode.
			MHeader.Default();
			_item.SetWindowOpenState(false);
		}
		protected override void MakeTabs() {
			// Each tab is registered with a builder method group rather than a built widget tree.
			AddTab(system.localization.L.Tab.Raid.Boss, BossTab, null, null);
			AddTab(system.localization.L.Tab.Raid.Reward, RewardTab, null, null);
			AddTab(system.localization.L.Tab.Raid.Rating, RatingTab, null, null);
		}

		/// <summary>
		/// The HP text maps HpLeft to "left/total" against the library's HitPoints, so 300 left of
		/// 1000 reads "300/1000". The progress bar and check marker are bound to the item's
		/// reactive values. The top list uses Repeat with BossRow, one row per entry. The power-up
		/// button gets PowerUp.Not(), so its state follows the inverse of the power-up flag, and it
		/// is priced in rubies at RaidItem.PowerUpCost.
		/// </summary>
		private IObj BossTab() {
			return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 0, null, 1, 1, 1, null)[new IObj[] {
				X.HDiv(U.Parent, U.Content, 0, 0, 0, 0, 12, null, 1, null)[new IObj[] {
					X.Img("ui.frame.metal", null, null, 0, 1)[new IObj[] {
						X.Img(_item.LibItem.AssetData.Main, null, null, 0, 1)}],
					X.VDiv(U.Parent, U.Parent, 0, 0, 0, 0, 12, Anchor.LeftBottom, 1, 1, 1, null)[new IObj[] {
						X.HDiv(U.Content, U.Content, 0, 0, 0, 0, 0, null, 1, null)[new IObj[] {
							Txt.Accent(system.localization.L.Item.Raidboss.Name(_item.Id)), WinBlock.Spacer(12),
							X.Img("ui.marker.star", null, null, 0, 1), WinBlock.Spacer(4),
							Txt.Accent((system.localization.L)_item.LibItem.Level)}],
						Area.Light(U.Parent, 104)[new IObj[] {
							X.HDiv(U.Parent, U.Parent, 0, 0, 0, 0, 12, null, 1, null)[new IObj[] {
								X.VDiv(U.Parent, U.Parent, 0, 0, 8, 6, 0, null, 1, 1, 1, null)[new IObj[] {
									Txt.AccentLeft(system.localization.L.Wnd.Raid.Progress),
									WinBlock.Spacer(6),
									X.ProgressBar(284, _item.Progress, 1),
									WinBlock.Spacer(4),
									Txt.Accent(_item.HpLeft.Map(v => system.localization.L.Fixed(v + "/" + _item.LibItem.HitPoints)))}],
								Btn.AlwaysGreen(system.localization.L.Btn.Raid.Attack, () => MWindow.RaidSelectTeam(_item), 160)}]}]}]}],
				WinBlock.Spacer(10),
				X.HDiv(U.Parent, U.Content, 40, 0, 0, 0, 0, null, 1, null)[new IObj[] {
					Txt.AccentCenter(system.localization.L.Wnd.Raid.Participants),
					Txt.AccentCenter(system.localization.L.Wnd.Raid.Damage, 160)}],
				WinBlock.Spacer(12),
				X.ScrollBox(U.Parent, 414, Anchor.MiddleTop)[new IObj[] {
					X.VDiv(U.Parent, U.Content, 0, 0, 0, 0, 0, null, 1, 1, 1, null)[
						_item.Top.Repeat(BossRow)]}],
				WinBlock.Spacer(12),
				Area.Light(U.Parent, 88)[new IObj[] {
					X.HDiv(U.Parent, U.Parent, 0, 0, 0, 0, 0, null, 1, null)[new IObj[] {
						Frame.SmallWithTooltip(state.utils.Pm.Level)[new IObj[] {
							X.ImgFixed("mission.marker.check", _item.PowerUp, null, null, 0, 0, 0, 0, Anchor.RightBottom, null, -4, -4, 1, 1, 0, 1, null)}],
						WinBlock.Spacer(30),
						Txt.AccentMultiline(system.localization.L.Wnd.Raid.Powerup.Info, 282, U.Content),
						WinBlock.Spacer(12), 
						Btn.GreenWithCost(system.localization.L.Btn.Raid.Powerup, _item.PowerUp.Not(), _item.DoPowerUp, null, state.utils.Pm.Ruby, state.raid.RaidItem.PowerUpCost, 220)}]}]}];
		}

		/// <summary>
		/// Places 1 to 3 get gold, silver and bronze images, and any other place shows its number
		/// as text.
		/// </summary>
		private IObj BossRow(state.raid.RaidTopEntry entry) {
			IObj place;
			if (entry.Place == 1) {
				place = X.Img("ui.pvp.gold", null, null, 0, 1);
			} else if (entry.Place == 2) {
				place = X.Img("ui.pvp.silver", null, null, 0, 1);
			} else if (entry.Place == 3) {
				place = X.Img("ui.pvp.bronze", null, null, 0, 1);
			} 
			else {
				place = Txt.Accent((system.localization.L)entry.Place);
			}
			// Odd places use the "ui.rating.back" background and even ones the white shade, which
			// gives alternating stripes. Medal rows (place below 4) are 72 high and the rest 32. A
			// crest of -1 means no crest, so that slot gets a null child.
			return X.ImgSliced(entry.Place % 2 == 1 ? "ui.rating.back" : "ui.shade.white00", U.Parent, entry.Place < 4 ? 72 : 32, 0, 0, 0, 0, null, 1, 1, 1, null)[new IObj[] {
				X.HDiv(U.Parent, null, 12, 12, 0, 0, 0, null, 1, null)[new IObj[] {
					X.Div(56, null, 0, 0, 0, 0, null, 1, 1, 1, null)[new IObj[] {place}],
					WinBlock.Spacer(48),
					X.Div(24, null, 0, 0, 0, 0, null, 1, 1, 1, null)[new IObj[] {
						entry.Crest == -1 ? null : CrestUtils.Tiny(entry.Crest)}],
					WinBlock.Spacer(6),
					X.HDiv(64, null, 0, 0, 0, 0, 4, Anchor.LeftMiddle, 1, null)[new IObj[] {
						X.Img("ui.marker.star", null, null, 0, 1),
						Txt.Accent((system.localization.L)entry.Level)}],
					Txt.AccentLeftEllipsis(system.localization.L.Fixed(entry.Name)),
					X.HDiv(180, null, 0, 0, 0, 0, 4, Anchor.RightMiddle, 1, null)[new IObj[] {
						X.Img("ui.rating.damage", null, null, 0, 1),
						Txt.Accent((system.localization.L)entry.Damage)}]}]}];
		}

		/// <summary>
		/// The boss description is shown ellipsized inside the bubble. The whole bubble is a button
		/// that opens the full description as a tooltip. Reward rows come from the Select overload
		/// that passes each element's index.
		/// </summary>
		private IObj RewardTab()	{
			return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 0, null, 1, 1, 1, null)[new IObj[] {
				X.HDiv(U.Parent, null, 0, 0, 0, 0, 0, null, 1, null)[new IObj[] {
					X.Img("ui.frame.metal", null, null, 0, 1)[new IObj[] {
						X.Img("coregame.npc1", null, null, 0, 1)}],
					X.ImgSliced("ui.area.bubble", U.Parent, U.Parent, 24, 12, 0, 0, null, 1, 1, 1, null)[new IObj[] {
						X.BtnSliced("ui.shade.white00", () => MWindow.Tooltip(system.localization.L.Item.Raidboss.Desc(_item.Id), 0), U.Parent, U.Parent, 0, 0, 0, 0, null, 1, 1, 1, 1, null, false)[new IObj[] {
							Txt.NormalMultilineEllipsis(system.localization.L.Item.Raidboss.Desc(_item.Id), U.Parent, U.Parent)}]}]}],
				WinBlock.Spacer(8),
				X.HDiv(U.Parent, null, 2, 0, 0, 0, 0, null, 1, null)[new IObj[] {
					Txt.AccentLeft(system.localization.L.Wnd.Raid.Rating.Place, 132),
					Txt.AccentLeft(system.localization.L.Wnd.Raid.Reward, 248),
					Txt.AccentCenter(system.localization.L.Wnd.Raid.Changetoget)}],
				WinBlock.Spacer(12),
				X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[new IObj[] {
					X.VDiv(U.Parent, null, 0, 0, 0, 0, 0, null, 1, 1, 1, null)[
						_item.LibItem.RewardsByPlace.Select<library.root.raidBossRewardsByPlace.RaidRewardByPlace, IObj>(RewardRow).ToArray()]}]}];
		}

		/// <summary>
		/// Builds one reward row for a place range. Medal images depend only on Min, so a range
		/// starting at 1 shows gold whatever its Max is.
		/// </summary>
		private IObj RewardRow(library.root.raidBossRewardsByPlace.RaidRewardByPlace entry, int ix)
		{
			var min = entry.Min;
			var max = entry.Max;
			IObj place;
			if (min == 1) {
				place = X.Img("ui.pvp.gold", null, null, 0, 1);
			} else if (min == 2) {
				place = X.Img("ui.pvp.silver", null, null, 0, 1);
			} else if (min == 3) {
				place = X.Img("ui.pvp.bronze", null, null, 0, 1);
			} else if (min == max) {
				place = Txt.Accent((system.localization.L)min);
			} else if (max > 999) {
				place = Txt.Accent(system.localization.L.Fixed(min + "+"));
			} else {
				place = Txt.Accent(system.localization.L.Fixed(min + "-" + max));
			}
			
			// Stripes follow the list index here (even index gets the back image), unlike BossRow,
			// which stripes by place. Each reward shows a tiny icon looked up through
			// GameState.OfTypeId(TypeId) next to its amount. The last cell draws the entry's
			// AssetKey frame at offset 512.
			return X.ImgSliced(ix % 2 == 0 ? "ui.rating.back" : "ui.shade.white00", U.Parent, 72, 0, 0, 0, 0, null, 1, 1, 1, null)[new IObj[] {
				X.HDiv(U.Parent, null, 0, 0, 0, 0, 0, null, 1, null)[new IObj[] {
					X.DivFixed(80, null, Anchor.LeftMiddle, 0, 0, 0, 0, 0, 0, 1, 1, null)[new IObj[] {place}],
					X.VDivFixed(200, null, 0, 0, 6, 6, 4, Anchor.LeftMiddle, 122, 0, null, 1, null)[
						entry.Rewards.Select(r =>
							X.HDiv(U.Parent, null, 40, 0, 0, 0, 0, Anchor.LeftMiddle, 1, null)[new IObj[] {
								X.DivFixed(40, null, Anchor.LeftMiddle, 0, 0, 0, 0, 0, 0, 1, 1, null)[new IObj[] {
									X.Img(state.GameState.OfTypeId(r.TypeId).AssetKey(state.assetkey.AssetSize.Tiny), null, null, 0, 1)}],
								Txt.Accent((system.localization.L)r.Amount)}]).ToArray()],
					X.DivFixed(0, null, Anchor.LeftMiddle, 512, 0, 0, 0, 0, 0, 1, 1, null)[new IObj[] {
						Frame.Small(entry.AssetKey)}]}]}];
		}

		/// <summary>
		/// These four AVars are created fresh each time the tab is built and are captured by the
		/// period buttons and UpdateRating's callback.
		/// </summary>
		private IObj RatingTab() {
			var periodIndex = new AVar<int>(0);
			var ratingData = new AVar<List<journal.RatingRow>>(new List<journal.RatingRow>());
			// A value of -1 means no server answer yet and hides the whole "you" area. A positive
			// value shows the player's own row, and 0 shows the not-ranked message instead.
			var myPlace = new AVar<int>(-1);
			var myScore = new AVar<int>(0);
			// Starts with period 0 (today), so the tab requests data as soon as it is built.
			UpdateRating(periodIndex, ratingData, myPlace, myScore, 0);

			return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 0, null, 1, 1, 1, null)[new IObj[] {
				X.HDiv(U.Parent, null, 0, 0, 0, 0, 4, null, 1, null)[new IObj[] {
					PeriodButton(periodIndex, ratingData, myPlace, myScore, 0, system.localization.L.Wnd.Raid.Rating.Today),
					PeriodButton(periodIndex, ratingData, myPlace, myScore, 1, system.localization.L.Wnd.Raid.Rating.Yesterday),
					PeriodButton(periodIndex, ratingData, myPlace, myScore, 2, system.localization.L.Wnd.Raid.Rating.AllTime)}],
				X.HDiv(U.Parent, U.Content, 2, 2, 8, 12, 0, null, 1, null)[new IObj[] {
					Txt.AccentLeft(system.localization.L.Wnd.Raid.Rating.Place, 158),
					Txt.AccentLeft(system.localization.L.Wnd.Raid.Rating.Name, 200),
					Txt.AccentRight(system.localization.L.Wnd.Raid.Rating.Kills)}],
				X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[new IObj[] {
					X.VDiv(U.Parent, U.Content, 0, 0, 0, 0, 0, null, 1, 1, 1, null)[ratingData.Repeat(RatingRow)]}],
				WinBlock.Spacer(12),
				X.Div(U.Parent, 88, 0, 0, 0, 0, null, 1, 1, 1, null)[new IObj[] {
					Area.Light(myPlace.Map(v => v != -1), U.Parent, 88)[new IObj[] {
						X.VDiv(myPlace.Map(v => v > 0), U.Parent, null, 0, 0, 0, 0, 8, null, 1, 1, 1, null)[new IObj[] {
							Txt.Accent(system.localization.L.Wnd.Raid.Rating.You),
							X.HDiv(632, 28, 0, 0, 0, 0, 0, Anchor.LeftMiddle, 1, null)[new IObj[] {
								Txt.AccentRight(myPlace.CastToT(), 46),
								WinBlock.Spacer(6),
								X.Div(42, null, 0, 0, 0, 0, null, 1, 1, 1, null)[new IObj[] {
									state.GameState.ClanState.Crest.Get() == -1 ? null : CrestUtils.Tiny(state.GameState.ClanState.Crest.Get())}],
								X.Img("ui.marker.star", null, null, 0, 1), WinBlock.Spacer(4), 
								Txt.AccentLeft((system.localization.L)state.utils.Pm.Level.NumValue.Get(), 52),
								Txt.AccentLeftEllipsis(system.localization.L.Fixed(state.GameState.Name.Get()), 340),
								Txt.AccentRight(myScore.CastToT(), 118)}]}],
						X.Div(myPlace.Map(v => v == 0), null, null, 0, 0, 0, 0, null, 1, 1, 1, null)[new IObj[] {
							Txt.Accent(system.localization.L.Wnd.Raid.Rating.Not)}]}]}]}];
		}

		/// <summary>
		/// The player's own row (Me) gets the "ui.rating.you" background, the light star and the
		/// Ahoy text styles, with no striping. Other rows stripe by odd or even place like BossRow.
		/// </summary>
		private static IObj RatingRow(journal.RatingRow row) {
			if (row.Me) {
				return X.ImgSliced("ui.rating.you", U.Parent, U.Content, 0, 0, 0, 0, null, 1, 1, 1, null)[new IObj[] {
					X.HDiv(632, 32, 0, 0, 0, 0, 0, Anchor.LeftMiddle, 1, null)[new IObj[] {
						Txt.AhoyAccentRight((system.localization.L)row.Place, 46),
						WinBlock.Spacer(6),
						X.Div(42, null, 0, 0, 0, 0, null, 1, 1, 1, null)[new IObj[] {row.Crest == -1 ? null : CrestUtils.Tiny(row.Crest)}],
						X.Img("ui.rating.lightstar", null, null, 0, 1), WinBlock.Spacer(4), 
						Txt.AhoyAccentLeft((system.localization.L)row.Level, 52),
						Txt.AhoyAccentLeftEllipsis(system.localization.L.Fixed(row.Name), 340),
						Txt.AhoyAccentRight((system.localization.L)row.Score, 118)}]}];
			}
			return X.ImgSliced(row.Place % 2 == 1 ? "ui.rating.back" : "ui.shade.white00", U.Parent, U.Content, 0, 0, 0, 0, null, 1, 1, 1, null)[new IObj[] {
				X.HDiv(632, 32, 0, 0, 0, 0, 0, Anchor.LeftMiddle, 1, null)[new IObj[] {
					Txt.NormalRight((system.localization.L)row.Place, 46),
					WinBlock.Spacer(6),
					X.Div(42, null, 0, 0, 0, 0, null, 1, 1, 1, null)[new IObj[] {row.Crest == -1 ? null : CrestUtils.Tiny(row.Crest)}],
					X.Img("ui.marker.star", null, null, 0, 1), WinBlock.Spacer(4), 
					Txt.NormalLeft((system.localization.L)row.Level, 52),
					Txt.NormalLeftEllipsis(system.localization.L.Fixed(row.Name), 340),
					Txt.NormalRight((system.localization.L)row.Score, 118)}]}];
		}

		/// <summary>
		/// Clicking reloads the rating for this button's period. The green light is visible only
		/// while periodIndex equals periodIx, so exactly one button is lit.
		/// </summary>
		private IObj PeriodButton(AVar<int> periodIndex, AVar<List<journal.RatingRow>> ratingData, AVar<int> myPlace,
			AVar<int> myScore, int periodIx, system.localization.L title) {
			return X.Btn("ui.rating.period", () => UpdateRating(periodIndex, ratingData, myPlace, myScore, periodIx), null, null, 0, 36, 0, 0, null, 1, "[Btn]", 1, false)[new IObj[] {
				Txt.Tab(title),
				X.ImgFixed("ui.rating.greenlight", periodIndex.Map(v => v == periodIx), null, null, 0, 0, 0, 0, Anchor.RightMiddle, null, 10, 0, 1, 1, 0, 1, null)}];
		}

		private void UpdateRating(AVar<int> periodIndex, AVar<List<journal.RatingRow>> ratingData, AVar<int> myPlace,
			AVar<int> myScore, int periodIx) {
			// The state is reset before the request. This way rows from the previous period
			// disappear and the "you" area hides (myPlace -1) until the response arrives.
			periodIndex.Set(periodIx);
			ratingData.Set(new List<journal.RatingRow>());
			myPlace.Set(-1);
			myScore.Set(0);
			var query = new global::utils.SimpleJSON.JSONObject();
			query.Add("bossId", _item.Id);
			// Period 0 sends daily with previous false, period 1 sends daily with previous true,
			// and period 2 sends alltime with previous false.
			query.Add("type", periodIx < 2 ? "daily" : "alltime");
			query.Add("previous", periodIx == 1);
			rpc.Rpc.SpinnerQuery("raidBossTop", query, resp => {
						// myPlace must be set before the rows are built, because each row's Me
						// flag compares its place with myPlace.Get(). Built against -1, no row
						// would be highlighted.
						myPlace.Set(resp["myPlace"].AsInt);
						myScore.Set(resp["myDamage"].AsInt);
						// Rows from the response's "top" array are sorted by place before they
						// replace ratingData, so the display order does not depend on the server's
						// order.
						ratingData.Set(resp["top"].AsArray.Children
							.Select(n => {
								var userId = n["userId"].AsInt;
								return new journal.RatingRow(userId, n["place"].AsInt == myPlace.Get(), n["place"].AsInt,
									CrestUtils.Parse(n["emblem"]),
									n["name"].Value, n["damage"].AsInt, false, n["level"].AsInt);
							})
							.OrderBy(r => r.Place)
							.ToList()
						);
					});
		}
	}
}
