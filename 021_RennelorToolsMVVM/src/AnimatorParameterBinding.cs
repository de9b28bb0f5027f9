/*
 * Pushes each bound value to the Animator parameter named AnimatorParameterName, choosing the
 * setter by the value's runtime type, and Awake caches the Animator that those setters use.
 */
namespace Rennelor.Tools.MVVM
{
	using UnityEngine;
	
	[RequireComponent(typeof(Animator))]
	public class AnimatorParameterBinding : PropertyBinding<object>
	{
		public string AnimatorParameterName;

		private Animator _animator;

		private void Awake()
		{
			_animator = GetComponent<Animator>();
		}

		/// <summary>
		/// Values of any other type, and null, are ignored.
		/// </summary>
		protected override void HandleChanged(object value)
		{
			if (value is int intValue)
			{
				HandleChanged(intValue);
			}
			else if (value is float floatValue)
			{
				HandleChanged(floatValue);
			}
			else if (value is bool boolValue)
			{
				HandleChanged(boolValue);
			}
			else if (value is string stringValue)
			{
				HandleChanged(stringValue);
			}
		}

		private void HandleChanged(int value)
		{
			_animator.SetInteger(AnimatorParameterName, value);
		}

		private void HandleChanged(float value)
		{
			_animator.SetFloat(AnimatorParameterName, value);
		}

		private void HandleChanged(bool value)
		{
			_animator.SetBool(AnimatorParameterName, value);
		}

		private void HandleChanged(string value)
		{
			// A string fires the trigger only when it equals the parameter name itself, e.g. value
			// "Jump" for parameter "Jump"; any other string does nothing.
			if (value == AnimatorParameterName)
			{
				_animator.SetTrigger(AnimatorParameterName);
			}
		}
	}
}
