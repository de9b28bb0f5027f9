/*
 * Spawn request holding the client's network id, a player id, a name capped at
 * MaxPlayerNameLength, and the party slot index. Fields are written in the order id, packed player
 * id, short-string name, byte index, and are read back in the same order. CopyFrom routes through
 * Init, so copying also asserts that the source id is valid.
 */
using MIVAREX.Utility;
using UnityEngine.Networking;
using FG.Common.ExtensionMethods;

namespace FG.Common
{
	// Client is requesting the server to spawn a player object
	public class GameMessageClientRequestSpawnPlayer : GameMessageBase, ICopyable<GameMessageClientRequestSpawnPlayer>
	{
		/// <summary>
		/// Passed to both WriteShortString and ReadShortString, so both sides apply the same 32
		/// limit.
		/// </summary>
		private const short MaxPlayerNameLength = 32;

		public FG_NetworkID _networkID; // identify the client
		public uint _playerID; // local player ID
		public string _playerName;

		public byte _localPlayerIndex; // what local player index is this player, in party?

		public GameMessageClientRequestSpawnPlayer()
			: base(EnumGameMessageType.GMT_CLIENT_REQUEST_SPAWN_PLAYER)
		{
		}

		public void Init(FG_NetworkID playerNetworkID, uint playerID, string playerName, byte localPlayerIndex)
		{
			GDbg.assert(playerNetworkID.IsValid());

			this._networkID = playerNetworkID;
			this._playerID = playerID;
			this._playerName = playerName;
			this._localPlayerIndex = localPlayerIndex;
		}

		public void CopyFrom(GameMessageClientRequestSpawnPlayer original)
		{
			this.Init(original._networkID, original._playerID, original._playerName, original._localPlayerIndex);
		}

		public override void Refurbish()
		{
			this._networkID.Clear();
			this._playerName = null;
			this._playerID = 0;
			this._localPlayerIndex = 0;
		}

		public override void Deserialize(NetworkReader reader)
		{
			base.Deserialize(reader);
			this._networkID.Deserialise(reader);
			// The packed encoding uses fewer bytes for small ids, so the writer has to use
			// WritePackedUInt32 for the bytes to line up.
			this._playerID = reader.ReadPackedUInt32();
			this._playerName = reader.ReadShortString(MaxPlayerNameLength);
			this._localPlayerIndex = reader.ReadByte();

			SanityCheckReader(reader);
		}

		public override void Serialize(NetworkWriter writer)
		{
			base.Serialize(writer);
			this._networkID.Serialise(writer);
			writer.WritePackedUInt32(this._playerID);
			writer.WriteShortString(this._playerName, MaxPlayerNameLength);
			writer.Write(this._localPlayerIndex);

			SanityCheckWriter(writer);
		}
	}
}
