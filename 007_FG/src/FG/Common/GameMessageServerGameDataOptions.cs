/*
 * Sends one NetworkGameOptions value after the base header and leaves its encoding to that type's
 * own Serialise and Deserialise, which must therefore read and write the same layout. Refurbish
 * resets the field to its default, and CopyFrom assigns it directly.
 */
using UnityEngine.Networking;

namespace FG.Common
{
    /// <summary>
    /// Options like AA, LOD Fade, etc during a game, so they can be synced properly.
    /// </summary>
    public class GameMessageServerGameDataOptions : GameMessageBase, ICopyable<GameMessageServerGameDataOptions>
    {
        public NetworkGameOptions _gameOptions;

        public GameMessageServerGameDataOptions() : base(EnumGameMessageType.GMT_SERVER_GAME_DATA_OPTIONS) { }

        public void CopyFrom(GameMessageServerGameDataOptions original)
        {
            _gameOptions = original._gameOptions;
        }

        public override void Refurbish()
        {
            _gameOptions = default;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            // Deserialise is called on the field itself, so the values it reads land in this
            // message.
            _gameOptions.Deserialise(reader);
            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            _gameOptions.Serialise(writer);
            SanityCheckWriter(writer);
        }
    }
}
