/// <summary>
/// The layers whose rigidbodies take generic external forces (explosions, bouncers): the same two
/// layer numbers GameObjectUtils.CanReceiveGenericExternalForce checks.
/// </summary>
public enum GamelayerType
{
    Effects = LayersConsts.DYNAMIC_OBJECT_INT,
    Character = LayersConsts.CARRY_OBJECT_INT,
}
