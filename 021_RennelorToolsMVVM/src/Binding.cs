/*
 * Base for all bindings. Bind runs the subclass's BindImpl at most once per instance, whether from
 * Start or from an explicit call, and records this in IsBound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
	public abstract class Binding : MonoBehaviour
	{
		public class BindingException : Exception
		{
			public BindingException(string message) : base(message)
			{ }
		}

		public bool IsBound { get; private set; }
		/// <summary>
		/// This static list is shared by all bindings, and any binding's OnDestroy clears it for
		/// every instance.
		/// </summary>
		protected static List<ViewModel> _sharedViewModelContainer = new List<ViewModel>(10);

		protected virtual void Start()
		{
			Bind();
		}

		public void Bind()
		{
			if (!IsBound)
			{
				BindImpl();
				IsBound = true;
			}
		}

		protected virtual void Reset()
		{
		}

		protected virtual void OnDestroy()
		{
			if (_sharedViewModelContainer != null)
			{
				_sharedViewModelContainer.Clear();
			}
		}

		protected abstract void BindImpl();

		public abstract void ValidateBinding();
	}
}
