using System;
using System.Collections.Generic;
using Catapult.Network.Connections.Config;
using Catapult.Network.Http;
using Catapult.Network.Serialization;
using Catapult.Protocol;
using ProtoBuf.Meta;

namespace FG.Common.CatapultServices
{
    public static class CatapultServicesSettings
    {
        // Specify custom ProtoBuf type model for serialization.
        public static TypeModel MessageSerializerTypeModel = new ClientGeneratedProtoSerializer();
        
        // Message serializer used by services network communication.
        public static readonly IMessageSerializer MessageSerializer = new ProtobufMessageSerializer(MessageSerializerTypeModel);
        
        // List of message types to be ignored in the Catapult logs.
        public static readonly HashSet<Type> Debug_IgnoredMessageTypesInLog = new HashSet<Type>()
        {
            typeof(KeepAliveMessage)
        };
        
        // Configuration for WebSocket connections.
        public static readonly ConnectionConfig ConnectionConfig = new ConnectionConfig()
        {
            SerializerProvider = () => MessageSerializer,
            ConnectTimeout = NetworkConfig.DefaultConnectTimeout,
            SendTimeout = NetworkConfig.DefaultSendTimeout,
            KeepAliveMessagePeriod = NetworkConfig.WebSockets_DefaultKeepAliveMessagePeriod,
            Debug_IgnoredMessageTypesInLog = Debug_IgnoredMessageTypesInLog,
        };
        
        // Configuration for HTTP connections.
        public static readonly HttpConfig HttpConfig = new HttpConfig()
        {
            AuthProvider = new HttpAuthProvider(),
        };
    }
}
