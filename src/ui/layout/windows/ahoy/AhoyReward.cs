/*
 * Builds the popups shown after ahoy events. AhoyUpgrade is a template whose AhoyContent calls the
 * abstract NowAvailable once and draws each triplet as a row of item frame, name and value,
 * followed by OK and Share buttons. AhoyReward and AhoySkillUp supply the title, tape and rows,
 * and may override ShareAction and ShowNowAvailableText. AhoyVictory stands apart: it lists
 * mission rewards plus an optional bonus unlocked by a rewarded video, with one shared state
 * variable driving which parts and buttons are visible.
 */
using System.Collections.Generic;
using System.Linq;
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
using state.video;
using system;
using system.fb;
using system.net;
using system.localization;
using tutor.runner;
using tutor.tag;
using system.sound;
using ui.managers;
using ui.layout.resource;
using state.utils;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using Debug = UnityEngine.Debug;
using Http = system.net.Http;

namespace ui.layout.windows.ahoy
{
	 
	/// <summary>
	/// Shows a list of received reward items through the AhoyUpgrade layout.
	/// </summary>
	public class AhoyReward : AhoyUpgrade
	{
		private readonly List<api.R.RewardItem> _reward;

		public AhoyReward(List<api.R.RewardItem> reward)
		{
			_reward = reward;
		}

		protected override L Title() {
			return L.Wnd.Title.Congratulation;
		}

		protected override IObj TapeValue() {
			return X.HDiv(U.Content, null, 0, 0, 0, 0, 8)
				[Txt.AhoyYellow(L.Wnd.Ahoy.Quest.Reward)];
		}

		/// <summary>
		/// Each reward becomes one row: the item found by its type id, that item's name, and the
		/// amount cast to L.
		/// </summary>
		protected override List<Triplet<Item, L, L>> NowAvailable()
		{
			return _reward.Select(r =>
				new Triplet<Item, L, L> {
					First = GameState.OfTypeId(r.TypeId),
					Second = GameState.OfTypeId(r.TypeId).Name(),
					Third = (L) r.Amount
				}).ToList();
		}

		/// <summary>
		/// Reward rows are shown without the "available now" heading.
		/// </summary>
		protected override bool ShowNowAvailableText()
		{
			return false;
		}
	}

	public class AhoySkillUp : AhoyUpgrade
	{


		private readonly SSkill _skill;

		public AhoySkillUp(SSkill skill)
		{
			_skill = skill;
		}

		protected override L Title() {
			return L.Wnd.Title.Ahoy.Skillup;
		}

		/// <summary>
		/// The tape shows the level label followed by the skill's current numeric value.
		/// </summary>
		protected override IObj TapeValue() {
			return X.HDiv(U.Content, null, 0, 0, 0, 0, 8)
				[Txt.AhoyYellow(L.Wnd.Level.Full), Txt.AhoyYellow(_skill.NumValue.CastToT())];
		}

		protected override List<Triplet<Item, L, L>> NowAvailable()
		{
			var level = _skill.NumValue.Get();
			// The skill's library data must contain an entry for the current level; Find returns
			// null otherwise and reading Params throws.
			var pars = _skill.LibItem.Levels.Find(l=>l.Level==level).Params;
			var list = new List<Triplet<Item, L, L>>();
			// Parameter numbers passed to localization are 1-based, so a skill with three params
			// yields rows for params 1, 2 and 3.
			for (var i = 0; i < pars.Count; i++)
			{
				var par = pars[i];
				list.Add(new Triplet<Item, L, L>{
					First = _skill, 
					Second = L.Skill.Param.Name(_skill.TypeId, i+1),
					Third = L.Skill.Param.Value(_skill.TypeId, i+1, par)});
			}
			return list;
		}

		protected override void ShareAction()
		{
			// Skill-up posts a hero-level share tagged with the runtime class name instead of the
			// common share.
			Share.Posting.HeroLevel(GetType().Name);
		}
	}
	
