/*
 * Records the transform's local position on Awake so RestoreAnchorPosition can put it back later.
 */
using UnityEngine;

public class LevelEditorRigidBodyOffsetAnchor : MonoBehaviour
{
	private Vector3 _cachedLocalPos;

	private void Awake()
	{
		_cachedLocalPos = base.transform.localPosition;
	}

	public void RestoreAnchorPosition()
	{
		base.transform.localPosition = _cachedLocalPos;
	}
}
