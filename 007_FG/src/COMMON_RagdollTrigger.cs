/*
 * Client-only trigger that puts the local player into an unpinned ragdoll and switches on the
 * collision-mode override when they enter, then fires OnFinishAction. On hosts with no game
 * client, it removes itself.
 */
using FG.Common;
using LevelEditor;
using Rennelor;
using UnityEngine;

public class COMMON_RagdollTrigger : FGBehaviour
{
    public System.Action<FallGuysCharacterController> OnFinishAction = null;

    void Awake()
    {
        if (!GameState.HasGameClient)
        {
            Destroy(this);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        TryRagdoll(other);
    }

    void TryRagdoll(Collider other)
    {
        if (GameState.IsLocalPlayerCollider(other, out var collidedFGCC))
        {
            collidedFGCC.InitiateUnpinnedRagdollTaskLocalPlayerOnly();
            collidedFGCC.OverrideCollisionModeForLocalPlayer(true);

            OnFinishAction?.Invoke(collidedFGCC);
        }
    }
}
