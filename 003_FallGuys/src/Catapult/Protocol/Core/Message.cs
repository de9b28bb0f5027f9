using System;
using System.Collections.Generic;
using Catapult.Protocol.Headers;

namespace Catapult.Protocol
{
    /// <summary>
    /// A message on the wire: the headers travel beside the body, one header of each type.
    /// </summary>
    public class Message
    {
        // Created on first use: the serializer builds messages without running constructors or
        // field initializers.
        private List<MessageHeader> _headerList;

        private List<MessageHeader> HeaderList => _headerList ??= new List<MessageHeader>();

        public IReadOnlyList<MessageHeader> Headers => HeaderList;

        /// <summary>Attaches the header, replacing any header of the same type.</summary>
        public void AttachHeader(MessageHeader header)
        {
            if (header == null) throw new ArgumentNullException(nameof(header));
            HeaderList.RemoveAll(h => h.GetType() == header.GetType());
            HeaderList.Add(header);
        }

        public T GetHeader<T>() where T : MessageHeader
        {
            foreach (var header in HeaderList)
            {
                if (header is T match) return match;
            }
            return null;
        }

        public bool TryGetHeader<T>(out T header) where T : MessageHeader
        {
            header = GetHeader<T>();
            return header != null;
        }

        public void RemoveHeader<T>() where T : MessageHeader
        {
            HeaderList.RemoveAll(h => h is T);
        }

        /// <summary>The name of the carried type (the body's type for a wrapper), for logs.</summary>
        public string GetTypeName()
        {
            var type = GetType();
            return type.IsGenericType ? type.GetGenericArguments()[0].Name : type.Name;
        }

        public Guid? GetCorrelationId() => GetHeader<CorrelationHeader>()?.ActivityId;

        public Guid? GetRequestId() => GetHeader<OperationHeader>()?.RequestId;

        public bool TryGetActivityId(out Guid? activityId)
        {
            activityId = GetCorrelationId();
            return activityId.HasValue;
        }
    }

    /// <summary>A message carrying a body of type T (field 1 on the wire).</summary>
    public class Message<T> : Message
    {
        public Message()
        {
        }

        public Message(T body)
        {
            Body = body;
        }

        public T Body { get; set; }
    }

    public static class MessageExtensions
    {
        /// <summary>Wraps a body in a message ready to send.</summary>
        public static Message<T> ToMessage<T>(this T body) => new Message<T>(body);
    }
}
