/*
 * Converts a set of protocol message types to and from the protobuf wire format using
 * protobuf-net's ProtoWriter and ProtoReader, with one Write and usually one Read overload per
 * type. Wrapper types such as Message<T> and Result<T> write their payload as a length-delimited
 * nested item. Each Write calls the overload for the payload's static type, so a batch becomes a
 * tree of nested sub-items. Every Read follows the same merge pattern: it takes an optional
 * existing instance, creates one lazily without running a constructor, registers it with the
 * reader, and folds each known field into it while skipping unknown ones. Write and Read must
 * agree on field numbers per type for data to round-trip.
 */
using System;
using System.Collections.Generic;
using Catapult.Modules.Items.Protocol;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Writes a Message&lt;DateTimeOffsetSurrogate&gt; as one optional field 1 holding the body as
	/// a nested message; a null body leaves the message with no fields at all.
	/// </summary>
	private static void Write(Message<DateTimeOffsetSurrogate> message, ProtoWriter writer)
	{
		// Only the exact closed type is accepted; a derived instance could carry data this writer
		// does not encode, so it is rejected rather than written in part.
		if (message.GetType() != typeof(Message<DateTimeOffsetSurrogate>))
		{
			ThrowUnexpectedSubtype(typeof(Message<DateTimeOffsetSurrogate>), message.GetType());
		}

		var systemMessageType = message.Body;
		if (systemMessageType != null)
		{
			// WireType.String marks field 1 as length-delimited. StartSubItem and EndSubItem must
			// stay paired around the nested write so the body's byte length can be written ahead
			// of its contents.
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var token = ProtoWriter.StartSubItem(systemMessageType, writer);
			Write(systemMessageType, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Reads fields until ReadFieldHeader returns 0 at the end of the current message or sub-item.
	/// It merges into messageAccumulator when one is passed and otherwise builds a new instance,
	/// and it returns a non-null object even for empty input.
	/// </summary>
	private static Message<DateTimeOffsetSurrogate> Read(Message<DateTimeOffsetSurrogate> messageAccumulator, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					// Creation is lazy so that a caller-supplied instance is reused.
					// GetUninitializedObject skips constructors and field initializers, so
					// defaults a constructor would set are not applied.
					if (messageAccumulator == null)
					{
						var systemMessageType = (Message<DateTimeOffsetSurrogate>)BclHelpers.GetUninitializedObject(typeof(Message<DateTimeOffsetSurrogate>));
						// NoteObject registers the new instance with the reader before its fields
						// are read, so the reader's object tracking knows about it while nested
						// data is decoded.
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					// The current body is passed to the nested Read so that data arriving in
					// several field-1 chunks merges into one body instead of replacing it.
					var systemMessageType2 = messageAccumulator.Body;
					var token = ProtoReader.StartSubItem(reader);
					var result = Read(systemMessageType2, reader);
					ProtoReader.EndSubItem(token, reader);
					var body = result;
					// A body is assigned only when the result is non-null, so an existing body is
					// never cleared here.
					if (body != null)
					{
						messageAccumulator.Body = body;
					}
					
					continue;
				}
			}
			// An unknown field number still forces the instance to exist. SkipField then discards
			// the field according to its wire type, which keeps the following fields aligned.
			if (messageAccumulator == null)
			{
				var systemMessageType2 = (Message<DateTimeOffsetSurrogate>)BclHelpers.GetUninitializedObject(typeof(Message<DateTimeOffsetSurrogate>));
				ProtoReader.NoteObject(systemMessageType2, reader);
				
				messageAccumulator = systemMessageType2;
			}
			reader.SkipField();
		}
		// This is reached when the input had no fields, for example a zero-length sub-item; the
		// caller still gets an empty object rather than null.
		if (messageAccumulator == null)
		{
			var systemMessageType = (Message<DateTimeOffsetSurrogate>)BclHelpers.GetUninitializedObject(typeof(Message<DateTimeOffsetSurrogate>));
			ProtoReader.NoteObject(systemMessageType, reader);
			
			messageAccumulator = systemMessageType;
		}
		return messageAccumulator;
	}
	/// <summary>
	/// Writes the batch as repeated field 1, with one length-delimited entry per element of
	/// Messages in list order. A null list and an empty list produce the same bytes, which is none.
	/// </summary>
	private static void Write(MessageBatch message, ProtoWriter writer)
	{
		if (message.GetType() != typeof(MessageBatch))
		{
			ThrowUnexpectedSubtype(typeof(MessageBatch), message.GetType());
		}

		var messages = message.Messages;
		if (messages != null)
		{
			foreach (var item in messages)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				// Each element gets its own sub-item and length prefix, so the reader can decode
				// entries one at a time.
				var token = ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}
	/// <summary>
	/// Reads a MessageBatch and appends every decoded field-1 entry to Messages. The entries need
	/// not be contiguous, because each new run of field-1 headers re-enters case 1 and appends
	/// again.
	/// </summary>
	private static MessageBatch Read(MessageBatch messageAccumulator, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (MessageBatch)BclHelpers.GetUninitializedObject(typeof(MessageBatch));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					// list keeps the original reference so the code can tell afterwards whether a
					// new list had to be created.
					var systemMessageType2 = messageAccumulator.Messages;
					var list = systemMessageType2;
					// An existing list is appended to in place. For example, a batch already
					// holding 2 messages that reads 3 entries ends with 5 in the same list object.
					if (systemMessageType2 == null)
					{
						systemMessageType2 = new List<Message>();
					}
					// The first entry's header was already consumed by ReadFieldHeader, so the
					// loop body runs once before TryReadFieldHeader checks whether the next header
					// repeats this field number. A header with a different number is left unread
					// for the outer loop.
					var fieldNumber = reader.FieldNumber;
					do
					{
						var item = systemMessageType2;
						var token = ProtoReader.StartSubItem(reader);
						// Passing null makes each entry decode into a fresh object, never merged
						// with an existing element.
						var message = Read((Message)null, reader);
						ProtoReader.EndSubItem(token, reader);
						item.Add(message);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					// Only a newly created list needs to be stored; an existing one already holds
					// the appended items.
					var newList = list == systemMessageType2 ? null : systemMessageType2;
					if (newList != null)
					{
						messageAccumulator.Messages = newList;
					}
					
					continue;
				}
			}
			if (messageAccumulator == null)
			{
				var systemMessageType = (MessageBatch)BclHelpers.GetUninitializedObject(typeof(MessageBatch));
				ProtoReader.NoteObject(systemMessageType, reader);
				
				messageAccumulator = systemMessageType;
			}
			reader.SkipField();
		}
		if (messageAccumulator == null)
		{
			var systemMessageType = (MessageBatch)BclHelpers.GetUninitializedObject(typeof(MessageBatch));
			ProtoReader.NoteObject(systemMessageType, reader);
			
			messageAccumulator = systemMessageType;
		}
		return messageAccumulator;
	}
	/// <summary>
	/// Uses the same single-field envelope as the other Message&lt;T&gt; writers, with the whole
	/// MessageBatch as the nested body.
	/// </summary>
	private static void Write(Message<MessageBatch> message, ProtoWriter writer)
	{
		if (message.GetType() != typeof(Message<MessageBatch>))
		{
			ThrowUnexpectedSubtype(typeof(Message<MessageBatch>), message.GetType());
		}

		var systemMessageType = message.Body;
		if (systemMessageType != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var token = ProtoWriter.StartSubItem(systemMessageType, writer);
			Write(systemMessageType, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Follows the Message&lt;DateTimeOffsetSurrogate&gt; reader. An existing batch body is passed
	/// down, so its Messages list gets new entries appended rather than replaced.
	/// </summary>
	private static Message<MessageBatch> Read(Message<MessageBatch> messageAccumulator, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (Message<MessageBatch>)BclHelpers.GetUninitializedObject(typeof(Message<MessageBatch>));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					var systemMessageType2 = messageAccumulator.Body;
					var token = ProtoReader.StartSubItem(reader);
					var result = Read(systemMessageType2, reader);
					ProtoReader.EndSubItem(token, reader);
					var body = result;
					if (body != null)
					{
						messageAccumulator.Body = body;
					}
					
					continue;
				}
			}
			if (messageAccumulator == null)
			{
				var systemMessageType2 = (Message<MessageBatch>)BclHelpers.GetUninitializedObject(typeof(Message<MessageBatch>));
				ProtoReader.NoteObject(systemMessageType2, reader);
				
				messageAccumulator = systemMessageType2;
			}
			reader.SkipField();
		}
		if (messageAccumulator == null)
		{
			var systemMessageType = (Message<MessageBatch>)BclHelpers.GetUninitializedObject(typeof(Message<MessageBatch>));
			ProtoReader.NoteObject(systemMessageType, reader);
			
			messageAccumulator = systemMessageType;
		}
		return messageAccumulator;
	}
	/// <summary>
	/// Writes StatusCode as a varint in field 1, ErrorString and Message as strings in fields 2 and
	/// 3, and Details as a nested item in field 4. The three reference fields are left out when
	/// null.
	/// </summary>
	private static void Write(ErrorDescription message, ProtoWriter writer)
	{
		if (message.GetType() != typeof(ErrorDescription))
		{
			ThrowUnexpectedSubtype(typeof(ErrorDescription), message.GetType());
		}

		// StatusCode is written every time, so a value of 0 still costs a field header and one
		// byte on the wire.
		var statusCode = message.StatusCode;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteUInt16(statusCode, writer);
		var errorString = message.ErrorString;
		if (errorString != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(errorString, writer);
		}

		var message2 = message.Message;
		if (message2 != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(message2, writer);
		}

		var details = message.Details;
		if (details != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			var token = ProtoWriter.StartSubItem(details, writer);
			Write(details, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Uses the field numbers of Write(ErrorDescription). If a field appears twice, the last scalar
	/// or string value wins, while field 4 merges into the existing Details.
	/// </summary>
	private static ErrorDescription Read(ErrorDescription messageAccumulator, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (ErrorDescription)BclHelpers.GetUninitializedObject(typeof(ErrorDescription));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					// The value is read as UInt16, the same width the writer used for StatusCode.
					var statusCode = reader.ReadUInt16();
					messageAccumulator.StatusCode = statusCode;
					
					continue;
				}
				case 2:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (ErrorDescription)BclHelpers.GetUninitializedObject(typeof(ErrorDescription));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					var errorString = reader.ReadString();
					// A null result leaves any earlier ErrorString in place; fields 3 and 4 use
					// the same guard.
					if (errorString != null)
					{
						messageAccumulator.ErrorString = errorString;
					}
					
					continue;
				}
				case 3:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (ErrorDescription)BclHelpers.GetUninitializedObject(typeof(ErrorDescription));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					var message = reader.ReadString();
					if (message != null)
					{
						messageAccumulator.Message = message;
					}
					
					continue;
				}
				case 4:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (ErrorDescription)BclHelpers.GetUninitializedObject(typeof(ErrorDescription));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					// As with Message<T>.Body, the existing Details is passed down so that
					// repeated field-4 chunks merge into one object.
					var systemMessageType2 = messageAccumulator.Details;
					var token = ProtoReader.StartSubItem(reader);
					var result = Read(systemMessageType2, reader);
					ProtoReader.EndSubItem(token, reader);
					var details = result;
					if (details != null)
					{
						messageAccumulator.Details = details;
					}
					
					continue;
				}
			}
			if (messageAccumulator == null)
			{
				var systemMessageType = (ErrorDescription)BclHelpers.GetUninitializedObject(typeof(ErrorDescription));
				ProtoReader.NoteObject(systemMessageType, reader);
				
				messageAccumulator = systemMessageType;
			}
			reader.SkipField();
		}
		if (messageAccumulator == null)
		{
			var systemMessageType = (ErrorDescription)BclHelpers.GetUninitializedObject(typeof(ErrorDescription));
			ProtoReader.NoteObject(systemMessageType, reader);
			
			messageAccumulator = systemMessageType;
		}
		return messageAccumulator;
	}
	/// <summary>
	/// Envelope for an ErrorDescription body, laid out like the other Message&lt;T&gt; writers: an
	/// optional field 1 holding the nested description.
	/// </summary>
	private static void Write(Message<ErrorDescription> message, ProtoWriter writer)
	{
		if (message.GetType() != typeof(Message<ErrorDescription>))
		{
			ThrowUnexpectedSubtype(typeof(Message<ErrorDescription>), message.GetType());
		}

		var systemMessageType = message.Body;
		if (systemMessageType != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var token = ProtoWriter.StartSubItem(systemMessageType, writer);
			Write(systemMessageType, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Decodes the Message&lt;ErrorDescription&gt; envelope. The body is read by the
	/// ErrorDescription reader, so unknown fields inside the description are skipped there and do
	/// not affect this level.
	/// </summary>
	private static Message<ErrorDescription> Read(Message<ErrorDescription> messageAccumulator, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (Message<ErrorDescription>)BclHelpers.GetUninitializedObject(typeof(Message<ErrorDescription>));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					var systemMessageType2 = messageAccumulator.Body;
					var token = ProtoReader.StartSubItem(reader);
					var result = Read(systemMessageType2, reader);
					ProtoReader.EndSubItem(token, reader);
					var body = result;
					if (body != null)
					{
						messageAccumulator.Body = body;
					}
					
					continue;
				}
			}
			if (messageAccumulator == null)
			{
				var systemMessageType2 = (Message<ErrorDescription>)BclHelpers.GetUninitializedObject(typeof(Message<ErrorDescription>));
				ProtoReader.NoteObject(systemMessageType2, reader);
				
				messageAccumulator = systemMessageType2;
			}
			reader.SkipField();
		}
		if (messageAccumulator == null)
		{
			var systemMessageType = (Message<ErrorDescription>)BclHelpers.GetUninitializedObject(typeof(Message<ErrorDescription>));
			ProtoReader.NoteObject(systemMessageType, reader);
			
			messageAccumulator = systemMessageType;
		}
		return messageAccumulator;
	}
	/// <summary>
	/// Same layout as ErrorDescription but with a signed code: ServerCode as an Int32 varint in
	/// field 1, Reason and TechnicalMessage as strings in fields 2 and 3, and Inner as a nested
	/// item in field 4 when non-null.
	/// </summary>
	private static void Write(ErrorDetails message, ProtoWriter writer)
	{
		if (message.GetType() != typeof(ErrorDetails))
		{
			ThrowUnexpectedSubtype(typeof(ErrorDetails), message.GetType());
		}

		var serverCode = message.ServerCode;
		// Under protobuf's int32 varint encoding, a negative ServerCode is sign-extended to ten
		// bytes, while small non-negative codes take one or two bytes.
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(serverCode, writer);
		var reason = message.Reason;
		if (reason != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(reason, writer);
		}

		var technicalMessage = message.TechnicalMessage;
		if (technicalMessage != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(technicalMessage, writer);
		}

		var inner = message.Inner;
		if (inner != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			var token = ProtoWriter.StartSubItem(inner, writer);
			// Inner is written by the overload for its own type inside its own length-delimited
			// sub-item, so it carries its own length prefix.
			Write(inner, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Mirrors Write(ErrorDetails): scalar and string fields are overwritten when repeated, and
	/// Inner is merged.
	/// </summary>
	private static ErrorDetails Read(ErrorDetails messageAccumulator, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (ErrorDetails)BclHelpers.GetUninitializedObject(typeof(ErrorDetails));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					// ReadInt32 decodes the varint, including the ten-byte form that negative
					// codes produce.
					int value = reader.ReadInt32();
					var serverCode = value;
					messageAccumulator.ServerCode = serverCode;
					
					continue;
				}
				case 2:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (ErrorDetails)BclHelpers.GetUninitializedObject(typeof(ErrorDetails));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					var reason = reader.ReadString();
					if (reason != null)
					{
						messageAccumulator.Reason = reason;
					}
					
					continue;
				}
				case 3:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (ErrorDetails)BclHelpers.GetUninitializedObject(typeof(ErrorDetails));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					var technicalMessage = reader.ReadString();
					if (technicalMessage != null)
					{
						messageAccumulator.TechnicalMessage = technicalMessage;
					}
					
					continue;
				}
				case 4:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (ErrorDetails)BclHelpers.GetUninitializedObject(typeof(ErrorDetails));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					// The existing Inner is passed down for merging, in the same way Details and
					// Body are handled.
					var systemMessageType2 = messageAccumulator.Inner;
					var token = ProtoReader.StartSubItem(reader);
					var result = Read(systemMessageType2, reader);
					ProtoReader.EndSubItem(token, reader);
					var inner = result;
					if (inner != null)
					{
						messageAccumulator.Inner = inner;
					}
					
					continue;
				}
			}
			if (messageAccumulator == null)
			{
				var systemMessageType = (ErrorDetails)BclHelpers.GetUninitializedObject(typeof(ErrorDetails));
				ProtoReader.NoteObject(systemMessageType, reader);
				
				messageAccumulator = systemMessageType;
			}
			reader.SkipField();
		}
		if (messageAccumulator == null)
		{
			var systemMessageType = (ErrorDetails)BclHelpers.GetUninitializedObject(typeof(ErrorDetails));
			ProtoReader.NoteObject(systemMessageType, reader);
			
			messageAccumulator = systemMessageType;
		}
		return messageAccumulator;
	}
	/// <summary>
	/// Envelope for an ErrorDetails body, written as optional field 1 with the same exact-type
	/// check as the other Message&lt;T&gt; writers.
	/// </summary>
	private static void Write(Message<ErrorDetails> message, ProtoWriter writer)
	{
		if (message.GetType() != typeof(Message<ErrorDetails>))
		{
			ThrowUnexpectedSubtype(typeof(Message<ErrorDetails>), message.GetType());
		}

		var systemMessageType = message.Body;
		if (systemMessageType != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var token = ProtoWriter.StartSubItem(systemMessageType, writer);
			Write(systemMessageType, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Decodes the Message&lt;ErrorDetails&gt; envelope, merging any existing body through the
	/// ErrorDetails reader.
	/// </summary>
	private static Message<ErrorDetails> Read(Message<ErrorDetails> messageAccumulator, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (Message<ErrorDetails>)BclHelpers.GetUninitializedObject(typeof(Message<ErrorDetails>));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					var systemMessageType2 = messageAccumulator.Body;
					var token = ProtoReader.StartSubItem(reader);
					var result = Read(systemMessageType2, reader);
					ProtoReader.EndSubItem(token, reader);
					var body = result;
					if (body != null)
					{
						messageAccumulator.Body = body;
					}
					
					continue;
				}
			}
			if (messageAccumulator == null)
			{
				var systemMessageType2 = (Message<ErrorDetails>)BclHelpers.GetUninitializedObject(typeof(Message<ErrorDetails>));
				ProtoReader.NoteObject(systemMessageType2, reader);
				
				messageAccumulator = systemMessageType2;
			}
			reader.SkipField();
		}
		if (messageAccumulator == null)
		{
			var systemMessageType = (Message<ErrorDetails>)BclHelpers.GetUninitializedObject(typeof(Message<ErrorDetails>));
			ProtoReader.NoteObject(systemMessageType, reader);
			
			messageAccumulator = systemMessageType;
		}
		return messageAccumulator;
	}
	/// <summary>
	/// Writes a Result&lt;ContentTargeting&gt; with the body in field 1 and the error in field 2,
	/// each as a nested item. Unlike the Message&lt;T&gt; writers, it does not check for the exact
	/// type, so a derived instance is written using only these two fields.
	/// </summary>
	private static void Write(Result<ContentTargeting> message, ProtoWriter writer)
	{
		var body = message.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}

		var error = message.Error;
		// Body and Error are independent. If both are non-null, both fields are written; if both
		// are null, the result encodes as zero bytes.
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			var token2 = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(token2, writer);
		}
	}
	/// <summary>
	/// Reads both fields into one instance. Each field is merged on its own, so input that carries
	/// both field 1 and field 2 yields a result with both Body and Error set.
	/// </summary>
	private static Result<ContentTargeting> Read(Result<ContentTargeting> messageAccumulator, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (Result<ContentTargeting>)BclHelpers.GetUninitializedObject(typeof(Result<ContentTargeting>));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					// The existing Body is handed to the nested Read, so a body split across
					// several field-1 chunks merges into one.
					var body = messageAccumulator.Body;
					var token = ProtoReader.StartSubItem(reader);
					var result = Read(body, reader);
					ProtoReader.EndSubItem(token, reader);
					var newBody = result;
					if (newBody != null)
					{
						messageAccumulator.Body = newBody;
					}
					
					continue;
				}
				case 2:
				{
					if (messageAccumulator == null)
					{
						var systemMessageType = (Result<ContentTargeting>)BclHelpers.GetUninitializedObject(typeof(Result<ContentTargeting>));
						ProtoReader.NoteObject(systemMessageType, reader);
						
						messageAccumulator = systemMessageType;
					}
					// Error is merged the same way, through its own Read overload and a separate
					// sub-item token.
					var error = messageAccumulator.Error;
					var token2 = ProtoReader.StartSubItem(reader);
					var result2 = Read(error, reader);
					ProtoReader.EndSubItem(token2, reader);
					var newError = result2;
					if (newError != null)
					{
						messageAccumulator.Error = newError;
					}
					
					continue;
				}
			}
			// Any other field number is skipped after the instance exists, so extra fields in the
			// input do not stop decoding.
			if (messageAccumulator == null)
			{
				var systemMessageType = (Result<ContentTargeting>)BclHelpers.GetUninitializedObject(typeof(Result<ContentTargeting>));
				ProtoReader.NoteObject(systemMessageType, reader);
				
				messageAccumulator = systemMessageType;
			}
			reader.SkipField();
		}
		// Empty input still returns an instance, with neither Body nor Error assigned by this
		// method.
		if (messageAccumulator == null)
		{
			var systemMessageType = (Result<ContentTargeting>)BclHelpers.GetUninitializedObject(typeof(Result<ContentTargeting>));
			ProtoReader.NoteObject(systemMessageType, reader);
			
			messageAccumulator = systemMessageType;
		}
		return messageAccumulator;
	}
	/// <summary>
	/// Same two-field layout as the ContentTargeting result, with a DateTimeOffsetSurrogate body in
	/// field 1 and the error in field 2; a null value leaves its field out.
	/// </summary>
	private static void Write(Result<DateTimeOffsetSurrogate> message, ProtoWriter writer)
	{
		var body = message.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}

		var error = message.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			var token2 = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(token2, writer);
		}
	}
}
