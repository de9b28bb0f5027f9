/*
 * Collects every Binding below it in Awake, inactive ones included, and calls Bind on each in
 * Start, so bindings on disabled objects get bound too.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
	public class BindAllBindingsInChildren : MonoBehaviour
	{
		private Binding[] _bindingsInChildren;

		private void Awake()
		{
			_bindingsInChildren = GetComponentsInChildren<Binding>(true);
		}

		private void Start()
		{
			for (int i = 0; i < _bindingsInChildren.Length; i++)
			{
				_bindingsInChildren[i].Bind();
			}
		}
	}
}
