/*
 * Process roles: Server (0) and Client (1).
 */
namespace FG.Common.Logging
{
	public enum ProcessRole
	{
		Server, Client
	}
}
