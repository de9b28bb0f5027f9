using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
	/// <summary>
	/// Holds the data a view shows. Bindings below it in the hierarchy register for one of its
	/// public properties by name; raising a change for that name sends the value to every one of them.
	/// </summary>
	public class ViewModel : MonoBehaviour
	{
		public delegate void PropertyChangedHandler(object value);

		private class Listener
		{
			public PropertyInfo propertyInfo;
			public PropertyChangedHandler handler;
		}

		private readonly Dictionary<string, List<Listener>> _listeners = new Dictionary<string, List<Listener>>();
		// Last value raised per property, handed to bindings that register later (set-only properties have no getter to read).
		private readonly Dictionary<string, object> _lastValues = new Dictionary<string, object>();
		private readonly List<string> _deferred = new List<string>();

		/// <summary>
		/// Adds a listener for the property and hands it the current value at once: the last one
		/// raised, else what the getter returns; the default value stands in for a null.
		/// </summary>
		public void RegisterPropertyListener(string propertyName, PropertyInfo propertyInfo, PropertyChangedHandler handler, object defaultValue)
		{
			if (!_listeners.TryGetValue(propertyName, out var listeners))
			{
				listeners = new List<Listener>();
				_listeners.Add(propertyName, listeners);
			}
			listeners.Add(new Listener { propertyInfo = propertyInfo, handler = handler });

			object value = null;
			if (!_lastValues.TryGetValue(propertyName, out value) && propertyInfo != null && propertyInfo.CanRead)
			{
				value = propertyInfo.GetValue(this, null);
			}
			handler(value ?? defaultValue);
		}

		/// <summary>
		/// Sends the property's value to its listeners: the given value when there is one (or
		/// useValue says a null is meant), else the value its getter returns.
		/// </summary>
		protected void RaisePropertyChanged(object propertyValue, [CallerMemberName] string propertyName = null)
		{
			RaisePropertyChanged(propertyName, propertyValue, true);
		}

		protected void RaisePropertyChanged([CallerMemberName] string propertyName = null, object value = null, bool useValue = false)
		{
			if (!useValue && value == null)
			{
				var info = GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
				if (info != null && info.CanRead)
				{
					value = info.GetValue(this, null);
				}
			}

			_lastValues[propertyName] = value;

			if (_listeners.TryGetValue(propertyName, out var listeners))
			{
				foreach (var listener in listeners.ToArray())
				{
					listener.handler(value);
				}
			}
		}

		protected void RaisePropertiesChanged(params string[] propertyNames)
		{
			foreach (var name in propertyNames)
			{
				RaisePropertyChanged(name);
			}
		}

		/// <summary>
		/// Raises every property that has a listener.
		/// </summary>
		protected void RaiseAllPropertiesChanged()
		{
			foreach (var name in new List<string>(_listeners.Keys))
			{
				RaisePropertyChanged(name);
			}
		}

		/// <summary>
		/// Queues the raise until this frame's LateUpdate, so several changes in a frame raise once.
		/// </summary>
		protected void RaisePropertyChangedDeferred(string propertyName)
		{
			if (!_deferred.Contains(propertyName))
			{
				_deferred.Add(propertyName);
			}
		}

		protected void RaisePropertiesChangedDeferred(params string[] propertyNames)
		{
			foreach (var name in propertyNames)
			{
				RaisePropertyChangedDeferred(name);
			}
		}

		protected void RaiseAllPropertiesChangedDeferred()
		{
			RaisePropertiesChangedDeferred(new List<string>(_listeners.Keys).ToArray());
		}

		protected virtual void LateUpdate()
		{
			if (_deferred.Count == 0) return;
			var names = _deferred.ToArray();
			_deferred.Clear();
			RaisePropertiesChanged(names);
		}

		/// <summary>
		/// Hands the view model the item it shows (a collection binding calls this per element).
		/// </summary>
		public virtual void SetData(object data)
		{
		}

		/// <summary>
		/// Called before a pooled view model gets new data.
		/// </summary>
		public virtual void Cleanup()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
			_listeners.Clear();
			_lastValues.Clear();
			_deferred.Clear();
		}
	}
}
