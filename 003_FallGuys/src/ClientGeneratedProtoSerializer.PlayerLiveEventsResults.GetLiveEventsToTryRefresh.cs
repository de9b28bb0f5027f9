/*
 * Reads and writes protobuf Result wrappers for the live-event payload types, one Write and/or
 * Read overload per payload type, chosen by overload resolution on the Result type argument. Each
 * wrapper carries Body as field 1 and Error as field 2, both as length-delimited nested messages.
 * Writers emit whichever of the two is non-null, Body first. Readers loop over field headers,
 * create the wrapper lazily without running a constructor, register it with the reader, hand each
 * nested message to the payload's own Read overload, and skip unknown fields.
 */
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Player.Protocol.Client.LiveEvents;
using ProtoBuf;
using ProtoBuf.Meta;
using System;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Takes an optional existing instance to fill. It always returns a non-null wrapper, and a
	/// field overwrites the current value only when its nested read yields non-null.
	/// </summary>
	private static Result<GetLiveEventsQuery> Read(Result<GetLiveEventsQuery> obj, ProtoReader reader)
	{
		int field;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop; a positive value is the field number.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			switch (field)
			{
			case 1:
				// The wrapper is created only on demand, and every branch repeats this check so
				// the first field seen, known or not, triggers creation.
				if (obj == null)
				{
					// GetUninitializedObject allocates without calling any constructor, so field
					// initializers do not run and reference members start as null.
					obj = (Result<GetLiveEventsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetLiveEventsQuery>));
					// The new instance is registered with the reader immediately after creation
					// and before any nested data is read, so the reader knows about it while child
					// objects are being built.
					ProtoReader.NoteObject(obj, reader);
				}
				// StartSubItem reads the length prefix and confines the reader to the nested
				// message. EndSubItem must receive the same token to restore the outer bounds;
				// skipping it would misread every later field.
				token = ProtoReader.StartSubItem(reader);
				// The current Body is passed in so the nested reader can fill it rather than
				// starting from nothing, for example when field 1 appears twice.
				GetLiveEventsQuery body = ClientGeneratedProtoSerializer.Read(obj.Body, reader);
				ProtoReader.EndSubItem(token, reader);
				// A null result leaves any Body already set untouched.
				if (body != null)
				{
					obj.Body = body;
				}
				continue;
			// Error follows the same pattern as Body, delegating to the ErrorDescription reader.
			case 2:
				if (obj == null)
				{
					obj = (Result<GetLiveEventsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetLiveEventsQuery>));
					ProtoReader.NoteObject(obj, reader);
				}
				token = ProtoReader.StartSubItem(reader);
				ErrorDescription error = ClientGeneratedProtoSerializer.Read(obj.Error, reader);
				ProtoReader.EndSubItem(token, reader);
				if (error != null)
				{
					obj.Error = error;
				}
				continue;
			}
			// For an unrecognised field number the wrapper is still created, then SkipField
			// discards the value according to its wire type, so newer senders with extra fields
			// can still be read.
			if (obj == null)
			{
				obj = (Result<GetLiveEventsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetLiveEventsQuery>));
				ProtoReader.NoteObject(obj, reader);
			}
			reader.SkipField();
		}
		// A message with no fields at all, such as a zero-length sub-item, still yields a wrapper
		// whose Body and Error are both null.
		if (obj == null)
		{
			obj = (Result<GetLiveEventsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetLiveEventsQuery>));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// obj is dereferenced without a check, so callers must pass a non-null wrapper. A wrapper with
	/// neither member set writes nothing, and the matching Read turns that empty message back into
	/// a wrapper with both members null.
	/// </summary>
	private static void Write(Result<LiveEventChallengeDto> obj, ProtoWriter dest)
	{
		LiveEventChallengeDto body = obj.Body;
		if (body != null)
		{
			// Field 1 with WireType.String (length-delimited) encodes as tag byte (1 << 3) | 2 =
			// 10; field 2 further down becomes (2 << 3) | 2 = 18.
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			// StartSubItem and EndSubItem bracket the nested payload so its length can be written
			// as the prefix; the token ties each pair together.
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		// The early return only skips Error. Body has already been written if present, so a
		// wrapper holding both writes field 1 then field 2 in ascending order.
		ErrorDescription error = obj.Error;
		if (error == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(token2, dest);
	}

	/// <summary>
	/// This has the same shape as the query reader, but the Body read resolves to the
	/// LiveEventChallengeDto overload through the static type of obj.Body.
	/// </summary>
	private static Result<LiveEventChallengeDto> Read(Result<LiveEventChallengeDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			switch (field)
			{
			case 1:
				if (obj == null)
				{
					obj = (Result<LiveEventChallengeDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventChallengeDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				token = ProtoReader.StartSubItem(reader);
				LiveEventChallengeDto body = ClientGeneratedProtoSerializer.Read(obj.Body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (body != null)
				{
					obj.Body = body;
				}
				continue;
			case 2:
				if (obj == null)
				{
					obj = (Result<LiveEventChallengeDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventChallengeDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				token = ProtoReader.StartSubItem(reader);
				ErrorDescription error = ClientGeneratedProtoSerializer.Read(obj.Error, reader);
				ProtoReader.EndSubItem(token, reader);
				if (error != null)
				{
					obj.Error = error;
				}
				continue;
			}
			// Even if the stream holds only unknown fields, the caller still receives a wrapper,
			// not null.
			if (obj == null)
			{
				obj = (Result<LiveEventChallengeDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventChallengeDto>));
				ProtoReader.NoteObject(obj, reader);
			}
			reader.SkipField();
		}
		if (obj == null)
		{
			obj = (Result<LiveEventChallengeDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventChallengeDto>));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// If both Body and Error are set, both are written; nothing here makes them mutually
	/// exclusive.
	/// </summary>
	private static void Write(Result<LiveEventClaimResultDto> obj, ProtoWriter dest)
	{
		LiveEventClaimResultDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = obj.Error;
		if (error == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(token2, dest);
	}

	/// <summary>
	/// A later occurrence of field 2 replaces Error only when the nested read returns non-null.
	/// </summary>
	private static Result<LiveEventClaimResultDto> Read(Result<LiveEventClaimResultDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			switch (field)
			{
			case 1:
				if (obj == null)
				{
					obj = (Result<LiveEventClaimResultDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventClaimResultDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				token = ProtoReader.StartSubItem(reader);
				LiveEventClaimResultDto body = ClientGeneratedProtoSerializer.Read(obj.Body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (body != null)
				{
					obj.Body = body;
				}
				continue;
			case 2:
				if (obj == null)
				{
					obj = (Result<LiveEventClaimResultDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventClaimResultDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				token = ProtoReader.StartSubItem(reader);
				ErrorDescription error = ClientGeneratedProtoSerializer.Read(obj.Error, reader);
				ProtoReader.EndSubItem(token, reader);
				if (error != null)
				{
					obj.Error = error;
				}
				continue;
			}
			if (obj == null)
			{
				obj = (Result<LiveEventClaimResultDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventClaimResultDto>));
				ProtoReader.NoteObject(obj, reader);
			}
			reader.SkipField();
		}
		if (obj == null)
		{
			obj = (Result<LiveEventClaimResultDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventClaimResultDto>));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Body and Error are each delegated to their own Write overload inside a sub-item, so this
	/// method never encodes payload fields itself.
	/// </summary>
	private static void Write(Result<LiveEventDto> obj, ProtoWriter dest)
	{
		LiveEventDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = obj.Error;
		if (error == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(token2, dest);
	}

	/// <summary>
	/// The same lazy-creation rule applies: the wrapper exists as soon as any field header is read,
	/// before that field's data is consumed.
	/// </summary>
	private static Result<LiveEventDto> Read(Result<LiveEventDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			switch (field)
			{
			case 1:
				if (obj == null)
				{
					obj = (Result<LiveEventDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				token = ProtoReader.StartSubItem(reader);
				LiveEventDto body = ClientGeneratedProtoSerializer.Read(obj.Body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (body != null)
				{
					obj.Body = body;
				}
				continue;
			case 2:
				if (obj == null)
				{
					obj = (Result<LiveEventDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				token = ProtoReader.StartSubItem(reader);
				ErrorDescription error = ClientGeneratedProtoSerializer.Read(obj.Error, reader);
				ProtoReader.EndSubItem(token, reader);
				if (error != null)
				{
					obj.Error = error;
				}
				continue;
			}
			if (obj == null)
			{
				obj = (Result<LiveEventDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventDto>));
				ProtoReader.NoteObject(obj, reader);
			}
			reader.SkipField();
		}
		if (obj == null)
		{
			obj = (Result<LiveEventDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventDto>));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes go in order: header, then StartSubItem, then the payload, then EndSubItem. Reordering
	/// them would produce a length prefix that does not match the bytes that follow.
	/// </summary>
	private static void Write(Result<LiveEventMilestoneDto> obj, ProtoWriter dest)
	{
		LiveEventMilestoneDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = obj.Error;
		if (error == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(token2, dest);
	}

	/// <summary>
	/// An existing obj passed in is neither recreated nor registered again; only a null obj leads
	/// to allocation and NoteObject.
	/// </summary>
	private static Result<LiveEventMilestoneDto> Read(Result<LiveEventMilestoneDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			switch (field)
			{
			case 1:
				if (obj == null)
				{
					obj = (Result<LiveEventMilestoneDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventMilestoneDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				token = ProtoReader.StartSubItem(reader);
				LiveEventMilestoneDto body = ClientGeneratedProtoSerializer.Read(obj.Body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (body != null)
				{
					obj.Body = body;
				}
				continue;
			case 2:
				if (obj == null)
				{
					obj = (Result<LiveEventMilestoneDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventMilestoneDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				token = ProtoReader.StartSubItem(reader);
				ErrorDescription error = ClientGeneratedProtoSerializer.Read(obj.Error, reader);
				ProtoReader.EndSubItem(token, reader);
				if (error != null)
				{
					obj.Error = error;
				}
				continue;
			}
			if (obj == null)
			{
				obj = (Result<LiveEventMilestoneDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventMilestoneDto>));
				ProtoReader.NoteObject(obj, reader);
			}
			reader.SkipField();
		}
		if (obj == null)
		{
			obj = (Result<LiveEventMilestoneDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventMilestoneDto>));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// LiveEventsDto is the payload here, and it is encoded through the LiveEventsDto Write
	/// overload between the sub-item markers.
	/// </summary>
	private static void Write(Result<LiveEventsDto> obj, ProtoWriter dest)
	{
		LiveEventsDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = obj.Error;
		if (error == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(token2, dest);
	}

	/// <summary>
	/// As in the other readers, fields 1 and 2 may arrive in any order or repeat, because each
	/// header is dispatched independently inside the loop.
	/// </summary>
	private static Result<LiveEventsDto> Read(Result<LiveEventsDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			switch (field)
			{
			case 1:
				if (obj == null)
				{
					obj = (Result<LiveEventsDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventsDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				token = ProtoReader.StartSubItem(reader);
				LiveEventsDto body = ClientGeneratedProtoSerializer.Read(obj.Body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (body != null)
				{
					obj.Body = body;
				}
				continue;
			case 2:
				if (obj == null)
				{
					obj = (Result<LiveEventsDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventsDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				token = ProtoReader.StartSubItem(reader);
				ErrorDescription error = ClientGeneratedProtoSerializer.Read(obj.Error, reader);
				ProtoReader.EndSubItem(token, reader);
				if (error != null)
				{
					obj.Error = error;
				}
				continue;
			}
			if (obj == null)
			{
				obj = (Result<LiveEventsDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventsDto>));
				ProtoReader.NoteObject(obj, reader);
			}
			reader.SkipField();
		}
		if (obj == null)
		{
			obj = (Result<LiveEventsDto>)BclHelpers.GetUninitializedObject(typeof(Result<LiveEventsDto>));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// This writer mirrors the others, with TryRefreshLiveEventCommand as field 1 and
	/// ErrorDescription as field 2, each emitted only when non-null.
	/// </summary>
	private static void Write(Result<TryRefreshLiveEventCommand> obj, ProtoWriter dest)
	{
		TryRefreshLiveEventCommand body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = obj.Error;
		if (error == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(token2, dest);
	}
}
