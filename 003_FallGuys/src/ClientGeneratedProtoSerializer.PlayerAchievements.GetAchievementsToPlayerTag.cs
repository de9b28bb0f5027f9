/*
 * Converts achievement queries, achievement progress commands, points-history debug commands and
 * their envelopes to and from the protobuf wire format, using protobuf-net's ProtoReader and
 * ProtoWriter. Each payload type has a Write/Read pair. A Message<T> pair stores the payload as a
 * length-delimited sub-message in field 1, and a Result<T> pair stores a body in field 1 and an
 * ErrorDescription in field 2. Readers loop over field headers, create the target lazily without
 * running its constructor, and skip fields they do not know. Every nested read or write sits
 * between StartSubItem and EndSubItem, in that order, so the length prefixes and the reader's
 * limits stay consistent.
 */
using Catapult.Modules.Items.Protocol;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.Services.Login.Protocol.Client;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Gateway.Protocol.Client;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Common;
using FallGuys.Match.Protocol.Client;
using FallGuys.Player.Protocol.Client;
using FallGuys.Player.Protocol.Client.AbilityPoints;
using FallGuys.Player.Protocol.Client.Achievements;
using FallGuys.Store.Protocol.Client;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

	public sealed partial class ClientGeneratedProtoSerializer : TypeModel
	{
		/// <summary>
		/// Reads a query that has no known fields, so every field header found is skipped and its
		/// content is dropped. When a is null, an instance is still created, either on the first
		/// header or after the loop, so the result is never null, even for a zero-length input. A
		/// non-null a is returned unchanged.
		/// </summary>
		private static GetAchievementsQuery Read(GetAchievementsQuery a, global::ProtoBuf.ProtoReader b)
		{
			int field;
			while ((field = b.ReadFieldHeader()) > 0)
			{
				if (a == null)
				{
					// GetUninitializedObject builds the instance without running a constructor or
					// field initializers, so every field starts at its default. NoteObject then
					// registers the new instance with the reader before any content is consumed.
					GetAchievementsQuery getAchievementsQuery = (GetAchievementsQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetAchievementsQuery));
					global::ProtoBuf.ProtoReader.NoteObject(getAchievementsQuery, b);
					a = getAchievementsQuery;
				}
				b.SkipField();
			}
			// This is reached when the input held no fields at all, for example an empty
			// sub-message. The caller still gets a fresh object instead of null.
			if (a == null)
			{
				GetAchievementsQuery getAchievementsQuery1 = (GetAchievementsQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetAchievementsQuery));
				global::ProtoBuf.ProtoReader.NoteObject(getAchievementsQuery1, b);
				a = getAchievementsQuery1;
			}
			return a;
		}
		/// <summary>
		/// Writes the envelope as a single field 1 that holds the query as a nested message. A null
		/// Body writes nothing, so the envelope then serializes to zero bytes, and reading it back
		/// gives an envelope whose Body is unset.
		/// </summary>
		private static void Write(Message<GetAchievementsQuery> a, global::ProtoBuf.ProtoWriter b)
		{
			// The comparison is exact, so a derived envelope type is rejected through
			// ThrowUnexpectedSubtype rather than written as its base type.
			if (a.GetType() != typeof(Message<GetAchievementsQuery>))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<GetAchievementsQuery>), a.GetType());
			}
			GetAchievementsQuery body = a.Body;
			if (body == null)
			{
				return;
			}
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
			// StartSubItem reserves the length prefix for the nested message, and EndSubItem fills
			// it in once the nested Write is done. Writing anything to b between the two calls,
			// other than the body, would corrupt that length.
			global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
			ClientGeneratedProtoSerializer.Write(body, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(subItemToken, b);
		}
		/// <summary>
		/// Reads the envelope. Field 1 is merged into the existing Body: the current Body goes to
		/// the nested Read, which either fills it in or creates a new one. Any other field is
		/// skipped, and an input with no fields still returns a new envelope.
		/// </summary>
		private static Message<GetAchievementsQuery> Read(Message<GetAchievementsQuery> a, global::ProtoBuf.ProtoReader b)
		{
			int field;
			while ((field = b.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (a == null)
					{
						Message<GetAchievementsQuery> message = (Message<GetAchievementsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetAchievementsQuery>));
						global::ProtoBuf.ProtoReader.NoteObject(message, b);
						a = message;
					}
					b.SkipField();
				}
				else
				{
					if (a == null)
					{
						Message<GetAchievementsQuery> message1 = (Message<GetAchievementsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetAchievementsQuery>));
						global::ProtoBuf.ProtoReader.NoteObject(message1, b);
						a = message1;
					}
					GetAchievementsQuery body = a.Body;
					// StartSubItem limits the reader to the sub-message's declared length, so the
					// nested Read's loop ends at that boundary instead of running into the
					// envelope's remaining fields. EndSubItem then restores the outer limit.
					global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoReader.StartSubItem(b);
					GetAchievementsQuery getAchievementsQuery = body;
					GetAchievementsQuery getAchievementsQuery1 = ClientGeneratedProtoSerializer.Read(getAchievementsQuery, b);
					global::ProtoBuf.ProtoReader.EndSubItem(subItemToken, b);
					GetAchievementsQuery getAchievementsQuery2 = getAchievementsQuery1;
					// The nested Read shown for this query always returns an instance, so Body is
					// set whenever field 1 appears, even if the sub-message is empty.
					if (getAchievementsQuery2 != null)
					{
						a.Body = getAchievementsQuery2;
					}
				}
			}
			if (a == null)
			{
				Message<GetAchievementsQuery> message2 = (Message<GetAchievementsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetAchievementsQuery>));
				global::ProtoBuf.ProtoReader.NoteObject(message2, b);
				a = message2;
			}
			return a;
		}
		/// <summary>
		/// Only checks the exact runtime type. The query has no fields to emit, so its nested
		/// message always has length zero.
		/// </summary>
		private static void Write(GetCompletedAchievementsQuery a, global::ProtoBuf.ProtoWriter b)
		{
			if (a.GetType() != typeof(GetCompletedAchievementsQuery))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(GetCompletedAchievementsQuery), a.GetType());
			}
		}
		/// <summary>
		/// Same shape as the other field-less query reader: every field is skipped, and a fresh
		/// instance is returned when a is null.
		/// </summary>
		private static GetCompletedAchievementsQuery Read(GetCompletedAchievementsQuery a, global::ProtoBuf.ProtoReader b)
		{
			int field;
			while ((field = b.ReadFieldHeader()) > 0)
			{
				if (a == null)
				{
					GetCompletedAchievementsQuery getCompletedAchievementsQuery = (GetCompletedAchievementsQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetCompletedAchievementsQuery));
					global::ProtoBuf.ProtoReader.NoteObject(getCompletedAchievementsQuery, b);
					a = getCompletedAchievementsQuery;
				}
				b.SkipField();
			}
			if (a == null)
			{
				GetCompletedAchievementsQuery getCompletedAchievementsQuery1 = (GetCompletedAchievementsQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetCompletedAchievementsQuery));
				global::ProtoBuf.ProtoReader.NoteObject(getCompletedAchievementsQuery1, b);
				a = getCompletedAchievementsQuery1;
			}
			return a;
		}
		/// <summary>
		/// Same envelope layout as the other Message writers: a non-null Body goes in field 1 as a
		/// length-delimited sub-message, and a null Body produces empty output.
		/// </summary>
		private static void Write(Message<GetCompletedAchievementsQuery> a, global::ProtoBuf.ProtoWriter b)
		{
			if (a.GetType() != typeof(Message<GetCompletedAchievementsQuery>))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<GetCompletedAchievementsQuery>), a.GetType());
			}
			GetCompletedAchievementsQuery body = a.Body;
			if (body == null)
			{
				return;
			}
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
			global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
			ClientGeneratedProtoSerializer.Write(body, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(subItemToken, b);
		}
		/// <summary>
		/// Merges field 1 into the current Body through the nested reader, and skips every other
		/// field number.
		/// </summary>
		private static Message<GetCompletedAchievementsQuery> Read(Message<GetCompletedAchievementsQuery> a, global::ProtoBuf.ProtoReader b)
		{
			int field;
			while ((field = b.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (a == null)
					{
						Message<GetCompletedAchievementsQuery> message = (Message<GetCompletedAchievementsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetCompletedAchievementsQuery>));
						global::ProtoBuf.ProtoReader.NoteObject(message, b);
						a = message;
					}
					b.SkipField();
				}
				else
				{
					if (a == null)
					{
						Message<GetCompletedAchievementsQuery> message1 = (Message<GetCompletedAchievementsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetCompletedAchievementsQuery>));
						global::ProtoBuf.ProtoReader.NoteObject(message1, b);
						a = message1;
					}
					GetCompletedAchievementsQuery body = a.Body;
					global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoReader.StartSubItem(b);
					GetCompletedAchievementsQuery getCompletedAchievementsQuery = body;
					GetCompletedAchievementsQuery getCompletedAchievementsQuery1 = ClientGeneratedProtoSerializer.Read(getCompletedAchievementsQuery, b);
					global::ProtoBuf.ProtoReader.EndSubItem(subItemToken, b);
					GetCompletedAchievementsQuery getCompletedAchievementsQuery2 = getCompletedAchievementsQuery1;
					if (getCompletedAchievementsQuery2 != null)
					{
						a.Body = getCompletedAchievementsQuery2;
					}
				}
			}
			if (a == null)
			{
				Message<GetCompletedAchievementsQuery> message2 = (Message<GetCompletedAchievementsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetCompletedAchievementsQuery>));
				global::ProtoBuf.ProtoReader.NoteObject(message2, b);
				a = message2;
			}
			return a;
		}
		/// <summary>
		/// Writes each list element as its own field-1 record with its own length prefix;
		/// sub-messages are not packed. For example, a list of three entries gives three
		/// consecutive field-1 headers. A null list and an empty list both write nothing, so a
		/// reader cannot tell them apart.
		/// </summary>
		private static void Write(TrackAchievementsProgressionCommand a, global::ProtoBuf.ProtoWriter b)
		{
			if (a.GetType() != typeof(TrackAchievementsProgressionCommand))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(TrackAchievementsProgressionCommand), a.GetType());
			}
			List<AchievementProgressDto> achievementProgressList = a.AchievementProgressList;
			if (achievementProgressList != null)
			{
				List<AchievementProgressDto> achievementProgressDtos = achievementProgressList;
				foreach (AchievementProgressDto achievementProgressDto in achievementProgressDtos)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
					// Each element gets its own StartSubItem/EndSubItem pair, because every record
					// carries an independent length.
					global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoWriter.StartSubItem(achievementProgressDto, b);
					ClientGeneratedProtoSerializer.Write(achievementProgressDto, b);
					global::ProtoBuf.ProtoWriter.EndSubItem(subItemToken, b);
				}
			}
		}
		/// <summary>
		/// Reads the command, gathering every field-1 record into AchievementProgressList. Records
		/// are appended to the list already on the object, so reading into an existing instance
		/// adds to its entries rather than replacing them. A new list is created only when the
		/// property is null.
		/// </summary>
		private static TrackAchievementsProgressionCommand Read(TrackAchievementsProgressionCommand a, global::ProtoBuf.ProtoReader b)
		{
			int field;
			while ((field = b.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (a == null)
					{
						TrackAchievementsProgressionCommand trackAchievementsProgressionCommand = (TrackAchievementsProgressionCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(TrackAchievementsProgressionCommand));
						global::ProtoBuf.ProtoReader.NoteObject(trackAchievementsProgressionCommand, b);
						a = trackAchievementsProgressionCommand;
					}
					b.SkipField();
				}
				else
				{
					if (a == null)
					{
						TrackAchievementsProgressionCommand trackAchievementsProgressionCommand1 = (TrackAchievementsProgressionCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(TrackAchievementsProgressionCommand));
						global::ProtoBuf.ProtoReader.NoteObject(trackAchievementsProgressionCommand1, b);
						a = trackAchievementsProgressionCommand1;
					}
					List<AchievementProgressDto> achievementProgressList = a.AchievementProgressList;
					// This keeps the list reference from before any creation, so that after the
					// loop the code can tell whether a new list was made and must be stored back.
					List<AchievementProgressDto> achievementProgressDtos = achievementProgressList;
					if (achievementProgressList == null)
					{
						achievementProgressList = new List<AchievementProgressDto>();
					}
					// This captures the field number of the header just read (1), so that the loop
					// below consumes only further headers with that same number.
					int fieldNumber = b.FieldNumber;
					do
					{
						List<AchievementProgressDto> achievementProgressDtos1 = achievementProgressList;
						global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoReader.StartSubItem(b);
						// Each element is read with null as its target, so every record becomes a
						// separate new instance rather than being merged into a previous one.
						AchievementProgressDto achievementProgressDto = ClientGeneratedProtoSerializer.Read((AchievementProgressDto)null, b);
						global::ProtoBuf.ProtoReader.EndSubItem(subItemToken, b);
						achievementProgressDtos1.Add(achievementProgressDto);
					}
					while (b.TryReadFieldHeader(fieldNumber));
					// If the loop appended to the list already stored in the property, nothing has
					// to be assigned. Example: the property was null, a new list was created, the
					// references differ, so the new list is assigned below.
					achievementProgressDtos = (achievementProgressDtos == achievementProgressList ? null : achievementProgressList);
					if (achievementProgressDtos != null)
					{
						a.AchievementProgressList = achievementProgressDtos;
					}
				}
			}
			if (a == null)
			{
				TrackAchievementsProgressionCommand trackAchievementsProgressionCommand2 = (TrackAchievementsProgressionCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(TrackAchievementsProgressionCommand));
				global::ProtoBuf.ProtoReader.NoteObject(trackAchievementsProgressionCommand2, b);
				a = trackAchievementsProgressionCommand2;
			}
			return a;
		}
		/// <summary>
		/// Wraps the progression command as field 1 of the envelope. A null Body writes nothing,
		/// and the command is serialized through the element-by-element writer above.
		/// </summary>
		private static void Write(Message<TrackAchievementsProgressionCommand> a, global::ProtoBuf.ProtoWriter b)
		{
			if (a.GetType() != typeof(Message<TrackAchievementsProgressionCommand>))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<TrackAchievementsProgressionCommand>), a.GetType());
			}
			TrackAchievementsProgressionCommand body = a.Body;
			if (body == null)
			{
				return;
			}
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
			global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
			ClientGeneratedProtoSerializer.Write(body, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(subItemToken, b);
		}
		/// <summary>
		/// Envelope reader for the progression command. Passing the current Body lets repeated
		/// field-1 envelopes keep appending progress entries to the same command's list.
		/// </summary>
		private static Message<TrackAchievementsProgressionCommand> Read(Message<TrackAchievementsProgressionCommand> a, global::ProtoBuf.ProtoReader b)
		{
			int field;
			while ((field = b.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (a == null)
					{
						Message<TrackAchievementsProgressionCommand> message = (Message<TrackAchievementsProgressionCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<TrackAchievementsProgressionCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(message, b);
						a = message;
					}
					b.SkipField();
				}
				else
				{
					if (a == null)
					{
						Message<TrackAchievementsProgressionCommand> message1 = (Message<TrackAchievementsProgressionCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<TrackAchievementsProgressionCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(message1, b);
						a = message1;
					}
					TrackAchievementsProgressionCommand body = a.Body;
					global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoReader.StartSubItem(b);
					TrackAchievementsProgressionCommand trackAchievementsProgressionCommand = body;
					TrackAchievementsProgressionCommand trackAchievementsProgressionCommand1 = ClientGeneratedProtoSerializer.Read(trackAchievementsProgressionCommand, b);
					global::ProtoBuf.ProtoReader.EndSubItem(subItemToken, b);
					TrackAchievementsProgressionCommand trackAchievementsProgressionCommand2 = trackAchievementsProgressionCommand1;
					if (trackAchievementsProgressionCommand2 != null)
					{
						a.Body = trackAchievementsProgressionCommand2;
					}
				}
			}
			if (a == null)
			{
				Message<TrackAchievementsProgressionCommand> message2 = (Message<TrackAchievementsProgressionCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<TrackAchievementsProgressionCommand>));
				global::ProtoBuf.ProtoReader.NoteObject(message2, b);
				a = message2;
			}
			return a;
		}

		/// <summary>
		/// Always writes field 1 as a varint, even when the count is 0, so the value is present on
		/// the wire whatever it is. Example: 300 is encoded as header byte 0x08 followed by 0xAC
		/// 0x02. Under the protobuf int32 encoding, a negative count takes ten bytes.
		/// </summary>
		private static void Write(DebugOverridePointsHistoryCommand a, global::ProtoBuf.ProtoWriter b)
		{
			if (a.GetType() != typeof(DebugOverridePointsHistoryCommand))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(DebugOverridePointsHistoryCommand), a.GetType());
			}
			int newPointsHistoryCount = a.NewPointsHistoryCount;
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, b);
			global::ProtoBuf.ProtoWriter.WriteInt32(newPointsHistoryCount, b);
		}
		/// <summary>
		/// Reads field 1 into NewPointsHistoryCount. If the field appears more than once, the last
		/// value wins. If the field is absent, a newly created object keeps the default 0, and a
		/// passed-in object keeps its current value.
		/// </summary>
		private static DebugOverridePointsHistoryCommand Read(DebugOverridePointsHistoryCommand a, global::ProtoBuf.ProtoReader b)
		{
			int field;
			while ((field = b.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (a == null)
					{
						DebugOverridePointsHistoryCommand debugOverridePointsHistoryCommand = (DebugOverridePointsHistoryCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugOverridePointsHistoryCommand));
						global::ProtoBuf.ProtoReader.NoteObject(debugOverridePointsHistoryCommand, b);
						a = debugOverridePointsHistoryCommand;
					}
					b.SkipField();
				}
				else
				{
					if (a == null)
					{
						DebugOverridePointsHistoryCommand debugOverridePointsHistoryCommand1 = (DebugOverridePointsHistoryCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugOverridePointsHistoryCommand));
						global::ProtoBuf.ProtoReader.NoteObject(debugOverridePointsHistoryCommand1, b);
						a = debugOverridePointsHistoryCommand1;
					}
					int newPointsHistoryCount = b.ReadInt32();
					a.NewPointsHistoryCount = newPointsHistoryCount;
				}
			}
			if (a == null)
			{
				DebugOverridePointsHistoryCommand debugOverridePointsHistoryCommand2 = (DebugOverridePointsHistoryCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugOverridePointsHistoryCommand));
				global::ProtoBuf.ProtoReader.NoteObject(debugOverridePointsHistoryCommand2, b);
				a = debugOverridePointsHistoryCommand2;
			}
			return a;
		}
		/// <summary>
		/// Same envelope layout as the other Message writers, with the debug command as the nested
		/// field-1 message.
		/// </summary>
		private static void Write(Message<DebugOverridePointsHistoryCommand> a, global::ProtoBuf.ProtoWriter b)
		{
			if (a.GetType() != typeof(Message<DebugOverridePointsHistoryCommand>))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<DebugOverridePointsHistoryCommand>), a.GetType());
			}
			DebugOverridePointsHistoryCommand body = a.Body;
			if (body == null)
			{
				return;
			}
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
			global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
			ClientGeneratedProtoSerializer.Write(body, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(subItemToken, b);
		}
		/// <summary>
		/// Envelope reader for the debug command. A nested field 1 that is present overwrites the
		/// count on the current Body, and any other field in the envelope is skipped.
		/// </summary>
		private static Message<DebugOverridePointsHistoryCommand> Read(Message<DebugOverridePointsHistoryCommand> a, global::ProtoBuf.ProtoReader b)
		{
			int field;
			while ((field = b.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (a == null)
					{
						Message<DebugOverridePointsHistoryCommand> message = (Message<DebugOverridePointsHistoryCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugOverridePointsHistoryCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(message, b);
						a = message;
					}
					b.SkipField();
				}
				else
				{
					if (a == null)
					{
						Message<DebugOverridePointsHistoryCommand> message1 = (Message<DebugOverridePointsHistoryCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugOverridePointsHistoryCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(message1, b);
						a = message1;
					}
					DebugOverridePointsHistoryCommand body = a.Body;
					global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoReader.StartSubItem(b);
					DebugOverridePointsHistoryCommand debugOverridePointsHistoryCommand = body;
					DebugOverridePointsHistoryCommand debugOverridePointsHistoryCommand1 = ClientGeneratedProtoSerializer.Read(debugOverridePointsHistoryCommand, b);
					global::ProtoBuf.ProtoReader.EndSubItem(subItemToken, b);
					DebugOverridePointsHistoryCommand debugOverridePointsHistoryCommand2 = debugOverridePointsHistoryCommand1;
					if (debugOverridePointsHistoryCommand2 != null)
					{
						a.Body = debugOverridePointsHistoryCommand2;
					}
				}
			}
			if (a == null)
			{
				Message<DebugOverridePointsHistoryCommand> message2 = (Message<DebugOverridePointsHistoryCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugOverridePointsHistoryCommand>));
				global::ProtoBuf.ProtoReader.NoteObject(message2, b);
				a = message2;
			}
			return a;
		}

		/// <summary>
		/// Unlike the other writers in this class, this one does no runtime type check. Body (field
		/// 1) and Error (field 2) are written independently, so both, either or neither may appear
		/// in the output.
		/// </summary>
		private static void Write(Result<InitializePlayerStateCommand> a, global::ProtoBuf.ProtoWriter b) {
			InitializePlayerStateCommand body = a.Body;
			if (body != null) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
				ClientGeneratedProtoSerializer.Write(body, b);
				global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
			}
			ErrorDescription error = a.Error;
			if (error != null) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
				ClientGeneratedProtoSerializer.Write(error, b);
				global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
			}
		}
		/// <summary>
		/// Reads a result whose body and error are both merged into any existing values. When both
		/// fields are present, both properties end up set. Unknown field numbers are skipped, and
		/// empty input still returns a new result.
		/// </summary>
		private static Result<InitializePlayerStateCommand> Read(Result<InitializePlayerStateCommand> a, global::ProtoBuf.ProtoReader b) {
			int field;
			while ((field = b.ReadFieldHeader()) > 0) {
				switch (field) {
					case 1:
						if (a == null) // Body
						{
							a = (Result<InitializePlayerStateCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<InitializePlayerStateCommand>));
							global::ProtoBuf.ProtoReader.NoteObject(a, b);
						}
						InitializePlayerStateCommand body = a.Body;
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
						// The existing Body is passed in so that its fields can be merged. It is
						// replaced only if the nested Read returns a non-null value.
						InitializePlayerStateCommand obj = ClientGeneratedProtoSerializer.Read(body, b);
						global::ProtoBuf.ProtoReader.EndSubItem(token, b);
						InitializePlayerStateCommand body1 = obj;
						if (body1 != null) {
							a.Body = body1;
						}
						break;
					case 2:
						if (a == null) // Error
						{
							a = (Result<InitializePlayerStateCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<InitializePlayerStateCommand>));
							global::ProtoBuf.ProtoReader.NoteObject(a, b);
						}
						ErrorDescription error = a.Error;
						// This token is the variable declared in case 1. All sections of a switch
						// share one scope, so assigning it here is valid even when case 1 never
						// ran.
						token = global::ProtoBuf.ProtoReader.StartSubItem(b);
						// The current Error is passed to the nested reader so that a repeated
						// field 2 merges into the same ErrorDescription rather than discarding the
						// earlier one.
						ErrorDescription description = ClientGeneratedProtoSerializer.Read(error, b);
						global::ProtoBuf.ProtoReader.EndSubItem(token, b);
						ErrorDescription description1 = description;
						if (description1 != null) {
							a.Error = description1;
						}
						break;
					// For any other field number, an instance is still created before the field is
					// skipped, so a result that holds only unknown fields comes back non-null.
					default:
						if (a == null) {
							a = (Result<InitializePlayerStateCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<InitializePlayerStateCommand>));
							global::ProtoBuf.ProtoReader.NoteObject(a, b);
						}
						b.SkipField();
						break;
				}
			}
			if (a == null) {
				a = (Result<InitializePlayerStateCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<InitializePlayerStateCommand>));
				global::ProtoBuf.ProtoReader.NoteObject(a, b);
			}
			return a;
		}

		/// <summary>
		/// Uses the same two-field layout as the InitializePlayerStateCommand result: the tag body
		/// goes in field 1 and the error in field 2, each written only when it is non-null. Neither
		/// field depends on the other.
		/// </summary>
		private static void Write(Result<PlayerTagDto> a, global::ProtoBuf.ProtoWriter b) {
			PlayerTagDto body = a.Body;
			if (body != null) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
				ClientGeneratedProtoSerializer.Write(body, b);
				global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
			}
			ErrorDescription error = a.Error;
			if (error != null) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
				ClientGeneratedProtoSerializer.Write(error, b);
				global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
			}
		}
	}
