/*
 * Plays the collision sound from the base class both on first contact and while contact lasts. It
 * skips the base impact-strength check. Instead it needs canPlay to be set, the contact to come
 * within 20 degrees of impactDirection, and the other object to be a player or ragdoll collider on
 * one of three layers.
 */
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;
using System;
using FG.Common;

public class PlaySFXOnFallGuyImpact : CollisionWithFallGuyAudio
{
    /// <summary>
    /// Characters that have already triggered the sound. Without manual reset each character plays
    /// it at most once, because the list is only cleared in the reset branch.
    /// </summary>
    List<FallGuysCharacterController> _fallGuysSFXPlayedFor = new List<FallGuysCharacterController>();

    [SerializeField]
    bool _requireManualReset;

    [HideInInspector]
    public bool canPlay;
    [HideInInspector]
    public Vector3 impactDirection;

    const float MaxAngleDeviation = 20f;

    protected override void OnCollisionEnter(Collision other)
    {
        TryPlaySFX(other);
    }

    private void OnCollisionStay(Collision other)
    {
        TryPlaySFX(other);
    }

    private bool IsValidCollisionObject(Collision other, out FallGuysCharacterController fgcc)
    {
        var otherGameObject = other.gameObject;
        // Is the other gameobject on one of the player or ragdoll layers?
        bool layerCheck = otherGameObject.layer == (int)Layers.PlayerCharacter || otherGameObject.layer == (int)Layers.Ragdoll || otherGameObject.layer == (int)Layers.PlayerRagdoll;
        return GameState.IsPlayerOrRagdollCollider(other.collider, out fgcc) && layerCheck;
    }

    void TryPlaySFX(Collision other)
    {
        FallGuysCharacterController fgcc;
        if (canPlay && AudioManager.CanLevelElementPlayAudio() && other.IsCollisionFromDirection(impactDirection, MaxAngleDeviation) && IsValidCollisionObject(other, out fgcc))
        {
            if (!_fallGuysSFXPlayedFor.Contains(fgcc))
            {
                PlayAudioOneShot(fgcc);

                // In this mode one sound disarms the component until other code sets canPlay to
                // true again.
                if (_requireManualReset)
                {
                    canPlay = false;
                    _fallGuysSFXPlayedFor.Clear();
                }
                else
                    _fallGuysSFXPlayedFor.Add(fgcc);
            }
        }
    }
}
