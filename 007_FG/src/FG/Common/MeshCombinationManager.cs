/*
 * Groups renderers that share an ID and merges their meshes into one mesh once every expected mesh
 * is ready. RegisterMeshes adds a renderer to its group and counts a reference. DeclareReadyMeshes
 * adds to the group's ready count and runs CombineMeshes when that count equals the group's Count.
 * The merged mesh goes on the first renderer and the others are disabled. Every source and merged
 * mesh is recorded in _changedMeshes so ClearReadWriteAssets can upload it and drop its CPU copy.
 * DeregisterMeshes subtracts references and destroys the merged mesh once none remain.
 */
using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Rendering;

namespace FG.Common
{
	public class MeshCombinationManager : Singleton<MeshCombinationManager>
	{
		// A list of all VBO data that was changed in memory at runtime and needs to be flushed to VRAM.
		// https://answers.unity.com/questions/1686148/how-to-mark-all-meshes-isreadable-false-to-save-me.html
		private List<Mesh> _changedMeshes = new List<Mesh>();

		/// <summary>
		/// Keyed by the message ID, so later registrations with the same ID join the existing
		/// collection.
		/// </summary>
		private Dictionary<string, CombinableMeshCollection> _meshCollectionsByID =
			new Dictionary<string, CombinableMeshCollection>();

		/// <summary>
		/// Each RegisterMeshes call adds one reference. DeregisterMeshes subtracts one per renderer
		/// info passed in.
		/// </summary>
		private Dictionary<CombinableMeshCollection, int> _meshCollectionReferenceCounts =
			new Dictionary<CombinableMeshCollection, int>();

		/// <summary>
		/// The counter is static and never reset, so IDs stay unique across the process: the first
		/// read gives "Combinable_Mesh_ID_0", the next "Combinable_Mesh_ID_1".
		/// </summary>
		private static int _uniqueMeshIndex = 0;
		private const string MeshIDPrefix = "Combinable_Mesh_ID_";
		/// <summary>
		/// 16-bit indices address vertices 0 to 65535. A total of 65535 vertices keeps UInt16,
		/// while 65536 or more switches to UInt32.
		/// </summary>
		private const int MeshVertexLimit16Bit = 65535;

		/// <summary>
		/// Get next identifier for a uniquely id'd mesh
		/// </summary>
		public static string NextUniqueMeshID
		{
			get { return MeshIDPrefix + _uniqueMeshIndex++; }
		}

		public void RegisterMeshes(CombinableMeshRegistrationMsg msg)
		{
			CombinableMeshCollection meshCollection = null;

			if (_meshCollectionsByID.TryGetValue(msg.ID, out meshCollection))
			{
				meshCollection.RendererInfos.Add(msg.rendererInfo);
			}
			else
			{
				meshCollection = new CombinableMeshCollection(msg);
				_meshCollectionsByID.Add(msg.ID, meshCollection);
			}

			// A reference is counted whether the collection was just created or only extended.
			AddReferenceForCollection(meshCollection);
		}

		public void DeregisterMeshes(string id, List<RendererInfo> rendererInfos)
		{
			CombinableMeshCollection meshCollection = null;

			if (_meshCollectionsByID.TryGetValue(id, out meshCollection))
			{
				RemoveReferencesForCollection(meshCollection, rendererInfos);
			}
			else
			{
				GDbg.DebugLogWarning("[MeshCombinationManager] Failed to deregister mesh. ID " + id +
				                     " could not be found.");
			}
		}

		private void AddReferenceForCollection(CombinableMeshCollection collection)
		{
			if (!_meshCollectionReferenceCounts.ContainsKey(collection))
			{
				_meshCollectionReferenceCounts.Add(collection, 0);
			}

			_meshCollectionReferenceCounts[collection]++;
		}

		private void RemoveReferencesForCollection(CombinableMeshCollection collection, List<RendererInfo> rendererInfos)
		{
			// For example, with 3 references, removing 2 infos leaves 1 and the collection keeps
			// the other renderer. Removing 3 leaves 0 and the collection is dropped.
			_meshCollectionReferenceCounts[collection] -= rendererInfos.Count;

			if (_meshCollectionReferenceCounts[collection] <= 0)
			{
				if (_meshCollectionReferenceCounts[collection] < 0)
				{
					GDbg.DebugLogWarning(
						"[MeshCombinationManager] Negative reference count after removing references. More meshes were removed than were registered.");
				}

				// The collection leaves both dictionaries, so a later registration with the same
				// ID starts a fresh collection.
				_meshCollectionReferenceCounts.Remove(collection);
				_meshCollectionsByID.Remove(collection.ID);

				// The merged mesh is taken off the changed list before it is destroyed, so
				// ClearReadWriteAssets never reaches a destroyed mesh.
				_changedMeshes.Remove(collection.CombinedMesh);
				UnityEngine.Object.Destroy(collection.CombinedMesh);
				collection.CombinedMesh = null;
			}
			else
			{
				CombinableMeshCollection cachedCollection;

				if (_meshCollectionsByID.TryGetValue(collection.ID, out cachedCollection))
				{
					cachedCollection.RemoveRendererInfos(rendererInfos);
				}
			}
		}

