namespace FG.Common
{
	/// <summary>
	/// Client-side variant of the buffer message, differing only in the message type it is tagged
	/// with.
	/// </summary>
	public class GameMessageEACClient : GameMessageEACBase
	{
		public GameMessageEACClient() : base(EnumGameMessageType.GMT_CLIENT_EAC_MESSAGE)
		{

		}
	}
}
