using System;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
	/// <summary>
	/// An asset that turns a bound value into another before the binding gets it. Bindings chain
	/// them; InputType and OutputType let the chain be checked.
	/// </summary>
	public abstract class DataAdapterBase : ScriptableObject
	{
		public abstract Type InputType { get; }
		public abstract Type OutputType { get; }
		public abstract object AdaptValue(object value);
	}

	public abstract class DataAdapter<T, U> : DataAdapterBase
	{
		public override Type InputType => typeof(T);
		public override Type OutputType => typeof(U);

		// A null or mistyped input reaches the typed method as default(T).
		public override object AdaptValue(object value) => AdaptValueGeneric(value is T typed ? typed : default(T));

		public abstract U AdaptValueGeneric(T value);
	}
}
