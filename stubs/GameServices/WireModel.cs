// Stand-in: the protobuf layout the game services stand-in and its clients share, a protobuf-net
// RuntimeTypeModel over the protocol's own message, header and body types. The project's generated
// serializer (ClientGeneratedProtoSerializer) writes no message headers, so replies can't be paired
// with their requests through it yet.
using System;
using Catapult.Protocol;
using Catapult.Protocol.Headers;
using Catapult.Protocol.Internal;
using Catapult.Services.Gateway.Protocol.Client;
using ProtoBuf.Meta;

namespace GameServices
{
    public static class WireModel
    {
        /// <summary>Bodies carried as Message&lt;T&gt; and Result&lt;T&gt;; the order fixes their numbers on the wire.</summary>
        private static readonly Type[] s_Bodies =
        {
            typeof(AuthenticationRequest), typeof(AuthenticationResponse), typeof(ContentUpdateNotification),
            typeof(LogAnalyticsEventsCommand), typeof(SessionClosedMessage), typeof(TimestampRequest),
            typeof(TimestampResponse), typeof(MessageBatch),
        };

        private static TypeModel s_Model;

        public static TypeModel Model => s_Model ??= Create();

        private static TypeModel Create()
        {
            RuntimeTypeModel model = TypeModel.Create();
            model.AutoCompile = false;

            // Headers travel in the message's own list (field 1), each as its concrete type.
            MetaType header = model.Add(typeof(MessageHeader), false);
            header.AddSubType(1, typeof(OperationHeader));
            header.AddSubType(2, typeof(CorrelationHeader));
            header.AddSubType(3, typeof(TimestampHeader));
            header.AddSubType(4, typeof(DateTimeOverrideHeader));
            model.Add(typeof(OperationHeader), false).Add("RequestId", "Type");
            model.Add(typeof(CorrelationHeader), false).Add("ActivityId");
            model.Add(typeof(TimestampHeader), false).Add("Utc");
            model.Add(typeof(DateTimeOverrideHeader), false).Add("Offset", "AbsoluteDateTimeUtc");
            model[typeof(SessionClosedReason)].EnumPassthru = true;

            model.Add(typeof(ErrorDescription), false).Add("StatusCode", "ErrorString", "Message", "Details");
            model.Add(typeof(ErrorDetails), false).Add("ServerCode", "Reason", "TechnicalMessage", "Inner");
            model.Add(typeof(MessageBatch), false).Add("Messages");

            MetaType message = model.Add(typeof(Message), false);
            message.Add(1, "_headers");
            message.AddSubType(10, typeof(ErrorMessage));
            message.AddSubType(11, typeof(KeepAliveMessage));
            message.AddSubType(12, typeof(Result));
            model.Add(typeof(Result), false).Add(1, "Error");

            for (int i = 0; i < s_Bodies.Length; i++)
            {
                Type messageType = typeof(Message<>).MakeGenericType(s_Bodies[i]);
                Type resultType = typeof(Result<>).MakeGenericType(s_Bodies[i]);
                message.AddSubType(100 + i, messageType);
                model[typeof(Result)].AddSubType(100 + i, resultType);
                model.Add(messageType, false).Add(1, "Body");
                model.Add(resultType, false).Add(1, "Body");
            }
            return model;
        }
    }
}
