/*
 * Serializes matchmaking and complaint commands to and from the protobuf wire format, with one
 * Write and one Read method per type. Each Message<T> wrapper carries its command as a
 * length-delimited sub-item in field 1. The wrapper's Write and Read hand that sub-item to the
 * command's own Write or Read, and the commands pass a nested QosResultsDto on in the same way.
 * Every Read builds its instance lazily through BclHelpers.GetUninitializedObject and registers it
 * with ProtoReader.NoteObject. It then fills in the fields it knows, in whatever order they
 * arrive, and skips the rest.
 */
using System;
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using FallGuys.Gateway.Protocol.Client.PlayerComplaints;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	private static void Write(Message<MakeComplaintCommand> value, ProtoWriter dest)
	{
		// The writer only knows this exact type's fields, so a derived type is rejected rather
		// than written without its extra data.
		if (value.GetType() != typeof(Message<MakeComplaintCommand>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<MakeComplaintCommand>), value.GetType());
		}
		MakeComplaintCommand body = value.Body;
		// A null body writes no field at all, so the wrapper goes out as zero bytes and reads back
		// with Body left unset.
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			// StartSubItem and EndSubItem must be paired through this token so that the body's
			// bytes get their length prefix. Every nested Write in this file follows the same
			// start, write, end order.
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// The value passed in may be null or an existing instance. Fields read from the stream are
	/// merged into it, and the same instance is returned.
	/// </summary>
	private static Message<MakeComplaintCommand> Read(Message<MakeComplaintCommand> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				// The instance is created even when the field is only skipped. This means the
				// method never returns null, and the new object is noted with the reader before
				// any other content is consumed.
				if (value == null)
				{
					value = (Message<MakeComplaintCommand>)BclHelpers.GetUninitializedObject(typeof(Message<MakeComplaintCommand>));
					ProtoReader.NoteObject(value, source);
				}
				source.SkipField();
				continue;
			}
			if (value == null)
			{
				value = (Message<MakeComplaintCommand>)BclHelpers.GetUninitializedObject(typeof(Message<MakeComplaintCommand>));
				ProtoReader.NoteObject(value, source);
			}
			// The current Body is passed into the nested Read, so a second field 1 in the stream
			// merges into the first body instead of replacing it.
			MakeComplaintCommand body = value.Body;
			SubItemToken token = ProtoReader.StartSubItem(source);
			MakeComplaintCommand makeComplaintCommand = Read(body, source);
			ProtoReader.EndSubItem(token, source);
			MakeComplaintCommand makeComplaintCommand2 = makeComplaintCommand;
			if (makeComplaintCommand2 != null)
			{
				value.Body = makeComplaintCommand2;
			}
		}
		// When the stream holds no fields, for example a zero-length sub-item, this still yields a
		// fresh, empty instance.
		if (value == null)
		{
			value = (Message<MakeComplaintCommand>)BclHelpers.GetUninitializedObject(typeof(Message<MakeComplaintCommand>));
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}

	/// <summary>
	/// This command has no fields, so only the type check runs. Its wrapper therefore emits field 1
	/// with a length of zero.
	/// </summary>
	private static void Write(CancelMatchmakingCommand value, ProtoWriter dest)
	{
		if (value.GetType() != typeof(CancelMatchmakingCommand))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(CancelMatchmakingCommand), value.GetType());
		}
	}

	private static CancelMatchmakingCommand Read(CancelMatchmakingCommand value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			// Any field present is consumed and discarded. The loop ends when ReadFieldHeader
			// returns zero at the end of the sub-item.
			if (value == null)
			{
				value = (CancelMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(CancelMatchmakingCommand));
				ProtoReader.NoteObject(value, source);
			}
			source.SkipField();
		}
		if (value == null)
		{
			value = (CancelMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(CancelMatchmakingCommand));
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}

	/// <summary>
	/// Same layout as the other wrappers: the body goes in field 1 as a length-delimited sub-item,
	/// and nothing is written when the body is null.
	/// </summary>
	private static void Write(Message<CancelMatchmakingCommand> value, ProtoWriter dest)
	{
		if (value.GetType() != typeof(Message<CancelMatchmakingCommand>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<CancelMatchmakingCommand>), value.GetType());
		}
		CancelMatchmakingCommand body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Works the same way as the other wrapper readers: field 1 is merged into Body, other fields
	/// are skipped, and the method never returns null.
	/// </summary>
	private static Message<CancelMatchmakingCommand> Read(Message<CancelMatchmakingCommand> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (value == null)
				{
					value = (Message<CancelMatchmakingCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CancelMatchmakingCommand>));
					ProtoReader.NoteObject(value, source);
				}
				source.SkipField();
				continue;
			}
			if (value == null)
			{
				value = (Message<CancelMatchmakingCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CancelMatchmakingCommand>));
				ProtoReader.NoteObject(value, source);
			}
			CancelMatchmakingCommand body = value.Body;
			SubItemToken token = ProtoReader.StartSubItem(source);
			CancelMatchmakingCommand cancelMatchmakingCommand = Read(body, source);
			ProtoReader.EndSubItem(token, source);
			CancelMatchmakingCommand cancelMatchmakingCommand2 = cancelMatchmakingCommand;
			if (cancelMatchmakingCommand2 != null)
			{
				value.Body = cancelMatchmakingCommand2;
			}
		}
		if (value == null)
		{
			value = (Message<CancelMatchmakingCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CancelMatchmakingCommand>));
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}

	/// <summary>
	/// Field layout: 1 is ServerIp, 2 is ServerPort, 3 is CompanionIdentities (one entry per
	/// occurrence), and 4 is a nested QosResultsDto.
	/// </summary>
	private static void Write(CreateGameEntryTokenCommand value, ProtoWriter dest)
	{
		if (value.GetType() != typeof(CreateGameEntryTokenCommand))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(CreateGameEntryTokenCommand), value.GetType());
		}
		string serverIp = value.ServerIp;
		// A null string is left out entirely. On reading, the property then keeps whatever value
		// the instance already had.
		if (serverIp != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(serverIp, dest);
		}
		int serverPort = value.ServerPort;
		// The port is written even when it is 0, so the reader always overwrites ServerPort
		// whenever this field is present.
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
		ProtoWriter.WriteInt32(serverPort, dest);
		List<string> companionIdentities = value.CompanionIdentities;
		if (companionIdentities != null)
		{
			List<string> list = companionIdentities;
			// Each element gets its own header, so the list is not packed. For example, ["a","b"]
			// becomes field 3 "a" followed by field 3 "b".
			foreach (string value2 in list)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
				ProtoWriter.WriteString(value2, dest);
			}
		}
		QosResultsDto qosResults = value.QosResults;
		if (qosResults != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
			// The QoS results are nested as a length-prefixed sub-item, written by the
			// QosResultsDto overload of Write.
			SubItemToken token = ProtoWriter.StartSubItem(qosResults, dest);
			Write(qosResults, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Decodes fields until ReadFieldHeader returns zero or less, which marks the end of the
	/// enclosing sub-item or stream.
	/// </summary>
	private static CreateGameEntryTokenCommand Read(CreateGameEntryTokenCommand value, ProtoReader source)
	{
		while (true)
		{
			int field = source.ReadFieldHeader();
			if (field <= 0)
			{
				break;
			}
			// The case order does not matter: each field number is dispatched independently, so
			// fields may arrive in any order.
			switch (field)
			{
			case 4:
			{
				if (value == null)
				{
					value = (CreateGameEntryTokenCommand)BclHelpers.GetUninitializedObject(typeof(CreateGameEntryTokenCommand));
					ProtoReader.NoteObject(value, source);
				}
				QosResultsDto qosResults = value.QosResults;
				SubItemToken token = ProtoReader.StartSubItem(source);
				// Passing the current QosResults lets repeated occurrences of field 4 merge into
				// one object.
				QosResultsDto qosResultsDto = Read(qosResults, source);
				ProtoReader.EndSubItem(token, source);
				QosResultsDto qosResultsDto2 = qosResultsDto;
				if (qosResultsDto2 != null)
				{
					value.QosResults = qosResultsDto2;
				}
				continue;
			}
			case 1:
			{
				if (value == null)
				{
					value = (CreateGameEntryTokenCommand)BclHelpers.GetUninitializedObject(typeof(CreateGameEntryTokenCommand));
					ProtoReader.NoteObject(value, source);
				}
				string serverIp = source.ReadString();
				if (serverIp != null)
				{
					value.ServerIp = serverIp;
				}
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					value = (CreateGameEntryTokenCommand)BclHelpers.GetUninitializedObject(typeof(CreateGameEntryTokenCommand));
					ProtoReader.NoteObject(value, source);
				}
				int serverPort = source.ReadInt32();
				value.ServerPort = serverPort;
				continue;
			}
			case 3:
			{
				if (value == null)
				{
					value = (CreateGameEntryTokenCommand)BclHelpers.GetUninitializedObject(typeof(CreateGameEntryTokenCommand));
					ProtoReader.NoteObject(value, source);
				}
				// If the list is missing, which can happen because the instance was made without
				// running a constructor, a new list is created. Otherwise, new entries are
				// appended to the existing list.
				List<string> companionIdentities = value.CompanionIdentities;
				List<string> list = null;
				List<string> list2 = companionIdentities;
				if (companionIdentities == null)
				{
					companionIdentities = (list = new List<string>());
				}
				int fieldNumber;
				// The do-while consumes consecutive occurrences of the same field number in one
				// pass. TryReadFieldHeader stops as soon as the next header carries a different
				// number.
				do
				{
					companionIdentities.Add(source.ReadString());
				}
				while (source.TryReadFieldHeader(fieldNumber = source.FieldNumber));
				// The property is assigned only when a new list was created. An existing list was
				// already filled in place, so a later, non-adjacent run of field 3 appends to it.
				if (list2 != list && list != null)
				{
					value.CompanionIdentities = list;
				}
				continue;
			}
			}
			// An unrecognised field number falls out of the switch and is skipped. This keeps
			// decoding going when newer senders add fields.
			if (value == null)
			{
				value = (CreateGameEntryTokenCommand)BclHelpers.GetUninitializedObject(typeof(CreateGameEntryTokenCommand));
				ProtoReader.NoteObject(value, source);
			}
			source.SkipField();
		}
		if (value == null)
		{
			value = (CreateGameEntryTokenCommand)BclHelpers.GetUninitializedObject(typeof(CreateGameEntryTokenCommand));
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}

	private static void Write(Message<CreateGameEntryTokenCommand> value, ProtoWriter dest)
	{
		if (value.GetType() != typeof(Message<CreateGameEntryTokenCommand>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<CreateGameEntryTokenCommand>), value.GetType());
		}
		// Wraps the command as field 1, just like the other Message<T> writers.
		CreateGameEntryTokenCommand body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Reads the wrapper, merging field 1 into the existing Body and skipping anything else.
	/// </summary>
	private static Message<CreateGameEntryTokenCommand> Read(Message<CreateGameEntryTokenCommand> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (value == null)
				{
					value = (Message<CreateGameEntryTokenCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CreateGameEntryTokenCommand>));
					ProtoReader.NoteObject(value, source);
				}
				source.SkipField();
				continue;
			}
			if (value == null)
			{
				value = (Message<CreateGameEntryTokenCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CreateGameEntryTokenCommand>));
				ProtoReader.NoteObject(value, source);
			}
			CreateGameEntryTokenCommand body = value.Body;
			SubItemToken token = ProtoReader.StartSubItem(source);
			CreateGameEntryTokenCommand createGameEntryTokenCommand = Read(body, source);
			ProtoReader.EndSubItem(token, source);
			CreateGameEntryTokenCommand createGameEntryTokenCommand2 = createGameEntryTokenCommand;
			if (createGameEntryTokenCommand2 != null)
			{
				value.Body = createGameEntryTokenCommand2;
			}
		}
		if (value == null)
		{
			value = (Message<CreateGameEntryTokenCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CreateGameEntryTokenCommand>));
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}

	/// <summary>
	/// Field layout: 1 is CompanionIdentities, 2 is QosResults, 3 is EntryCode, 4 is ShowIds, 5 is
	/// RegionIdOverride, 6 is CrossPlayEnabled and 7 is Profile. The repeated fields are written
	/// unpacked, one header per element.
	/// </summary>
	private static void Write(JoinMatchmakingCommand value, ProtoWriter dest)
	{
		if (value.GetType() != typeof(JoinMatchmakingCommand))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(JoinMatchmakingCommand), value.GetType());
		}
		List<string> companionIdentities = value.CompanionIdentities;
		if (companionIdentities != null)
		{
			List<string> list = companionIdentities;
			foreach (string value2 in list)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				ProtoWriter.WriteString(value2, dest);
			}
		}
		QosResultsDto qosResults = value.QosResults;
		if (qosResults != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(qosResults, dest);
			Write(qosResults, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		string entryCode = value.EntryCode;
		if (entryCode != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
			ProtoWriter.WriteString(entryCode, dest);
		}
		List<string> showIds = value.ShowIds;
		if (showIds != null)
		{
			List<string> list2 = showIds;
			// Same unpacked encoding as field 1. For example, two show ids produce two separate
			// field 4 entries.
			foreach (string value3 in list2)
			{
				ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
				ProtoWriter.WriteString(value3, dest);
			}
		}
		string regionIdOverride = value.RegionIdOverride;
		if (regionIdOverride != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
			ProtoWriter.WriteString(regionIdOverride, dest);
		}
		bool crossPlayEnabled = value.CrossPlayEnabled;
		// The flag is always written, false included, so a decoded message always states it
		// explicitly.
		ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
		ProtoWriter.WriteBoolean(crossPlayEnabled, dest);
		string profile = value.Profile;
		if (profile != null)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
			ProtoWriter.WriteString(profile, dest);
		}
	}

	/// <summary>
	/// Mirrors the writer's field numbers. Strings are set only when non-null, lists are appended
	/// to, and the nested QoS object is merged.
	/// </summary>
	private static JoinMatchmakingCommand Read(JoinMatchmakingCommand value, ProtoReader source)
	{
		while (true)
		{
			int field = source.ReadFieldHeader();
			if (field <= 0)
			{
				break;
			}
			switch (field)
			{
			case 5:
			{
				if (value == null)
				{
					value = (JoinMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(JoinMatchmakingCommand));
					ProtoReader.NoteObject(value, source);
				}
				string regionIdOverride = source.ReadString();
				if (regionIdOverride != null)
				{
					value.RegionIdOverride = regionIdOverride;
				}
				continue;
			}
			case 3:
			{
				if (value == null)
				{
					value = (JoinMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(JoinMatchmakingCommand));
					ProtoReader.NoteObject(value, source);
				}
				string entryCode = source.ReadString();
				if (entryCode != null)
				{
					value.EntryCode = entryCode;
				}
				continue;
			}
			case 4:
			{
				if (value == null)
				{
					value = (JoinMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(JoinMatchmakingCommand));
					ProtoReader.NoteObject(value, source);
				}
				// Same list-filling pattern as CompanionIdentities, applied to field 4.
				List<string> showIds = value.ShowIds;
				List<string> list2 = null;
				List<string> list3 = showIds;
				if (showIds == null)
				{
					showIds = (list2 = new List<string>());
				}
				int fieldNumber2;
				do
				{
					showIds.Add(source.ReadString());
				}
				while (source.TryReadFieldHeader(fieldNumber2 = source.FieldNumber));
				// A newly created list is stored here. An existing one was already extended in
				// place and needs no assignment.
				if (list3 != list2 && list2 != null)
				{
					value.ShowIds = list2;
				}
				continue;
			}
			case 7:
			{
				if (value == null)
				{
					value = (JoinMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(JoinMatchmakingCommand));
					ProtoReader.NoteObject(value, source);
				}
				string profile = source.ReadString();
				if (profile != null)
				{
					value.Profile = profile;
				}
				continue;
			}
			case 1:
			{
				if (value == null)
				{
					value = (JoinMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(JoinMatchmakingCommand));
					ProtoReader.NoteObject(value, source);
				}
				List<string> companionIdentities = value.CompanionIdentities;
				List<string> list = null;
				List<string> list4 = companionIdentities;
				if (companionIdentities == null)
				{
					companionIdentities = (list = new List<string>());
				}
				int fieldNumber;
				do
				{
					companionIdentities.Add(source.ReadString());
				}
				while (source.TryReadFieldHeader(fieldNumber = source.FieldNumber));
				if (list4 != list && list != null)
				{
					value.CompanionIdentities = list;
				}
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					value = (JoinMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(JoinMatchmakingCommand));
					ProtoReader.NoteObject(value, source);
				}
				QosResultsDto qosResults = value.QosResults;
				SubItemToken token = ProtoReader.StartSubItem(source);
				QosResultsDto qosResultsDto = Read(qosResults, source);
				ProtoReader.EndSubItem(token, source);
				QosResultsDto qosResultsDto2 = qosResultsDto;
				if (qosResultsDto2 != null)
				{
					value.QosResults = qosResultsDto2;
				}
				continue;
			}
			case 6:
			{
				if (value == null)
				{
					value = (JoinMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(JoinMatchmakingCommand));
					ProtoReader.NoteObject(value, source);
				}
				// The varint is decoded as a boolean and always overwrites the current flag.
				bool crossPlayEnabled = source.ReadBoolean();
				value.CrossPlayEnabled = crossPlayEnabled;
				continue;
			}
			}
			// An unknown field still forces the instance into existence before it is skipped, so
			// the result is never null.
			if (value == null)
			{
				value = (JoinMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(JoinMatchmakingCommand));
				ProtoReader.NoteObject(value, source);
			}
			source.SkipField();
		}
		if (value == null)
		{
			value = (JoinMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(JoinMatchmakingCommand));
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}

	/// <summary>
	/// Writes the join command as the field 1 sub-item. A null body leaves the wrapper empty.
	/// </summary>
	private static void Write(Message<JoinMatchmakingCommand> value, ProtoWriter dest)
	{
		if (value.GetType() != typeof(Message<JoinMatchmakingCommand>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<JoinMatchmakingCommand>), value.GetType());
		}
		JoinMatchmakingCommand body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
}
