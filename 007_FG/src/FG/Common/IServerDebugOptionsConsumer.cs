/*
 * Receives a ServerDebugOptions instance through a single Accept call.
 */
namespace FG.Common
{
	public interface IServerDebugOptionsConsumer
	{
		void Accept(ServerDebugOptions serverDebugOptions);
	}
}
