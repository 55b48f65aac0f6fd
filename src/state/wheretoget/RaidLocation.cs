using state.raid;
using system.localization;
using ui.managers;

namespace state.wheretoget
{
    /// <summary>
    /// A raid boss whose rewards give the item; the button opens the raid.
    /// </summary>
    public class RaidLocation : ItemLocation
    {
        private readonly RaidItem _raid;

        public RaidLocation(RaidItem raid)
        {
            _raid = raid;
        }

        public override ui.x.iface.IObj Content()
        {
            return Row(_raid.LibItem.AssetData.Main, L.Wnd.Howtoget.Raid, L.Btn.Getres.Raid, () =>
            {
                MWindow.PopAll();
                _raid.OpenRaid();
            });
        }
    }
}
