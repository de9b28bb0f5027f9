/*
 * An empty component with no fields or methods of its own.
 */
using UnityEngine;

namespace LevelEditor
{
	public class LevelEditorWallExclusionCollider : MonoBehaviour { }
}
