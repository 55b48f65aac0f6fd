/*
 * Builds the popup shown after a raid win: the constructor stores the raid figures and plays the
 * victory sound, and MakeContent lays out an optional damage section, a reward notice and one
 * button that leaves for the stage map. When showDamage is false both damage slots are null
 * children.
 */
using library.item.libraryItem.heroSkillLevels;
using ui.q.lego;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using utils.lang;
using state;
using state.items;
using system;
using system.fb;
using system.net;
using system.localization;
using tutor.runner;
using system.sound;
using ui.managers;
using state.utils;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using Http = system.net.Http;

namespace ui.layout.windows.ahoy
{
	 
	public class AhoyRaidVictory : Popup
	{
		private readonly int _totalHp;
		private readonly int _myDamage;
		private readonly string _bossIcon;
		private readonly bool _showDamage;

		public AhoyRaidVictory(int totalHp, int myDamage, string bossIcon, bool showDamage) : base(false, false)
		{
			_totalHp = totalHp;
			_myDamage = myDamage;
			_bossIcon = bossIcon;
			_showDamage = showDamage;
			// The victory sound plays as soon as the popup object is constructed.
			Audio.Victory();
		}

		protected override IObj MakeContent()
		{
			// The progress fraction multiplies by 1d so the division is done in floating point,
			// e.g. 250 damage of 1000 HP gives 0.25 rather than integer 0.
			var ahoy =
				X.ImgSliced("ui.wnd.reward.pane", U.Parent, U.Content, 12, 12, 118, 14)[
					X.VDiv(U.Parent, null, 12, 12, 0, 12, 12)[
						_showDamage
							? X.Img("ui.wnd.reward.tape")[Txt.AhoyYellow(L.Wnd.Raid.Damage)]
							: null,
						_showDamage
							? 
							Area.Dark(null, null)
							[
								X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
									X.Img("ui.frame.small2")[
										X.Img(_bossIcon)
									],
									X.VDiv(U.Parent, null, 0, 0, 2, 0, 6)
									[
										Txt.AhoyNormal(L.Fixed(_myDamage+"/"+_totalHp)),
										X.ProgressBar(368, new AVar<double>(_myDamage*1d/_totalHp))
									]
								]
							] 
							: null,
						X.Img("ui.wnd.reward.tape")[Txt.AhoyYellow(L.Wnd.Raid.Reward)],
						Area.Dark(U.Parent, U.Content)
						[
							Txt.AhoyAccentMultilineCenter(L.Wnd.Raid.Wait, U.Parent)
						],
						Btn.AlwaysGreen(L.Btn.Great, () =>
						{
							// The main view, header and footer are switched to the map state
							// before every window is popped, and the spam trigger runs last.
							MMain.StageMap();
							MHeader.Default();
							MFooter.Navigation(NavigationKind.InMap);
							MWindow.PopAll();
							ui.managers.spam.SpamManager.MetaTrigger();
						})
					]
				];

			// The 520-wide root stacks the pane with two fixed overlays, a looping victory
			// animation with the title at the top and an anchor animation at the bottom.
			return X.Div(520)[
				ahoy,
				X.DivFixed(0, 0, Anchor.MiddleTop, 0, 60, 0, 0, 0, 0, 4)[
						X.AniFixed("ani.victory", AniConfig.LoopAndWait, Anchor.Middle, 0, -124, 0, -1),
						X.DivFixed(null, null, null, 0, 10, 0, 0, 0, 0, 1)[
							Txt.AhoyVictory(L.Wnd.Title.Ahoy.Victory)
						]
					],
				X.DivFixed(0, 0, Anchor.MiddleBottom, 0, 0, 0, 0, 0, 0, 4)
					[X.AniFixed("ani.anchor", AniConfig.LoopAndWait, Anchor.Middle, 0, 64, 0, 1)]
			];
		}
	}
}
