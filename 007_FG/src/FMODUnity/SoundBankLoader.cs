/*
 * Requests loading and unloading of a scene's sound banks by broadcasting events instead of
 * calling FMOD directly; whatever listens on the broadcaster does the work. The loading type picks
 * the lifecycle pair: AWAKE and START load in Awake or Start and unload in OnDestroy, while ENABLE
 * loads in OnEnable and unloads in OnDisable, so toggling the component sends a matched pair each
 * time. Both events carry the same bank-name array from the assigned ScriptableObject, and the
 * public prefab methods send them whatever the loading type.
 */
using AudioConsts;
using Events;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;

namespace FMODUnity
{
    public class SoundBankLoader : MonoBehaviour
    {
        public enum SoundBankLoaderLoadingType
        {
            AWAKE,
            START,
            ENABLE
        }

        [SerializeField]
        private FG.Common.Definition.SceneSoundBanksSO _soundbanksToLoad = null;

        [SerializeField]
        private bool _preloadSamples = true;

        [SerializeField]
        private SoundBankLoaderLoadingType _loadingType = SoundBankLoaderLoadingType.AWAKE;

        private void Awake()
        {
            if (_loadingType == SoundBankLoaderLoadingType.AWAKE)
            {
                LoadBanks();
            }
        }

        private void Start()
        {
            if (_loadingType == SoundBankLoaderLoadingType.START)
            {
                LoadBanks();
            }
        }

        private void OnDestroy()
        {
            // AWAKE and START share this unload because both load only once per object lifetime.
            if (_loadingType == SoundBankLoaderLoadingType.AWAKE ||
                _loadingType == SoundBankLoaderLoadingType.START)
            {
                UnloadBanks();
            }
        }

        private void OnEnable()
        {
            if (_loadingType == SoundBankLoaderLoadingType.ENABLE)
            {
                LoadBanks();
            }
        }

        private void OnDisable()
        {
            if (_loadingType == SoundBankLoaderLoadingType.ENABLE)
            {
                UnloadBanks();
            }
        }

        private void LoadBanks()
        {
            // Passes the serialized preload flag explicitly; the event's false default only
            // applies to other callers.
            Broadcaster.Instance.Broadcast(new LoadSoundBanksEvent(_soundbanksToLoad.SoundBanksToLoad, _preloadSamples));
        }

        private void UnloadBanks()
        {
            Broadcaster.Instance.Broadcast(new UnloadSoundBanksEvent(_soundbanksToLoad.SoundBanksToLoad));
        }

        /// <summary>
        /// Call this on a SoundBankLoader prefab to manually load the banks.
        /// </summary>
        public void PreloadBanksFromPrefab()
        {
            LoadBanks();
        }

        /// <summary>
        /// Call this on a SoundBankLoader prefab to manually unload the banks.
        /// </summary>
        public void UnloadBanksFromPrefab()
        {
            UnloadBanks();
        }
    }
    
    /// <summary>
    /// The constructor stores the caller's array reference, so the event and its sender share one
    /// bank list.
    /// </summary>
    public readonly struct LoadSoundBanksEvent : IEvent
    {
        public readonly string[] BanksToLoad;
        public readonly bool PreloadSamples;

        public LoadSoundBanksEvent(string[] banksToLoad, bool preloadSamples = false)
        {
            BanksToLoad = banksToLoad;
            PreloadSamples = preloadSamples;
        }
    }
    
    public readonly struct UnloadSoundBanksEvent : IEvent
    {
        public readonly string[] BanksToUnload;

        public UnloadSoundBanksEvent(string[] banksToUnload)
        {
            BanksToUnload = banksToUnload;
        }
    }
}
