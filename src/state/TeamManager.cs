using System.Collections.Generic;
using system.storage;

namespace state
{
    /// <summary>
    /// The main team, kept on the device as hero type ids.
    /// </summary>
    public static class TeamManager
    {
        public static void SetInTeamValue(int typeId, bool inTeam)
        {
            var team = new List<int>(LocalStorage.Team.Get());
            team.Remove(typeId);
            if (inTeam)
            {
                team.Add(typeId);
            }

            LocalStorage.Team.Set(team);
        }
    }
}
