using System;
using System.Reflection;
using UnityEngine;

public static class GameObjectExtension
{
	/// <summary>
	/// Copies declared properties and fields of the runtime type only, not those of base classes.
	/// Returns null when the two types differ.
	/// </summary>
	public static T GetCopyOf<T>(this Component comp, T other) where T : Component
	{
		Type type = comp.GetType();
		if (type != other.GetType()) return default; // type mis-match
		BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default;
		var pinfos = type.GetProperties(flags);

		foreach (var pinfo in pinfos)
		{
			if (pinfo.CanWrite)
			{
				try
				{
					// Some component property setters throw; those are skipped so the remaining
					// members still copy.
					pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
				}
				catch 
				{
					// In case of NotImplementedException being thrown. For some reason specifying that exception didn't seem to catch it,
					// so I didn't catch anything specific.
				}
			}
		}

		var finfos = type.GetFields(flags);
		foreach (var finfo in finfos)
		{
			finfo.SetValue(comp, finfo.GetValue(other));
		}

		return comp as T;
	}

	public static T AddComponent<T>(this GameObject go, T toAdd) where T : Component
	{
		return go.AddComponent<T>().GetCopyOf(toAdd) as T;
	}
}
