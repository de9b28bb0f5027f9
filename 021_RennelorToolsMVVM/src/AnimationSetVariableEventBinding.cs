/*
 * Forwards a bound view-model property to the Animator on the same GameObject by calling
 * SetTrigger, SetBool or SetFloat through reflection. GeneratePropertyChangedHandler looks up the
 * Animator method named after the chosen EventType. It checks that the property type fits the
 * parameter that will carry the value, then returns a handler wrapping HandlePropertyChange. That
 * handler fills a reused argument array and invokes the method. OnDestroy drops the cached
 * reflection data, so later changes are ignored.
 */
using System.Reflection;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
	[RequireComponent(typeof(Animator))]
	public class AnimationSetVariableEventBinding : PropertyToMethodBinding
	{
		public enum EventType
		{
			SetTrigger,
			SetBool,
			SetFloat
		}

		[SerializeField]
		string _eventName = string.Empty;
		[SerializeField]
		EventType _eventType = EventType.SetTrigger;
		[SerializeField]
		bool _warnAboutEmptyTriggerNames = false;

		ParameterInfo[] _parameters = null;
		MethodInfo _methodInfo = null;

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_parameters = null;
			_methodInfo = null;
		}

		protected override ViewModel.PropertyChangedHandler GeneratePropertyChangedHandler(ViewModel sourceViewModel, PropertyInfo sourcePropertyInfo)
		{
			_destination.instance = GetComponent<Animator>();
			// The enum member names match the Animator method names, so ToString gives the method
			// to look up.
			_destination.member = _eventType.ToString();

			_methodInfo = GetMethodInfo(_destination.instance, _destination.member);
			if (_methodInfo == null)
			{
				throw new BindingException("Couldn't find destination method " + _destination.member + " on " + _destination.instance);
			}

			_parameters = _methodInfo.GetParameters();
			int index = 0;
			// SetTrigger carries the value in its first parameter, the trigger name. SetBool and
			// SetFloat take the Animator parameter name first and the value second.
			switch (_eventType)
			{
				case EventType.SetTrigger:
					index = 0;
					break;
				case EventType.SetBool:
				case EventType.SetFloat:
					index = 1;
					break;
			}

			if (!sourcePropertyInfo.PropertyType.IsAssignableFrom(_parameters[index].ParameterType))
			{
				throw new BindingException("Bound method expects " + _parameters[index].ParameterType + " but would receive " + sourcePropertyInfo.PropertyType);
			}

			// A trigger takes its name from the property value, so only SetBool and SetFloat need
			// _eventName.
			if (_eventType != EventType.SetTrigger && _eventName == string.Empty)
			{
				throw new BindingException("Event Name is empty!");
			}
			return new ViewModel.PropertyChangedHandler(HandlePropertyChange);
		}

		private void HandlePropertyChange(object val)
		{
			if (_destination.instance == null || _parameters == null)
			{
				return;
			}

			// The slot in _parameterArrays is chosen by parameter count minus one. SetTrigger,
			// with one parameter, uses slot 0, and SetBool or SetFloat, with two, use slot 1.
			int length = _parameters.Length - 1;
			switch (_eventType)
			{
				case EventType.SetTrigger:
					// A null value or an empty string would name no trigger, so the call is
					// skipped. Values that are not strings pass this check.
					if (val == null || val as string == string.Empty)
					{
						if (_warnAboutEmptyTriggerNames)
						{
							Debug.LogWarning("Trying to set a trigger with an empty string!");
						}
						return; // Do not proceed, we have an empty string
					}
					_parameterArrays[length][0] = val;
					break;
				case EventType.SetBool:
				case EventType.SetFloat:
					_parameterArrays[length][0] = _eventName;
					_parameterArrays[length][1] = val;
					break;
			}

			_methodInfo.Invoke(_destination.instance, _parameterArrays[length]);
		}
	}
}
