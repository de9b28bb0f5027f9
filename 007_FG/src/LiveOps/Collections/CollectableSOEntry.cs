/*
 * Defines the collectable catalogue asset and its entries. CollectableData holds the serialized
 * entries, finds one by name and queues an entry's asset load with LoadableAssetManager. Each
 * CollectableSOEntry is loaded asynchronously through LoadAsync, which fills VisualPrefab and
 * VFXPool, and is cleared by Unload, which releases both Addressable references. The icon sprite
 * is loaded on its own path through GetIconWhenReady, which queues a request and hands the caller
 * the sprite plus a LoadableReference that the caller later releases.
 */
using FG.Common.Loadables;
using FG.Common.Loadables.Utils;
using System;
using System.Collections;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace LiveOps.Collections
{
    using System.Collections.Generic;
    using static LiveOps.Collections.CollectableSOEntry;

    [CreateAssetMenu(fileName = "CollectableData", menuName = "Fall Guys/Liveops/CollectableDataSO")]
    public class CollectableData : ScriptableObject
    {
        /// <summary>
        /// FormerlySerializedAs lets data saved under the name _enteries load into this field.
        /// </summary>
        [FormerlySerializedAs("_enteries")] public CollectableSOEntry[] _entries;

        public void LoadCollectableEntryAssets(GameObject owner, CollectableSOEntry entry, Action<ILoadableAsset> onComplete)
        {
            // With no LoadableAssetManager the request is dropped and onComplete is never called.
            if (Singleton<LoadableAssetManager>.Instance == null) return;

            GenericLoadAssetRequest request = new GenericLoadAssetRequest(
                owner,
                entry,
                onComplete
            );

            Singleton<LoadableAssetManager>.Instance.EnqueueRequest(request);
        }

        public bool TryToGetEntry(string name, out CollectableSOEntry entry)
        {
            if (_entries != null)
            {
                foreach (CollectableSOEntry currentEntry in _entries)
                {
                    // string.Equals on two strings compares ordinally and case-sensitively; the
                    // first matching entry wins, so later entries with the same name are never
                    // returned.
                    if (string.Equals(currentEntry.Name, name))
                    {
                        entry = currentEntry;
                        return true;
                    }
                }
            }

            // Both a null entries array and a missing name end here.
            entry = null;
            return false;
        }
    }

    [Serializable]
    public class CollectableSOEntry : IAddressableLoadableAsset
    {
        [SerializeField] private string _name;
        [SerializeField] private string _soundName;
        [SerializeField] AssetReference _visualPrefabAssetRef;
        [SerializeField] AssetReference _vfxPoolAssetRef;
        [SerializeField] AssetReference _spriteIconAssetRef;
        /// <summary>
        /// Created on first access of SpriteIconLoadableAsset and then reused, so every icon
        /// request for this entry goes through the same loadable asset.
        /// </summary>
        SpriteLoadableAsset _spriteIconLoadableAsset;

        public string Name => _name;
        public string SoundName => _soundName;
        public GameObject VisualPrefab { get; private set; }
        public ParticleSystemPool VFXPool { get; private set; }

        public SpriteLoadableAsset SpriteIconLoadableAsset
        {
            get
            {
                if (_spriteIconLoadableAsset == null)
                {
                    _spriteIconLoadableAsset = new SpriteLoadableAsset(_spriteIconAssetRef);
                }

                return _spriteIconLoadableAsset;
            }
        }

        [Obsolete("Unsafe, this doesn't ensure that the Icon is already loaded, use GetIconWhenReady if possible.")]
        public Sprite Icon
        {
            get
            {
                if (!Application.isPlaying)
                {
                    throw new Exception("Can't call this functionality in EditMode");
                }

                // Returns the shared sprite asset's LoadedAsset without starting a load.
                return SpriteIconLoadableAsset.LoadedAsset;
            }
        }

        /// <summary>
        /// Evaluates to false when no LoadableAssetManager instance exists; the Unity object is
        /// tested as a boolean here.
        /// </summary>
        public bool IsLoaded => Singleton<LoadableAssetManager>.Instance
            ? Singleton<LoadableAssetManager>.Instance.IsAssetLoaded(this)
            : false;

        IEnumerator IAddressableLoadableAsset.LoadAsync()
        {
            // The visual prefab is loaded first and the VFX pool prefab second; each callback
            // stores its result, and the pool is taken as the ParticleSystemPool component on the
            // loaded object.
            yield return Singleton<AddressableAssetManager>.Instance.LoadAssetAsync<GameObject>(_visualPrefabAssetRef, (x) => VisualPrefab = x);
            yield return Singleton<AddressableAssetManager>.Instance.LoadAssetAsync<GameObject>(_vfxPoolAssetRef, (x) => VFXPool = x.GetComponent<ParticleSystemPool>());
        }

        public void LoadBlocking()
        {
            // Entries can only be loaded through LoadAsync.
            throw new NotSupportedException();
        }

        void IAddressableLoadableAsset.Unload()
        {
            // The properties are cleared before the Addressable handles are released, so callers
            // cannot keep reaching a released prefab through them.
            VisualPrefab = null;
            VFXPool = null;
            Singleton<AddressableAssetManager>.Instance.Release(_visualPrefabAssetRef);
            Singleton<AddressableAssetManager>.Instance.Release(_vfxPoolAssetRef);
        }

        public bool IconReferencesAreValid()
        {
            return _spriteIconAssetRef.RuntimeKeyIsValid();
        }

        public void GetIconWhenReady(Object owner, Action<Sprite, LoadableReference?> whenReady)
        {
            // Before a new request is queued, any earlier icon request from the same owner for
            // this entry is passed to CancelCollectableIconRequestOwnedBy.
            LoadableAssetQueries.CancelCollectableIconRequestOwnedBy(owner, this);
            
            bool iconIsValid = IconReferencesAreValid();
            if (iconIsValid)
            {
                RequestIcon(owner, (Sprite loadedSprite) =>
                {
                    DoWhenIconIsReady(owner, whenReady, SpriteIconLoadableAsset, loadedSprite);
                });
            }
            else
            {
                // With no valid icon reference, whenReady runs at once with a null sprite and a
                // null reference.
                DoWhenIconIsReady(owner, whenReady, null, null);
            }
        }

        void RequestIcon(Object owner, Action<Sprite> callback)
        {
            var request = new GenericLoadAssetRequest(owner, SpriteIconLoadableAsset, (loadableAsset) =>
                {
                    if (!loadableAsset.IsLoaded)
                    {
                        // On a failed load only an error is logged; callback is not invoked, and
                        // so neither is the caller's whenReady.
                        Debug.LogError($"Failed to load icon for {owner.name}");
                    }
                    else callback?.Invoke(SpriteIconLoadableAsset.LoadedAsset);
                }
            );

            Singleton<LoadableAssetManager>.Instance.EnqueueRequest(request);
        }

        private static void DoWhenIconIsReady(Object owner, Action<Sprite, LoadableReference?> whenReady, ILoadableAsset loadableAsset, Sprite loadedSprite)
        {
            // The reference is owned by the requesting object. Registration is skipped when no
            // LoadableAssetManager exists, yet the reference is still handed to the caller.
            LoadableReference? loadableReference = null;
            if (loadableAsset != null)
            {
                loadableReference = new LoadableReference(owner, loadableAsset);
                if (Singleton<LoadableAssetManager>.HasInstance)
                {
                    Singleton<LoadableAssetManager>.Instance.AddLoadableReference(loadableReference.Value);
                }
            }

            whenReady?.Invoke(loadedSprite, loadableReference); // if loaded asset is null, caller needs to check that themself.
        }
    }
}
