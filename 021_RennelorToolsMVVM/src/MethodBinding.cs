/*
 * Resolves a public instance method by name on the nearest view model, searching from this
 * transform up through its parents, then passes the view model and the method to the subclass's
 * BindTo. BindImpl and ValidateBinding run the same lookup, which throws a BindingException when
 * nothing matches, so a wrong name shows up during validation.
 */
using System.Reflection;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
	public abstract class MethodBinding : Binding
	{
		protected class ToBindData
		{
			public ViewModel sourceViewModel;
			public MethodInfo methodInfo;
		}

		[SerializeField]
		[ViewModelMember(ViewModelMemberAttribute.Type.Method)]
		protected string _methodName;

		private ViewModel _bound;

		protected abstract void BindTo(ToBindData toBindData);

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_bound = null;
		}

		protected override void BindImpl()
		{
			var toBindData = BuildToBindData();
			BindTo(toBindData);
			_bound = toBindData.sourceViewModel;
		}

		private ToBindData BuildToBindData()
		{
			var currentTransform = transform;

			MethodInfo methodInfo;
			var sourceViewModel = GetSourceViewModel(currentTransform, _methodName, out methodInfo);

			if (sourceViewModel == null)
			{
				throw new BindingException("Couldn't find source property " + _methodName);
			}

			return new ToBindData
			{
				sourceViewModel = sourceViewModel,
				methodInfo = methodInfo
			};
		}

		/// <summary>
		/// Checks every ViewModel component on a transform before moving to its parent, so the
		/// closest match wins; on a match the shared list is left filled, and it is cleared only
		/// when the search fails.
		/// </summary>
		public static ViewModel GetSourceViewModel(Transform currentTransform, string sourcePropertyName, out MethodInfo methodInfo)
		{
			while (currentTransform != null)
			{
				currentTransform.GetComponents(_sharedViewModelContainer);

				for (int i = 0; i < _sharedViewModelContainer.Count; i++)
				{
					var viewModel = _sharedViewModelContainer[i];
					var result = GetMethodInfo(viewModel, sourcePropertyName);

					if (result != null)
					{
						methodInfo = result;
						return viewModel;
					}
				}

				currentTransform = currentTransform.parent;
			}

			_sharedViewModelContainer.Clear();
			methodInfo = null;
			return null;
		}

		/// <summary>
		/// Returns the first public instance method with that exact name; with overloads, whichever
		/// reflection reports first is chosen, and parameters are not compared.
		/// </summary>
		public static MethodInfo GetMethodInfo(object obj, string methodName)
		{
			var props = obj.GetType().GetMethods(
				BindingFlags.Public | BindingFlags.Instance
			);

			foreach (var prop in props)
			{
				if (prop.Name == methodName)
				{
					return prop;
				}
			}

			return null;
		}

		public override void ValidateBinding()
		{
			BuildToBindData();
		}
	}
}
