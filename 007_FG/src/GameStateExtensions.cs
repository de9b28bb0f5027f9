using FG.Common;
using UnityEngine;

public static class GameStateExtensions
{
    /// <summary>
    /// The same test as IsPlayerCollider, narrowed to the local player, so a remote player's
    /// collider returns false.
    /// </summary>
    public static bool IsLocalPlayerCollider(this IGameStateView gameStateView, Collider potentialCollider, out FallGuysCharacterController fgcc)
    {
        return gameStateView.IsPlayerCollider(potentialCollider, out fgcc) && fgcc.IsLocalPlayer;
    }
    
    // True if the given collider belongs to the local player, whether standing or ragdolled.
    public static bool IsLocalPlayerOrRagdollCollider(this IGameStateView gameStateView, Collider potentialCollider, out FallGuysCharacterController fgcc)
    {
        return gameStateView.IsPlayerOrRagdollCollider(potentialCollider, out fgcc) && fgcc.IsLocalPlayer;
    }

}
