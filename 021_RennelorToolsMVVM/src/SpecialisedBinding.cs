using UnityEngine;

namespace Rennelor.Tools.MVVM
{
	/// <summary>
	/// Property binding whose destination is a fixed member (MemberName) of a component of type T,
	/// by default the one on this object.
	/// </summary>
	public abstract class SpecialisedBinding<T> : PropertyToPropertyBinding where T : Component
	{
		protected abstract string MemberName { get; }

		protected T DestinationInstance => _destination.instance as T;

		protected override void Reset()
		{
			base.Reset();
			_destination.instance = GetComponent<T>();
			_destination.member = MemberName;
		}

		protected override ViewModel.PropertyChangedHandler GeneratePropertyChangedHandler(ViewModel sourceViewModel, System.Reflection.PropertyInfo sourcePropertyInfo)
		{
			if (!(_destination.instance is T))
			{
				_destination.instance = GetComponent<T>();
			}
			_destination.member = MemberName;
			return base.GeneratePropertyChangedHandler(sourceViewModel, sourcePropertyInfo);
		}
	}
}
