/*
 * Shows or hides each direct child of its GameObject from a bound bool, optionally inverted, while
 * the GameObject itself is left as it is.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
	public class ActiveChildBinding : PropertyBinding<bool>
	{
		[Space]
		[SerializeField]
		bool _invert;
		protected override void HandleChanged(bool value)
		{
			value = _invert ? !value : value;
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeSelf == value) continue;
				child.gameObject.SetActive(value);
			}
		}
	}
}
