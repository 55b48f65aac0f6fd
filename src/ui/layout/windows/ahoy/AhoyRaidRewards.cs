/*
 * Builds the raid victory popup from a JSON node passed in at construction, and plays the victory
 * sound on construction. MakeContent reads the "top", "fullHp", "inflictedDamage" and "rewards"
 * keys of that node. The pane shows a scrolling participant list, a tape with the player's damage,
 * a grid of rewards, and Ok and Share buttons. A looping victory animation with its title and an
 * anchor animation are layered over the pane's top and bottom.
 */
using System.Linq;
using state;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.prop;
using ui.x.support;
using utils.SimpleJSON;
using L = system.localization.L;

namespace ui.layout.windows.ahoy
{
	public class AhoyRaidRewards : Popup
	{
		/// <summary>
		/// MakeContent expects "rewards" to be an array of objects with typeId and amount, and
		/// "top" to be an array of objects with emblem, level, name and damage. It also expects
		/// "fullHp" and "inflictedDamage" to be numbers.
		/// </summary>
		private readonly JSONNode _raidInfo;

		public AhoyRaidRewards(JSONNode raidInfo) : base(false, false)
		{
			_raidInfo = raidInfo;
			
			system.sound.Audio.Victory();
        }

		protected override ui.x.iface.IObj 
		MakeContent()
		{
			// The reward grid is built first and placed later as area, below the damage tape. Each
			// reward frame gets a one-loop highlight animation whose delay is its index times 0.2,
			// so the rewards light up in turn; index 4, for example, gets a delay of 0.8.
			var area =
				X.ImgSliced("ui.area.dark")
					.With(
						X.GridDiv(464, U.Content, 5, 64, 92, 20, 0, 12, 12, 24, 12, Anchor.LeftTop)
						.Add(
							_raidInfo["rewards"].AsArray.Children.Select(
								(c, i) =>
								{
									var typeId = c["typeId"].AsInt;
									var amount = c["amount"].AsInt;
									return
										X.VDiv()
											.Add(
												ui.layout.resource.Frame.SmallWithTooltip(GameState.OfTypeId(typeId))
												.With(
													X.AniFixed(
														"ani.ahoy_frame",
														new AniConfig(
															rate: 12,
															mode: AniMode.SingleLoop,
															delay: i * 0.2),
														default(Anchor),
														0,
														0,
														0,
														10
													)
												)
												,
												Txt.AhoyNormal(amount)
											);
								}
							).ToArray()
						)
					);

			return
				X.Div(520, null)
					.With(
						X.ImgSliced("ui.wnd.reward.pane", U.Parent, U.Content, 12, 12, 118, 14)
							.With(
								X.VDiv(U.Parent, null, 12, 12, 0, 12, 12)
									.Add(
										X.Img("ui.wnd.reward.tape")
											.With(Txt.AhoyYellow(L.Wnd.Raid.Participants)),
										X.ImgSliced("ui.area.dark", U.Parent, U.Content, 0, 0, 12, 12)
											.With(
												X.ScrollBox(U.Parent, 336, Anchor.MiddleTop)
													.With(
														X.VDiv(U.Parent, U.Content, 0, 0, 0, 0, 8)
															.Add(
																_raidInfo["top"].AsArray
																	.Children
																	.Select(
																		(c, i) =>
																		{
																			// When CrestUtils.Parse returns -1, the crest cell
																			// gets null content. The cell stays 36 wide either
																			// way, so the rows remain aligned.
																			var emblem = layout.windows.clans.CrestUtils.Parse(c["emblem"]);
																			// The rank shown is the index plus 1, so the order
																			// of "top" is taken as the ranking. Each damage bar
																			// fills to damage divided by "fullHp", so 250
																			// against 1000 gives 0.25; a zero fullHp gives
																			// infinity or NaN.
																			return
																			X.VDiv(U.Parent, U.Content, 0, 0, 0, 0, 8)
																				.Add(
																					X.HDiv(U.Parent)
																						.Add(
																							X.Div(36)
																								.With(Txt.AhoyNormal(i + 1)),
																							X.Div(36)
																								.With(
																									emblem == -1
																										? null
																										: layout.windows.clans
																											.CrestUtils
																											.Tiny(emblem)
																								),
																							X.Img("ui.rating.lightstar"),
																							WinBlock.Spacer(4),
																							Txt.AhoyNormalLeft(c["level"].AsInt, 54),
																							Txt.AhoyNormalLeftEllipsis(L.Fixed(c["name"].Value), 220),
																							WinBlock.FillSpacer()
																						),
																					X.HDiv(U.Parent, null, 36)
																						.Add(
																							X.Div(36)
																								.With(X.Img("ui.rating.damage")),
																							WinBlock.Spacer(8),
																							X.ProgressGreen(292, c["damage"].AsInt * 1.0d / _raidInfo["fullHp"].AsInt),
																							WinBlock.Spacer(8),
																							Txt.AhoyNormalLeft(c["damage"].AsInt)
																						)
																				);
																		}
																	)
																    .ToArray()
															)
													)
											),
										X.Img("ui.wnd.reward.tape")
											.With(
												X.HDiv(null, null, 0, 0, 0, 0, 8)
													.Add(
														X.Img("ui.rating.damage"),
														Txt.AhoyYellow(_raidInfo["inflictedDamage"].AsInt),
														Txt.AhoyYellow(L.Wnd.Raid.My.Damage)
													)
											),
										area,
										X.HDiv(null, null, 0, 0, 0, 0, 12)[
											Btn.AlwaysGreen(
												L.Btn.Ok,
												MWindow.Pop,
												168
											),
											Btn.AlwaysBlue(
												L.Btn.Share,
												() =>
												{
													// This popup shares under the fixed key
													// "raidBossReward" rather than under its type name.
													system.fb.Share.CommonShare("raidBossReward");
												},
												168
											)
										]
									)
							)
					)
                .Add(
				    X.DivFixed(0, 0, Anchor.MiddleTop, 0, 60, 0, 0, 0, 0, 4)
                      .Add( 
                          X.AniFixed(   
                              "ani.victory", 
                              AniConfig.LoopAndWait, 
                              Anchor.Middle, 
                              0, 
                              -124,
                              0, 
                              -1
                          ),
                          X.DivFixed(null, null, null, 0, 10)
                              .With(Txt.AhoyVictory(L.Wnd.Title.Ahoy.Victory))
                      ),
                      X.DivFixed(0, 0, Anchor.MiddleBottom, 0, 0, 0, 0, 0, 0, 4)
                      .With( 
                          X.AniFixed(   
                          "ani.anchor", 
                          AniConfig.LoopAndWait, 
                          Anchor.Middle, 
                          0, 
                          64
                          )
                      )
				);
		}

	}
}
