/*
 * Loads a fall guy's animator controller through the addressable loadable system, assigns it to
 * the animator and announces readiness. Start enqueues one request whose callback assigns the
 * controller, registers a loadable reference tying the asset to this GameObject, sets
 * IsInitialised and raises Initialised. ExecuteWhenInitialised lets callers either run now or wait
 * for that event. OnDestroy cancels a request that is still held and removes the reference.
 */
using System;
using UnityEngine;
using FG.Common.Loadables;
using UnityEngine.AddressableAssets;
using MIVAREX.Utility;

namespace FG.Common
{
    /// <summary>
    ///   Reponsible for initialising a fall guy's animator
    /// </summary>
    public class FallGuysCharacterInitialiser : MonoBehaviour
    {
        public event Action Initialised;

        [SerializeField] private Animator _animator;
        [SerializeField] private AssetReference _animControllerAssetRef;

        private GenericAddressableLoadableAsset<RuntimeAnimatorController> _animatorLoadableAsset;
        public bool IsInitialised { get; private set; }

        private LoadableReference? _loadableReference;

        /// <summary>
        /// Set in Start and cleared only by a successful callback, so it stays set while loading or
        /// after a failed load.
        /// </summary>
        private GenericLoadAssetRequest _request = null;
        private GenericLoadAssetRequest _assetRequest;

        private void OnDestroy( )
        {
            var instance = Singleton<LoadableAssetManager>.Instance;

            // When the manager no longer exists at teardown, nothing is cancelled or released.
            if(instance == null) return;
            
            if (_request != null)
            {
                instance.CancelRequest(_request);
            }

            if ( _loadableReference.HasValue )
            {
                instance.RemoveLoadableReference(_loadableReference.Value);
            }
        }

        private void Start()
        {
            GDbg.assert(_animControllerAssetRef != null && _animControllerAssetRef.RuntimeKeyIsValid(), "[FallGuysCharacterInitialiser] Anim controller is not valid");

            _animatorLoadableAsset = LoadableProvider<RuntimeAnimatorController>.GetOrCreateLoadable( _animControllerAssetRef );
            
            _request = new GenericLoadAssetRequest( this, _animatorLoadableAsset, loadableAsset =>
            {
                // A failed load logs and returns, leaving IsInitialised false and _request set, so
                // Initialised is never raised.
                if ( !loadableAsset.IsLoaded )
                {
                    Debug.LogError("Failed to load runtime animator controller for " + gameObject.name );
                    return;
                }
                
                _animator.runtimeAnimatorController = _animatorLoadableAsset.LoadedAsset;
                // This reference is what OnDestroy later removes from the manager.
                _loadableReference = new LoadableReference( gameObject, _animatorLoadableAsset );
                Singleton<LoadableAssetManager>.Instance.AddLoadableReference( _loadableReference.Value );

                IsInitialised = true;

                Initialised?.Invoke();
                _request = null;
            } );
            
            Singleton<LoadableAssetManager>.Instance.EnqueueRequest( _request );
        }

        public void ExecuteWhenInitialised( Action handler )
        {
            // Handlers passed after initialisation run at once and are not stored; earlier ones
            // run when the load callback raises Initialised.
            if ( IsInitialised )
            {
                handler?.Invoke();
                return;
            }
            
            Initialised += handler;
        }
    }
}
