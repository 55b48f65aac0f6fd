/*
 * Builds the level-up window as an Ahoy subclass. The body lists the bonuses granted at the
 * current player level, the title is fixed, and the tape shows the level together with its icon.
 * Each listed bonus is the SBonus state item looked up by the type id from the level data, paired
 * with the raw value from that same data. Ok pops the top window, and Share posts a team-level
 * message under this class's name.
 */
using System.Linq;
using state;
using state.assetkey;
using state.items;
using state.utils;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using utils.lang;

using L = system.localization.L;

namespace ui.layout.windows.ahoy
{
	public class AhoyPlayerLevel : Ahoy
	{
		protected override ui.x.iface.IObj 
		AhoyContent ()
		{
			// Bonuses come from the player level, so this must run after the level has been raised.
			// Movement and attack speed are filtered out and never listed here.
			var bonuses =
				PlayerLevelsInfo
					.GetBonusesForLevel(Pm.Level.NumValue.Get())
				.Select(b => new Pair<SBonus, double>(GameState.OfTypeId<SBonus>(b.First), b.Second))
				.Where(b => b.First.LibItem.TypeId != PermanentId.BonusMovementSpeed && b.First.LibItem.TypeId != PermanentId.BonusAttackSpeed);

			// Each bonus gets one row: the framed item, its name, then a fill spacer that pushes
			// the value text to the right end. The Where filter is lazy, so it first runs when
			// ToArray enumerates it here. An empty result leaves the scroll area blank.
			return
				X
					.VDiv(U.Parent, null, 12, 12, 0, 12, 12)
					[
            Txt.AhoyAccent(L.Wnd.Ahoy.Playerlevel),
            Area.Dark(h: 284)[
              X
                .ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)
                [
                  X
                    .VDiv(U.Parent, null, 0, 0, 0, 0, 12)
                    [
                      bonuses
                        .Select(
                          el =>
                            X
                              .HDiv(U.Parent)
                              [
                                ui.layout.resource.Frame.SmallWithTooltip(el.First),
                                WinBlock.Spacer(12),
                                Txt.AhoyAccent(L.Item.Name(el.First.TypeId)),
                                WinBlock.FillSpacer(),
                                Txt.AhoyAccent(L.Item.Bonus.Value(el.First.TypeId, el.Second))
                              ]
                        )
                        .ToArray()
                    ]
                ]
            ],
					  X
						  .HDiv(null, null, 0, 0, 0, 0, 12)
						  [
							  Btn.AlwaysGreen(
								  L.Btn.Ok,
								  () => {MWindow.Pop();},
								  168
							  ),
							  Btn.AlwaysBlue(
								  L.Btn.Share,
								  () =>
								  {
									  system.fb.Share.Posting.TeamLevel(GetType().Name);
								  },
								  168
							  )
						  ]
					];
		}

		protected override L 
		Title ()
		{
			return L.Wnd.Title.Ahoy.Player.Levelup;
		}

		protected override IObj 
		TapeValue ()
		{	
			// The same player level drives both the icon and the number shown on the tape.
			var playerLevel = GameState.OfTypeId<SResource>(PermanentId.IdPlayerLevel);

			// The label, the tiny-size icon taken from the level item's asset key, and the level
			// number sit side by side in one row.
			return
			X.HDiv(U.Content, null, 0, 0, 0, 0, 8)[
				Txt.AhoyYellow(L.Wnd.Level.Full),
				X.Img(playerLevel.AssetKey(AssetSize.Tiny)),
				Txt.AhoyYellow(playerLevel.NumValue.CastToT())
			];
		}
	}
}
