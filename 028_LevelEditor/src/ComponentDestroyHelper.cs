
using UnityEngine;

public static class ComponentDestroyHelper
{
	/// <summary>
	/// Removes any components that are required for this component to exist, then destroys this component.
	/// POTENTIAL RISK WARNING: Should only call this right before destroying the attached GameObject, and only if we expect this gameObject to be unusable afterwards.
	/// </summary>
	/// <param name="componentA">The component to destroy</param>
	public static void RemoveDependentComponentsThenDestroyComponent(Component componentA)
	{
		//Get all components on this object
		var components = componentA.gameObject.GetComponents<Component>();

		foreach (Component componentB in components)
		{
			// Skip if we're comparing this component to itself
			var isSameComponent = componentB == componentA;

			// if component B requires component A, they are related, so in this case remove component B first (recursively)
			var componentBRequiresComponentA = componentB.GetType().ContainsAttribute<RequireComponent>(true)
			                                   && componentB.GetType().GetAttribute<RequireComponent>(true).m_Type0
				                                   .IsAssignableFrom(componentA.GetType());

			//Skip this iteration if comparing to itself or this component doesn't rely on A
			if (isSameComponent || !componentBRequiresComponentA)
			{
				continue;
			}

			// If we get here, B relies on A, so recursively call this on B
			RemoveDependentComponentsThenDestroyComponent(componentB);
			Object.Destroy(componentB);
		}

		//Finally destroy this component as all components relying on it have been destroyed.
		Object.Destroy(componentA);
	}
}
