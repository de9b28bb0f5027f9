/*
 * Selects the MeshFilters that may be merged, from this object alone or from it and its children,
 * and can keep only those whose renderer's shared material is in a serialized whitelist.
 * Subclasses call GetCombinableMeshFilters to get that set. An empty result is logged as an error
 * but is still returned.
 */
using System.Collections.Generic;
using System.Linq;
using MIVAREX.Utility;
using UnityEngine;

public class COMMON_CombinableMesh : MonoBehaviour {
	[UnityEngine.SerializeField] protected string _sharedMeshID;
	[SerializeField]
	[Tooltip("If true, game objects with the same ID won't have their meshes combined.")]
	protected bool _isolateGameObjects;
	[SerializeField]
	protected List<Material> _materialWhiteList;
    protected HashSet<Material> _materialWhiteListHashSet;
    private bool _isUsingMaterialWhiteList = false;
	[SerializeField]
	bool _includeChildMeshes = true;
	
	protected MeshFilter[] GetCombinableMeshFilters() {
        // Rebuilt on each call so list edits are picked up. MeshesMaterialIsWhitelisted reads this
        // set, so it must be filled before the filter below runs.
        _materialWhiteListHashSet = new HashSet<Material>(_materialWhiteList);

        // With child meshes off, the array always has one entry, and that entry is null if this
        // object has no MeshFilter.
        MeshFilter[] meshFilters = _includeChildMeshes ?
            GetComponentsInChildren<MeshFilter>() :
            new [] { GetComponent<MeshFilter>() };

        // An empty whitelist means no filtering: every MeshFilter found is kept.
        _isUsingMaterialWhiteList = _materialWhiteList.Count > 0;

        if(_isUsingMaterialWhiteList)
        {
            meshFilters = meshFilters
                .Where(MeshesMaterialIsWhitelisted)
                .ToArray();
        }

        if (meshFilters == null || meshFilters.Length == 0) {
            Debug.LogError("Component [" + GetType().Name + "] attached to game object [" + name + "] couldn't find any mesh filters on itself or its children. Consider removing the component.");
        }

        return meshFilters;
    }

    private bool MeshesMaterialIsWhitelisted(MeshFilter mesh)
    {
        // Only the renderer's first shared material is compared.
        return _materialWhiteListHashSet.Contains(mesh.gameObject.GetComponent<Renderer>().sharedMaterial);
    }
}
