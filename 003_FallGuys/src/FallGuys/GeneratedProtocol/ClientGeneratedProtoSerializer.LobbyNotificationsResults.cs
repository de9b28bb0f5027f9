/*
 * Reads and writes protobuf-net messages for Result wrappers around lobby notification DTOs, with
 * each notification type getting its own Read and Write overload. The wrapper's Body goes in field
 * 1 and its Error in field 2, and both are length-delimited sub-messages. Each Read walks the
 * field headers and creates the wrapper lazily without running constructors. It merges decoded
 * members into any instance passed in and skips unknown fields. Each Write emits only the non-null
 * members, always in field order 1 then 2, and hands nested encoding to the matching overloads
 * elsewhere in this partial class.
 */
using Catapult.Protocol.Internal;
using Catapult.Protocol;
using FallGuys.Lobby.Protocol.Client.Notifications;
using ProtoBuf;
using ProtoBuf.Meta;
using System;

    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
		/// <summary>
		/// Decodes a Result of LobbyClearedNotificationDto by merging into a, which may be null.
		/// Fields present in the stream overwrite members, and absent ones keep their prior values.
		/// For example, a stream holding only field 2, with a null, returns a new Result whose Body
		/// is null and whose Error is decoded.
		/// </summary>
		private static Result<LobbyClearedNotificationDto> Read(Result<LobbyClearedNotificationDto> a, ProtoReader b)
		{
			int i;
			// ReadFieldHeader returns 0 when the current message or sub-item has no bytes left, so
			// the loop ends exactly at the message boundary.
			while ((i = b.ReadFieldHeader()) > 0)
			{
				if (i == 1)
				{
					// The wrapper is created only once a field actually arrives. The check repeats
					// in every branch because any field, even an unknown one, may be the first.
					if (a == null)
					{
						// GetUninitializedObject bypasses constructors and field initializers, so
						// a new wrapper starts with Body and Error null until the stream fills
						// them.
						Result<LobbyClearedNotificationDto> result = (Result<LobbyClearedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyClearedNotificationDto>));
						// Registers the new instance with the reader before any nested read
						// populates it.
						ProtoReader.NoteObject(result, b);
						a = result;
					}

					// Passing the existing Body into the nested Read lets it merge into that
					// object rather than replace it, so repeated field-1 entries accumulate into
					// one Body.
					LobbyClearedNotificationDto obj = a.Body;

					// StartSubItem consumes the length prefix and bounds the reader to that many
					// bytes. The nested Read therefore stops at the sub-message's end, and
					// EndSubItem with the same token restores the outer limit; dropping either
					// call would misalign every later field.
					SubItemToken token = ProtoReader.StartSubItem(b);
					LobbyClearedNotificationDto LobbyClearedNotificationDto = ClientGeneratedProtoSerializer.Read(obj, b);

					ProtoReader.EndSubItem(token, b);
					LobbyClearedNotificationDto LobbyClearedNotificationDto2 = LobbyClearedNotificationDto;

					// Only a non-null result is stored, so a decode that yields null never clears
					// a Body already present on a.
					if (LobbyClearedNotificationDto2 != null)
					{
						a.Body = LobbyClearedNotificationDto2;
					}
				}
				else if (i == 2)
				{
					if (a == null)
					{
						Result<LobbyClearedNotificationDto> result = (Result<LobbyClearedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyClearedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					// The Error branch mirrors the Body branch: it merges into any existing
					// ErrorDescription and keeps the old one if decoding yields null.
					ErrorDescription error = a.Error;
					SubItemToken token = ProtoReader.StartSubItem(b);
					ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, b);
					ProtoReader.EndSubItem(token, b);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						a.Error = errorDescription2;
					}
				}
				else
				{
					// Any field number other than 1 or 2, say 3, is skipped using its wire type.
					// This lets newer senders add fields without breaking this reader, yet it
					// still forces the wrapper to exist.
					if (a == null)
					{
						Result<LobbyClearedNotificationDto> result = (Result<LobbyClearedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyClearedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					b.SkipField();
				}
			}
			// An empty sub-message, such as a Result written with both members null, produces no
			// field headers. It still returns a fresh non-null wrapper here, so callers never
			// receive null from this method.
			if (a == null)
			{
				Result<LobbyClearedNotificationDto> result = (Result<LobbyClearedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyClearedNotificationDto>));
				ProtoReader.NoteObject(result, b);
				a = result;
			}
			return a;
		}

		/// <summary>
		/// Encodes a Result of LobbyClosedNotificationDto. A null Body or Error is omitted
		/// entirely, so after a round trip through the matching Read that member comes back null,
		/// or unchanged if merging into an existing object.
		/// </summary>
		private static void Write(Result<LobbyClosedNotificationDto> a, ProtoWriter b)
		{
			LobbyClosedNotificationDto obj = a.Body;

			if (obj != null)
			{
				// WireType.String marks the field as length-delimited. The length is unknown until
				// the body is written, so StartSubItem and EndSubItem bracket the nested Write to
				// produce the prefix, and they must stay paired.
				ProtoWriter.WriteFieldHeader(1, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(obj, b);
				ClientGeneratedProtoSerializer.Write(obj, b);
				ProtoWriter.EndSubItem(token, b);
			}
			// Error is written independently of Body, so a message can carry both fields. The
			// reader accepts either order but receives 1 before 2 from here.
			ErrorDescription error = a.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(error, b);
				ClientGeneratedProtoSerializer.Write(error, b);
				ProtoWriter.EndSubItem(token, b);
			}
		}

		/// <summary>
		/// Decodes a Result of LobbyClosedNotificationDto with the same merge rules as the other
		/// Read overloads: create lazily, overwrite only with non-null sub-results, and skip
		/// unknown fields.
		/// </summary>
		private static Result<LobbyClosedNotificationDto> Read(Result<LobbyClosedNotificationDto> a, ProtoReader b)
		{
			int i;
			while ((i = b.ReadFieldHeader()) > 0)
			{
				if (i == 1)
				{
					if (a == null)
					{
						Result<LobbyClosedNotificationDto> result = (Result<LobbyClosedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyClosedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					LobbyClosedNotificationDto obj = a.Body;

					SubItemToken token = ProtoReader.StartSubItem(b);
					// Overload resolution on the static type of obj selects the
					// LobbyClosedNotificationDto reader, so changing the variable's type would
					// silently route to a different decoder.
					LobbyClosedNotificationDto LobbyClosedNotificationDto = ClientGeneratedProtoSerializer.Read(obj, b);

					ProtoReader.EndSubItem(token, b);
					LobbyClosedNotificationDto LobbyClosedNotificationDto2 = LobbyClosedNotificationDto;

					if (LobbyClosedNotificationDto2 != null)
					{
						a.Body = LobbyClosedNotificationDto2;
					}
				}
				else if (i == 2)
				{
					if (a == null)
					{
						Result<LobbyClosedNotificationDto> result = (Result<LobbyClosedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyClosedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					ErrorDescription error = a.Error;
					SubItemToken token = ProtoReader.StartSubItem(b);
					ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, b);
					ProtoReader.EndSubItem(token, b);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						a.Error = errorDescription2;
					}
				}
				else
				{
					if (a == null)
					{
						Result<LobbyClosedNotificationDto> result = (Result<LobbyClosedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyClosedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					b.SkipField();
				}
			}
			// Covers a zero-length payload so the caller still gets a usable wrapper whose members
			// are both null.
			if (a == null)
			{
				Result<LobbyClosedNotificationDto> result = (Result<LobbyClosedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyClosedNotificationDto>));
				ProtoReader.NoteObject(result, b);
				a = result;
			}
			return a;
		}

		/// <summary>
		/// Encodes a Result of MemberJoinedNotificationDto, writing Body as field 1 and Error as
		/// field 2, each only when non-null. An all-null wrapper writes nothing and so encodes as
		/// an empty sub-message.
		/// </summary>
		private static void Write(Result<MemberJoinedNotificationDto> a, ProtoWriter b)
		{
			MemberJoinedNotificationDto obj = a.Body;

			if (obj != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(obj, b);
				// The nested Write is chosen by obj's static type, MemberJoinedNotificationDto,
				// and runs inside the sub-item bounds opened just above.
				ClientGeneratedProtoSerializer.Write(obj, b);
				ProtoWriter.EndSubItem(token, b);
			}
			ErrorDescription error = a.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(error, b);
				ClientGeneratedProtoSerializer.Write(error, b);
				ProtoWriter.EndSubItem(token, b);
			}
		}

		/// <summary>
		/// Decodes a Result of MemberJoinedNotificationDto into a, merging fields 1 and 2 and
		/// skipping the rest. The returned reference equals a when a was non-null on entry.
		/// </summary>
		private static Result<MemberJoinedNotificationDto> Read(Result<MemberJoinedNotificationDto> a, ProtoReader b)
		{
			int i;
			while ((i = b.ReadFieldHeader()) > 0)
			{
				if (i == 1)
				{
					if (a == null)
					{
						Result<MemberJoinedNotificationDto> result = (Result<MemberJoinedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberJoinedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}

					MemberJoinedNotificationDto obj = a.Body;

					SubItemToken token = ProtoReader.StartSubItem(b);
					// Reading into the existing Body lets fields repeated across several field-1
					// chunks combine, as protobuf merging requires.
					MemberJoinedNotificationDto MemberJoinedNotificationDto = ClientGeneratedProtoSerializer.Read(obj, b);

					ProtoReader.EndSubItem(token, b);
					MemberJoinedNotificationDto MemberJoinedNotificationDto2 = MemberJoinedNotificationDto;

					if (MemberJoinedNotificationDto2 != null)
					{
						a.Body = MemberJoinedNotificationDto2;
					}
				}
				else if (i == 2)
				{
					if (a == null)
					{
						Result<MemberJoinedNotificationDto> result = (Result<MemberJoinedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberJoinedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					ErrorDescription error = a.Error;
					SubItemToken token = ProtoReader.StartSubItem(b);
					ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, b);
					ProtoReader.EndSubItem(token, b);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						a.Error = errorDescription2;
					}
				}
				else
				{
					if (a == null)
					{
						Result<MemberJoinedNotificationDto> result = (Result<MemberJoinedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberJoinedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					// SkipField must run for unknown fields; without it the reader would stay on
					// the unread payload and the next ReadFieldHeader would misparse it.
					b.SkipField();
				}
			}
			if (a == null)
			{
				Result<MemberJoinedNotificationDto> result = (Result<MemberJoinedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberJoinedNotificationDto>));
				ProtoReader.NoteObject(result, b);
				a = result;
			}
			return a;
		}

		/// <summary>
		/// Encodes a Result of MemberKickedNotificationDto in the same two-field layout the
		/// matching Read expects.
		/// </summary>
		private static void Write(Result<MemberKickedNotificationDto> a, ProtoWriter b)
		{
			MemberKickedNotificationDto obj = a.Body;

			if (obj != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(obj, b);
				ClientGeneratedProtoSerializer.Write(obj, b);
				ProtoWriter.EndSubItem(token, b);
			}
			ErrorDescription error = a.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(error, b);
				ClientGeneratedProtoSerializer.Write(error, b);
				ProtoWriter.EndSubItem(token, b);
			}
		}

		/// <summary>
		/// Decodes a Result of MemberKickedNotificationDto. The same numbers, 1 for Body and 2 for
		/// Error, must match the Write overload above or round trips lose data.
		/// </summary>
		private static Result<MemberKickedNotificationDto> Read(Result<MemberKickedNotificationDto> a, ProtoReader b)
		{
			int i;
			while ((i = b.ReadFieldHeader()) > 0)
			{
				if (i == 1)
				{
					if (a == null)
					{
						Result<MemberKickedNotificationDto> result = (Result<MemberKickedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberKickedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}

					MemberKickedNotificationDto obj = a.Body;

					SubItemToken token = ProtoReader.StartSubItem(b);
					MemberKickedNotificationDto MemberKickedNotificationDto = ClientGeneratedProtoSerializer.Read(obj, b);

					ProtoReader.EndSubItem(token, b);
					MemberKickedNotificationDto MemberKickedNotificationDto2 = MemberKickedNotificationDto;

					// Skipping a null assignment keeps a Body that was set earlier in the same
					// stream or supplied by the caller.
					if (MemberKickedNotificationDto2 != null)
					{
						a.Body = MemberKickedNotificationDto2;
					}
				}
				else if (i == 2)
				{
					if (a == null)
					{
						Result<MemberKickedNotificationDto> result = (Result<MemberKickedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberKickedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					ErrorDescription error = a.Error;
					SubItemToken token = ProtoReader.StartSubItem(b);
					ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, b);
					ProtoReader.EndSubItem(token, b);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						a.Error = errorDescription2;
					}
				}
				else
				{
					if (a == null)
					{
						Result<MemberKickedNotificationDto> result = (Result<MemberKickedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberKickedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					b.SkipField();
				}
			}
			if (a == null)
			{
				Result<MemberKickedNotificationDto> result = (Result<MemberKickedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberKickedNotificationDto>));
				ProtoReader.NoteObject(result, b);
				a = result;
			}
			return a;
		}

		/// <summary>
		/// Encodes a Result of MemberLeftNotificationDto, emitting only the non-null members in
		/// field order.
		/// </summary>
		private static void Write(Result<MemberLeftNotificationDto> a, ProtoWriter b)
		{
			MemberLeftNotificationDto obj = a.Body;

			if (obj != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(obj, b);
				ClientGeneratedProtoSerializer.Write(obj, b);
				ProtoWriter.EndSubItem(token, b);
			}
			ErrorDescription error = a.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(error, b);
				ClientGeneratedProtoSerializer.Write(error, b);
				ProtoWriter.EndSubItem(token, b);
			}
		}

		/// <summary>
		/// Decodes a Result of MemberLeftNotificationDto by merging into a. An empty stream with a
		/// null a yields a new wrapper with both members null.
		/// </summary>
		private static Result<MemberLeftNotificationDto> Read(Result<MemberLeftNotificationDto> a, ProtoReader b)
		{
			int i;
			while ((i = b.ReadFieldHeader()) > 0)
			{
				if (i == 1)
				{
					if (a == null)
					{
						Result<MemberLeftNotificationDto> result = (Result<MemberLeftNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberLeftNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					MemberLeftNotificationDto obj = a.Body;
					SubItemToken token = ProtoReader.StartSubItem(b);
					MemberLeftNotificationDto MemberLeftNotificationDto = ClientGeneratedProtoSerializer.Read(obj, b);
					ProtoReader.EndSubItem(token, b);
					MemberLeftNotificationDto MemberLeftNotificationDto2 = MemberLeftNotificationDto;
					if (MemberLeftNotificationDto2 != null)
					{
						a.Body = MemberLeftNotificationDto2;
					}
				}
				else if (i == 2)
				{
					if (a == null)
					{
						Result<MemberLeftNotificationDto> result = (Result<MemberLeftNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberLeftNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					ErrorDescription error = a.Error;
					SubItemToken token = ProtoReader.StartSubItem(b);
					// The nested ErrorDescription reader merges into any Error already present, so
					// partial error data in a later field-2 entry updates rather than replaces it.
					ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, b);
					ProtoReader.EndSubItem(token, b);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						a.Error = errorDescription2;
					}
				}
				else
				{
					if (a == null)
					{
						Result<MemberLeftNotificationDto> result = (Result<MemberLeftNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberLeftNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					b.SkipField();
				}
			}
			if (a == null)
			{
				Result<MemberLeftNotificationDto> result = (Result<MemberLeftNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberLeftNotificationDto>));
				ProtoReader.NoteObject(result, b);
				a = result;
			}
			return a;
		}

		/// <summary>
		/// Encodes a Result of MemberStateChangedNotificationDto, Body first as field 1 and then
		/// Error as field 2, each skipped when null.
		/// </summary>
		private static void Write(Result<MemberStateChangedNotificationDto> a, ProtoWriter b)
		{
			MemberStateChangedNotificationDto obj = a.Body;

			if (obj != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(obj, b);
				ClientGeneratedProtoSerializer.Write(obj, b);
				ProtoWriter.EndSubItem(token, b);
			}
			ErrorDescription error = a.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(error, b);
				ClientGeneratedProtoSerializer.Write(error, b);
				ProtoWriter.EndSubItem(token, b);
			}
		}
		/// <summary>
		/// Decodes a Result of MemberStateChangedNotificationDto. The wrapper is created on the
		/// first field of any number, or at the end if none arrived.
		/// </summary>
		private static Result<MemberStateChangedNotificationDto> Read(Result<MemberStateChangedNotificationDto> a, ProtoReader b)
		{
			int i;
			while ((i = b.ReadFieldHeader()) > 0)
			{
				if (i == 1)
				{
					if (a == null)
					{
						Result<MemberStateChangedNotificationDto> result = (Result<MemberStateChangedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberStateChangedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}

					MemberStateChangedNotificationDto obj = a.Body;

					SubItemToken token = ProtoReader.StartSubItem(b);
					MemberStateChangedNotificationDto MemberStateChangedNotificationDto = ClientGeneratedProtoSerializer.Read(obj, b);

					ProtoReader.EndSubItem(token, b);
					MemberStateChangedNotificationDto MemberStateChangedNotificationDto2 = MemberStateChangedNotificationDto;

					if (MemberStateChangedNotificationDto2 != null)
					{
						a.Body = MemberStateChangedNotificationDto2;
					}
				}
				else if (i == 2)
				{
					if (a == null)
					{
						Result<MemberStateChangedNotificationDto> result = (Result<MemberStateChangedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberStateChangedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					ErrorDescription error = a.Error;
					SubItemToken token = ProtoReader.StartSubItem(b);
					ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, b);
					ProtoReader.EndSubItem(token, b);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						a.Error = errorDescription2;
					}
				}
				else
				{
					if (a == null)
					{
						Result<MemberStateChangedNotificationDto> result = (Result<MemberStateChangedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberStateChangedNotificationDto>));
						ProtoReader.NoteObject(result, b);
						a = result;
					}
					b.SkipField();
				}
			}
			// Guarantees a non-null return even when the enclosing sub-message was empty.
			if (a == null)
			{
				Result<MemberStateChangedNotificationDto> result = (Result<MemberStateChangedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Result<MemberStateChangedNotificationDto>));
				ProtoReader.NoteObject(result, b);
				a = result;
			}
			return a;
		}

		/// <summary>
		/// Encodes a Result of ShowsSelectedNotificationDto with the same null-omitting two-field
		/// layout as the other Write overloads in this partial class.
		/// </summary>
		private static void Write(Result<ShowsSelectedNotificationDto> a, ProtoWriter b)
		{
			ShowsSelectedNotificationDto obj = a.Body;

			if (obj != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(obj, b);
				ClientGeneratedProtoSerializer.Write(obj, b);
				ProtoWriter.EndSubItem(token, b);
			}
			// When Error is null, no field 2 is written; a reader then leaves Error as it was,
			// null for a freshly created wrapper.
			ErrorDescription error = a.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(error, b);
				ClientGeneratedProtoSerializer.Write(error, b);
				ProtoWriter.EndSubItem(token, b);
			}
		}
	}
