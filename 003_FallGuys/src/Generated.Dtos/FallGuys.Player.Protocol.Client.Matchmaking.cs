// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Matchmaking
{
    /// <summary>No serializer or caller names its fields; whatever arrives is kept as extension data.</summary>
    [ProtoContract]
    public partial class MatchmakeResultDto : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>No serializer or caller names its fields; whatever arrives is kept as extension data.</summary>
    [ProtoContract]
    public partial class MatchmakeResultLegacyDto : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
