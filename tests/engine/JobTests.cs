using System.Linq;
using coregame.engine;
using coregame.engine.input;
using coregame.engine.mapobject.impl;
using utils.SimpleJSON;
using Xunit;

namespace Game.Tests.engine
{
    [Collection("engine")]
    public class JobTests
    {
        [Fact]
        public void FieldMissionIsWonAndReportsMovesAndStatistics()
        {
            var config = Cfg.Field(new[] { "H.d", "..c" },
                Cfg.KillAll.Replace("COUNT", "1") + ",{'id':2,'type':'take','isMain':false,'targetTypeId':301,'count':1}");
            var r = Cfg.Start(config, out var engine);

            r.Play(PlayerInput.Right, PlayerInput.Right, PlayerInput.Down, PlayerInput.Right);

            Assert.Contains("CompleteMission True R,R,B,R", r.Calls);
            var stats = JSON.Parse(engine.GetJsonStatistics());
            Assert.Equal("victory", stats["status"].Value);
            Assert.Equal(3, stats["move"].AsInt);
            Assert.Equal(2, stats["killed"][0].AsInt);
        }
    }
}
