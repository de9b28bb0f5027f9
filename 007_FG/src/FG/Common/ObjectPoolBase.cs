using UnityEngine;

namespace FG.Common
{
	/// <summary>
	/// Untyped base of the object pools, so a pool prefab can be referenced, instantiated and
	/// shared (see ObjectPoolManager) without knowing what it holds.
	/// </summary>
	public abstract class ObjectPoolBase : MonoBehaviour
	{
	}
}
