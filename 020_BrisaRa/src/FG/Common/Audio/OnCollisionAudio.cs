/*
 * Plays an FMOD hit sound for this object's impacts, tagged with the surface type of what it hit
 * and optionally with the hit speed. Impacts come either from OnCollisionEnter, using the larger
 * of relative speed and impulse per unit mass, or, when interpolation detection is on, from Update
 * noticing the rigidbody's velocity turn by at least _angleChangeThreshold degrees, in which case
 * collisions are ignored. Both paths go through TryToPlayAudio, which filters by speed threshold,
 * listener distance, an optional player filter and a per-surface cooldown from the
 * IAudioMaterialImpactResponse helpers.
 */
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common.Audio
{
    public class OnCollisionAudio : FGBehaviour, IAudioMaterialImpactResponse
    {
        [SerializeField]
        float _lowSpeedThreshold            = 2f;
        [SerializeField]
        bool _ignoreFallGuy                 = false;
        [SerializeField]
        bool _applyImpulse                  = false;
        [SerializeField]
        float _maxDistanceToListenerToPlaySound = 60;
        [SerializeField, AudioEventAttribute]
        string _audioEventWhenHit           = null;
        [SerializeField, AudioParamAttribute]
        string _optionalMovingAudioParam    = null;
        [SerializeField]
        float _speedForMaxedParam           = 10;

        [SerializeField]
        bool _detectUsingInterpolation      = false;
        [SerializeField]
        Rigidbody _rigidbodyForInterpolation = null;
        [SerializeField]
        float _angleChangeThreshold         = 10f;

        public AudioConsts.AudioMaterialType LastHitSurface { get; set; } = (AudioConsts.AudioMaterialType)(-1);
        public float LastMaterialHitTimestamp { get; set; }

        float _maxDistanceToListenerToPlaySoundSqr;

        Vector3 _lastSpeedDirectionForInterpolation = Vector3.zero;
        Rigidbody _rigidbody                = null;

        void Awake()
        {
            // An explicitly assigned rigidbody wins; otherwise the first one on this object or its
            // children is used, which OnCollisionEnter also needs for mass when applying impulse.
            _rigidbody = _rigidbodyForInterpolation;

            if(_rigidbody == null)
            {
                _rigidbody = GetComponentInChildren<Rigidbody>();
            }
        }

        void Start()
        {
            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        }

        void Update()
        {
            if(_detectUsingInterpolation == false || _rigidbody == null)
            {
                return;
            }

            if(Vector3.Angle(_lastSpeedDirectionForInterpolation, _rigidbody.velocity) >= _angleChangeThreshold)
            {
                // Reports the speed from before the turn and no collider, so the surface stays
                // None; velocity going from (5,0,0) to (0,0,5) turns 90 degrees and, with the
                // default threshold of 10, plays a hit at speed 5.
                TryToPlayAudio(null, _lastSpeedDirectionForInterpolation.magnitude);
            }

            _lastSpeedDirectionForInterpolation = _rigidbody.velocity;
        }

        void OnCollisionEnter(Collision collision)
        {
            if(_detectUsingInterpolation == true)
            {
                return;
            }

            Vector3 relativeVel = collision.relativeVelocity;
            var speed = relativeVel.magnitude;

            if(_applyImpulse == true)
            {
                // Dividing by mass turns the impulse into a change of velocity that can be
                // compared with the relative speed; an impulse of 20 on mass 4 gives 5.
                Vector3 impulse = collision.impulse / _rigidbody.mass;
                float impulseMag = impulse.magnitude;
                
                if(impulseMag > speed)
                {
                    speed = impulseMag;
                }
            }            

            TryToPlayAudio(collision.collider, speed);
        }

        void TryToPlayAudio(Collider collider, float impulse)
        {
            if(string.IsNullOrEmpty(_audioEventWhenHit) == true || AudioManager.CanLevelElementPlayAudio(false) == false)
            {
                return;
            }

            if(impulse < _lowSpeedThreshold)
            {
                return;
            }

            float distToListenerSqr = (AudioManager.Instance.Listener.transform.position - transform.position).sqrMagnitude;
            if(distToListenerSqr > _maxDistanceToListenerToPlaySoundSqr)
            {
                return;
            }

            AudioConsts.AudioMaterialType otherMaterialType = AudioConsts.AudioMaterialType.None;
            // Interpolation-detected hits have no collider, so the player filter and surface
            // lookup are skipped for them.
            if(collider != null)
            {
                if(_ignoreFallGuy == true && GameState.IsPlayerOrRagdollCollider(collider, out _))
                {
                    return;
                }

                var audioInterface = collider.GetComponent<ObjectAudio>(); 
                otherMaterialType = audioInterface != null ? audioInterface.AudioMaterialType : AudioConsts.AudioMaterialType.None;
            }

            // The cooldown is queried and restarted for this hit's surface type, so a hit dropped
            // here does not extend the cooldown.
            if(this.IsAudioMaterialInCooldown(otherMaterialType))
            {
                return;
            }
            
            this.ResetAudioMaterialCooldown(otherMaterialType);

            FMOD.Studio.EventInstance? evtInstance = AudioManager.CreateAudioEvent(_audioEventWhenHit, transform.position);
            if(evtInstance == null)
            {
                return;
            }

            // The surface parameter receives the enum's integer value as a float.
            float audioMaterialTypeFloat = (int)otherMaterialType;
            evtInstance.Value.setParameterByName(AudioManager.EventMasterData.SurfaceParam, audioMaterialTypeFloat);

            if(string.IsNullOrEmpty(_optionalMovingAudioParam) == false)
            {
                // Maps speed linearly from the low threshold to _speedForMaxedParam onto 0..1,
                // clamped; with the defaults 2 and 10, a speed of 6 gives 0.5 and 14 gives 1.
                float speedParam = Mathf.Clamp01((impulse - _lowSpeedThreshold) / (_speedForMaxedParam - _lowSpeedThreshold));
                evtInstance.Value.setParameterByName(_optionalMovingAudioParam, speedParam);
            }

            evtInstance.Value.start();
            evtInstance.Value.release();
        }
    }
}
