/*
 * Declares a method attribute that stores a fix count and a date string exactly as they are passed
 * to its constructor.
 */
using System;

[AttributeUsage(AttributeTargets.Method)]
public class LastUpdatedAttribute : Attribute
{
	public int Fixes;
	public string Date;

    public LastUpdatedAttribute(int fixes, string date)
    {
		Fixes = fixes;
		Date = date;
	}
}
