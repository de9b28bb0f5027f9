/*
 * Draws debug markers at snapshot positions. Each call in On mode places a thin tinted cube above
 * the given position and gives it an expiry time. Markers are pooled: expired ones are hidden and
 * pushed onto a stack for reuse. Pause keeps existing markers on screen, and Off stops new markers
 * while old ones still expire.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace FG.Common
{
	public static class SnapshotVisualization
	{
		public enum SnapshotVisualizationMode
		{
			On,
			Pause,
			Off
		}

		private struct SnapshotMarker
		{
			public Transform transform;
			public MeshRenderer renderer;
			public Timestamp timestamp;
		}

		public static SnapshotVisualizationMode VisualizationMode { get; set; } = SnapshotVisualizationMode.Off;

		private const int SnapshotMarkerTime = 8;
		private static readonly Stack<SnapshotMarker> _markerPool = new Stack<SnapshotMarker>();
		private static readonly Queue<SnapshotMarker> _activeMarkerQueue = new Queue<SnapshotMarker>();
		private static Material _unlitMaterial;

		private static SnapshotMarker CreateNewMarker()
		{
			if (_unlitMaterial == null)
			{
				_unlitMaterial = (Material)Resources.Load("PinkUnlit", typeof(Material));
			}
			Transform markerTransform = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
			markerTransform.localScale = new Vector3(0.15f, 2f, 0.15f);
			// The collider is removed so that markers take no part in physics.
			Object.Destroy(markerTransform.GetComponent<BoxCollider>());
			MeshRenderer meshRenderer = markerTransform.GetComponent<MeshRenderer>();
			meshRenderer.material = _unlitMaterial;
			meshRenderer.allowOcclusionWhenDynamic = false;
			meshRenderer.shadowCastingMode = ShadowCastingMode.Off;
			meshRenderer.receiveShadows = false;
			return new SnapshotMarker
			{
				transform = markerTransform,
				renderer = meshRenderer
			};
		}

		public static void UpdateSnapshotMarker(Timestamp timestamp, uint frameNr, Vector3 pos, Quaternion quaternion)
		{
			if (VisualizationMode == SnapshotVisualizationMode.On)
			{
				SnapshotMarker snapshotMarker = ((_markerPool.Count == 0) ? CreateNewMarker() : _markerPool.Pop());
				snapshotMarker.transform.position = pos + Vector3.up * 1f;
				snapshotMarker.transform.rotation = quaternion;
				// Seeding from the frame number gives the same frame the same colour every time,
				// but it also resets Unity's global random state.
				Random.InitState((int)frameNr);
				snapshotMarker.renderer.material.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
				// For example, a snapshot at timestamp 100 gets expiry 108, which later calls
				// compare against their own timestamps.
				snapshotMarker.timestamp = new Timestamp(timestamp._timestamp + 8f);
				snapshotMarker.transform.gameObject.SetActive(value: true);
				_activeMarkerQueue.Enqueue(snapshotMarker);
			}
			// This runs in every mode; RemoveSnapshotMarker itself skips the work when paused.
			RemoveSnapshotMarker(timestamp);
		}

		private static void RemoveSnapshotMarker(Timestamp timestamp)
		{
			if (VisualizationMode == SnapshotVisualizationMode.Pause)
			{
				return;
			}
			// Only the front of the queue is checked, so markers expire in the order they were
			// enqueued, and the loop stops at the first one that has not expired.
			while (_activeMarkerQueue.Count > 0 && _activeMarkerQueue.Peek().timestamp.IsOlderThan(timestamp))
			{
				SnapshotMarker snapshotMarker = _activeMarkerQueue.Dequeue();
				snapshotMarker.transform.gameObject.SetActive(value: false);
				_markerPool.Push(snapshotMarker);
			}
		}
	}
}
