/*
 * Drives one placed collectable pickup. Init hands a coroutine to an external runner, which waits
 * until this component is active and enabled, loads the CollectableData asset, initialises the
 * trigger and builds the visuals for the requested type. Visual and VFX setup happens either at
 * once or after the entry's assets finish loading, and the icon sprite arrives through a callback.
 * DoCollected later hides the control object, broadcasts a CollectableCollectedEvent and plays the
 * sound, pooled VFX and controller rumble. Loadable references taken during setup are held in
 * fields and released in OnDestroy.
 */
using FG.Common;
using FG.Common.CMS;
using LiveOps.Collections;
using MIVAREX.Utility;
using System.Collections;
using FG.Common.Loadables;
using FG.Common.Loadables.Utils;
using FG.Common.LODs;
using Rennelor.Tools.Utils;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace LiveOps.Collections
{
    public class Collectable : MonoBehaviour
    {
        public CollectableSOEntry CollectableSOEntry { get; private set; }

        [SerializeField] AssetReference _collectableDataAssetRef;
        [SerializeField] CollectableTrigger _collectableTrigger;
        [SerializeField] GameObject _controlObject;
        [SerializeField] GameObject _visualsObject;
        [SerializeField] float _rumbleStrength;

        public CollectableTrigger CollectableTrigger => _collectableTrigger;

        /// <summary>
        /// Reference owned by this game object that keeps the entry's loaded assets registered with
        /// LoadableAssetManager; it is set when the visual is instantiated and released in
        /// OnDestroy.
        /// </summary>
        private LoadableReference? _collectableDataEntryReference;
        /// <summary>
        /// Reference for the icon sprite, handed over by GetIconWhenReady; it stays null when the
        /// entry's icon reference is not valid.
        /// </summary>
        private LoadableReference? _collectableIconReference;
        private MonoBehaviour _coroutineRunner = null;
        private Sprite _collectableIconSprite = null;

        [SerializeField] GameObject _debugObject;

        CollectableManager _collectableManager;
        ParticleSystemPool _vfxPoolInstance;
        private string _zoneId;
        private int _idx;

        public void Init(CollectableManager collectableManager, MonoBehaviour coroutineRunner, CollectableZone zone, string collectableType, int idx, string zoneId)
        {
            _coroutineRunner = coroutineRunner;
            _collectableManager = collectableManager;
            _zoneId = zoneId;
            _idx = idx;
            
            // The routine runs on the supplied runner rather than on this component, so it is the
            // runner's coroutine that carries setup forward.
            _coroutineRunner.StartCoroutine(LoadCollectableDataAndInitRoutine(zone, collectableType, idx));
        }

        private IEnumerator LoadCollectableDataAndInitRoutine(CollectableZone zone, string collectableType, int idx)
        {
            // Setup is held back until this component is active and enabled.
            yield return CoroutineUtils.WaitUntil(() => isActiveAndEnabled);
            yield return Singleton<AddressableAssetManager>.Instance.LoadAssetAsync<CollectableData>(_collectableDataAssetRef,
                (CollectableData collectableData) =>
                {
                    if (_collectableTrigger != null)
                    {
                        _collectableTrigger.Init(zone, idx);
                    }
                    CreateThemeData(collectableData, collectableType);
                    // The CollectableData asset is released right after the matching entry has
                    // been taken into CollectableSOEntry; the entry's own assets are tracked
                    // separately through loadable references.
                    Singleton<AddressableAssetManager>.Instance.Release(_collectableDataAssetRef);
                }
            );
        }

        public void Disable()
        {
            ToggleControlObject(false);
        }

        public void DoCollected()
        {
            // Both checks turn a repeat call into a no-op: the control object is switched off
            // below, and an entry that was never found leaves CollectableSOEntry null.
            if (_controlObject.activeSelf && CollectableSOEntry != null)
            {
                // Position is read before anything is hidden and is reused for the event, the
                // sound and the effect.
                var position = transform.position;
                ToggleControlObject(false);
                
                // Each pickup reports a count of 1 and is never flagged as debug from here; the
                // icon may still be null if its load has not finished.
                global::Events.Broadcaster.Instance.Broadcast(new CollectableCollectedEvent(CollectableSOEntry.Name, _collectableIconSprite, 1, _zoneId, position, false));
                AudioManager.PlayOneShot(CollectableSOEntry.SoundName, position);

                PlayVFX();
                PlayRumble();
            }
        }

        public void ToggleControlObject(bool activeState)
        {
            _controlObject.SetActive(activeState);
        }

        private void PlayVFX()
        {
            if (_vfxPoolInstance != null)
            {
                _vfxPoolInstance.PlayOneShotWithInstance(_vfxPoolInstance.Get(), true, true, transform.position, transform.rotation, true, LodLevel.High, false, null);
            }
        }

        private void PlayRumble()
        {
            var playerController = _collectableManager.LocalPlayer.FGCharacterController;
            FallGuysCharacterControllerInput.RequestVibration(playerController, _rumbleStrength);
        }

        private void CreateThemeData(CollectableData collectableData, string collectableType)
        {
            if (_visualsObject != null)
            {
                if (collectableData.TryToGetEntry(collectableType, out var entry))
                {
                    CollectableSOEntry = entry;
                    // When the entry's assets are not loaded yet, both the visual and the icon are
                    // requested asynchronously; otherwise both are used straight away.
                    if (!Singleton<LoadableAssetManager>.Instance.IsAssetLoaded(CollectableSOEntry))
                    {
                        collectableData.LoadCollectableEntryAssets(gameObject, entry,
                            loadableAsset =>
                            {
                                InstantiateCollectableAndGetVFXPool(entry);
                            });
                        entry.GetIconWhenReady(this, (sprite, loadableReference) =>
                        {
                            // The previously held icon reference is released before the new one
                            // is stored; the stored one is released in OnDestroy.
                            _collectableIconReference.ReleaseReference();
                            _collectableIconReference = loadableReference;
                            _collectableIconSprite = sprite;
                        });
                    }
                    else
                    {
                        InstantiateCollectableAndGetVFXPool(entry);
                        _collectableIconSprite = CollectableSOEntry.Icon;
                    }
                }
                else
                {
                    MIVAREX.Utility.GDbg.DebugLogWarning("Could not find CollectableSOEntry for " + collectableType);
                }
            }
            // The control object is switched on even when no visuals object is set or no entry
            // matches; in those cases CollectableSOEntry stays null, so DoCollected still ignores
            // the pickup.
            ToggleControlObject(true);
        }

        private void InstantiateCollectableAndGetVFXPool(CollectableSOEntry entry)
        {
            Instantiate(entry.VisualPrefab, _visualsObject.transform);
            // The reference is owned by this game object, which ties the entry's loaded assets to
            // this collectable until OnDestroy releases it.
            _collectableDataEntryReference = new LoadableReference(gameObject, entry);
            Singleton<LoadableAssetManager>.Instance.AddLoadableReference(_collectableDataEntryReference.Value);
            // The entry's VFX pool prefab is the key for fetching a pooled instance; PlayVFX skips
            // playback while this field is null.
            _vfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(entry.VFXPool);
        }

        private void OnDestroy()
        {
            _collectableDataEntryReference.ReleaseReference();
            _collectableIconReference.ReleaseReference();
        }

        public void ToggleDebugObject(bool activeState)
        {
            _debugObject.SetActive(activeState);
        }
    }
}
