/*
 * Builds the raid defeat popup. The constructor stores the boss health figures, the boss icon and
 * the raid item. MakeContent stacks three tape-headed sections inside a sliced pane: remaining
 * boss health on a right-to-left green bar, the player's damage on a red bar, and a return section
 * with Power-up and Attack buttons. Below these sections is a Map button. After the pane, a
 * looping defeat animation with its title and an anchor animation are layered over the pane's top
 * and bottom.
 */
using state;
using state.raid;
using state.utils;
using ui.managers;
using ui.managers.spam;
using ui.q.lego.@alias;
using ui.q.types;
using ui.x;
using ui.x.prop;
using ui.x.support;
using L = system.localization.L;

namespace ui.layout.windows.ahoy
{
    public class AhoyRaidDefeat : Popup
    {
        /// <summary>
        /// fullHp is the denominator of both labels and both bars, so it must be non-zero; with 0,
        /// the double divisions give infinity or NaN.
        /// </summary>
        public AhoyRaidDefeat(int fullHp, int remainingHp, int myDamage, string bossIcon, RaidItem item) : base(false, false)
        {
            _fullHp = fullHp;
            _remainingHp = remainingHp;
            _myDamage = myDamage;
            _bossIcon = bossIcon;
            _item = item;
            
            // The defeat sound plays as soon as the popup object is constructed, before
            // MakeContent builds anything.
            system.sound.Audio.Defeat();
        }

        /// <summary>
        /// The two animated overlays are added after the pane to the same outer div, one pinned to
        /// the top middle and one to the bottom middle.
        /// </summary>
        protected override ui.x.iface.IObj 
        MakeContent()
        {
            // With fullHp 1200, remainingHp 300 and myDamage 60, the labels read "300/1200" and
            // "60/1200", and the bars fill to 0.25 and 0.05. The Power-up button's condition
            // combines the raid's PowerUp flag with the ruby count, and it holds only while no
            // power-up is active and rubies are at least PowerUpCost.
            return
                X.Div(520, null)
                .Add(
                    X.ImgSliced("ui.wnd.reward.pane", U.Parent, U.Content, 12, 12, 118, 14)
                        .With(
                            X.VDiv(U.Parent, null, 14, 14, 0, 12, 12)
                            .Add(
                                X.Img("ui.wnd.reward.tape")
                                  .With(Txt.AhoyYellow(L.Wnd.Raid.Health)),
                                Area.Dark()
                                    .With(
                                        X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)
                                        .Add(
                                            ui.layout.resource.Frame.Small(_bossIcon),
                                            X.VDiv(U.Parent, null, 0, 0, 2, 0, 6)
                                                .Add(
                                                    Txt.AhoyNormal(L.Fixed(_remainingHp + "/" + _fullHp)),
                                                    X.ProgressGreenRtl(368, _remainingHp * 1.0d / _fullHp)
                                                )
                                        )
                                    )
                                    
                                , X.Img("ui.wnd.reward.tape")
                                      .With(Txt.AhoyYellow(L.Wnd.Raid.Damage))
                                    ,
                                Area.Dark()
                                    .With(
                                        X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)
                                            .Add(
                                                ui.layout.resource.Frame.Small(_bossIcon),
                                                X.VDiv(U.Parent, null, 0, 0, 2, 0, 6)
                                                    .Add(
                                                        Txt.AhoyNormal(L.Fixed(_myDamage + "/" + _fullHp)),
                                                        X.ProgressRed(368, _myDamage * 1.0d / _fullHp)
                                                    )
                                            )
                                    )
                                    
                                , X.Img("ui.wnd.reward.tape")
                                    .With(Txt.AhoyYellow(L.Wnd.Raid.Return))
                                    ,
                                Area.Dark()
                                    .With(
                                        X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)
                                            .Add(
                                                Btn.GreenWithCost(
                                                    L.Btn.Raid.Powerup,
                                                    AFunc<bool>.Of<bool, int>(
                                                        _item.PowerUp,
                                                        (Prop<int>) Pm.Ruby.NumValue,
                                                        (p, r) => !p && r >= RaidItem.PowerUpCost
                                                    ),
                                                    () => _item.DoPowerUp(),
                                                    () =>
                                                    {
                                                        // This callback only reports a ruby shortage; when
                                                        // the condition fails because a power-up is already
                                                        // active, it shows nothing.
                                                        if (Pm.Ruby.NumValue.Get() < RaidItem.PowerUpCost)
                                                            MWindow.Tooltip(L.Notify.No.Rubies);
                                                    },
                                                    Pm.Ruby,
                                                    RaidItem.PowerUpCost,
                                                    width: 220
                                                ),
                                                Btn.AlwaysGreen(
                                                    L.Btn.Raid.Attack,
                                                    () =>
                                                    {
                                                        // Attack returns to the map stage and footer, clears
                                                        // every window and triggers the spam manager before
                                                        // reopening the raid, so any window that OpenRaid
                                                        // pushes is not removed by PopAll. Unlike the Map
                                                        // button, it leaves the header as it is.
                                                        MMain.StageMap();
                                                        MFooter.Navigation(NavigationKind.InMap);
                                                        MWindow.PopAll();
                                                        SpamManager.MetaTrigger();
                                                        _item.OpenRaid(true);
                                                    },
                                                    212
                                                )
                                            )
                                    )

                                ,
                                X.HDiv(null, null, 0, 0, 0, 0, 12)
                                    .With(
                                        Btn.AlwaysGreen(
                                            L.Btn.Map,
                                            () =>
                                            {
                                                // Performs the same return to the map as Attack,
                                                // plus a header reset, but does not reopen the raid.
                                                MMain.StageMap();
                                                MHeader.Default();
                                                MFooter.Navigation(NavigationKind.InMap);
                                                MWindow.PopAll();
                                                SpamManager.MetaTrigger();
                                            },
                                            168
                                        )
                                    )
                            )
                        ),
                    X.DivFixed(0, 0, Anchor.MiddleTop, 0, 60, 0, 0, 0, 0, 4)
                    .Add( 
                        X.AniFixed(   
                            "ani.defeat", 
                            AniConfig.LoopAndWait, 
                            Anchor.Middle, 
                            0, 
                            -124,
                            0, 
                            -1
                        ),
                        X.DivFixed(null, null, null, 0, 10)
                            .With(Txt.AhoyDefeat(L.Wnd.Title.Ahoy.Defeat))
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

        /// <summary>
        /// Full boss health, used as the denominator in both rows.
        /// </summary>
        private readonly int _fullHp;

        /// <summary>
        /// Health still left, shown on the right-to-left green bar.
        /// </summary>
        private readonly int _remainingHp;

        /// <summary>
        /// The player's damage, shown on the red bar.
        /// </summary>
        private readonly int _myDamage;

        /// <summary>
        /// Icon asset key, framed in both the health row and the damage row.
        /// </summary>
        private readonly string _bossIcon;

        /// <summary>
        /// The raid whose PowerUp flag gates the Power-up button and which DoPowerUp and OpenRaid
        /// act on.
        /// </summary>
        private readonly RaidItem _item;
    }
}
