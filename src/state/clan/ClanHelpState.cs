using ui.x.prop;
using utils.SimpleJSON;

namespace state.clan
{
    /// <summary>
    /// The clan's daily help: how many helps the player sent today, the food received, and whether
    /// a help reward is ready, which is the marker.
    /// </summary>
    public class ClanHelpState
    {
        public readonly AVar<int> Sent = new AVar<int>(0);
        public readonly AVar<int> Received = new AVar<int>(0);
        public readonly AVar<bool> CanFarm = new AVar<bool>(false);
        public readonly Prop<bool> Marker;

        public ClanHelpState(GsDispatcher dispatcher)
        {
            dispatcher.OnUpdateState("clanHelp", Update);
            Marker = CanFarm;
        }

        public void Update(JSONNode config)
        {
            Sent.Set(config["sent"].AsInt);
            Received.Set(config["received"].AsInt);
            CanFarm.Set(config["canFarm"].AsBool);
        }
    }
}
