/*
 * Builds the village screen as one tree each time Village is called: a background image, a row
 * with one column per collection of the current ship, and a dark area listing the bonuses those
 * collections give. Both lists are taken from SCollection by Select and then ToArray, so their
 * members are fixed when the call is made.
 */
using System.Linq;
using state.assetkey;
using state.items;
using system.localization;
using ui.layout.resource;
using ui.q.lego.@alias;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.layout
{
    /// <summary>
    /// The village: the collections of the player's ship with their levels, and the bonuses they
    /// give together.
    /// </summary>
    public static class VillageUi
    {
        /// <summary>
        /// Each bonus is a pair: First is the bonus item, framed with its tooltip, and Second is
        /// the value passed with that item's TypeId to L.Item.Bonus.Value.
        /// </summary>
        public static IObj Village()
        {
            return X.Div(U.Parent, U.Parent, 0, 0, 96, 160, null, 1, 1, Layer.Menu)[
                X.Img("village.back"),
                X.VDiv(U.Parent, null, 24, 24, 0, 0, 12)[
                    X.HDiv(null, null, 0, 0, 0, 0, 12)[
                        SCollection.CurrentShipMenuItems().Select(c => X.VDiv()[
                            X.Img(c.AssetKeyLarge),
                            Txt.MapText(c.Name()),
                            Txt.Accent(c.NumValue.Map(l => L.Wnd.Level.Short(l)))
                        ]).ToArray()
                    ],
                    Area.Dark()[
                        X.VDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                            Txt.AccentLeft(L.Wnd.Collection.Bonuses.Current),
                            X.HDiv(null, null, 0, 0, 0, 0, 20)[
                                SCollection.CurrentBonuses().Select(b => X.VDiv()[
                                    Frame.SmallWithTooltip(b.First),
                                    Txt.Accent(L.Item.Bonus.Value(b.First.TypeId, b.Second))
                                ]).ToArray()
                            ]
                        ]
                    ]
                ]
            ];
        }
    }
}
