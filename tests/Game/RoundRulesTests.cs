using System.Collections.Generic;
using Levels.Progression;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class RoundRulesTests
    {
        [Fact]
        public void TeamObjectScoresByProgressTowardsItsZoneAndReportsReachingIt()
        {
            var zone = new GameObject("zone").AddComponent<BoxCollider>();
            zone.transform.position = new Vector3(0f, 0f, 10f);
            zone.size = new Vector3(4f, 4f, 2f);

            var ball = new GameObject("ball");
            var body = ball.AddComponent<Rigidbody>();
            body.position = new Vector3(0f, 0f, 1f);
            var teamObject = ball.AddComponent<COMMON_TeamQualificationObject>();
            teamObject.TeamId = 1;
            var reached = new List<int>();
            // Only the distance along z to the zone's near face (z 9) counts: 8 units.
            teamObject.SetData(zone, true, true, false, o => reached.Add(o.TeamId));

            body.position = new Vector3(5f, 3f, 5f);
            Assert.Equal(0.5f, teamObject.GetProgressPercentage(), 3);
            body.position = new Vector3(0f, 0f, 12f);
            Assert.Equal(1f, teamObject.GetProgressPercentage());
            body.position = new Vector3(0f, 0f, -3f);
            Assert.Equal(0f, teamObject.GetProgressPercentage());
            Assert.Empty(reached);

            teamObject.QualificationAreaReached(zone);
            Assert.Equal(new[] { 1 }, reached);
        }

        [Fact]
        public void TeamObjectStartingInsideItsZoneCountsAsFullProgress()
        {
            var zone = new GameObject("zone").AddComponent<BoxCollider>();
            zone.size = new Vector3(4f, 4f, 4f);
            var ball = new GameObject("ball");
            ball.AddComponent<Rigidbody>().position = new Vector3(1f, 0f, 1f);
            var teamObject = ball.AddComponent<COMMON_TeamQualificationObject>();
            teamObject.SetData(zone, false, false, false, null);

            Assert.Equal(1f, teamObject.GetProgressPercentage());
        }
    }
}
