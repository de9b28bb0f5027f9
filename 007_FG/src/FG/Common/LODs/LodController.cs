/*
 * Collects every renderer, collider and rigidbody under the object once, either at Start or when a
 * delayed setup is released. After that it reacts to level changes: SetLod toggles the renderers
 * and raises OnSwitchLod, and SetLogicalLod toggles the colliders and raises OnSwitchLogicalLod.
 * Setup also adds a LodEventRouter, which receives both event delegates by reference, and
 * subscribes to LodManager; OnDestroy unsubscribes only if that subscription happened. The chosen
 * behaviour decides which rigidbodies get interpolation and whether every requested level is
 * replaced by High.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.LODs
{
    /// <summary>
    /// LOD for a whole object: the visual LOD shows or hides its renderers, the logical LOD turns
    /// its colliders on or off, and both are passed on to the LOD handlers found through a
    /// LodEventRouter. Runs only on clients, and only when object LOD is not switched off.
    /// </summary>
    public class LodController : FGBehaviour, ILODAware
    {
        public enum LodControllerBehaviour : byte
        {
            Default,
            DisableInterpolationControlAll,
            DisableInterpolationControlSelf,
            DisableInterpolationControlChildren,
            ForceHighestLod
        }

        public int LODSubscribeIndex { get; set; } = -1;

        public Vector3 LODPosition => CachedTransform.position;

        /// <summary>
        /// The object is reported to the LOD system as a point at its transform position, with no
        /// extents.
        /// </summary>
        public Vector3 LODExtents => Vector3.zero;

        public LodLevel LodLevel { get; private set; } = LodLevel.Default;

        public LodLevel LodLevelLogical { get; private set; } = LodLevel.Default;

        public event Action<LodLevel> OnSwitchLod;
        public event Action<LodLevel> OnSwitchLogicalLod;

        [SerializeField]
        private bool _fetchLodHandlersInChildren = true;

        /// <summary>
        /// Not serialized; it changes only through SetLodBehaviour, which reapplies interpolation
        /// once setup has run.
        /// </summary>
        private LodControllerBehaviour _behaviour = LodControllerBehaviour.Default;
        private readonly List<Renderer> _renderers = new List<Renderer>();
        private readonly List<Collider> _colliders = new List<Collider>();
        private readonly List<Rigidbody> _rigidbodies = new List<Rigidbody>();

        private bool _useDelayedSetup;
        /// <summary>
        /// _started tells the UseDelayedSetup setter whether clearing the flag may set up now,
        /// _isSetUp makes Setup run only once, and _isSubscribed lets OnDestroy skip objects that
        /// never joined LodManager.
        /// </summary>
        private bool _started;
        private bool _isSetUp;
        private bool _isSubscribed;

        /// <summary>
        /// While set, the setup waits so the hierarchy can still be changed; clearing it after
        /// Start runs the setup.
        /// </summary>
        public bool UseDelayedSetup
        {
            get => _useDelayedSetup;
            set
            {
                _useDelayedSetup = value;
                // If the flag is cleared before Start, setup is left to Start; setting it after
                // setup has run changes nothing.
                if (!value && _started)
                {
                    Setup();
                }
            }
        }

        public void SetLodBehaviour(LodControllerBehaviour behaviour)
        {
            _behaviour = behaviour;
            // Before setup the rigidbody list is still empty, and Setup applies the behaviour
            // itself.
            if (_isSetUp)
            {
                ApplyInterpolation();
            }
        }

        private void Start()
        {
            _started = true;
            if (!_useDelayedSetup)
            {
                Setup();
            }
        }

        private void Setup()
        {
            if (_isSetUp)
            {
                return;
            }
            // Marked first, so a second call from Start or the UseDelayedSetup setter returns at
            // once and the router is never added twice.
            _isSetUp = true;

            // The true argument includes inactive children, and the object's own components are
            // gathered too, so its own rigidbody is the "self" case in ApplyInterpolation.
            GetComponentsInChildren(true, _renderers);
            GetComponentsInChildren(true, _colliders);
            GetComponentsInChildren(true, _rigidbodies);
            ApplyInterpolation();

            var router = gameObject.AddComponent<LodEventRouter>();
            router.Initialize(ref OnSwitchLod, ref OnSwitchLogicalLod, _fetchLodHandlersInChildren);

            // On the server, or with object LOD switched off, nothing subscribes, so the levels
            // change only when SetLod or SetLogicalLod is called directly.
            if (!GameState.IsGameServer && !CMSGlobalSettings.DeactivateObjectLOD)
            {
                LodManager.Instance.Subscribe(this);
                _isSubscribed = true;
            }
        }

        private void OnDestroy()
        {
            if (_isSubscribed)
            {
                LodManager.Instance.Unsubscribe(this);
            }
        }

        /// <summary>
        /// Interpolation is switched on for the rigidbodies this behaviour controls; the others
        /// keep their own setting.
        /// </summary>
        private void ApplyInterpolation()
        {
            foreach (Rigidbody rb in _rigidbodies)
            {
                bool isSelf = rb.gameObject == gameObject;
                // Default and ForceHighestLod control every body, ControlSelf skips the object's
                // own body, ControlChildren touches only its own body, and ControlAll touches
                // none. Interpolation is only ever switched on here, so a narrower behaviour set
                // later leaves bodies that were already switched on still interpolating.
                bool controlled = _behaviour == LodControllerBehaviour.Default || _behaviour == LodControllerBehaviour.ForceHighestLod ||
                                  (_behaviour == LodControllerBehaviour.DisableInterpolationControlSelf && !isSelf) ||
                                  (_behaviour == LodControllerBehaviour.DisableInterpolationControlChildren && isSelf);
                if (controlled)
                {
                    rb.interpolation = RigidbodyInterpolation.Interpolate;
                }
            }
        }

        /// <summary>
        /// The component is no longer driven by the LOD, e.g. because its owner switches it off
        /// itself.
        /// </summary>
        public void RemoveReference(Collider collider)
        {
            // Only the lists change: the collider keeps whatever enabled state it has now, and the
            // renderers are not affected.
            _colliders.Remove(collider);
        }

        public void RemoveReference(Collider collider, Rigidbody rigidbody)
        {
            _colliders.Remove(collider);
            _rigidbodies.Remove(rigidbody);
        }

        public void SetLod(LodLevel lod)
        {
            // A disabled controller ignores the call and keeps its stored level, so the first
            // differing call after re-enabling applies in full.
            if (!enabled)
            {
                return;
            }
            if (_behaviour == LodControllerBehaviour.ForceHighestLod)
            {
                lod = LodLevel.High;
            }
            // An unchanged level touches nothing and raises no event; since both levels start at
            // Default, a first request for Default does nothing.
            if (LodLevel == lod)
            {
                return;
            }
            LodLevel = lod;

            // Relies on enum order: levels declared before Off show the renderers, and Off or
            // anything after it hides them. Null entries are destroyed renderers and are skipped.
            bool visible = lod < LodLevel.Off;
            foreach (Renderer r in _renderers)
            {
                if (r != null)
                {
                    r.enabled = visible;
                }
            }
            // Raised after the renderers are switched, so handlers already see the new state.
            OnSwitchLod?.Invoke(lod);
        }

        public void SetLogicalLod(LodLevel lod)
        {
            if (!enabled)
            {
                return;
            }
            if (_behaviour == LodControllerBehaviour.ForceHighestLod)
            {
                lod = LodLevel.High;
            }
            if (LodLevelLogical == lod)
            {
                return;
            }
            LodLevelLogical = lod;

            bool active = lod < LodLevel.Off;
            foreach (Collider c in _colliders)
            {
                if (c != null)
                {
                    c.enabled = active;
                }
            }
            OnSwitchLogicalLod?.Invoke(lod);
        }
    }
}
