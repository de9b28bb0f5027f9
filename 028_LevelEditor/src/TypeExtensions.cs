using System;
using Scripts.Util.Attributes;

/// <summary>
/// Attribute look-ups on a type, as extension methods.
/// </summary>
public static class TypeExtensions
{
	public static bool ContainsAttribute<TAttribute>(this Type type, bool inherit) where TAttribute : Attribute
	{
		return Attribute.IsDefined(type, typeof(TAttribute), inherit);
	}

	public static TAttribute GetAttribute<TAttribute>(this Type type, bool inherit) where TAttribute : Attribute
	{
		return AttributeUtils.GetAttribute<TAttribute>(type, inherit);
	}
}
