/*
 * Portal contract that exposes an abort position, a collider and start and end identifiers. It
 * also checks use distance and blocking, reacts to a local confirmation and to server success, and
 * returns debug text.
 */
using UnityEngine;

namespace FG.Common.Character
{
	public interface IPortal
	{
		Vector3 AbortToPosition { get; }
		Collider PortalCollider { get; }
		JointTargetDescription StartPortalIdentifier { get; }
		JointTargetDescription EndPortalIdentifier { get; }

		bool IsCharacterWithinUseDistance(Vector3 CharacterPosition, Vector3 PortalEntryPoint);
		bool IsBlocked();
		void OnPortalConfirmed_Local(FallGuysCharacterController FGCC);
		void OnPortalSucceeded_Server();
		string GetDebugInfo();
	}	
}
