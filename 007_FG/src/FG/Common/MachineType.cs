/*
 * Machine kinds with explicit, non-consecutive values, so zero names no member.
 */
namespace FG.Common
{
	public enum MachineType
	{
		Unknown = -1,
		Metal = 1,
		VM = 3,
	}
}
