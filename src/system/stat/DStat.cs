using utils.SimpleJSON;

namespace system.stat
{
    /// <summary>
    /// The analytics user profile: values are collected by field and sent in one batch.
    /// </summary>
    public static class DStat
    {
        public static readonly ProfileValues Profile = new ProfileValues();
        public static readonly MiscValues Misc = new MiscValues();

        public class ProfileValues
        {
            private JSONObject _changes = new JSONObject();

            public void ChangeProfileValues(string field, int value)
            {
                _changes[field] = value;
            }

            public void FlushProfileChanges()
            {
                if (_changes.Count == 0)
                {
                    return;
                }

                AppMetrica.Instance.ReportUserProfile(_changes.ToString());
                _changes = new JSONObject();
            }
        }

        public class MiscValues
        {
            /// <summary>
            /// The profile field of a tracked resource: gold, rubies or the team level.
            /// </summary>
            public string GetFieldFromResourceId(int typeId)
            {
                switch (typeId)
                {
                    case state.PermanentId.IdGem:
                        return "rubies";
                    case state.PermanentId.IdGold:
                        return "gold";
                    case state.PermanentId.IdPlayerLevel:
                        return "team_level";
                    default:
                        return "resource_" + typeId;
                }
            }
        }
    }
}
