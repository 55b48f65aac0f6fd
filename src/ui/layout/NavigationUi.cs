/*
 * Builds the bottom navigation footer as one declarative tree: a full-size div holding a sliced
 * footer image, a spaced horizontal row of window buttons, and fixed buttons for settings, chat,
 * mail and ratings. Each button's marker images are bound to game-state markers. The
 * NavigationKind argument picks the last row button: in the village it leads to the stage map,
 * otherwise back to the village. Its handler switches the main scene, pops every window and calls
 * MFooter.Navigation with the opposite kind, so the next panel offers the way back.
 */
using state;
using ui.managers;
using ui.q.types;
using system.localization;
using ui.x;
using ui.x.support;
using ui.x.iface;
using ui.x.prop;
using tutor.tag;
using static ui.x.X;
using ui.layout.utils;

namespace ui.layout
{
	public static class NavigationUi
	{
		/// <summary>
		/// The quests button stacks two markers at the same corner, new at zIndex 2 and ready at
		/// zIndex 3, so when both are shown the ready marker is ordered above the new one.
		/// </summary>
		public static IObj NavPanel(NavigationKind kind) => Div(U.Parent, U.Parent, zIndex: 10000)
		[
			ImgSlicedFixed("ui.marginal.footer.back", U.Parent, null, 0, 0, 0, 0, Anchor.MiddleBottom)
			[
				HDiv(U.Parent, U.Parent, 0, 0, 0, 0, spacing: 22)
				[
					Btn("ui.nav.team", MWindow.Team).Tag("team")[
						ImgFixed("ui.marker.exclaim", GameState.MarkerManager.HeroMarker, anchor: Anchor.RightTop),
						ImgFixed("ui.area.button", anchor: Anchor.MiddleBottom, y: -8)
							[Txt.SmallerLight(L.Nav.Team)]
					],
					Btn("ui.nav.quests", MWindow.DailyQuests).Tag("quests")[
						ImgFixed("ui.marker.new", GameState.MarkerManager.QuestsNewMarker, anchor: Anchor.RightTop, zIndex: 2),
						ImgFixed("ui.marker.exclaim", GameState.MarkerManager.QuestsReadyMarker, anchor: Anchor.RightTop, zIndex: 3),
						ImgFixed("ui.area.button", anchor: Anchor.MiddleBottom, y: -8)
							[Txt.SmallerLight(L.Nav.Quests)]
					],
					Btn("ui.nav.shop", MWindow.Shop)[
						ImgFixed("ui.marker.exclaim", GameState.MarkerManager.ShopMarker, anchor: Anchor.RightTop),
						ImgFixed("ui.area.button", anchor: Anchor.MiddleBottom, y: -8)
							[Txt.SmallerLight(L.Nav.Shop)]
					],
					Btn("ui.nav.clan", () =>
					{
						// Popping first means the clan window opens on an empty window stack
						// instead of above whatever was open.
						MWindow.PopAll();
						MWindow.Clan();
					})[
						ImgFixed("ui.marker.exclaim", Gs.ClanHelp.Marker, anchor: Anchor.RightTop),
						ImgFixed("ui.area.button", anchor: Anchor.MiddleBottom, y: -8)
							[Txt.SmallerLight(L.Nav.Clans)]
					],
					kind == NavigationKind.InVillage
					?
					Btn("ui.nav.map", () =>
					{
						// Order is scene, then windows, then footer; passing InMap makes the
						// rebuilt footer show the village button instead of this one.
						MMain.StageMap();
						MWindow.PopAll();
						MFooter.Navigation(NavigationKind.InMap);
					}).Tag("map")[
						ImgFixed("ui.area.button", anchor: Anchor.MiddleBottom, y: -8)
							[Txt.SmallerLight(L.Nav.Map)]
					]
					:
					Btn("ui.nav.ship", () =>
					{
						// Mirror of the map handler; InVillage brings the map button back.
						MMain.Village();
						MWindow.PopAll();
						MFooter.Navigation(NavigationKind.InVillage);
					}).Tag("village")[
						ImgFixed("ui.area.button", anchor: Anchor.MiddleBottom, y: -8)
							[Txt.SmallerLight(L.Nav.Village)]
					]
				],
				BtnFixed("ui.settings.gear.small", MWindow.Config, anchor: Anchor.RightTop, x: 12, y: -20, zIndex: 1),
				BtnFixed("ui.chat.icon", MWindow.Chat, anchor: Anchor.LeftTop, x: 12, y: -84, zIndex: 120)
					[ImgFixed("ui.chat.marker", GameState.ChatState.Marker, anchor: Anchor.RightTop, x: -4, y: -4)],
				BtnFixed("ui.chat.mail", () => MWindow.Mail(), anchor: Anchor.LeftTop, x: 12, y: -168, zIndex: 120)
					[ImgFixed("ui.chat.marker", Gs.Mail.Marker, anchor: Anchor.RightTop, x: -4, y: -4)],
				BtnFixed("ui.chat.journal", MWindow.Ratings, anchor: Anchor.LeftTop, x: 12, y: -252, zIndex: 120)
					[ImgFixed("ui.chat.marker", GameState.MarkerManager.MenuJournalMarker, anchor: Anchor.RightTop, x: -4, y: -4)]
			]
		];
	}
}
