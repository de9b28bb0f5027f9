/*
 * Carries the allowances an obstacle region grants a player, combined either by summing, for
 * overlapping regions, or by per-field maximum, for comparing two moments.
 */
using System.Collections.Generic;
using UnityEngine;

public struct ObstacleStatModifier
{
    public float HorizontalSpeed;
    public float HorizontalAcceleration;
    public float VerticalAcceleration;
    public bool IsTeleportTarget;

    /// <summary>
    /// Starts from all zeros, so an empty list gives no allowance.
    /// </summary>
    public static ObstacleStatModifier MakeAggregate(List<ObstacleInfluenceRegion> obstacles)
    {
        ObstacleStatModifier aggregate = new ObstacleStatModifier();
        for (int i = 0; i < obstacles.Count; i++)
        {
            aggregate.CombineWith(obstacles[i].Modifiers);
        }

        return aggregate;
    }

    /// <summary>
    /// Adds the three float allowances; IsTeleportTarget is left as it was.
    /// </summary>
    public void CombineWith(ObstacleStatModifier other)
    {
        HorizontalSpeed += other.HorizontalSpeed;
        HorizontalAcceleration += other.HorizontalAcceleration;
        VerticalAcceleration += other.VerticalAcceleration;
    }

    /// <summary>
    /// Takes each float's larger value; the result's IsTeleportTarget stays false.
    /// </summary>
    public static ObstacleStatModifier Max(ObstacleStatModifier a, ObstacleStatModifier b)
    {
        var output = new ObstacleStatModifier();
        output.HorizontalSpeed = Mathf.Max(a.HorizontalSpeed, b.HorizontalSpeed);
        output.VerticalAcceleration = Mathf.Max(a.VerticalAcceleration, b.VerticalAcceleration);
        output.HorizontalAcceleration = Mathf.Max(a.HorizontalAcceleration, b.HorizontalAcceleration);

        return output;
    }

    public string ToStringWithSpacing(string spacing = " ")
    {
        return string.Format("- HorSpd: {0:F1}{1}" +
            "- HorAccl: {2:F1}{3}" +
            "- VerAccl: {4:F1}", 
            HorizontalSpeed, spacing, HorizontalAcceleration, spacing, VerticalAcceleration);
    }

    public override string ToString()
    {
        return ToStringWithSpacing();
    }
}