	public abstract class AhoyUpgrade : Ahoy
	{
		protected abstract List<Triplet<Item, L, L>> NowAvailable();


		protected override IObj AhoyContent()
		{
			// NowAvailable is called once per content build, and its list is turned into rows in
			// order.
			var available = NowAvailable();
			
			return 
				X.VDiv(U.Parent, null, 12, 12, 0, 12, 12)[
					X.Div(ShowNowAvailableText().Bool())
						[Txt.AhoyAccent(L.Wnd.Ahoy.Available.Now)],
					Area.Dark(null, null)
					[X.VDiv(U.Parent, null, 0, 0, 0, 0, 12)[available
						.Select(el => X.HDiv(U.Parent, null, 0, 0, 0, 0, 0)[
							Frame.SmallWithTooltip(el.First),
							WinBlock.Spacer(12),
							Txt.AhoyAccent(el.Second),
							WinBlock.FillSpacer(),
							Txt.AhoyAccent(el.Third)
						]).ToArray()]],
					X.HDiv(null, null, 0, 0, 0, 0, 12)[
						TagStorage.Tag(Btn.AlwaysGreen(L.Btn.Ok, MWindow.Pop), "ok"),
						Btn.AlwaysBlue(L.Btn.Share, ShareAction)
					]
				];
		}

		/// <summary>
		/// Default share used by subclasses that do not override it, tagged with the runtime class
		/// name.
		/// </summary>
		protected virtual void ShareAction()
		{
			Share.CommonShare(GetType().Name);
		}

		protected virtual bool ShowNowAvailableText()
		{
			return true;
		}
	}
	
	 
	public class AhoyVictory : Popup
	{
		private readonly List<Pair<int, int>> _rewards;
		private readonly List<Pair<int, int>> _bonus;
		private readonly int _missionId;
		private readonly int _attemptId;
		/// <summary>
		/// Bonus state: 0 means no bonus offered, 1 means a bonus is offered but not yet claimed, 2
		/// means it was claimed after a successful video. The layout shows the bonus section for
		/// values above 0, the check marker at 2, the share button whenever the value is not 1 and
		/// the video button only at 1.
		/// </summary>
		private readonly AVar<int> _bonusState = new AVar<int>(0);

		public AhoyVictory(List<Pair<int, int>> rewards, List<Pair<int, int>> bonus, int missionId, int attemptId) : base(false, false)
		{
			Video.CheckNow();
			
			_rewards = rewards;
			_bonus = bonus;
			_missionId = missionId;
			_attemptId = attemptId;
			
			// A bonus is offered only if the bonus list is non-empty and a mission bonus video is
			// available; e.g. two bonus items but no video leave the state at 0 and hide the whole
			// section.
			if(bonus.Count==0 || !Video.HasMissionBonusVideo.Get())
				_bonusState.Set(0);
			else 
				_bonusState.Set(1);
			Audio.Victory();
		}

