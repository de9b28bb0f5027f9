/*
 * Knockback direction modes: opposite the object's velocity, outward from the obstacle's centre,
 * forward or backward along its orientation, or one constant global direction.
 */
namespace Levels.Obstacles
{
    public enum ObstacleKnockbackDirection
    {
        OppositeOfObjectForwardVelocity,
        OutwardRelativeToObstacleCentre,
        ForwardRelativeToObstacleOrientation,
        BackwardRelativeToObstacleOrientation,
        ConstantGlobalDirection
    }
}
