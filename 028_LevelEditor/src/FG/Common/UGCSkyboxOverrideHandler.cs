/*
 * Loads the skybox picked for a user-built level by instantiating its Addressables prefab,
 * replacing whatever this handler loaded before. SetSkybox resolves the id through the current
 * game mode's skybox definitions, releases the previous instance and starts LoadSkyboxRoutine on
 * the shared CoroutineRunner. The stored coroutine marks a load in progress, and the stored
 * operation handle is what UnloadSkybox and Dispose release.
 */
using System;
using System.Collections;
using Rennelor.Logging;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using Albenia.Framework;

namespace FG.Common {
    public class UGCSkyboxOverrideHandler : IDisposable {
        private AsyncOperationHandle<GameObject> _skyboxLoadOp;
        private Coroutine _currentLoadingRoutine;

        public bool IsLoadingSkybox => _currentLoadingRoutine != null;

        public void SetSkybox(string skyboxId) {
            var addressableSkyboxMap = GameModeManager.CurrentGameModeData.SkyboxDefinitions;
            var skyboxPrefab = addressableSkyboxMap.GetSkyboxPrefab(skyboxId);

            // An unknown id logs and returns before anything is unloaded, so the current skybox
            // stays in place.
            if (Helpers.IsNull(skyboxPrefab)) {
                MTLog.Debug.LogError(Category.LevelEditor, $"Unable to load skybox for {skyboxId} - null prefab");
                return;
            }

            UnloadSkybox();
            ForceStopLoadingCoroutine();
            _currentLoadingRoutine = CoroutineRunner.Instance.StartCoroutine(LoadSkyboxRoutine(skyboxPrefab));
        }

        private void ForceStopLoadingCoroutine() {
            if (_currentLoadingRoutine != null) {
                CoroutineRunner.Instance.StopCoroutine(_currentLoadingRoutine);
                _currentLoadingRoutine = null;
            }
        }

        private IEnumerator LoadSkyboxRoutine(AssetReference prefabRef) {
            if (prefabRef == null) {
                GDbg.DebugLogError("Unable to load skybox, AssetReference is null");
                yield break;
            }

            // The handle is stored before yielding, so an UnloadSkybox call made mid-load stops
            // the coroutine and still releases the pending instance.
            _skyboxLoadOp = prefabRef.InstantiateAsync();
            yield return _skyboxLoadOp;

            if (Helpers.IsNotNull(_skyboxLoadOp.Result)) {
                // The name comes from the current skybox option's label at the moment loading
                // finishes, not from the requested id.
                _skyboxLoadOp.Result.name = $"UGCInstantiated_Skybox_{LevelEditorOptionsSingleton.Instance.CurrentSkyboxOption.Label}";
            }
            else {
                MTLog.Debug.LogError(Category.LevelEditor, $"Unable to load Addressable skybox for {prefabRef.SubObjectName}");
            }

            // Clearing the coroutine makes IsLoadingSkybox false once the instance exists.
            _currentLoadingRoutine = null;
        }

        public void UnloadSkybox() {
            ForceStopLoadingCoroutine();

            // The default handle is not valid, so unloading before any load releases nothing.
            if (_skyboxLoadOp.IsValid()) {
                Addressables.ReleaseInstance(_skyboxLoadOp);
            }
        }

        public void Dispose() {
            UnloadSkybox();
        }
    }
}