		protected override IObj MakeContent()
		{
			var rewardFrames = new List<IObj>();
			// Each reward frame gets its animation offset by index * 0.2, so the third frame is
			// offset by 0.4.
			for (var index = 0; index < _rewards.Count; index++)
			{
				var reward = _rewards[index];
				rewardFrames.Add(
				X.VDiv()[
					Frame.SmallWithTooltip(GameState.OfTypeId(reward.First))[
						X.AniFixed("ani.ahoy_frame", new AniConfig(12, AniMode.SingleLoop, index * 0.2), null, 0, 0, 0, 10)
					],
					Txt.AhoyNormal((L) reward.Second)
				]
				);
			}
			
			var bonusFrames = new List<IObj>();
			// The bonus frame objects are kept apart so the video callback can add animations to
			// them later; they start without one.
			var frames = new List<IObj>();
			for (var index = 0; index < _bonus.Count; index++)
			{
				var reward = _bonus[index];
				IObj frame;
				bonusFrames.Add(
					X.VDiv()[
						frame = Frame.SmallWithTooltip(GameState.OfTypeId(reward.First)),
						Txt.AhoyNormal((L) reward.Second)
					]
				);
				frames.Add(frame);
			}

			var rewardArea = X.ImgSliced("ui.area.dark", U.Parent, U.Content, 0, 0, 0, 0)[
				X.GridDiv(464, U.Content, 5, 64, 92, 20)[rewardFrames.ToArray()]
			];
			
			var bonusArea = X.ImgSliced("ui.area.dark", U.Parent, U.Content, 0, 0, 0, 0)[
				X.GridDiv(464, U.Content, 5, 64, 92, 20)[bonusFrames.ToArray()]
			];
			
			var ahoy =
				X.ImgSliced("ui.wnd.reward.pane", U.Parent, U.Content, 12, 12, 118, 14)[
					X.VDiv(U.Parent, null, 12, 12, 0, 12, 12)[
						X.Img("ui.wnd.reward.tape")[Txt.AhoyYellow(L.Wnd.Mission.Rewards)],
						rewardArea,
						X.VDiv(_bonusState.Map(v=>v > 0), null, null, 0, 0, 0, 0, 12)
						[
							X.Img("ui.wnd.reward.tape")[
								X.HDiv(null, null, 0, 0, 0, 0, 12)[
									X.Img("mission.marker.check", _bonusState.Map(v => v == 2)),
									Txt.AhoyYellow(L.Wnd.Mission.Bonus)
								]
							],
							bonusArea
						],
						X.HDiv(null, null, 0, 0, 0, 0, 12)[
							Btn.AlwaysGreen(L.Btn.Ok, () =>
							{
								// The OK handler pops all windows and restores the map views
								// before completing the mission, and only then checks the player
								// level, opening the level-up window when that check returns true.
								MWindow.PopAll();
								MMain.LastRegion();
								MHeader.Default();
								MFooter.Navigation(NavigationKind.InMap);
								
								Scenarios.CompleteMission(_missionId);
								ui.managers.spam.SpamManager.MetaTrigger();
								
								if (PlayerLevelsInfo.SetAndCheckPlayerLevel())
								{
									MWindow.PlayerLevelUp();
								}
							}),
							X.BtnSliced("ui.btn.blue", _bonusState.Map(v => v != 1), () =>
							{
								Share.Posting.MissionWin(GetType().Name);
							}, 168)[
								Txt.BtnBlue(L.Btn.Share)
							],
							X.BtnSliced("ui.btn.blue", _bonusState.Map(v => v == 1), () =>
							{
								// On failure an error is shown and the state stays 1, so the video
								// button remains available. On success the state becomes 2, which
								// hides the video button, shows share and the check marker, and
								// gives the bonus frames the same staggered animation as the
								// reward frames.
								GameState.RewardVideoState.WatchVideo("missionBonus", _attemptId.ToString(), success =>
								{
									if (!success)
									{
										MWindow.Notify(L.Wnd.Title.Error, L.Notify.Ad.Unsuccessful);
										return;
									}

									_bonusState.Set(2);
									for (var index = 0; index < frames.Count; index++)
									{
										frames[index].Add(X.AniFixed("ani.ahoy_frame", new AniConfig(12, AniMode.SingleLoop, index * 0.2), null, 0, 0, 0, 10));
									}
									
								});
							}, 268)[
								X.HDiv(U.Parent, null, 0, 0, 0, 0, 4)[
									Txt.BtnBlue(L.Btn.Getbonus),
									X.Img("ui.video")
								],
								X.ImgFixed("ui.marker.videocount", null, null, 0, 0, 0, 0, Anchor.RightTop, null, -8, -8)[
									Txt.SmallerLight(Video.AvailableMissionBonusVideoCount.CastToT())
								]
							]
						]
					]
				];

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
