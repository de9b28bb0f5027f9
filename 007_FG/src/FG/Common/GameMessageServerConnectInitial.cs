using System;
using UnityEngine.Networking;

namespace FG.Common
{
	/// <summary>
	/// First GMF_GAME_SERVER_MSG_KEY message sent from the server to all connected clients.
	/// </summary>
	public class GameMessageServerConnectInitial : GameMessageBase, ICopyable<GameMessageServerConnectInitial>
	{
		/// <summary>
		/// Zero after refurbish.
		/// </summary>
		private ulong _serverKey;

		private Random _random = new Random();

		public ulong ServerKey
		{
			get { return _serverKey; }
			set { _serverKey = value; }
		}
  
		public GameMessageServerConnectInitial() : base(EnumGameMessageType.GMT_SERVER_CONNECT_INITIAL) { } //For serialisation

		public override void Refurbish()
		{
			_serverKey = 0;
		}

		public void CopyFrom(GameMessageServerConnectInitial original)
		{
			_serverKey = original._serverKey;
		}

		public override void Deserialize(NetworkReader reader)
		{
			base.Deserialize(reader);

			// Throw must-die bytes away
			for (int i = reader.ReadInt32(), j = 0; j < i; j++)
			{
				reader.ReadSingle();
			}
            
			_serverKey = reader.ReadUInt64();
			
			SanityCheckReader(reader);
		}

		public override void Serialize(NetworkWriter writer)
		{
			base.Serialize(writer);

			// Dump a bunch of bytes before the real message bytes
			var deadBytesCount = _random.Next(2, 5);
			writer.Write(deadBytesCount);
			for (int i = 0; i < deadBytesCount; i++)
			{
				writer.Write(_random.Next());
			}
			// The key is the last field, read after the padding.
			writer.Write(_serverKey);

			SanityCheckWriter(writer);
		}
	}
}
