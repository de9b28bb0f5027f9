/*
 * Checks whether a player kept up a steady horizontal speed above what the character controller
 * and nearby obstacles allow. Analyze looks back AnalysisPeriod seconds through the recorded
 * estimated velocities, gives up when the history is too short or the speed varied more than
 * AllowedSpeedVariation, and otherwise compares the slowest speed in the window with
 * normalMaxSpeed plus the obstacle allowance. Only a Success result carries meaningful speed
 * fields.
 */
using FG.Common;
using UnityEngine;

public class SteadyRunSpeedAnalysisModule
{
    public struct Inputs
    {
        public float AnalysisPeriod;
        public float AllowedSpeedVariation;

        public static Inputs Recommended()
        {
            return new Inputs { AnalysisPeriod = 1f, AllowedSpeedVariation = 0.5f };
        }
    }

    public struct Result
    {
        public ResultConclusion Conclusion;
        public bool IsSuspectedTooFast;
        public float MaxDetectedSpeed;
        public float MinDetectedSpeed;
        public float EffectiveMaxSpeedThreshold;

        public string ToServerLogString()
        {
            if (Conclusion == ResultConclusion.Success)
            {
                return string.Format("IsSuspectedTooFast: {0} - Max: {1:F1} - Min: {2:F1} - Limit {3:F1}", IsSuspectedTooFast, MaxDetectedSpeed, MinDetectedSpeed, EffectiveMaxSpeedThreshold);
            }
            else
            {
                return string.Format("Conclusion: {0}", Conclusion);
            }
        }
    }

    public enum ResultConclusion
    {
        NotEnoughData,
        TooMuchVariation,
        Success,
    }

    public static Result Analyze(in Inputs inputs, CharacterStateRecorder stateRecorder, ObstacleMonitor obstacleMonitor, CharacterControllerData ccData, float time)
    {
        Result output = default;

        var estimatedVelocities = stateRecorder.EstimatedVelocities;

        // Time is clamped to the newest recorded velocity so the window never reaches past the
        // data.
        time = Mathf.Min(estimatedVelocities.LatestTime, time);

        // A takes the first index found for the window start and B the second index found for its
        // end, and the span between those samples must still cover a full AnalysisPeriod.
        if (!estimatedVelocities.TryFindPointsAtTime(time - inputs.AnalysisPeriod, out var timeIndexA, out var _, out float dummyLerp) ||
            !estimatedVelocities.TryFindPointsAtTime(time, out var _, out var timeIndexB, out dummyLerp) ||
            estimatedVelocities.data[timeIndexB].time - estimatedVelocities.data[timeIndexA].time < inputs.AnalysisPeriod)
        {
            output.Conclusion = ResultConclusion.NotEnoughData;
            return output;
        }

        float minMagnitude = float.MaxValue;
        float maxMagnitude = float.MinValue;
        // Only the XZ magnitude is measured, so jumping and falling do not count toward speed.
        for (int i = timeIndexA; i <= timeIndexB; i++)
        {
            maxMagnitude = Mathf.Max(maxMagnitude, new Vector2(estimatedVelocities[i].x, estimatedVelocities[i].z).magnitude);
            minMagnitude = Mathf.Min(minMagnitude, new Vector2(estimatedVelocities[i].x, estimatedVelocities[i].z).magnitude);
        }

        // With the recommended 0.5, speeds of 9.8 to 10.2 pass while 9.5 to 10.2 is rejected as
        // too varied.
        if ((maxMagnitude - minMagnitude) > inputs.AllowedSpeedVariation)
        {
            output.Conclusion = ResultConclusion.TooMuchVariation;
            return output;
        }

        output.MaxDetectedSpeed = maxMagnitude;
        output.MinDetectedSpeed = minMagnitude;

        var obstacleModifierA = new ObstacleStatModifier();
        //Handle obstacles
        if (obstacleMonitor != null)
        {
            var modifierAtEnd = new ObstacleStatModifier();
            var modifierAtStart = new ObstacleStatModifier();

            if (stateRecorder.StateSnapshots.TryFindPointsAtTime(time, out var _, out var lastIndexA, out dummyLerp))
            {
                modifierAtEnd = obstacleMonitor.GetAggregateModifiersAffectingPlayer(stateRecorder.StateSnapshots[lastIndexA].TransformData.position);
            }

            if (stateRecorder.StateSnapshots.TryFindPointsAtTime(time - inputs.AnalysisPeriod, out int firstIndexA, out var _, out dummyLerp))
            {
                modifierAtStart = obstacleMonitor.GetAggregateModifiersAffectingPlayer(stateRecorder.StateSnapshots[firstIndexA].TransformData.position);
            }

            // The larger allowance from the start and end positions is used, so an obstacle at
            // either end of the window raises the limit.
            obstacleModifierA = ObstacleStatModifier.Max(modifierAtEnd, modifierAtStart);
        }

        // NOTE: If we ever allow the player to go over max speed via some mechanic it needs to be registered with this calculation.
        output.EffectiveMaxSpeedThreshold = ccData.normalMaxSpeed + obstacleModifierA.HorizontalSpeed;

        // Testing the minimum means every sample exceeded the limit: with a limit of 13 and speeds
        // from 13.2 to 13.5 the player is flagged.
        if (minMagnitude > output.EffectiveMaxSpeedThreshold)
        {
            output.IsSuspectedTooFast = true;
        }

        output.Conclusion = ResultConclusion.Success;
        return output;
    }
}
