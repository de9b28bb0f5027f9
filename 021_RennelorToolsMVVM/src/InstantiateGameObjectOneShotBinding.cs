/*
 * Instantiates the first non-null bound prefab once, as a child at the local origin; later values
 * are ignored while that instance still exists.
 */
using UnityEngine;

namespace  Rennelor.Tools.MVVM
{
	public class InstantiateGameObjectOneShotBinding : PropertyBinding<GameObject>
	{
		private GameObject _instance = null;

		protected override void HandleChanged(GameObject value)
		{
			if (_instance != null || value == null)
			{
				return;
			}

			_instance = Instantiate(value, transform);
			_instance.transform.localPosition = Vector3.zero;
		}
	}
}
