/*
 * Encodes and decodes protobuf messages for a debug string command and its response, a sync-point
 * envelope, and Result wrappers that carry either a body or an ErrorDescription. Each Read loops
 * over field headers, creates the target lazily through BclHelpers.GetUninitializedObject,
 * registers it with ProtoReader.NoteObject, and skips fields it does not know. Each Write emits
 * fields in ascending number order and nests message-typed fields as length-delimited sub-items
 * between StartSubItem and EndSubItem. Nested types are handled by calling the matching Read or
 * Write overload, which C# picks by the static type of the argument. Read methods merge into a
 * non-null value passed in and otherwise return a newly created instance.
 */
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Gateway.Protocol.Client.Debug;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using FallGuys.Gateway.Protocol.Client.PlayerComplaints;
using FallGuys.Gateway.Protocol.Client.PlayerDisconnected;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Decodes a Message&lt;SyncPointType&gt;, whose only known content is field 1, a varint
	/// holding the enum value.
	/// </summary>
	private static Message<SyncPointType> Read(Message<SyncPointType> value, ProtoReader reader)
	{
		int field;
		// ReadFieldHeader returns 0 at the end of the input or at the end of the enclosing
		// sub-item, which ends the loop.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				// The instance is created before skipping, so a message made up only of unknown
				// fields still yields an object rather than null.
				if (value == null)
				{
					// GetUninitializedObject runs no constructor or field initializer, so any
					// property not present on the wire keeps its type's default (null, 0 or the
					// enum's zero).
					Message<SyncPointType> created = (Message<SyncPointType>)BclHelpers.GetUninitializedObject(typeof(Message<SyncPointType>));
					// Registering the new object with the reader has to happen before anything
					// nested is read, so the reader's reference tracking sees the parent first.
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				reader.SkipField();
			}
			else
			{
				if (value == null)
				{
					Message<SyncPointType> created = (Message<SyncPointType>)BclHelpers.GetUninitializedObject(typeof(Message<SyncPointType>));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				// The cast is unchecked: any int32 on the wire is stored, including values that
				// name no enum member. If field 1 appears twice, the later value wins.
				SyncPointType body = (SyncPointType)reader.ReadInt32();
				value.Body = body;
			}
		}
		// Covers empty input, where the loop never runs; the method never returns null.
		if (value == null)
		{
			Message<SyncPointType> created = (Message<SyncPointType>)BclHelpers.GetUninitializedObject(typeof(Message<SyncPointType>));
			ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Encodes Size as field 1 with no default check, so Size 0 is still written; Size 5 gives the
	/// bytes 0x08 0x05, since the tag is (1 &lt;&lt; 3) | 0 = 8.
	/// </summary>
	private static void Write(GenerateDebugStringCommand value, ProtoWriter writer)
	{
		// Only the exact type is accepted; an instance of a derived class throws rather than being
		// written with its extra members dropped.
		if (value.GetType() != typeof(GenerateDebugStringCommand))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(GenerateDebugStringCommand), value.GetType());
		}
		int size = value.Size;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(size, writer);
	}

	private static GenerateDebugStringCommand Read(GenerateDebugStringCommand value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (value == null)
				{
					GenerateDebugStringCommand created = (GenerateDebugStringCommand)BclHelpers.GetUninitializedObject(typeof(GenerateDebugStringCommand));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				reader.SkipField();
			}
			else
			{
				if (value == null)
				{
					GenerateDebugStringCommand created = (GenerateDebugStringCommand)BclHelpers.GetUninitializedObject(typeof(GenerateDebugStringCommand));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				// A repeated field 1 overwrites the earlier value, which is the usual protobuf
				// rule for scalar fields.
				int size = reader.ReadInt32();
				value.Size = size;
			}
		}
		if (value == null)
		{
			GenerateDebugStringCommand created = (GenerateDebugStringCommand)BclHelpers.GetUninitializedObject(typeof(GenerateDebugStringCommand));
			ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Wraps the command as field 1 of the envelope; a null Body writes nothing, so the envelope
	/// encodes as zero bytes and decodes back with Body null.
	/// </summary>
	private static void Write(Message<GenerateDebugStringCommand> value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(Message<GenerateDebugStringCommand>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<GenerateDebugStringCommand>), value.GetType());
		}
		GenerateDebugStringCommand body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			// The token pairs this call with EndSubItem; everything Write emits in between becomes
			// the length-delimited payload of field 1.
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static Message<GenerateDebugStringCommand> Read(Message<GenerateDebugStringCommand> value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (value == null)
				{
					Message<GenerateDebugStringCommand> created = (Message<GenerateDebugStringCommand>)BclHelpers.GetUninitializedObject(typeof(Message<GenerateDebugStringCommand>));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				reader.SkipField();
			}
			else
			{
				if (value == null)
				{
					Message<GenerateDebugStringCommand> created = (Message<GenerateDebugStringCommand>)BclHelpers.GetUninitializedObject(typeof(Message<GenerateDebugStringCommand>));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				// The existing Body is passed in so a second occurrence of field 1 merges into the
				// same object instead of replacing it; when Body is null the nested Read creates
				// one.
				GenerateDebugStringCommand body = value.Body;
				// StartSubItem consumes the length prefix and bounds the reader, so the nested
				// Read's header loop stops at the end of this sub-item and not at the end of the
				// whole input.
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GenerateDebugStringCommand generateDebugStringCommand = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				// The nested Read never returns null, so in practice Body is always assigned here,
				// either the merged existing object or a new one.
				if (generateDebugStringCommand != null)
				{
					value.Body = generateDebugStringCommand;
				}
			}
		}
		if (value == null)
		{
			Message<GenerateDebugStringCommand> created = (Message<GenerateDebugStringCommand>)BclHelpers.GetUninitializedObject(typeof(Message<GenerateDebugStringCommand>));
			ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	private static void Write(GenerateDebugStringResponse value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(GenerateDebugStringResponse))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(GenerateDebugStringResponse), value.GetType());
		}
		// A null Data leaves out field 1 altogether; an empty string is still written, as the tag
		// 0x0A followed by length 0x00.
		string data = value.Data;
		if (data != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(data, writer);
		}
	}

	/// <summary>
	/// Decodes GenerateDebugStringResponse; when field 1 is absent, Data keeps the null left by the
	/// uninitialized allocation, so null survives a round trip.
	/// </summary>
	private static GenerateDebugStringResponse Read(GenerateDebugStringResponse value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (value == null)
				{
					GenerateDebugStringResponse created = (GenerateDebugStringResponse)BclHelpers.GetUninitializedObject(typeof(GenerateDebugStringResponse));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				reader.SkipField();
			}
			else
			{
				if (value == null)
				{
					GenerateDebugStringResponse created = (GenerateDebugStringResponse)BclHelpers.GetUninitializedObject(typeof(GenerateDebugStringResponse));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				// Unlike the Size field, a string has no merge: a repeated field 1 replaces Data
				// with the last value read.
				string data = reader.ReadString();
				if (data != null)
				{
					value.Data = data;
				}
			}
		}
		if (value == null)
		{
			GenerateDebugStringResponse created = (GenerateDebugStringResponse)BclHelpers.GetUninitializedObject(typeof(GenerateDebugStringResponse));
			ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Same envelope layout as the command wrapper: Body nested as field 1, nothing written when
	/// Body is null.
	/// </summary>
	private static void Write(Message<GenerateDebugStringResponse> value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(Message<GenerateDebugStringResponse>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<GenerateDebugStringResponse>), value.GetType());
		}
		GenerateDebugStringResponse body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Mirrors the command envelope reader, merging a repeated field 1 into the existing Body.
	/// </summary>
	private static Message<GenerateDebugStringResponse> Read(Message<GenerateDebugStringResponse> value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (value == null)
				{
					Message<GenerateDebugStringResponse> created = (Message<GenerateDebugStringResponse>)BclHelpers.GetUninitializedObject(typeof(Message<GenerateDebugStringResponse>));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				reader.SkipField();
			}
			else
			{
				if (value == null)
				{
					Message<GenerateDebugStringResponse> created = (Message<GenerateDebugStringResponse>)BclHelpers.GetUninitializedObject(typeof(Message<GenerateDebugStringResponse>));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				// Passing the current Body lets the nested Read add fields onto it instead of
				// discarding the earlier ones.
				GenerateDebugStringResponse body = value.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GenerateDebugStringResponse generateDebugStringResponse = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (generateDebugStringResponse != null)
				{
					value.Body = generateDebugStringResponse;
				}
			}
		}
		if (value == null)
		{
			Message<GenerateDebugStringResponse> created = (Message<GenerateDebugStringResponse>)BclHelpers.GetUninitializedObject(typeof(Message<GenerateDebugStringResponse>));
			ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Result wrappers use two nested fields: Body as field 1 and Error as field 2, each left out
	/// when null. Nothing stops both being set, and then both are written.
	/// </summary>
	private static void Write(Result<GameServerDisconnectNotification> value, ProtoWriter writer)
	{
		// Unlike the Message writers, no subtype check is made before writing.
		GameServerDisconnectNotification body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Fields may arrive in any order; the reader dispatches on the number alone, so field 2 before
	/// field 1 decodes the same way.
	/// </summary>
	private static Result<GameServerDisconnectNotification> Read(Result<GameServerDisconnectNotification> value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			// Dispatch order: field 1 goes to Body, field 2 to Error, and every other number is
			// skipped without error, so fields added later by a newer sender are tolerated.
			if (field != 1)
			{
				if (field != 2)
				{
					if (value == null)
					{
						Result<GameServerDisconnectNotification> created = (Result<GameServerDisconnectNotification>)BclHelpers.GetUninitializedObject(typeof(Result<GameServerDisconnectNotification>));
						ProtoReader.NoteObject(created, reader);
						value = created;
					}
					reader.SkipField();
				}
				else
				{
					if (value == null)
					{
						Result<GameServerDisconnectNotification> created = (Result<GameServerDisconnectNotification>)BclHelpers.GetUninitializedObject(typeof(Result<GameServerDisconnectNotification>));
						ProtoReader.NoteObject(created, reader);
						value = created;
					}
					// Error is handled like Body: the existing ErrorDescription is handed to its
					// Read so repeated occurrences merge.
					ErrorDescription error = value.Error;
					// Each StartSubItem is paired with the EndSubItem below; if they are left
					// unpaired, the reader's position and bounds for the rest of the outer message
					// go wrong.
					SubItemToken token = ProtoReader.StartSubItem(reader);
					ErrorDescription errorDescription = Read(error, reader);
					ProtoReader.EndSubItem(token, reader);
					if (errorDescription != null)
					{
						value.Error = errorDescription;
					}
				}
			}
			else
			{
				if (value == null)
				{
					Result<GameServerDisconnectNotification> created = (Result<GameServerDisconnectNotification>)BclHelpers.GetUninitializedObject(typeof(Result<GameServerDisconnectNotification>));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				GameServerDisconnectNotification body = value.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GameServerDisconnectNotification gameServerDisconnectNotification = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (gameServerDisconnectNotification != null)
				{
					value.Body = gameServerDisconnectNotification;
				}
			}
		}
		// An empty Result decodes to an instance with both Body and Error null; telling success
		// from failure by these fields is up to the caller.
		if (value == null)
		{
			Result<GameServerDisconnectNotification> created = (Result<GameServerDisconnectNotification>)BclHelpers.GetUninitializedObject(typeof(Result<GameServerDisconnectNotification>));
			ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Same two-field Result layout, carrying a MakeComplaintCommand body; field numbers must stay
	/// 1 and 2 to match Read below.
	/// </summary>
	private static void Write(Result<MakeComplaintCommand> value, ProtoWriter writer)
	{
		MakeComplaintCommand body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Decodes Result&lt;MakeComplaintCommand&gt; with the same field 1 / field 2 dispatch and
	/// merge-into-existing behaviour as the disconnect notification reader.
	/// </summary>
	private static Result<MakeComplaintCommand> Read(Result<MakeComplaintCommand> value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (value == null)
					{
						Result<MakeComplaintCommand> created = (Result<MakeComplaintCommand>)BclHelpers.GetUninitializedObject(typeof(Result<MakeComplaintCommand>));
						ProtoReader.NoteObject(created, reader);
						value = created;
					}
					reader.SkipField();
				}
				else
				{
					if (value == null)
					{
						Result<MakeComplaintCommand> created = (Result<MakeComplaintCommand>)BclHelpers.GetUninitializedObject(typeof(Result<MakeComplaintCommand>));
						ProtoReader.NoteObject(created, reader);
						value = created;
					}
					// The existing Error is read through before the sub-item starts, so merging
					// works across repeated field 2 entries.
					ErrorDescription error = value.Error;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					ErrorDescription errorDescription = Read(error, reader);
					ProtoReader.EndSubItem(token, reader);
					if (errorDescription != null)
					{
						value.Error = errorDescription;
					}
				}
			}
			else
			{
				if (value == null)
				{
					Result<MakeComplaintCommand> created = (Result<MakeComplaintCommand>)BclHelpers.GetUninitializedObject(typeof(Result<MakeComplaintCommand>));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				MakeComplaintCommand body = value.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				MakeComplaintCommand makeComplaintCommand = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (makeComplaintCommand != null)
				{
					value.Body = makeComplaintCommand;
				}
			}
		}
		if (value == null)
		{
			Result<MakeComplaintCommand> created = (Result<MakeComplaintCommand>)BclHelpers.GetUninitializedObject(typeof(Result<MakeComplaintCommand>));
			ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Same Result layout for CancelMatchmakingCommand: Body first as field 1, then Error as field
	/// 2.
	/// </summary>
	private static void Write(Result<CancelMatchmakingCommand> value, ProtoWriter writer)
	{
		CancelMatchmakingCommand body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Decodes Result&lt;CancelMatchmakingCommand&gt;; unknown field numbers are skipped, and a
	/// null value passed in yields a fresh instance.
	/// </summary>
	private static Result<CancelMatchmakingCommand> Read(Result<CancelMatchmakingCommand> value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (value == null)
					{
						Result<CancelMatchmakingCommand> created = (Result<CancelMatchmakingCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CancelMatchmakingCommand>));
						ProtoReader.NoteObject(created, reader);
						value = created;
					}
					reader.SkipField();
				}
				else
				{
					if (value == null)
					{
						Result<CancelMatchmakingCommand> created = (Result<CancelMatchmakingCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CancelMatchmakingCommand>));
						ProtoReader.NoteObject(created, reader);
						value = created;
					}
					ErrorDescription error = value.Error;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					ErrorDescription errorDescription = Read(error, reader);
					ProtoReader.EndSubItem(token, reader);
					if (errorDescription != null)
					{
						value.Error = errorDescription;
					}
				}
			}
			else
			{
				if (value == null)
				{
					Result<CancelMatchmakingCommand> created = (Result<CancelMatchmakingCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CancelMatchmakingCommand>));
					ProtoReader.NoteObject(created, reader);
					value = created;
				}
				// Merges a repeated field 1 into the current Body through the nested
				// CancelMatchmakingCommand Read.
				CancelMatchmakingCommand body = value.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				CancelMatchmakingCommand cancelMatchmakingCommand = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (cancelMatchmakingCommand != null)
				{
					value.Body = cancelMatchmakingCommand;
				}
			}
		}
		if (value == null)
		{
			Result<CancelMatchmakingCommand> created = (Result<CancelMatchmakingCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CancelMatchmakingCommand>));
			ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Same Result layout for CreateGameEntryTokenCommand; the nested Write overloads for the body
	/// and for ErrorDescription are chosen by the static types of body and error.
	/// </summary>
	private static void Write(Result<CreateGameEntryTokenCommand> value, ProtoWriter writer)
	{
		CreateGameEntryTokenCommand body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		// The error is written after the body, so both fields appear in ascending order, which is
		// what protobuf writers normally produce.
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
}