		public void DeclareReadyMeshes(CombinableMeshReadyMsg msg)
		{
			CombinableMeshCollection meshCollection = null;

			if (_meshCollectionsByID.TryGetValue(msg.ID, out meshCollection))
			{
				// Combining runs only on exact equality. With Count 4 and ready messages of 1, 2
				// and 1, it runs on the third message. Any overshoot only logs an error.
				meshCollection.ReadyCount += msg.NumReadyMeshes;

				if (meshCollection.ReadyCount == meshCollection.Count)
				{
					CombineMeshes(meshCollection);
				}
				else if (meshCollection.ReadyCount > meshCollection.Count)
				{
					Debug.LogError(
						$"Mesh collection with id '{msg.ID}' has already reached the target count of {meshCollection.Count}.");
				}
			}
			else
			{
				Debug.LogError($"No meshes have subscribed with id '{msg.ID}'");
			}
		}

		private void CombineMeshes(CombinableMeshCollection meshCollection)
		{
			// At least two renderers are needed, and the first must exist because it becomes the
			// parent that receives the merged mesh.
			if (meshCollection.RendererInfos.Count <= 1 || meshCollection.RendererInfos[0] == null)
			{
				GDbg.DebugLog("Insufficient meshes for combination in collection with ID \"" + meshCollection.ID + "\".");

				return;
			}

			GDbg.DebugLog(
				$"Starting mesh combination for {meshCollection.RendererInfos.Count} meshes with ID \"{meshCollection.ID}\".");

			float elapsedTime = Time.realtimeSinceStartup;

			CombineInstance[] combineInstances = new CombineInstance[meshCollection.Count];

			Matrix4x4 meshToParentMatrix;

			int totalVertexCount = 0;

			for (int i = 0; i < combineInstances.Length; i++)
			{
				if (meshCollection.RendererInfos[i] == null)
				{
					continue;
				}

				RendererInfo rendererInfo = meshCollection.RendererInfos[i];

				Mesh mesh = rendererInfo.meshFilter.sharedMesh;

				// Add all meshes to read/write cache so that we can restore them at the end of gameplay.
				_changedMeshes.Add(mesh);

				combineInstances[i].mesh = mesh;

				totalVertexCount += mesh.vertexCount;

				// get the current mesh's transformation in wolrd space and transform it into local space relative to the parent object.
				meshToParentMatrix = meshCollection.RendererInfos[0].meshFilter.transform.worldToLocalMatrix *
				            rendererInfo.meshFilter.transform.localToWorldMatrix;

				combineInstances[i].transform = meshToParentMatrix;

				// Renderer must be disabled before combining meshes, as we must instantiate a new copy of the combined mesh object in the scene.
				rendererInfo.renderer.enabled = false;
			}

			// For example, three meshes of 30000 vertices total 90000, which exceeds 65535 and
			// selects UInt32.
			IndexFormat indexFormat = totalVertexCount > MeshVertexLimit16Bit
				? IndexFormat.UInt32
				: IndexFormat.UInt16;

			Mesh combinedMesh = new Mesh()
			{
				indexFormat = indexFormat,
			};

			combinedMesh.name = "MeshCombinationManager_" + meshCollection.ID;

			// Passing true, true merges everything into a single submesh and applies each
			// instance's transform.
			combinedMesh.CombineMeshes(combineInstances, true, true);

			RendererInfo parentRendererInfo = meshCollection.RendererInfos[0];

			// The loop also disabled the first renderer, so it is re-enabled here to show the
			// merged mesh.
			parentRendererInfo.meshFilter.mesh = combinedMesh;
			parentRendererInfo.renderer.enabled = true;

			// The merged mesh is tracked too, so it gets uploaded and can be found again when the
			// collection is dropped.
			_changedMeshes.Add(combinedMesh);

			meshCollection.CombinedMesh = combinedMesh;

			GDbg.DebugLog(
				$"Finishing mesh combination for {meshCollection.RendererInfos.Count} meshes with ID \"{meshCollection.ID}\". Meshes combined on game object [{parentRendererInfo.meshFilter.gameObject}]. Process took {Time.realtimeSinceStartup - elapsedTime} seconds.");
		}

		public void ClearReadWriteAssets()
		{
			// Upload all changed meshes and mark them no longer readable, freeing their CPU-side copies.
			foreach (Mesh mesh in _changedMeshes)
			{
				// Passing true to UploadMeshData makes each mesh non-readable after upload. The
				// list is cleared afterwards, so a second call only affects meshes added since.
				mesh.UploadMeshData(true);
			}

			// Clear cache.
			_changedMeshes.Clear();
		}
	}
}
