using state.items;
using system.localization;
using ui.managers;
using ui.q.lego.@alias;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.support;

namespace ui.layout.windows.mission
{
    /// <summary>
    /// Before a mission: its goals in the header, the team's skills in the footer, and the button
    /// that starts the battle.
    /// </summary>
    public class MissionPreviewWindow : Popup
    {
        private readonly SMission _mission;

        public MissionPreviewWindow(SMission mission) : base(true, false)
        {
            _mission = mission;
        }

        protected override IObj MakeContent()
        {
            return X.Div(U.Parent, U.Parent)[
                HeaderUi.MissionPreview(_mission.LibItem.Goals),
                MissionPreviewFooter.GetPane(),
                basic.UntabbedWindow.WindowFrame(520, 320, _mission.Name(), X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 20)[
                    Txt.NormalMultilineCenter(_mission.Description(), U.Parent, U.Default),
                    Btn.AlwaysGreen(L.Btn.Tobattle, () => RpcLock.StartMission(0, _mission.TypeId))
                ])
            ];
        }
    }
}
