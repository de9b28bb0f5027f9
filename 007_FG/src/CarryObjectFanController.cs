using FG.Common;
using Levels.Obstacles;
using UnityEngine;

/// <summary>
/// An implementation of the ActivableCarryObject that controls a carryable fan.
/// We need a dedicated implementation for the fan due to the fact that we want to ignore collision between the fan and its visual, to avoid unwanted hiccups.
/// The visual is usually ignoring the collisions between the Fall Guy walkable mesh as well.
/// </summary>
[RequireComponent(typeof(COMMON_Fan))]
public class CarryObjectFanController : ActivableCarryObjectController
{
    [SerializeField]
    COMMON_Fan _commonFan;

    [SerializeField]
    Collider _carryFanCollider;

    Rigidbody _carryFanRigidBody;

    [AudioEvent]
    [SerializeField]
    string _fanSFX;
    FMOD.Studio.EventInstance _audioEvent;


    protected override void Awake()
    {
        base.Awake();

        if (_commonFan == null)
        {
            // Always present because of RequireComponent, so this fallback only covers an
            // unassigned field.
            _commonFan = GetComponent<COMMON_Fan>();
        }

        if (_carryFanCollider != null)
        {
            // The collider stays off until carried so it never blocks anything while the fan lies
            // on the ground.
            _carryFanCollider.enabled = false;
        }

        _carryFanRigidBody = GetComponentInParent<Rigidbody>();
        // The push force is only applied while a character holds the fan.
        _commonFan.SetForceActive(false);
    }

    private void OnDisable()
    {
        if (_audioEvent.isValid())
        {
            AudioManager.StopAudioEvent(ref _audioEvent);
        }
    }

    protected override void OnStartBeingCarried(FallGuysCharacterController obj)
    {
        base.OnStartBeingCarried(obj);

        if (_carryFanCollider != null)
        {
            _carryFanCollider.enabled = true;
            // The carrier's own collider would otherwise hit the fan collider it is holding.
            Physics.IgnoreCollision(_carryFanCollider, obj.Collider);
        }

        _commonFan.SetForceActive(true);

        // Assumes a Rigidbody exists on this object or a parent; a null one throws here.
        FMOD.Studio.EventInstance? audioEvent = AudioManager.CreateAudioEventAttached(_fanSFX, _carryFanRigidBody.transform, _carryFanRigidBody);

        if (audioEvent.HasValue)
        {
            _audioEvent = audioEvent.Value;
            _audioEvent.start();
        }
    }

    protected override void OnStopBeingCarried(FallGuysCharacterController obj)
    {
        base.OnStopBeingCarried(obj);

        _commonFan.SetForceActive(false);

        if (_carryFanCollider != null)
        {
            _carryFanCollider.enabled = false;
            // Restores collision with this carrier so the dropped fan behaves normally.
            Physics.IgnoreCollision(_carryFanCollider, obj.Collider, false);
        }

        if (_audioEvent.isValid())
        {
            // Key-off lets the sound release its tail instead of cutting, unlike the hard stop in
            // OnDisable.
            AudioManager.KeyOffAudioEvent(ref _audioEvent);
        }
    }
}
