
/*
 * Looks up a GameConnection by int connection ID or by FG_NetworkID.
 */
namespace FG.Common
{
	public interface INetworkManager
	{
		GameConnection GetConnectionForConnectionID(int networkID);
		GameConnection GetConnectionForNetworkID(FG_NetworkID networkID);
	}
}
