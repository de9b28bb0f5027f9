using FG.Common;
using Albenia.Framework;
using UnityEngine;

// A component suitable for non-placeable objects in the Level Editor - simplifies the process of deleting duplicate objects with different versions
// If an object does not derive from LevelEditorPlaceableObject and is placed in the scene at runtime, use this
public class LevelEditorNonPlaceableObject : MonoBehaviour {
	/// <summary>
	/// Subscribes only if the manager exists at Start. If it does not, this object is never cleaned
	/// up by the reset event.
	/// </summary>
	void Start()
	{
		if(Helpers.IsNotNull(LevelEditorManager.Instance)) {
			LevelEditorManager.Instance.onCleanupNonPlaceableObjects += CleanupObject;
		}
	}
	private void OnDestroy() {
		if(Helpers.IsNotNull(LevelEditorManager.Instance)) {
			LevelEditorManager.Instance.onCleanupNonPlaceableObjects -= CleanupObject;
		}
	}

	private void CleanupObject() {
		// Destroys the whole root hierarchy, not only this object. Anything parented under the
		// same root is removed along with it.
		var parent = transform.root.gameObject;
		if(Helpers.IsNotNull(parent)) {
			parent.SafeDestroy();
		}
	}
}
