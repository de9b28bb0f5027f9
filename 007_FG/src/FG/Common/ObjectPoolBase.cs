using UnityEngine;

namespace FG.Common
{
	/// <summary>
	/// Common base of the component pools, so pools of any element type can be shared and
	/// reference counted by ObjectPoolManager.
	/// </summary>
	public abstract class ObjectPoolBase : MonoBehaviour
	{
	}
}
