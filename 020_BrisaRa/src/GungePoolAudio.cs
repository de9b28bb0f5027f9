/*
 * Plays the gunge pool sound where a player touches this object, through either a trigger or a
 * solid collision. The level gate must allow it and the player must be within 100 units of the
 * listener.
 */
using UnityEngine;
using FG.Common;
using FMOD.Studio;
using FMODUnity;
using MIVAREX.Utility;

public class GungePoolAudio : FGBehaviour
{
    private const float kMaxDistanceToListenerToPlaySound = 100.0f;
    private float _maxDistanceToListenerToPlaySoundSqr = 0f;

    #region MonoBehaviour Functions
    void Start()
    {
        // The limit is squared once, 100 becoming 10000, so the check below avoids a square root.
        _maxDistanceToListenerToPlaySoundSqr = kMaxDistanceToListenerToPlaySound * kMaxDistanceToListenerToPlaySound;
    }

    private void OnTriggerEnter(Collider collider)
    {
        ConsiderPlayingSound(collider);
    }

    private void OnCollisionEnter(Collision other)
    {
        ConsiderPlayingSound(other.collider);
    }

    private void ConsiderPlayingSound(Collider col)
    {
        FallGuysCharacterController FGController;
        // Only player colliders go on to the distance check.
        if (GameState.IsPlayerCollider(col, out FGController))
        {
            if (ShouldPlaySound(col))
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GungePool, col.transform.position);
            }
        }
    }

    private bool ShouldPlaySound(Collider col)
    {
        if (!AudioManager.CanLevelElementPlayAudio(false))
        {
            return false;
        }

        // Distance is measured from the touching player, not from the pool, and the sound also
        // plays at the player's position.
        var soundToListenerPosDiff = (Singleton<AudioManager>.Instance.Listener.transform.position - col.transform.position).sqrMagnitude;

        return soundToListenerPosDiff <= _maxDistanceToListenerToPlaySoundSqr;
    }
    #endregion
}
