/*
 * Turns bounce board launches into sound. PlayMovementSFX plays the board's movement sound at once
 * and stores the launch force. FirstEntityFlipped raises a flag, and on the next Update one bounce
 * sound is played with that stored force. The local player is preferred and gets the 2D event; any
 * other player, or a flipped object, gets the 3D event at its position. Both sounds first pass
 * ShouldPlaySFX, which needs level audio to be allowed and the listener to be in range.
 */
using FMOD.Studio;
using Levels;
using MIVAREX.Utility;
using UnityEngine;

public class BounceBoardAudio : MonoBehaviour
{
    [SerializeField]
    COMMON_BounceBoard _bounceBoardComp = null;

    [SerializeField]
    float _maxDistanceToListenerToPlaySound = 60f;

    /// <summary>
    /// Set by FirstEntityFlipped and cleared at the end of the next Update, so any number of flips
    /// reported before that Update yield one bounce sound.
    /// </summary>
    bool _bounceSFXJustEvaluated = false;
    float _launchForce = 0f;
    float _maxDistanceToListenerToPlaySoundSqr = 0f;

	private void Awake()
	{
        // Squared once so ShouldPlaySFX can compare against sqrMagnitude without a square root;
        // the default 60 gives 3600.
        _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
	}

	private void Update()
    {
        if (_bounceSFXJustEvaluated)
        {
            var playersBeingFlipped = _bounceBoardComp.PlayersBeingFlipped;
            if (playersBeingFlipped.Count > 0)
            {
                FallGuysCharacterController fgcc = null;
                for (int i = 0; i < playersBeingFlipped.Count; i++)
                {
                    //Prioritise the localplayer
                    if (playersBeingFlipped[i].IsLocalPlayer)
                    {
                        fgcc = playersBeingFlipped[i];
                        break;
                    }
                }

                // No local player is among them, so the first flipped player is used and, being
                // remote, gets the 3D event.
                if (fgcc == null)
                {
                    fgcc = playersBeingFlipped[0];
                }

                PlayBounceSFX(_launchForce, fgcc.CachedTransform, !fgcc.IsLocalPlayer);
            }
            else if(_bounceBoardComp.ObjectsBeingFlipped.Count > 0)
            {
                PlayBounceSFX(_launchForce, _bounceBoardComp.ObjectsBeingFlipped[0].transform, true);
            }

            _bounceSFXJustEvaluated = false;
        }
    }

    public void FirstEntityFlipped()
    {
        if (!_bounceSFXJustEvaluated)
        {
            _bounceSFXJustEvaluated = true;
        }
    }



    /// <summary>
    /// Plays audio for entity that has landed on the bounce board
    /// </summary>
    public void PlayMovementSFX(float launchForce)
    {
        if (!ShouldPlaySFX(_bounceBoardComp.CachedTransform.position)) return;

        var movementSfx = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.BounceBoardMovement, _bounceBoardComp.CachedTransform);
        if (movementSfx != null)
        {
            var movementSfxVal = movementSfx.Value;

            // The parameter is the launch force as a fraction of the board's maximum, so a force
            // of 15 on a board with a maximum of 30 sends 0.5.
            movementSfxVal.setParameterByName(AudioManager.EventMasterData.BounceBoardParam, launchForce / _bounceBoardComp.MaxLaunchForce);

            movementSfxVal.start();
            // Releasing right after start lets FMOD free the instance once the sound finishes, so
            // no handle has to be kept.
            movementSfxVal.release();
        }
        // Stored for the bounce sound that Update plays later, and set only when the distance
        // check above passed.
        _launchForce = launchForce;
    }

    /// <summary>
    /// Plays audio for entity that is moved by the bounce board
    /// </summary>
    void PlayBounceSFX(float launchForce, Transform obj, bool is3D)
    {
        if (!ShouldPlaySFX(obj.position)) return;

        EventInstance? bounceSfx;
        if (is3D)
        {
            bounceSfx = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.BounceBoardBounce3D, obj);
        }
        else
        {
            bounceSfx = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.BounceBoardBounce2D);
        }

        if (bounceSfx != null)
        {
            var bounceSfxVal = bounceSfx.Value;

            bounceSfxVal.setParameterByName(AudioManager.EventMasterData.BounceBoardParam, launchForce / _bounceBoardComp.MaxLaunchForce);

            bounceSfxVal.start();
            bounceSfxVal.release();
        }
    }
    bool ShouldPlaySFX(Vector3 pos)
    {
        bool shouldPlaySfx = AudioManager.CanLevelElementPlayAudio();
        if (shouldPlaySfx)
        {
            var distFromListener = (MIVAREX.Utility.Singleton<AudioManager>.Instance.Listener.transform.position - pos).sqrMagnitude;
            shouldPlaySfx = (distFromListener <= _maxDistanceToListenerToPlaySoundSqr);
        }
        return shouldPlaySfx;
    }
}
