/*
 * Flags a likely teleport when the player's recorded position moved much faster over a short
 * window than the velocity the player itself reported. Analyze picks snapshots at clientTime and
 * MinAnalysisPeriod earlier by their timestamps, divides distance by elapsed time, and compares
 * that with the larger reported speed at either end.
 */
using FG.Common;
using UnityEngine;

public class TeleportAnalysisModule
{
    public struct Inputs
    {
        [Range(0.1f, 0.5f)] public float MinAnalysisPeriod;
        [Range(0.15f, 0.55f)] public float MaxAnalysisPeriod;

        [Range(1, 200)] public float EffectiveVelocityThreshold;
        [Range(1, 200)] public float VelocityDiscrepencyThreshold;

        public static Inputs Recommended()
        {
            return new Inputs
            {
                MinAnalysisPeriod = 0.1f,
                MaxAnalysisPeriod = 0.15f,

                EffectiveVelocityThreshold = 30,
                VelocityDiscrepencyThreshold = 35,
            };
        }
    }

    public struct Result
    {
        public bool HasSuspectedTeleport;
        public bool WasInObstacleRegion;
        public float DistanceTravelled;
        public float ClaimedVelocity;
        public float EffectiveVelocity;

        public string ToStringWithSpacing(string spacing = " ")
        {
            return string.Format("HasSuspectedTeleport - {0}{1}"
                + "{2}{3}", 
                HasSuspectedTeleport, spacing, 
                !HasSuspectedTeleport ? "" : string.Format("(WasInObstacleRegion: {0})", WasInObstacleRegion), spacing) 
                + string.Format("DistanceTravelled - {0}{1}" +
                "MaxClaimedVel {2}{3}" + 
                "EffectiveVel {4}{5}", DistanceTravelled, spacing, ClaimedVelocity, spacing, EffectiveVelocity, spacing) 
                + string.Format("Difference: {0}", EffectiveVelocity - ClaimedVelocity);
        }
    }

    public static Result Analyze(in Inputs inputs, CharacterStateRecorder stateRecorder, ObstacleMonitor obstacleMonitor, float clientTime)
    {
        Result result = default;

        // B takes the first index the lookup returns for clientTime and A the first for the window
        // start; if either lookup fails the result stays all false and zero.
        if (stateRecorder.StateSnapshots.TryFindPointsAtCustomTime(clientTime, item => item.Timestamp._timestamp, out var indexB, out var _, out float _) &&
        stateRecorder.StateSnapshots.TryFindPointsAtCustomTime(clientTime - inputs.MinAnalysisPeriod, item => item.Timestamp._timestamp, out var indexA, out var _, out var _))
        {
            float timeB = stateRecorder.StateSnapshots[indexB].Timestamp._timestamp;
            float timeA = stateRecorder.StateSnapshots[indexA].Timestamp._timestamp;
            float deltaTime = timeB - timeA;

            // Gaps of MaxAnalysisPeriod or more, and zero or negative ones, are skipped, so a
            // sparse history or duplicate timestamps cannot inflate the speed.
            if (deltaTime < inputs.MaxAnalysisPeriod && deltaTime > 0)
            {
                var snapshotA = stateRecorder.StateSnapshots[indexA];
                var snapshotB = stateRecorder.StateSnapshots[indexB];

                result.DistanceTravelled = Vector3.Distance(snapshotA.TransformData.position, snapshotB.TransformData.position);
                result.ClaimedVelocity = Mathf.Max(snapshotA.TransformData.velocity.magnitude, snapshotB.TransformData.velocity.magnitude);

                result.EffectiveVelocity = result.DistanceTravelled / deltaTime;

                // Both tests must pass: moving 5 m in 0.1 s gives 50, above 30, and against a
                // claimed 8 the gap of 42 is above 35, so it is flagged.
                if (result.EffectiveVelocity > inputs.EffectiveVelocityThreshold && (result.EffectiveVelocity - result.ClaimedVelocity) > inputs.VelocityDiscrepencyThreshold)
                {
                    result.HasSuspectedTeleport = true;
                    // Obstacle overlap is checked at the start position only and is recorded
                    // beside the flag, not used to clear it.
                    result.WasInObstacleRegion = obstacleMonitor != null ? obstacleMonitor.IsPlayerOverlappingAnyRegion(snapshotA.TransformData.position) : false;
                }
            }
        }
        return result;
    }
}
