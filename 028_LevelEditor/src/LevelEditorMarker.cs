/*
 * Tags a GameObject as an editor-only marker and holds which of two marker kinds it is.
 */
using UnityEngine;

public class LevelEditorMarker : MonoBehaviour, ILevelEditorOnlyComponent
{
	public eMarkerType MarkerType;

	public enum eMarkerType
	{
		ReticleHover,
		GroundPosition
	}
}
