/*
 * At play time, registers this object's combinable meshes with the MeshCombinationManager
 * singleton, grouped under keys built from the shared ID and each renderer's material name. Awake
 * registers each renderer and keeps a local list per key. Start tells the manager how many meshes
 * each key holds and, at the end of the frame, asks it to clear read/write assets. OnDestroy
 * deregisters every stored group if a manager instance still exists.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

public class COMMON_RuntimeCombinableMesh : COMMON_CombinableMesh {
	Dictionary<string, List<RendererInfo>> _rendererInfosByID = new Dictionary<string, List<RendererInfo>>();

	protected virtual void Awake() {
        // Objects with no shared ID, and calls outside play mode, register nothing, so Start and
        // OnDestroy find no keys to process.
        if (string.IsNullOrEmpty(_sharedMeshID) || !Application.isPlaying) return;

		RegisterMeshFilters();
	}

	protected virtual void OnDestroy() {
		DeregisterMeshFilters();
    }

	void RegisterMeshFilters() {
		var meshFilters = GetCombinableMeshFilters();

        if (meshFilters == null || meshFilters.Length == 0) return;
		
		foreach (var meshFilter in meshFilters) {
			var renderer = meshFilter.gameObject.GetComponent<Renderer>();
			
			if (renderer == null) {
				GDbg.DebugLogWarning("Couldn't find renderer attached to game object [" + meshFilter.gameObject.name + "].");
				continue;
			}

			// Example: ID "Wall" with material "Stone" gives "Wall_Stone". With isolation on, this
			// object's instance ID is appended, so this object's meshes get a key of their own.
			var combinableMeshID = _sharedMeshID + "_" + renderer.sharedMaterial.name;
            if (_isolateGameObjects)
                combinableMeshID += string.Format("_{0}", gameObject.GetInstanceID());
			
			List<RendererInfo> rendererInfos = null;
			// The first filter for a key creates its list and later ones append to it, so the
			// count sent in Start equals the number of renderers registered under that key.
			if (_rendererInfosByID.TryGetValue(combinableMeshID, out rendererInfos) == false) {
				rendererInfos = new List<RendererInfo>();
				_rendererInfosByID.Add(combinableMeshID, rendererInfos);
			}
			var rendererInfo = new RendererInfo {renderer = renderer, meshFilter = meshFilter};
			rendererInfos.Add(rendererInfo);

			Singleton<MeshCombinationManager>.Instance.RegisterMeshes(new CombinableMeshRegistrationMsg {ID = combinableMeshID, rendererInfo = rendererInfo});
		}
	}

	protected void DeregisterMeshFilters() {
        // Skipped when no manager instance exists.
        if (!Singleton<MeshCombinationManager>.HasInstance) return;

        foreach (var key in _rendererInfosByID.Keys) {
			Singleton<MeshCombinationManager>.Instance.DeregisterMeshes(key, _rendererInfosByID[key]);
		}
	}
	
	protected virtual void Start() {
		foreach (var key in _rendererInfosByID.Keys) {
			// Awake has already filled every key, so each count sent here is final for this
			// object.
			Singleton<MeshCombinationManager>.Instance.DeclareReadyMeshes(new CombinableMeshReadyMsg {ID = key, NumReadyMeshes = _rendererInfosByID[key].Count});
		}
		
		StartCoroutine(ClearCombinedAssetsDuplicates());
	}

	IEnumerator ClearCombinedAssetsDuplicates() {
		//There can be a one-frame stall, which brings back the combined assets in tact. We need to clear the duplicates for a second time in the frame after that
		yield return CoroutineUtils.WaitForEndOfFrame;
		Singleton<MeshCombinationManager>.Instance.ClearReadWriteAssets();
	}
}
