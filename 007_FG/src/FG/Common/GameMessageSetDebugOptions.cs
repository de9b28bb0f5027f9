/*
 * Message carrying one ServerDebugOptions value, whose own NetSerialise and NetDeserialise define
 * the wire format and must read what the other writes.
 */
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageSetDebugOptions : GameMessageBase, ICopyable<GameMessageSetDebugOptions>
    {
        public ServerDebugOptions ServerDebugOptions;

        public GameMessageSetDebugOptions() : base(EnumGameMessageType.GMT_SET_DEBUG_OPTIONS) { }

        public void CopyFrom(GameMessageSetDebugOptions original)
        {
            this.ServerDebugOptions = original.ServerDebugOptions;
        }

        public override void Refurbish()
        {
            // Resets the options to their type default before pooled reuse.
            this.ServerDebugOptions = default;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            this.ServerDebugOptions.NetDeserialise(reader);
            SanityCheckReader(reader); // must be the last item
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            this.ServerDebugOptions.NetSerialise(writer);
            SanityCheckWriter(writer); // must be the last item
        }
    }
}
