/*
 * Declares an event type that carries no data beyond its type.
 */
namespace FG.Common.Character
{
	public sealed class OnObstacleWithRigidbodyGrabbed : Events.IEvent
	{
	}
}
