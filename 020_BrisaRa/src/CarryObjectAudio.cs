/*
 * Plays sounds when its CarryObject is picked up or put down by the local player. After every drop
 * it plays a landing sound on the next collision.
 */
using UnityEngine;
using FG.Common;
using UnityEngine.Serialization;

public class CarryObjectAudio : MonoBehaviour
{
    [SerializeField]
    [AudioEvent]
    private string _audioEventWhenStartBeingCarried;
    [SerializeField]
    [AudioEvent]
    private string _audioEventWhenStopBeingCarried;
    [SerializeField]
    [AudioEvent]
    private string _audioEventWhenCollidedAfterDrop;
    /// <summary>
    /// _carried blocks the landing sound while the object is held. The second flag ensures the
    /// landing sound plays only once per drop.
    /// </summary>
    private bool _carried = false;
    private bool _needsToPlayCollisionAudioAfterDrop = false;
    
    void Start()
    {
        CarryObject carriedObject = GetComponent<CarryObject>();
        if (carriedObject!= null)
        {
            carriedObject.OnStartBeingCarried += OnStartBeingCarried;
            carriedObject.OnStopBeingCarried += OnStopBeingCarried;
        }
    }

    private void OnDestroy()
    {
        CarryObject carriedObject = GetComponent<CarryObject>();
        if (carriedObject != null)
        {
            carriedObject.OnStartBeingCarried -= OnStartBeingCarried;
            carriedObject.OnStopBeingCarried -= OnStopBeingCarried;
        }
    }
    
    /// <summary>
    /// Only the local player's pickup makes a sound, but any non-null carrier marks the object as
    /// carried.
    /// </summary>
    private void OnStartBeingCarried(FallGuysCharacterController carrier)
    {
        if (carrier != null)
        {
            if (carrier.IsLocalPlayer)
            {
                AudioManager.PlayOneShot(_audioEventWhenStartBeingCarried, transform.position);
            }
            
            _carried = true;
        }
    }

    /// <summary>
    /// Every drop clears _carried and arms the landing sound, even when the carrier is null.
    /// </summary>
    private void OnStopBeingCarried(FallGuysCharacterController carrier)
    {
        if (carrier != null && carrier.IsLocalPlayer)
        {
            AudioManager.PlayOneShot(_audioEventWhenStopBeingCarried, transform.position);
        }

        _carried = false;
        _needsToPlayCollisionAudioAfterDrop = true;
    }

    /// <summary>
    /// The first collision after a drop plays the sound and disarms it. Later collisions stay
    /// silent until the next drop.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        if (!_carried && _needsToPlayCollisionAudioAfterDrop)
        {
            AudioManager.PlayOneShot(_audioEventWhenCollidedAfterDrop, transform.position);
            _needsToPlayCollisionAudioAfterDrop = false;
        }
    }
}
