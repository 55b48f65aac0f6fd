using System.Collections.Generic;
using System.Linq;
using library.item.libraryItem.hero;
using state;
using state.assetkey;
using state.items;
using state.raid;
using state.utils;
using system.localization;
using system.storage;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.layout.windows.raid {
	/// <summary>
	/// Hero picker for a raid. The team is a list of hero TypeIds capped at five by the add
	/// buttons and portraits, filtered by class, and saved to local storage when the raid starts.
	/// </summary>
	public class RaidTeam : UntabbedWindow {
		readonly RaidItem _item;

		/// <summary>
		/// These are static, so the filters, list and selection persist across window instances.
		/// The constructor overwrites Team each time it opens.
		/// </summary>
		static readonly AVar<bool> ShowSupport = new AVar<bool>(true);
		static readonly AVar<bool> ShowRange = new AVar<bool>(true);
		static readonly AVar<bool> ShowWarrior = new AVar<bool>(true);
		static readonly AVar<List<SHero>> HeroList = new AVar<List<SHero>>(null);
		static readonly AVar<List<int>> Team = new AVar<List<int>>(new List<int>());
		/// <summary>
		/// Full turns true at five members. HeroButton then disables adding, but removing stays
		/// allowed.
		/// </summary>
		static readonly Prop<bool> Full = Team.Map(v => v.Count >= 5);

		public RaidTeam(RaidItem item) {
			_item = item;

			var t = LocalStorage.RaidTeam;
			// Any negative id in the saved raid team makes the code fall back to a copy of the
			// main team list, which the picks here leave as it is.
			if (t.Any(i => i < 0)) {
				t = new List<int>(LocalStorage.Team.Get());
			}

			// Every hero's check mark is reset from the loaded list, so marks left over from a
			// previous opening do not linger.
			foreach (var hero in GameState.ListAll<SHero>()) {
				hero.TempTeamMark.Set(t.Contains(hero.TypeId));
			}

			Team.Set(t);
		}

		protected override int Width() {
			return 552;
		}

		protected override int Height() {
			return 844;
		}

		protected override L Title() {
			return L.Wnd.Title.Raidteam;
		}

		IObj HeroFrame(SHero hero) {
			return X.Btn("ui.frame.metal", () => ToggleHero(hero))[
				X.Img(hero.AssetKey(AssetSize.Normal)),
				X.ImgFixed("ui.marker.check", hero.TempTeamMark, null, null, 0, 0, 0, 0, Anchor.RightTop, null, 0, 0, 1, 1, 0, 2),
				X.ImgSlicedFixed("village.level_bar", 128, null, 0, 0, 0, 0, Anchor.MiddleBottom, 0, 4, 1, 1, 2)[
					X.ImgFixed(hero.ClassAssetKey, null, null, 0, 0, 0, 0, Anchor.LeftMiddle, null, 2.0, -2.0, 1, 1, 0, 1),
					X.HDivFixed(U.Parent, null, 20, 0, 0, 4, 6)[
						X.Img("ui.rating.lightstar"),
						Txt.SmallerLight(hero.Level.ValueFormatted),
						X.Img("ui.marker.team.mastery"),
						Txt.SmallerLight(hero.Tier.NumValue.Map(L.Hero.Tier.Letter))
					]
				]
			];
		}

		/// <summary>
		/// The list is mutated in place and set again so that listeners on Team, such as Full,
		/// recompute. The mark is flipped last to mirror the list. A full team takes no one more,
		/// whether the portrait or the add button is tapped.
		/// </summary>
		void ToggleHero(SHero hero) {
			var visible = hero.TempTeamMark.Get();
			if (!visible && Full.Get()) return;
			var t = Team.Get();
			if (visible) {
				t.Remove(hero.TypeId);
			}
			else {
				t.Add(hero.TypeId);
			}

			Team.Set(t);
			hero.TempTeamMark.Set(!visible);
		}

		IObj HeroButton(SHero hero) {
			// Enabled when the team is not full or this hero is already in it. For example, at 5
			// of 5 only members can be toggled, which removes them.
			return Btn.Blue(hero.TempTeamMark.Map(v => v ? L.Btn.Hero.From.Team : L.Btn.Hero.To.Team),
				AFunc<bool>.Of<bool, bool>(Full, hero.TempTeamMark, (a, b) => !a || b),
				() => ToggleHero(hero), 144);
		}

		IObj ClassSelector(AVar<bool> showEntry, string assetKey) {
			return X.BtnSliced("ui.area.light", () => {
				showEntry.Set(!showEntry.Get());
				UpdateHeroList();
			}, U.Parent, U.Content, 12, 12, 12, 12)[
				X.HDiv(84, null, 0, 0, 0, 0, 12)[
					X.Img(assetKey),
					X.ImgSliced("ui.area.light", 24, 24)[
						X.Img("mission.marker.check", showEntry)
					]
				]
			];
		}

		void UpdateHeroList() {
			var showSupport = ShowSupport.Get();
			var showRange = ShowRange.Get();
			var showWarrior = ShowWarrior.Get();
			// With every class filter off, all classes are shown instead of none.
			var all = !showSupport && !showRange && !showWarrior;
			HeroList.Set(GameState.ListAll<SHero>()
				.Where(h => h.Level.NumValue.Get() > 0)
				.Where(h => {
					var heroClass = h.LibItem.HeroPirateClass;
					return heroClass == HeroPirateClass.Support && (showSupport || all)
					       || heroClass == HeroPirateClass.Range && (showRange || all)
					       || heroClass == HeroPirateClass.Warrior && (showWarrior || all);
				})
				.OrderByDescending(h => h.Level.NumValue.Get())
				.ThenBy(h => h.LibItem.Sorting)
				.ToList()
			);
		}

		protected override IObj WindowContent() {
			// The list is rebuilt on each build so it reflects the current filters and hero
			// levels.
			UpdateHeroList();
			var raidTokens = Pm.RaidToken.NumValue;

			return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 12)[
				X.HDiv(U.Parent, U.Content, 0, 0, 0, 0, 12)[
					ClassSelector(ShowSupport, "ui.equipment.class.support"),
					ClassSelector(ShowRange, "ui.equipment.class.shooter"),
					ClassSelector(ShowWarrior, "ui.equipment.class.warrior")
				],
				Area.Light(U.Parent, U.Parent)[
					X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
						X.GridDiv(U.Parent, U.Content, 3, 140, 204, 6, 6, 0, 0, 12, 12, Anchor.MiddleTop)[
							HeroList.Repeat(hero =>
								X.VDiv(140, 204, 0, 0, 0, 0, 4)[
									HeroFrame(hero),
									HeroButton(hero)
								])
						]
					]
				],
				X.Div(null, null, 0, 0, 0, 0, null, 1, 1, 10)[
					Btn.GreenWithCost(L.Btn.Tobattle, raidTokens.Map(v => v >= 1), SaveAndGo, MWindow.BuyRaidTokens, Pm.RaidToken, 1, 160)
				]
			];
		}

		void SaveAndGo() {
			// The team is saved before starting so the next opening restores this selection.
			LocalStorage.RaidTeam = Team.Get();
			_item.Start(Team.Get());
		}
	}
}
