/*
 * Declares a method attribute that stores the single integer seed passed to its constructor.
 */
using System;

[AttributeUsage(AttributeTargets.Method)]
public class SeedAttribute : Attribute
{
	public int Seed;

    public SeedAttribute(int seed)
    {
		Seed = seed;
    }
}
