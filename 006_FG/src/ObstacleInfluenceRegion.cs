/*
 * Describes the space around one obstacle where a player may move faster or fall differently:
 * Bounds covers the obstacle's enabled colliders plus a small margin, and Modifiers holds the
 * extra horizontal speed and accelerations it can give. RefreshParametersFromObstacle recomputes
 * both from the obstacle's current settings, choosing a formula by obstacle type; with onlyExpand
 * it only grows the bounds and the values. Only the four types in
 * AutomaticallySupportedObstacleTypes have a formula; any other obstacle leaves Bounds and
 * Modifiers untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleInfluenceRegion
{
    public static readonly Type[] AutomaticallySupportedObstacleTypes = new Type[]
    {
        typeof(COMMON_Rotator),
        typeof(COMMON_DirectionalForce),
        typeof(Levels.Obstacles.COMMON_GravityModifierVolume),
        typeof(Levels.Obstacles.COMMON_ConveyorBelt),
    };

    public MonoBehaviour Obstacle;
    public Bounds Bounds;
    public ObstacleStatModifier Modifiers;

    private const float kBoundsExpansion = 0.1f;

    /// <summary>
    /// Filled once on the first bounds pass and then reused, so colliders enabled or added later
    /// are not picked up; destroyed ones are skipped by the null check below.
    /// </summary>
    private List<Collider> _colliderCache = new List<Collider>(); // Performance

    public ObstacleInfluenceRegion(MonoBehaviour inObstacle, bool doAutoSetup = true)
    {
        Obstacle = inObstacle;
        if (doAutoSetup)
        {
            RefreshParametersFromObstacle(false);
        }
    }

    public void RefreshParametersFromObstacle(bool onlyExpand)
    {
        float gravity = -Physics.gravity.y;
        const float kTeleportFallSpeed = 64; // NOTE: If we change teleport speed again this needs to change here as well
        // Teleport fall acceleration is 1.5 times gravity; with gravity 9.81 that is about 14.7.
        float teleportFallAccel = gravity * 1.5f;

        // With onlyExpand a recomputed value can only raise the stored one, so a refresh at an
        // unlucky moment never tightens the limits.
        Func<float, float, float> GetCorrectValue = (float originalValue, float value) =>
                {
                    if (onlyExpand)
                    {
                        return Mathf.Max(originalValue, value);
                    }
                    else
                    {
                        return value;
                    }
                };

        switch (Obstacle)
        {
            case COMMON_Rotator rotator:
                {

                    AssignBoundsFromObstacle(onlyExpand);

                    // Example: extents magnitude 5 gives a circumference of about 31.4; with a
                    // largest rotation-speed component of 90, the edge speed is 90 * 31.4 / 360 ≈
                    // 7.85.
                    float maxRadius = Bounds.extents.magnitude; //since we aren't 'real' extents at this point, we can do this.
                    float circumfrence = maxRadius * 2 * Mathf.PI;
                    float maxRotationalSpeed = Mathf.Max(Mathf.Abs(rotator.ModifiedRotationSpeed.x), Mathf.Max(Mathf.Abs(rotator.ModifiedRotationSpeed.y), Mathf.Abs(rotator.ModifiedRotationSpeed.z)));
                    Modifiers.HorizontalSpeed = GetCorrectValue(Modifiers.HorizontalSpeed, (maxRotationalSpeed * circumfrence) / 360.0f);
                    break;
                }
            case COMMON_DirectionalForce dirForce:
                {
                    AssignBoundsFromObstacle(onlyExpand);
                    var forceDirection = dirForce.WorldForceDirection;
                    // Force strength is divided by kTeleportFallSpeed (64); the horizontal part
                    // uses the XZ length of the direction, the vertical part its Y.
                    var strengthPerFrame = dirForce.CurrentForceStrength / kTeleportFallSpeed;

                    Modifiers.HorizontalAcceleration = GetCorrectValue(Modifiers.HorizontalAcceleration, new Vector2(forceDirection.x, forceDirection.z).magnitude * strengthPerFrame);
                    Modifiers.VerticalAcceleration = GetCorrectValue(Modifiers.VerticalAcceleration, forceDirection.y * strengthPerFrame);
                    // Set regardless of onlyExpand, so a player inside a directional force region
                    // gets no horizontal speed cap from it.
                    Modifiers.HorizontalSpeed = float.MaxValue;
                    break;
                }
            case Levels.Obstacles.COMMON_ConveyorBelt conveyor:
                {
                    AssignBoundsFromObstacle(onlyExpand);
                    // Uses the faster of the belt's Update and FixedUpdate speeds.
                    Modifiers.HorizontalSpeed = GetCorrectValue(Modifiers.HorizontalSpeed, Mathf.Max(conveyor.CurrentSpeedDuringUpdate, conveyor.CurrentSpeedDuringFixedUpdate));
                    break;
                }
            case Levels.Obstacles.COMMON_GravityModifierVolume gravityMod:
                {
                    AssignBoundsFromObstacle(onlyExpand);
                    // The allowance is the fall acceleration lost at the weakest gravity setting:
                    // with 14.7 and MinGravityModifier 0.25 it is 14.7 - 3.7 ≈ 11.0.
                    Modifiers.VerticalAcceleration = GetCorrectValue(Modifiers.VerticalAcceleration, teleportFallAccel - (teleportFallAccel * gravityMod.MinGravityModifier));
                    break;
                }
        }
    }

    public void AssignBoundsFromObstacle(bool onlyExpand)
    {
        if (_colliderCache.Count == 0)
        {
            Obstacle.gameObject.GetComponentsInChildren(_colliderCache);

            // Remove inactive or disabled
            for (int i = _colliderCache.Count - 1; i >= 0; i--)
            {
                if (!_colliderCache[i].enabled || !_colliderCache[i].gameObject.activeInHierarchy)
                {
                    _colliderCache.RemoveAt(i);
                }
            }
        }

        bool hasCapturedBounds = false;
        var oldBounds = Bounds;
        // Reset first; with no usable colliders Bounds ends as a zero-size box at the origin,
        // grown only by the margin.
        Bounds = new Bounds();

        foreach (var collider in _colliderCache)
        {
            if (collider == null)
            {
                continue;
            }

            if (!hasCapturedBounds)
            {
                Bounds = collider.bounds;
                hasCapturedBounds = true;
            }
            else
            {
                Bounds.Encapsulate(collider.bounds);
            }
        }

        // Grows the size by kBoundsExpansion along every axis, half on each side.
        Bounds.Expand(kBoundsExpansion);

        if (onlyExpand)
        {
            // Merging in the previous bounds means the region never shrinks in this mode.
            Bounds.Encapsulate(oldBounds);
        }
    }

    public bool IsBoundsInside(Bounds inBounds)
    {
        return Bounds.Intersects(inBounds);
    }

    public string ToStringWithSpacing(string spacing = " ")
    {
        return string.Format("{0}:{1}- BoundsSz: {2}{3}" +
            "{4}{5}({6})", 
            Obstacle.GetType().Name, spacing, Bounds.size, spacing, 
            Modifiers.ToStringWithSpacing(spacing), spacing, Obstacle.name);
    }

    public override string ToString()
    {
        return ToStringWithSpacing();
    }
}
