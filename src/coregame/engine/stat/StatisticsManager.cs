using utils.SimpleJSON;

namespace coregame.engine.stat
{
    /// <summary>
    /// What the mission reports with its move log: the status, counters (steps, health gained and
    /// lost, rubies, videos), the killed monsters and opened boxes by object id, each mission's
    /// progress and the boss health left in a raid.
    /// </summary>
    public class StatisticsManager
    {
        private readonly JSONObject _json = new JSONObject();
        private readonly JSONArray _killed = new JSONArray();
        private readonly JSONArray _boxes = new JSONArray();
        private readonly JSONObject _missions = new JSONObject();
        private int _raidHp = -1;

        public StatisticsManager()
        {
            _json["killed"] = _killed;
            _json["boxes"] = _boxes;
            _json["missions"] = _missions;
        }

        public void SetString(string key, string value)
        {
            _json[key] = value;
        }

        public void AddMany(string key, int amount)
        {
            _json[key] = _json[key].AsInt + amount;
        }

        public void AddAchievement(string key)
        {
            AddMany(key, 1);
        }

        public void WatchVideo()
        {
            AddMany("video", 1);
        }

        public void SpendRubies(int amount)
        {
            AddMany("rubies", amount);
        }

        public void AddKilledMonster(int objectId)
        {
            _killed.Add(objectId);
        }

        public void AddBox(int objectId)
        {
            _boxes.Add(objectId);
        }

        public void UpdateMissionProgress(int missionId, int progress)
        {
            _missions[missionId.ToString()] = progress;
        }

        public void UpdateRaidProgress(int bossHpLeft)
        {
            _raidHp = bossHpLeft;
            _json["raidHp"] = bossHpLeft;
        }

        /// <summary>
        /// True once the bosses' health has been reported as gone.
        /// </summary>
        public bool RaidComplete()
        {
            return _raidHp == 0;
        }

        public string GetJson()
        {
            return _json.ToString();
        }
    }
}
