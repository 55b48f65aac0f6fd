/*
 * Builds the congratulation window for a newly obtained ship by filling in the three hooks of its
 * Ahoy base: the body, the title and the tape text. The body stacks the ship's preview image with
 * its name on a button plate, a tape heading, a horizontally scrolling strip of the current
 * collection bonuses, and Ok and Share buttons. Ok pops the top window, and Share posts under this
 * class's name.
 */
using System.Linq;
using system.localization;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.prop;
using ui.x.support;
using utils.lang;

namespace ui.layout.windows.ahoy
{
	public class AhoyNewShip : Ahoy
	{
		protected override ui.x.iface.IObj
		AhoyContent ()
		{
			// The ship id is read from the ship item and used both for the preview image key and
			// the ship name, so that item must hold a valid ship id.
			var shipId = state.GameState.OfTypeId(state.PermanentId.IdShip).NumValue.Get();

			// The image key and the displayed name both use the ship id, so an id of 3 gives the
			// key "village.preview.x3". Each bonus pair becomes a column holding the framed bonus
			// item from First and its value text, built from the item's type id and Second.
			return
				X
					.VDiv(U.Parent, null, 12, 12, 6, 12)
					[
						X.Img("village.preview.x" + shipId)[
							X.ImgFixed("ui.area.button", null, null, 0, 0, 0, 0, Anchor.MiddleBottom, null, 0, -14)[
								Txt.SmallerLight(L.Item.Ship.Name(shipId))
							]
						],
						WinBlock.Spacer(24),
						X.Img("ui.wnd.reward.tape", zIndex: 10)[
							Txt.AhoyYellow(L.Wnd.Collection.Bonuses.Current)
						],
            WinBlock.Spacer(12),
            Area.Dark(h: 114)[
              X.ScrollBox(U.Parent, U.Content, Anchor.LeftMiddle)[
                X
                  .HDiv(null, null, 0, 0, 0, 0, 20)
                  [
                    state
                    .items
                    .SCollection
                    .CurrentBonuses()
                    .Select(
                      b =>
                        X
                          .VDiv()
                          [
                            ui.layout.resource.Frame.SmallWithTooltip(b.First),
                            Txt.AhoyNormal(L.Item.Bonus.Value(b.First.TypeId, b.Second))
                          ]
                    )
                    .ToArray()
                  ]
              ]
            ],
            WinBlock.Spacer(12),
					  X
					    .HDiv(null, null, 0, 0, 0, 0, 12)
					    [
						    tutor.tag.TagStorage.Tag(
							    Btn.AlwaysGreen(
								    L.Btn.Ok,
								    () => {MWindow.Pop();},
								    168
							    ),
							    "ok"
						    ),
						    Btn.AlwaysBlue(
							    L.Btn.Share,
							    () =>
							    {
								    // GetType().Name returns the runtime type name, so a subclass
								    // of this window would share under its own name.
								    system.fb.Share.CommonShare(this.GetType().Name);
							    },
							    168
						    )
					    ]
					];
		}

		protected override L
		Title ()
		{
			return L.Wnd.Title.Congratulation;
		}

		protected override ui.x.iface.IObj
		TapeValue ()
		{
			return Txt.AhoyYellow(L.Wnd.Ahoy.Ship.New);
		}
	}
}
