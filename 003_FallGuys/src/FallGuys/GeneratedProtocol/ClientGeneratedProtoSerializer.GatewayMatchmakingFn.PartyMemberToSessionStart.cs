/*
 * Converts matchmaking protocol objects to and from the protobuf wire format using protobuf-net's
 * ProtoReader and ProtoWriter. Each Message<T> wrapper carries its payload as field 1. For class
 * payloads, its Write and Read hand off to the overload for T between StartSubItem and EndSubItem,
 * so the payload travels as a length-delimited nested message. Every Read loops over field headers
 * until ReadFieldHeader returns 0. It creates its target lazily with GetUninitializedObject, which
 * runs no constructor, registers it with NoteObject, skips unknown fields, and still returns an
 * empty instance when no field arrived. Every Write rejects subclasses of the declared type,
 * leaves out null references and absent nullable values, and writes enums as Int32 varints.
 */
using System;
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Matchmaking.Fn;
using ProtoBuf;
using ProtoBuf.Meta;

	public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
	{
		/// <summary>
		/// Merges the wire data into value when a caller passes an existing message, and otherwise
		/// builds a new one. The current Body is handed to the PartyMemberDto overload of Read, so
		/// a nested body arriving in several pieces ends up as one object.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> value, global::ProtoBuf.ProtoReader reader)
		{
			// Holds the field number of the header just read. A result of 0 means the current
			// message or sub-message has no more bytes, which ends the loop.
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				// Field 1 is the only field a Message wrapper defines here. Any other number is
				// treated as unknown data.
				if (field != 1)
				{
					// The instance is created before the unknown field is skipped. This keeps the
					// final null check from replacing it and means a message made only of unknown
					// fields still comes back as one object.
					if (value == null)
					{
						global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> message;
						value = (message = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)));
						// Registers the new instance with the reader before any of its fields are
						// filled, matching the order protobuf-net expects for objects it is
						// building.
						global::ProtoBuf.ProtoReader.NoteObject(message, reader);
					}
					// Consumes the unknown field's payload according to its wire type, so fields
					// added by a newer sender do not break reading.
					reader.SkipField();
				}
				else
				{
					if (value == null)
					{
						global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> message2;
						value = (message2 = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)));
						global::ProtoBuf.ProtoReader.NoteObject(message2, reader);
					}
					// Passing the existing Body instead of null makes a second field-1 entry merge
					// into the first, as protobuf merge rules require, rather than discarding it.
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto body = value.Body;
					// Reads the length prefix and limits the reader to that many bytes. Inside the
					// nested Read, ReadFieldHeader then returns 0 at the end of the body rather
					// than at the end of the whole stream.
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto partyMemberDto = ClientGeneratedProtoSerializer.Read(body, reader);
					// Must be given the token from the matching StartSubItem. It restores the
					// outer limit so the outer loop continues with the next header after the body.
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto partyMemberDto2 = partyMemberDto;
					if (partyMemberDto2 != null)
					{
						value.Body = partyMemberDto2;
					}
				}
			}
			// Covers a zero-length message, where the loop body never ran, so callers get an empty
			// wrapper rather than null.
			if (value == null)
			{
				global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> message3;
				value = (message3 = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)));
				global::ProtoBuf.ProtoReader.NoteObject(message3, reader);
			}
			return value;
		}

		/// <summary>
		/// Writes the four string members as fields 1 to 4, all length-delimited. For example, a
		/// Payload of "ab" becomes the tag byte 0x0A, which is (1 &lt;&lt; 3) | 2, then the length
		/// 2, then the two UTF-8 bytes.
		/// </summary>
		private static void Write(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto value, global::ProtoBuf.ProtoWriter writer)
		{
			// Only the exact declared type is accepted. A derived instance throws here instead of
			// being written with fields the reader could not rebuild.
			if (value.GetType() != typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto))
			{
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto), value.GetType());
			}
			string payload = value.Payload;
			// A null string is left out entirely, so on reading the member keeps whatever it
			// already held. An empty string is still written, as a zero-length field.
			if (payload != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.ProtoWriter.WriteString(payload, writer);
			}
			string signature = value.Signature;
			if (signature != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.ProtoWriter.WriteString(signature, writer);
			}
			string connectionString = value.ConnectionString;
			if (connectionString != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.ProtoWriter.WriteString(connectionString, writer);
			}
			string metaDataToken = value.MetaDataToken;
			if (metaDataToken != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.ProtoWriter.WriteString(metaDataToken, writer);
			}
		}

		/// <summary>
		/// Dispatches on the field number: 1 is Payload, 2 is Signature, 3 is ConnectionString and
		/// 4 is MetaDataToken. If a number repeats, the last value read is the one kept.
		/// </summary>
		private static global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto Read(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto value, global::ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (field != 2)
					{
						if (field != 3)
						{
							if (field != 4)
							{
								// Any field number other than 1 to 4 lands here and is skipped
								// after making sure the object exists.
								if (value == null)
								{
									global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto playerMatchmakingTokenDto;
									value = (playerMatchmakingTokenDto = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)));
									global::ProtoBuf.ProtoReader.NoteObject(playerMatchmakingTokenDto, reader);
								}
								reader.SkipField();
							}
							else
							{
								if (value == null)
								{
									global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto playerMatchmakingTokenDto2;
									value = (playerMatchmakingTokenDto2 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)));
									global::ProtoBuf.ProtoReader.NoteObject(playerMatchmakingTokenDto2, reader);
								}
								// Field 4 goes into MetaDataToken. The null check means only a
								// string actually read replaces the current value.
								string metaDataToken = reader.ReadString();
								if (metaDataToken != null)
								{
									value.MetaDataToken = metaDataToken;
								}
							}
						}
						else
						{
							if (value == null)
							{
								global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto playerMatchmakingTokenDto3;
								value = (playerMatchmakingTokenDto3 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)));
								global::ProtoBuf.ProtoReader.NoteObject(playerMatchmakingTokenDto3, reader);
							}
							// Field 3 goes into ConnectionString, with the same
							// overwrite-on-repeat rule as the other string fields.
							string connectionString = reader.ReadString();
							if (connectionString != null)
							{
								value.ConnectionString = connectionString;
							}
						}
					}
					else
					{
						if (value == null)
						{
							global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto playerMatchmakingTokenDto4;
							value = (playerMatchmakingTokenDto4 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)));
							global::ProtoBuf.ProtoReader.NoteObject(playerMatchmakingTokenDto4, reader);
						}
						// Field 2 goes into Signature.
						string signature = reader.ReadString();
						if (signature != null)
						{
							value.Signature = signature;
						}
					}
				}
				else
				{
					if (value == null)
					{
						global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto playerMatchmakingTokenDto5;
						value = (playerMatchmakingTokenDto5 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)));
						global::ProtoBuf.ProtoReader.NoteObject(playerMatchmakingTokenDto5, reader);
					}
					// Field 1 goes into Payload.
					string payload = reader.ReadString();
					if (payload != null)
					{
						value.Payload = payload;
					}
				}
			}
			// A token message with no fields at all still yields an instance whose four strings
			// are unset.
			if (value == null)
			{
				global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto playerMatchmakingTokenDto6;
				value = (playerMatchmakingTokenDto6 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)));
				global::ProtoBuf.ProtoReader.NoteObject(playerMatchmakingTokenDto6, reader);
			}
			return value;
		}

		/// <summary>
		/// Wraps the token DTO as field 1 of a Message. The body is nested, so the reader can find
		/// where it ends from its length prefix.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> value, global::ProtoBuf.ProtoWriter writer)
		{
			if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>))
			{
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>), value.GetType());
			}
			global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto body = value.Body;
			// A null Body writes nothing. Reading those zero bytes back gives a Message whose Body
			// was never assigned, not an error.
			if (body != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				// The token ties the length prefix of field 1 to exactly the bytes the nested
				// Write produces. EndSubItem must receive the same token once those bytes are
				// written.
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
		}

		/// <summary>
		/// Reads a Message wrapping a token DTO, merging a repeated field 1 into the existing Body
		/// in the same way as the PartyMemberDto wrapper above.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> value, global::ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (value == null)
					{
						global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> message;
						value = (message = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)));
						global::ProtoBuf.ProtoReader.NoteObject(message, reader);
					}
					// Unknown wrapper fields are discarded so that only Body is filled.
					reader.SkipField();
				}
				else
				{
					if (value == null)
					{
						global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> message2;
						value = (message2 = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)));
						global::ProtoBuf.ProtoReader.NoteObject(message2, reader);
					}
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto body = value.Body;
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					// The nested Read handles fields 1 to 4 of the token within the limit that
					// StartSubItem set.
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto playerMatchmakingTokenDto = ClientGeneratedProtoSerializer.Read(body, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto playerMatchmakingTokenDto2 = playerMatchmakingTokenDto;
					if (playerMatchmakingTokenDto2 != null)
					{
						value.Body = playerMatchmakingTokenDto2;
					}
				}
			}
			if (value == null)
			{
				global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> message3;
				value = (message3 = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)));
				global::ProtoBuf.ProtoReader.NoteObject(message3, reader);
			}
			return value;
		}

		/// <summary>
		/// Writes the command's members in field order 1 to 6. TimeToMatch and MatchmakingResult
		/// are value types and are written on every call, even when zero, while the nullable and
		/// reference members are written only when present.
		/// </summary>
		private static void Write(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand value, global::ProtoBuf.ProtoWriter writer)
		{
			if (value.GetType() != typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand))
			{
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand), value.GetType());
			}
			string metaDataToken = value.MetaDataToken;
			// A null MetaDataToken is omitted, so it comes back unset rather than as an empty
			// string.
			if (metaDataToken != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.ProtoWriter.WriteString(metaDataToken, writer);
			}
			TimeSpan timeToMatch = value.TimeToMatch;
			// The TimeSpan is written as a length-delimited nested message in protobuf-net's own
			// TimeSpan format, which is why the wire type is String rather than a number.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.BclHelpers.WriteTimeSpan(timeToMatch, writer);
			MatchmakingResult matchmakingResult = value.MatchmakingResult;
			// The enum is sent as its Int32 value. For example, a value of 3 becomes the tag 0x18,
			// which is (3 << 3) | 0, followed by the varint 0x03.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt32((int)matchmakingResult, writer);
			TimeSpan? timeToSession = value.TimeToSession;
			// Field 4 is written only when TimeToSession has a value. Reading then leaves
			// TimeToSession null when the field is absent.
			if (timeToSession != null)
			{
				TimeSpan valueOrDefault = timeToSession.GetValueOrDefault();
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.BclHelpers.WriteTimeSpan(valueOrDefault, writer);
			}
			SessionStartResult? sessionStartResult = value.SessionStartResult;
			// Field 5 follows the same rule, so an absent SessionStartResult is distinguishable
			// from the enum's zero value.
			if (sessionStartResult != null)
			{
				SessionStartResult valueOrDefault2 = sessionStartResult.GetValueOrDefault();
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
				global::ProtoBuf.ProtoWriter.WriteInt32((int)valueOrDefault2, writer);
			}
			List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> events = value.Events;
			// A null list and an empty list both write nothing, so a reader cannot tell them
			// apart.
			if (events != null)
			{
				List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> list = events;
				// Each event is its own field-6 entry with its own length prefix, not a packed
				// block, and list order is kept on the wire.
				foreach (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto eventDto in list)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(eventDto, writer);
					ClientGeneratedProtoSerializer.Write(eventDto, writer);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
				}
			}
		}

		/// <summary>
		/// Dispatches on fields 1 to 6 into MetaDataToken, TimeToMatch, MatchmakingResult,
		/// TimeToSession, SessionStartResult and Events. Unknown numbers are skipped, and repeated
		/// scalar fields keep their last value.
		/// </summary>
		private static global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand Read(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand value, global::ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (field != 2)
					{
						if (field != 3)
						{
							if (field != 4)
							{
								if (field != 5)
								{
									if (field != 6)
									{
										// Any field number other than 1 to 6 ends up here.
										if (value == null)
										{
											global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand reportMatchmakingExperienceCommand;
											value = (reportMatchmakingExperienceCommand = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)));
											global::ProtoBuf.ProtoReader.NoteObject(reportMatchmakingExperienceCommand, reader);
										}
										reader.SkipField();
									}
									else
									{
										if (value == null)
										{
											global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand reportMatchmakingExperienceCommand2;
											value = (reportMatchmakingExperienceCommand2 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)));
											global::ProtoBuf.ProtoReader.NoteObject(reportMatchmakingExperienceCommand2, reader);
										}
										// If Events already holds a list, new events are appended
										// to it. A new list is made only when Events is null.
										List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> events = value.Events;
										List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> list = events;
										List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> list2 = events;
										if (events == null)
										{
											list2 = new List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>();
										}
										// Remembers the field number so the loop below can take a
										// run of consecutive field-6 entries without going back to
										// the outer dispatch.
										int fieldNumber = reader.FieldNumber;
										do
										{
											List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> list3 = list2;
											global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
											// Each event is read into a fresh object, since null
											// is passed, so separate entries are never merged with
											// each other.
											global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto item = ClientGeneratedProtoSerializer.Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto)null, reader);
											global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
											list3.Add(item);
										}
										while (reader.TryReadFieldHeader(fieldNumber));
										// The setter is called only when a new list was made. For
										// example, if Events was null, list stays null while list2
										// is new, so they differ and list2 is assigned. If Events
										// was an existing list, both names point to it, the result
										// is null, and the setter is skipped because the items
										// were added in place.
										list = ((list == list2) ? null : list2);
										if (list != null)
										{
											value.Events = list;
										}
									}
								}
								else
								{
									if (value == null)
									{
										global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand reportMatchmakingExperienceCommand3;
										value = (reportMatchmakingExperienceCommand3 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)));
										global::ProtoBuf.ProtoReader.NoteObject(reportMatchmakingExperienceCommand3, reader);
									}
									// The Int32 is cast without checking it against the enum's
									// declared members, so an unknown number is kept as an
									// undeclared value. Wrapping it in a nullable marks the field
									// as present.
									SessionStartResult? sessionStartResult = new SessionStartResult?((SessionStartResult)reader.ReadInt32());
									value.SessionStartResult = sessionStartResult;
								}
							}
							else
							{
								if (value == null)
								{
									global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand reportMatchmakingExperienceCommand4;
									value = (reportMatchmakingExperienceCommand4 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)));
									global::ProtoBuf.ProtoReader.NoteObject(reportMatchmakingExperienceCommand4, reader);
								}
								// Reads the nested TimeSpan message written by WriteTimeSpan and
								// marks TimeToSession as present.
								TimeSpan? timeToSession = new TimeSpan?(global::ProtoBuf.BclHelpers.ReadTimeSpan(reader));
								value.TimeToSession = timeToSession;
							}
						}
						else
						{
							if (value == null)
							{
								global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand reportMatchmakingExperienceCommand5;
								value = (reportMatchmakingExperienceCommand5 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)));
								global::ProtoBuf.ProtoReader.NoteObject(reportMatchmakingExperienceCommand5, reader);
							}
							// Same unchecked Int32-to-enum cast as field 5, but stored directly
							// because the member is not nullable.
							MatchmakingResult matchmakingResult = (MatchmakingResult)reader.ReadInt32();
							value.MatchmakingResult = matchmakingResult;
						}
					}
					else
					{
						if (value == null)
						{
							global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand reportMatchmakingExperienceCommand6;
							value = (reportMatchmakingExperienceCommand6 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)));
							global::ProtoBuf.ProtoReader.NoteObject(reportMatchmakingExperienceCommand6, reader);
						}
						// Field 2 is TimeToMatch, stored as read. If the field never arrives, the
						// member keeps whatever the uninitialized object held.
						TimeSpan timeToMatch = global::ProtoBuf.BclHelpers.ReadTimeSpan(reader);
						value.TimeToMatch = timeToMatch;
					}
				}
				else
				{
					if (value == null)
					{
						global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand reportMatchmakingExperienceCommand7;
						value = (reportMatchmakingExperienceCommand7 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)));
						global::ProtoBuf.ProtoReader.NoteObject(reportMatchmakingExperienceCommand7, reader);
					}
					// Field 1 goes into MetaDataToken only when a string was read.
					string metaDataToken = reader.ReadString();
					if (metaDataToken != null)
					{
						value.MetaDataToken = metaDataToken;
					}
				}
			}
			// An empty command message still produces an object, with Events left null.
			if (value == null)
			{
				global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand reportMatchmakingExperienceCommand8;
				value = (reportMatchmakingExperienceCommand8 = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)));
				global::ProtoBuf.ProtoReader.NoteObject(reportMatchmakingExperienceCommand8, reader);
			}
			return value;
		}

		/// <summary>
		/// Wraps the command as field 1. A null Body produces an empty message.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> value, global::ProtoBuf.ProtoWriter writer)
		{
			if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>))
			{
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>), value.GetType());
			}
			global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand body = value.Body;
			if (body != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				// The length prefix covers the whole command, including every field-6 event, so
				// the reader can skip or bound it as one unit.
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
		}

		/// <summary>
		/// Reads a Message wrapping a command. As with the other wrappers, a repeated field 1
		/// merges into the current Body, which for Events means appending to its list.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> value, global::ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (value == null)
					{
						global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> message;
						value = (message = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)));
						global::ProtoBuf.ProtoReader.NoteObject(message, reader);
					}
					reader.SkipField();
				}
				else
				{
					if (value == null)
					{
						global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> message2;
						value = (message2 = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)));
						global::ProtoBuf.ProtoReader.NoteObject(message2, reader);
					}
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand body = value.Body;
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					// Passing the existing Body means a second body adds its events to the first
					// body's list and overwrites its scalar fields.
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand reportMatchmakingExperienceCommand = ClientGeneratedProtoSerializer.Read(body, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand reportMatchmakingExperienceCommand2 = reportMatchmakingExperienceCommand;
					if (reportMatchmakingExperienceCommand2 != null)
					{
						value.Body = reportMatchmakingExperienceCommand2;
					}
				}
			}
			if (value == null)
			{
				global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> message3;
				value = (message3 = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)));
				global::ProtoBuf.ProtoReader.NoteObject(message3, reader);
			}
			return value;
		}

		/// <summary>
		/// Writes a bare SessionStartResult as field 1, varint-encoded. Because the value is an
		/// enum, it is written even when it is zero.
		/// </summary>
		private static void Write(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult value, global::ProtoBuf.ProtoWriter writer)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt32((int)value, writer);
		}

		/// <summary>
		/// The incoming value is ignored and no field loop runs. It reads one Int32 at the current
		/// position, so the caller must already have consumed the field header.
		/// </summary>
		private static global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult Read(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult value, global::ProtoBuf.ProtoReader reader)
		{
			return (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult)reader.ReadInt32();
		}

		/// <summary>
		/// Unlike the class wrappers, the enum body is written inline as a field-1 varint with no
		/// sub-item or length prefix. It is written on every call because a value type cannot be
		/// null.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> value, global::ProtoBuf.ProtoWriter writer)
		{
			if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>))
			{
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>), value.GetType());
			}
			global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult body = value.Body;
			// The tag byte here is 0x08, which is (1 << 3) | 0, followed by the enum's Int32
			// varint.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt32((int)body, writer);
		}

		/// <summary>
		/// Reads the enum wrapper. Field 1 is decoded directly as an Int32 rather than as a nested
		/// message, matching the inline Write above.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> value, global::ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (value == null)
					{
						global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> message;
						value = (message = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)));
						global::ProtoBuf.ProtoReader.NoteObject(message, reader);
					}
					reader.SkipField();
				}
				else
				{
					if (value == null)
					{
						global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> message2;
						value = (message2 = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)));
						global::ProtoBuf.ProtoReader.NoteObject(message2, reader);
					}
					// A repeated field 1 simply overwrites Body, since an enum value has no parts
					// to merge.
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult sessionStartResult = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult)reader.ReadInt32();
					value.Body = sessionStartResult;
				}
			}
			// An empty message gives a wrapper whose Body stays at the uninitialized object's
			// default.
			if (value == null)
			{
				global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> message3;
				value = (message3 = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)));
				global::ProtoBuf.ProtoReader.NoteObject(message3, reader);
			}
			return value;
		}
	}
