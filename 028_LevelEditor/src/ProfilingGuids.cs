/*
 * Holds one fixed GUID, shared as a profiling identifier.
 */
using System;

public class ProfilingGuids
{
	public static readonly Guid ProfileId = new Guid("6E1DEB84-51F1-477A-82B5-B5C57AC1EBF7");
}
