namespace FG.Common
{
	/// <summary>
	/// Server-side variant of the buffer message, with the same layout but tagged with the server
	/// message type.
	/// </summary>
	public class GameMessageEACServer : GameMessageEACBase
	{
		public GameMessageEACServer() : base(EnumGameMessageType.GMT_SERVER_EAC_MESSAGE)
		{

		}
	}
}
