/*
 * Plays a one-shot sound when a player or ragdoll hits this object hard enough. OnCollisionEnter
 * filters by level audio, collider type and impact strength. PlayAudioOneShot then filters by
 * listener distance and picks the 2D event for the local player, or the 3D event at the
 * character's position for anyone else.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// Plays an audio event when a Fall Guy collides with this object upon an impact over a certain threashold
/// </summary>

public class CollisionWithFallGuyAudio : FGBehaviour
{
    [AudioEvent]
    [SerializeField]
    string collisionAudioEvent2D = null;

    [AudioEvent]
    [SerializeField]
    string collisionAudioEvent3D = null;

    [SerializeField]
    float _impactThreshold = 20f;

    [SerializeField]
    float _maxDistanceToListenerToPlaySound = 60f;

    float _maxDistanceToListenerToPlaySoundSqr;

	void Start()
	{
        _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
	}

	protected virtual void OnCollisionEnter(Collision collision)
    {
        if (!AudioManager.CanLevelElementPlayAudio())
            return;

        FallGuysCharacterController fgcc = null;
        if (GameState.IsPlayerOrRagdollCollider(collision.collider, out fgcc))
        {
            var impact = fgcc.RagdollController.GetBasicImpactStrength(collision, fgcc.RigidBody.mass);
            // Hits weaker than the threshold, which is 20 by default, are ignored.
            if(impact < _impactThreshold)
            {
                return;
            }

            PlayAudioOneShot(fgcc);
        }
    }

    public void PlayAudioOneShot(FallGuysCharacterController fgcc)
    {
        // The distance is measured from this object, not from the character, and is compared
        // squared against the value set in Start.
        float sqrdDistFromListener = (MIVAREX.Utility.Singleton<AudioManager>.Instance.Listener.transform.position - transform.position).sqrMagnitude;

        if (sqrdDistFromListener > _maxDistanceToListenerToPlaySoundSqr)
        {
            return;
        }

        // A local player with no 2D event set falls through to the 3D event, and with neither
        // event set nothing plays.
        if (fgcc.IsLocalPlayer && !string.IsNullOrEmpty(collisionAudioEvent2D))
        {
            AudioManager.PlayOneShot(collisionAudioEvent2D, Vector3.zero);//default 2d vector
        }
        else
        {
            if (!string.IsNullOrEmpty(collisionAudioEvent3D))
            {
                AudioManager.PlayOneShot(collisionAudioEvent3D, fgcc.CachedTransform.position);
            }
        }
    }
}
