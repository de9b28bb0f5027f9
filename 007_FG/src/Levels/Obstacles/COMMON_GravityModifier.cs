/*
 * Replaces built-in gravity on the attached Rigidbody with gravity scaled by _gravityModifier,
 * applied each physics step, and syncs that scale over the network while an override is active.
 * The set methods mark an override active; reset, OnEnable and OnDisable clear it and return to
 * the value captured in Awake.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Levels.Obstacles
{
    [RequireComponent(typeof(Rigidbody))]
    public class COMMON_GravityModifier : MonoBehaviour, INetworkedSerialisableComponent
    {
        [SerializeField]
        private float _gravityModifier = 1.0f;

        private float _originalGravityModifier;
        private bool _active = false;

        public FG.Common.NASType ComponentType => FG.Common.NASType.GravityModifier;

        Rigidbody _rigidbody;

        private void Awake()
        {
            _originalGravityModifier = _gravityModifier;
            _rigidbody = GetComponent<Rigidbody>();
            // Built-in gravity is turned off so that only the scaled force below acts on the body.
            _rigidbody.useGravity = false;
        }

        void FixedUpdate()
        {
            // Skipped when physics is stepped manually; Acceleration mode makes the force
            // independent of mass.
            if (Physics.autoSimulation)
            {
                _rigidbody.AddForceMT(Physics.gravity * _gravityModifier, ForceMode.Acceleration);
            }
        }

        public void SetGravityModifier(float gravityModifier)
        {
            _active = true;
            // Scales the original value, not the current one, so repeated calls don't compound: an
            // original of 1.5 with 2 gives 3 every time.
            _gravityModifier = _originalGravityModifier * gravityModifier;
        }

        public void SetFixedGravityModifier(float fixedGravityModifier)
        {
            _active = true;
            _gravityModifier = fixedGravityModifier;
        }

        public void ResetGravityModifier()
        {
            _active = false;
            _gravityModifier = _originalGravityModifier;
        }

        public void NetSerialise(NetworkWriter writer)
        {
            // The float is written and read only while _active is set, so sender and receiver must
            // agree on it for the stream to line up.
            if (_active)
            {
                writer.Write(_gravityModifier);
            }
        }

        public void NetDeserialise(NetworkReader reader)
        {
            if (_active)
            {
                _gravityModifier = reader.ReadSingle();
                // The received value also becomes the base, so a later ResetGravityModifier keeps
                // it.
                _originalGravityModifier = _gravityModifier;
            }
        }

        public void OnEnable()
        {
            ResetGravityModifier();
        }

        public void OnDisable()
        {
            ResetGravityModifier();
        }
    }
}
