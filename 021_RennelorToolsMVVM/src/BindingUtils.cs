/*
 * Checks before binding that a property's value can flow through a binding's chain of data
 * adapters into the destination type. It throws a BindingException at the first step whose types
 * don't fit.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
	public static class BindingUtils
	{
		public static void ValidateType(PropertyInfo sourcePropertyInfo, Type destinationType, PropertyBinding.DataAdapterWrapper adapterWrapper, GameObject bindingObject)
		{
			ValidateTypeInternal(sourcePropertyInfo, destinationType, adapterWrapper, bindingObject);
		}

		static void ValidateTypeInternal(PropertyInfo sourcePropertyInfo, Type destinationType, PropertyBinding.DataAdapterWrapper adapterWrapper, GameObject bindingObject)
		{
			// The running type starts as the property type and becomes each adapter's output type
			// in turn. For example, an int property passed through an int-to-string adapter means
			// the destination must accept string.
			Type destinationInputType = sourcePropertyInfo.PropertyType;
			foreach (var adapter in adapterWrapper.adapters)
			{
				// A null adapter is skipped with only a warning, so the running type passes
				// unchanged to the next adapter.
				if (adapter == null)
				{
					Debug.LogWarning("A DataAdapter set on a binding is null (probably due to a serialization issue), " +
						string.Format("this may cause unexpected behaviour or exceptions. Game Object: {0}", bindingObject));
					continue;
				}

				var inputType = adapter.InputType;
				if (!inputType.IsAssignableFrom(destinationInputType))
				{
					throw new Binding.BindingException(
					string.Format("DataAdapter chain is broken: {0} data adapter expects type {1}, ", adapter.GetType(), inputType) +
					string.Format("but would receive {0} from Property: {1}. Game Object: {2}", destinationInputType, sourcePropertyInfo.Name, bindingObject));
				}

				destinationInputType = adapter.OutputType;
			}

			// After the last adapter, or straight from the property when there are none, the
			// running type must be assignable to the destination type.
			if (!destinationType.IsAssignableFrom(destinationInputType))
			{
				throw new Binding.BindingException(string.Format("Bound method expects {0} but would receive {1} from Property: {2}. Game Object: {3}", destinationType, destinationInputType, sourcePropertyInfo.Name, bindingObject));
			}
		}
	}
}
