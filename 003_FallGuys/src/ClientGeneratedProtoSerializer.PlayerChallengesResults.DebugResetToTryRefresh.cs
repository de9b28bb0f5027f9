/*
 * Converts `Result<T>` envelopes for several challenge commands and queries to and from the
 * protobuf wire format, using protobuf-net's `ProtoReader` and `ProtoWriter`. An envelope has two
 * optional nested messages: field 1 holds the body and field 2 holds an `ErrorDescription`, both
 * length-delimited. The `Write` methods emit only the members that are non-null, body first. The
 * `Read` methods loop over field headers, merging into the instance passed in or into one they
 * create, and skip field numbers they do not know. The contents of the body and error are handled
 * by other `Read` and `Write` overloads of this partial class, chosen by the static type of the
 * argument.
 */
using System;
using System.Runtime.CompilerServices;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Player.Protocol.Client.Challenges;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Merges one serialized envelope into `obj` and returns it. `obj` may be null, in which case
	/// an instance is created lazily once the first field is seen, or at the end if none is.
	/// `GetUninitializedObject` creates the instance without running any constructor, so `Body` and
	/// `Error` start out null. `NoteObject` registers that fresh instance with the reader.
	/// </summary>
	private static Result<DebugResetChallengeProgressByIdCommand> Read(Result<DebugResetChallengeProgressByIdCommand> obj, ProtoReader source)
	{
		int fieldNumber;
		// `ReadFieldHeader` returns 0 at the end of the current message or sub-item, which ends
		// the loop. Field numbers are always positive, so any header read here is a real field.
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				// The same lazy creation appears in every branch, so that the result is non-null
				// whichever field arrives first.
				if (obj == null)
				{
					obj = (Result<DebugResetChallengeProgressByIdCommand>)BclHelpers.GetUninitializedObject(typeof(Result<DebugResetChallengeProgressByIdCommand>));
					ProtoReader.NoteObject(obj, source);
				}
				// `StartSubItem` reads the length prefix and confines the reader to that many
				// bytes. The matching `EndSubItem` with the same token must follow, or the
				// reader's position and its nesting state no longer agree with the stream.
				SubItemToken subItemToken = ProtoReader.StartSubItem(source);
				// The current `Body` is passed in, so a second occurrence of field 1 merges into
				// the body already read instead of replacing it. This follows protobuf's rule for
				// repeated nested messages.
				DebugResetChallengeProgressByIdCommand debugResetChallengeProgressByIdCommand = ClientGeneratedProtoSerializer.Read(obj.Body, source);
				ProtoReader.EndSubItem(subItemToken, source);
				DebugResetChallengeProgressByIdCommand body = debugResetChallengeProgressByIdCommand;
				// If the nested reader returns null, the existing `Body` is left as it was.
				if (body != null)
				{
					obj.Body = body;
					continue;
				}
				continue;
			}
			default:
			{
				// The default branch covers field 2 and every other field number. For example, a
				// header for field 5 is not 2, so it is passed to `SkipField`.
				if (fieldNumber != 2)
				{
					if (obj == null)
					{
						obj = (Result<DebugResetChallengeProgressByIdCommand>)BclHelpers.GetUninitializedObject(typeof(Result<DebugResetChallengeProgressByIdCommand>));
						ProtoReader.NoteObject(obj, source);
					}
					// `SkipField` consumes the value according to the wire type from its header: a
					// varint, a fixed width, or a length prefix plus that many bytes. This keeps
					// the next `ReadFieldHeader` aligned on a field boundary.
					source.SkipField();
					continue;
				}
				if (obj == null)
				{
					obj = (Result<DebugResetChallengeProgressByIdCommand>)BclHelpers.GetUninitializedObject(typeof(Result<DebugResetChallengeProgressByIdCommand>));
					ProtoReader.NoteObject(obj, source);
				}
				SubItemToken subItemToken2 = ProtoReader.StartSubItem(source);
				// The existing `Error` is handed in, so repeated field 2 entries merge into one
				// `ErrorDescription`, just as bodies do.
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(obj.Error, source);
				ProtoReader.EndSubItem(subItemToken2, source);
				ErrorDescription error = errorDescription;
				// A null result keeps the previous `Error` value.
				if (error != null)
				{
					obj.Error = error;
					continue;
				}
				continue;
			}
			}
		}
		// This covers an empty message, where the first header read is 0. The caller then still
		// gets a fresh envelope with both members null.
		if (obj == null)
		{
			obj = (Result<DebugResetChallengeProgressByIdCommand>)BclHelpers.GetUninitializedObject(typeof(Result<DebugResetChallengeProgressByIdCommand>));
			ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}

	/// <summary>
	/// Writes the envelope as up to two length-delimited fields. `obj` must be non-null because
	/// `Body` is read from it without a check. If both `Body` and `Error` are set, both fields are
	/// written, and the `Read` overloads accept both.
	/// </summary>
	private static void Write(Result<DebugResetChallengeProgressCommand> obj, ProtoWriter dest)
	{
		DebugResetChallengeProgressCommand body = obj.Body;
		if (body != null)
		{
			// `WireType.String` is protobuf's length-delimited type. It is used here for a nested
			// message, not for text.
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			// `StartSubItem` and `EndSubItem` bracket the nested write so that the length prefix
			// matches the number of bytes the body's own `Write` overload emits. The tokens must
			// be closed in the order they were opened.
			SubItemToken subItemToken = ProtoWriter.StartSubItem(body, dest);
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(subItemToken, dest);
		}
		ErrorDescription error = obj.Error;
		// The early return only skips the error field, since the body has already been written at
		// this point. An envelope with neither member produces zero bytes.
		if (error == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(subItemToken2, dest);
	}

	/// <summary>
	/// Has the same merge logic as the other `Read` overloads, for
	/// `DebugResetChallengeProgressCommand` bodies. Field 1 goes to `Body`, field 2 to `Error`, and
	/// other fields are skipped.
	/// </summary>
	private static Result<DebugResetChallengeProgressCommand> Read(Result<DebugResetChallengeProgressCommand> obj, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (Result<DebugResetChallengeProgressCommand>)BclHelpers.GetUninitializedObject(typeof(Result<DebugResetChallengeProgressCommand>));
					ProtoReader.NoteObject(obj, source);
				}
				SubItemToken subItemToken = ProtoReader.StartSubItem(source);
				// Nested body fields are decoded by the `DebugResetChallengeProgressCommand`
				// overload, limited to the sub-item's bytes.
				DebugResetChallengeProgressCommand debugResetChallengeProgressCommand = ClientGeneratedProtoSerializer.Read(obj.Body, source);
				ProtoReader.EndSubItem(subItemToken, source);
				DebugResetChallengeProgressCommand body = debugResetChallengeProgressCommand;
				if (body != null)
				{
					obj.Body = body;
					continue;
				}
				continue;
			}
			default:
			{
				// Any field number other than 1 and 2 is discarded here. It never reaches the
				// envelope.
				if (fieldNumber != 2)
				{
					if (obj == null)
					{
						obj = (Result<DebugResetChallengeProgressCommand>)BclHelpers.GetUninitializedObject(typeof(Result<DebugResetChallengeProgressCommand>));
						ProtoReader.NoteObject(obj, source);
					}
					source.SkipField();
					continue;
				}
				if (obj == null)
				{
					obj = (Result<DebugResetChallengeProgressCommand>)BclHelpers.GetUninitializedObject(typeof(Result<DebugResetChallengeProgressCommand>));
					ProtoReader.NoteObject(obj, source);
				}
				SubItemToken subItemToken2 = ProtoReader.StartSubItem(source);
				// The error is decoded within its own sub-item boundary, so a malformed length
				// only affects this field's span.
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(obj.Error, source);
				ProtoReader.EndSubItem(subItemToken2, source);
				ErrorDescription error = errorDescription;
				if (error != null)
				{
					obj.Error = error;
					continue;
				}
				continue;
			}
			}
		}
		// A `Read` call on an empty stream still returns a non-null envelope.
		if (obj == null)
		{
			obj = (Result<DebugResetChallengeProgressCommand>)BclHelpers.GetUninitializedObject(typeof(Result<DebugResetChallengeProgressCommand>));
			ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}

	/// <summary>
	/// Writes a `GetChallengesQuery` envelope with the same field numbers and order as the other
	/// `Write` overloads: body as field 1, then error as field 2.
	/// </summary>
	private static void Write(Result<GetChallengesQuery> obj, ProtoWriter dest)
	{
		GetChallengesQuery body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(body, dest);
			// Overload resolution on `GetChallengesQuery` selects the body serializer for this
			// nested write.
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(subItemToken, dest);
		}
		ErrorDescription error = obj.Error;
		if (error == null)
		{
			// A null `Error` means the success case, so no field 2 is emitted.
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(subItemToken2, dest);
	}

	/// <summary>
	/// Reads a `GetChallengesQuery` envelope. It merges repeated field 1 and field 2 entries into
	/// the existing `Body` and `Error`.
	/// </summary>
	private static Result<GetChallengesQuery> Read(Result<GetChallengesQuery> obj, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (Result<GetChallengesQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetChallengesQuery>));
					ProtoReader.NoteObject(obj, source);
				}
				SubItemToken subItemToken = ProtoReader.StartSubItem(source);
				// The previous `Body` is passed so its values persist unless the stream overwrites
				// them.
				GetChallengesQuery getChallengesQuery = ClientGeneratedProtoSerializer.Read(obj.Body, source);
				ProtoReader.EndSubItem(subItemToken, source);
				GetChallengesQuery body = getChallengesQuery;
				if (body != null)
				{
					obj.Body = body;
					continue;
				}
				continue;
			}
			default:
			{
				if (fieldNumber != 2)
				{
					if (obj == null)
					{
						obj = (Result<GetChallengesQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetChallengesQuery>));
						ProtoReader.NoteObject(obj, source);
					}
					// Skipping unknown fields lets this reader consume envelopes whose field
					// numbers go beyond 2.
					source.SkipField();
					continue;
				}
				if (obj == null)
				{
					obj = (Result<GetChallengesQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetChallengesQuery>));
					ProtoReader.NoteObject(obj, source);
				}
				SubItemToken subItemToken2 = ProtoReader.StartSubItem(source);
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(obj.Error, source);
				ProtoReader.EndSubItem(subItemToken2, source);
				ErrorDescription error = errorDescription;
				if (error != null)
				{
					obj.Error = error;
					continue;
				}
				continue;
			}
			}
		}
		if (obj == null)
		{
			obj = (Result<GetChallengesQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetChallengesQuery>));
			ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}

	/// <summary>
	/// Serializes a `GetPlayerChallengeGroupsQuery` envelope. The body is written first, and the
	/// error is appended only when set.
	/// </summary>
	private static void Write(Result<GetPlayerChallengeGroupsQuery> obj, ProtoWriter dest)
	{
		GetPlayerChallengeGroupsQuery body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(body, dest);
			// The nested writer fills the sub-item, and `EndSubItem` then fixes its length.
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(subItemToken, dest);
		}
		ErrorDescription error = obj.Error;
		if (error == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(subItemToken2, dest);
	}

	/// <summary>
	/// Merges a `GetPlayerChallengeGroupsQuery` envelope. The instance is created lazily, and
	/// unknown fields are skipped.
	/// </summary>
	private static Result<GetPlayerChallengeGroupsQuery> Read(Result<GetPlayerChallengeGroupsQuery> obj, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (Result<GetPlayerChallengeGroupsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetPlayerChallengeGroupsQuery>));
					ProtoReader.NoteObject(obj, source);
				}
				SubItemToken subItemToken = ProtoReader.StartSubItem(source);
				// The body's own overload reads only up to the sub-item limit set by
				// `StartSubItem`.
				GetPlayerChallengeGroupsQuery getPlayerChallengeGroupsQuery = ClientGeneratedProtoSerializer.Read(obj.Body, source);
				ProtoReader.EndSubItem(subItemToken, source);
				GetPlayerChallengeGroupsQuery body = getPlayerChallengeGroupsQuery;
				if (body != null)
				{
					obj.Body = body;
					continue;
				}
				continue;
			}
			default:
			{
				if (fieldNumber != 2)
				{
					if (obj == null)
					{
						obj = (Result<GetPlayerChallengeGroupsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetPlayerChallengeGroupsQuery>));
						ProtoReader.NoteObject(obj, source);
					}
					source.SkipField();
					continue;
				}
				if (obj == null)
				{
					obj = (Result<GetPlayerChallengeGroupsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetPlayerChallengeGroupsQuery>));
					ProtoReader.NoteObject(obj, source);
				}
				SubItemToken subItemToken2 = ProtoReader.StartSubItem(source);
				// The merge into the existing `Error` keeps earlier error values when field 2
				// appears more than once.
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(obj.Error, source);
				ProtoReader.EndSubItem(subItemToken2, source);
				ErrorDescription error = errorDescription;
				if (error != null)
				{
					obj.Error = error;
					continue;
				}
				continue;
			}
			}
		}
		if (obj == null)
		{
			obj = (Result<GetPlayerChallengeGroupsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetPlayerChallengeGroupsQuery>));
			ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}

	/// <summary>
	/// Writes a `MarkChallengeGroupAsSeenCommand` envelope. Field 1 holds the body and field 2 the
	/// error, each written only if non-null.
	/// </summary>
	private static void Write(Result<MarkChallengeGroupAsSeenCommand> obj, ProtoWriter dest)
	{
		MarkChallengeGroupAsSeenCommand body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(body, dest);
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(subItemToken, dest);
		}
		ErrorDescription error = obj.Error;
		if (error == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(subItemToken2, dest);
	}

	/// <summary>
	/// Reads a `MarkChallengeGroupAsSeenCommand` envelope into `obj`, creating it when `obj` is
	/// null.
	/// </summary>
	private static Result<MarkChallengeGroupAsSeenCommand> Read(Result<MarkChallengeGroupAsSeenCommand> obj, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (Result<MarkChallengeGroupAsSeenCommand>)BclHelpers.GetUninitializedObject(typeof(Result<MarkChallengeGroupAsSeenCommand>));
					ProtoReader.NoteObject(obj, source);
				}
				SubItemToken subItemToken = ProtoReader.StartSubItem(source);
				// A null from the nested reader leaves `Body` unchanged because of the check
				// below.
				MarkChallengeGroupAsSeenCommand markChallengeGroupAsSeenCommand = ClientGeneratedProtoSerializer.Read(obj.Body, source);
				ProtoReader.EndSubItem(subItemToken, source);
				MarkChallengeGroupAsSeenCommand body = markChallengeGroupAsSeenCommand;
				if (body != null)
				{
					obj.Body = body;
					continue;
				}
				continue;
			}
			default:
			{
				if (fieldNumber != 2)
				{
					if (obj == null)
					{
						obj = (Result<MarkChallengeGroupAsSeenCommand>)BclHelpers.GetUninitializedObject(typeof(Result<MarkChallengeGroupAsSeenCommand>));
						ProtoReader.NoteObject(obj, source);
					}
					// Any unrecognized field is consumed, so the loop continues with the following
					// header.
					source.SkipField();
					continue;
				}
				if (obj == null)
				{
					obj = (Result<MarkChallengeGroupAsSeenCommand>)BclHelpers.GetUninitializedObject(typeof(Result<MarkChallengeGroupAsSeenCommand>));
					ProtoReader.NoteObject(obj, source);
				}
				SubItemToken subItemToken2 = ProtoReader.StartSubItem(source);
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(obj.Error, source);
				ProtoReader.EndSubItem(subItemToken2, source);
				ErrorDescription error = errorDescription;
				if (error != null)
				{
					obj.Error = error;
					continue;
				}
				continue;
			}
			}
		}
		// This guarantees a non-null return even when no field was present.
		if (obj == null)
		{
			obj = (Result<MarkChallengeGroupAsSeenCommand>)BclHelpers.GetUninitializedObject(typeof(Result<MarkChallengeGroupAsSeenCommand>));
			ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}

	/// <summary>
	/// Writes a `TryRefreshChallengeGroupsCommand` envelope with the body first and the optional
	/// error second.
	/// </summary>
	private static void Write(Result<TryRefreshChallengeGroupsCommand> obj, ProtoWriter dest)
	{
		TryRefreshChallengeGroupsCommand body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(body, dest);
			// The body's contents come from its dedicated `Write` overload inside the sub-item
			// brackets.
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(subItemToken, dest);
		}
		ErrorDescription error = obj.Error;
		if (error == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(subItemToken2, dest);
	}

	/// <summary>
	/// Merges a `TryRefreshChallengeGroupsCommand` envelope. Repeated nested fields combine rather
	/// than replace.
	/// </summary>
	private static Result<TryRefreshChallengeGroupsCommand> Read(Result<TryRefreshChallengeGroupsCommand> obj, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (Result<TryRefreshChallengeGroupsCommand>)BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshChallengeGroupsCommand>));
					ProtoReader.NoteObject(obj, source);
				}
				SubItemToken subItemToken = ProtoReader.StartSubItem(source);
				// The existing `Body` is merged into, not replaced.
				TryRefreshChallengeGroupsCommand tryRefreshChallengeGroupsCommand = ClientGeneratedProtoSerializer.Read(obj.Body, source);
				ProtoReader.EndSubItem(subItemToken, source);
				TryRefreshChallengeGroupsCommand body = tryRefreshChallengeGroupsCommand;
				if (body != null)
				{
					obj.Body = body;
					continue;
				}
				continue;
			}
			default:
			{
				if (fieldNumber != 2)
				{
					if (obj == null)
					{
						obj = (Result<TryRefreshChallengeGroupsCommand>)BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshChallengeGroupsCommand>));
						ProtoReader.NoteObject(obj, source);
					}
					// The field is skipped by wire type so the reader stays aligned.
					source.SkipField();
					continue;
				}
				if (obj == null)
				{
					obj = (Result<TryRefreshChallengeGroupsCommand>)BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshChallengeGroupsCommand>));
					ProtoReader.NoteObject(obj, source);
				}
				SubItemToken subItemToken2 = ProtoReader.StartSubItem(source);
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(obj.Error, source);
				ProtoReader.EndSubItem(subItemToken2, source);
				ErrorDescription error = errorDescription;
				if (error != null)
				{
					obj.Error = error;
					continue;
				}
				continue;
			}
			}
		}
		// Creates an empty envelope when the message held no fields.
		if (obj == null)
		{
			obj = (Result<TryRefreshChallengeGroupsCommand>)BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshChallengeGroupsCommand>));
			ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}

	/// <summary>
	/// Writes a `TryRefreshChallengesCommand` envelope. An absent body and error yield no output,
	/// and otherwise each present member becomes its own length-delimited field.
	/// </summary>
	private static void Write(Result<TryRefreshChallengesCommand> obj, ProtoWriter dest)
	{
		TryRefreshChallengesCommand body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(body, dest);
			// The nested body write is bracketed so its length prefix covers exactly its bytes.
			ClientGeneratedProtoSerializer.Write(body, dest);
			ProtoWriter.EndSubItem(subItemToken, dest);
		}
		ErrorDescription error = obj.Error;
		if (error == null)
		{
			// When there is no error, only the body, if any, has been written.
			return;
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, dest);
		ClientGeneratedProtoSerializer.Write(error, dest);
		ProtoWriter.EndSubItem(subItemToken2, dest);
	}
}
