using state.assetkey;
using state.items;
using system.localization;
using ui.managers;

namespace state.wheretoget
{
    /// <summary>
    /// A mission that gives the item; the button opens its region, unless the mission is locked.
    /// </summary>
    public class MissionLocation : ItemLocation
    {
        private readonly SMission _mission;

        public MissionLocation(Item mission)
        {
            _mission = (SMission) mission;
        }

        public override ui.x.iface.IObj Content()
        {
            var open = _mission.IsAvailable() && _mission.IsStageAvailable();
            return Row(_mission.AssetKey(AssetSize.Tiny), open ? _mission.Name() : L.Wnd.Howtoget.Mission.Locked, L.Btn.Getres.Mission,
                open ? () =>
                {
                    MWindow.PopAll();
                    MMain.RegionMap(_mission.LibItem.StageId);
                } : null);
        }
    }
}
