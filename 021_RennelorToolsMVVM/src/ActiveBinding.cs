/*
 * Shows or hides its own GameObject from a bound bool, optionally inverted, and skips SetActive
 * when the state already matches.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
	public class ActiveBinding : PropertyBinding<bool>
	{
		[Space]
		[SerializeField]
		bool _invert;
		protected override void HandleChanged(bool value)
		{
			value = _invert ? !value : value;
			if (gameObject.activeSelf == value) return;
			gameObject.SetActive(value);
		}
	}
}
