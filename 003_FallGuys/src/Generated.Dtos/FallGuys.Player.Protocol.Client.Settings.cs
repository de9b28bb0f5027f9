// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Settings
{
    [ProtoContract]
    public class ConfigureSettingsCommand
    {
        [ProtoMember(1)]
        public System.Collections.Generic.Dictionary<string,string> Values { get; set; }
    }

    [ProtoContract]
    public class DeleteSettingsCommand
    {
        private System.Collections.Generic.List<string> _keys;
        [ProtoMember(1)]
        public System.Collections.Generic.List<string> Keys { get => _keys ?? (_keys = new System.Collections.Generic.List<string>()); set => _keys = value; }
    }

    [ProtoContract]
    public class GetAllSettingsQuery
    {
    }

    [ProtoContract]
    public class SettingsDto
    {
        [ProtoMember(1)]
        public Dictionary<string,string> Values { get; set; }
    }
}
