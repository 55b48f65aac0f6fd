using System.Collections.Generic;
using System.Linq;
using ui.layout.windows.clans;
using ui.rpc;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.clan
{
    /// <summary>
    /// The player's clan: name, crest and members, or none (InClan false). Pushes change it; after
    /// a reconnect, or when a member leaves, it is stale and Load asks the server again.
    /// </summary>
    public class ClanState
    {
        public readonly AVar<bool> InClan = new AVar<bool>(false);
        public readonly AVar<string> Name = new AVar<string>("");
        public readonly AVar<long> Crest = new AVar<long>(-1);
        public readonly AVar<List<ClanMember>> Members = new AVar<List<ClanMember>>(new List<ClanMember>());
        private bool _dirty = true;

        public void UpdateFromJson(JSONNode clan)
        {
            _dirty = false;
            InClan.Set(clan["id"].AsInt > 0);
            Name.Set(clan["name"].Value);
            Crest.Set(CrestUtils.Parse(clan["crest"]));
            Members.Set(clan["members"].AsArray.Children.Select(m => new ClanMember(m)).ToList());
        }

        public void HandleJoined(JSONNode clan)
        {
            UpdateFromJson(clan);
        }

        /// <summary>
        /// The push says only that someone left, so the clan is read again.
        /// </summary>
        public void HandleLeave()
        {
            SetDirty();
            Load();
        }

        public void SetDirty()
        {
            _dirty = true;
        }

        /// <summary>
        /// Reads the clan from the server if it is stale.
        /// </summary>
        public void Load()
        {
            if (_dirty)
            {
                Rpc.BgQuery("allianceGet", null, UpdateFromJson);
            }
        }
    }

    public class ClanMember
    {
        public readonly string Name;
        public readonly int Level;
        public readonly bool Leader;

        public ClanMember(JSONNode config)
        {
            Name = config["name"].Value;
            Level = config["level"].AsInt;
            Leader = config["leader"].AsBool;
        }
    }
}
