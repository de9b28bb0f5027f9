/*
 * Converts Result wrappers around login and admin request types to and from the protobuf wire
 * format: each wrapper carries a Body message as field 1 and an ErrorDescription as field 2, and
 * both are length-delimited sub-messages. Each Write overload emits the present fields in order 1
 * then 2 and hands the nested object to the Write overload for its own type. Each Read overload
 * loops over field headers, creates the wrapper only when it first needs it, merges nested
 * messages into any existing Body or Error, and skips fields it does not know. The two directions
 * share no state beyond the reader or writer passed in, so calls are independent of each other.
 */
using System;
using FallGuys.Common.Targeting.Protocol.Client;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using Catapult.Services.Login.Protocol.Client.Requests.Admin;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Rebuilds or merges into a Result of RefreshSessionTokenRequest; a non-null result argument
	/// is filled in place, and a null one is replaced by a fresh instance, so the return value is
	/// never null.
	/// </summary>
	private static Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest> Read(Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest> result, ProtoReader source)
	{
		int field;
		// ReadFieldHeader returns a positive field number per header and zero once the current
		// message or sub-item limit is reached, which ends the loop.
		while ((field = source.ReadFieldHeader()) > 0)
		{
			// Field 1 is Body and field 2 is Error; any other number drops through to the skip
			// branch below.
			if (field != 1)
			{
				if (field != 2)
				{
					// Every branch creates the wrapper before doing anything else, so that even a
					// message made only of unknown fields still yields an object.
					if (result == null)
					{
						// GetUninitializedObject builds the instance without running any
						// constructor, so Body and Error begin at their type defaults. NoteObject
						// then registers the new object with the reader before its contents are
						// read.
						Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest> result2 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>));
						ProtoReader.NoteObject(result2, source);
						result = result2;
					}
					// SkipField consumes the payload of an unknown field according to its wire
					// type. For example, a varint field 7 is discarded and the loop moves on to
					// the next header.
					source.SkipField();
				}
				else
				{
					if (result == null)
					{
						Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest> result3 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>));
						ProtoReader.NoteObject(result3, source);
						result = result3;
					}
					// The current Error goes into the nested Read, so a second field-2 entry in
					// the same stream merges into the first instead of replacing it, following
					// protobuf merge rules for sub-messages.
					ErrorDescription error = result.Error;
					// StartSubItem reads the length prefix and limits the reader to that many
					// bytes, so the nested Read stops at the end of the error message and not at
					// the end of the wrapper.
					SubItemToken token = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					// EndSubItem must follow the nested Read with the token from StartSubItem,
					// which restores the outer limit so that the loop can continue with the
					// wrapper's next field.
					ProtoReader.EndSubItem(token, source);
					ErrorDescription error2 = errorDescription;
					// The existing Error is only overwritten when the nested Read hands back an
					// object, so a null result never clears a value that was already set.
					if (error2 != null)
					{
						result.Error = error2;
					}
				}
			}
			else
			{
				if (result == null)
				{
					Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest> result4 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>));
					ProtoReader.NoteObject(result4, source);
					result = result4;
				}
				// Body follows the same merge pattern as Error. The current body is passed down
				// and replaced only by a non-null result.
				Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest body = result.Body;
				SubItemToken token2 = ProtoReader.StartSubItem(source);
				// Read here resolves by overload to the body type's own reader, which parses the
				// fields inside the length-limited region.
				Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest requestRefreshSessionTokenRequest = Read(body, source);
				ProtoReader.EndSubItem(token2, source);
				Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest body2 = requestRefreshSessionTokenRequest;
				if (body2 != null)
				{
					result.Body = body2;
				}
			}
		}
		// This is reached when the stream held no fields at all, for example a zero-length
		// sub-item. The caller then still gets an empty wrapper with Body and Error unset.
		if (result == null)
		{
			Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest> result5 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>));
			ProtoReader.NoteObject(result5, source);
			result = result5;
		}
		// The same instance that was passed in is returned whenever one was supplied, so callers
		// can either keep their reference or use the return value.
		return result;
	}

	/// <summary>
	/// Serializes a RemoveAndAddIdentityRequest wrapper. Only non-null members are written, so a
	/// wrapper with neither Body nor Error produces zero bytes.
	/// </summary>
	private static void Write(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest> result, ProtoWriter dest)
	{
		Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest body = result.Body;
		// A null Body is left out entirely and not written as an empty field. On reading, the
		// field is absent and Body stays at its default.
		if (body != null)
		{
			// WireType.String marks the field as length-delimited, which every nested message
			// uses. Field number 1 must match the Body branch in the Read overloads.
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			// StartSubItem opens a length-prefixed block that EndSubItem closes once the nested
			// Write has emitted the body's bytes. The two calls must stay paired and in this
			// order.
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		// Error is written after Body, so a wrapper holding both produces field 1 followed by
		// field 2. Read accepts them in either order because it dispatches on each header.
		ErrorDescription error = result.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}

	/// <summary>
	/// Reads a RemoveAndAddIdentityRequest wrapper with the same dispatch as the other Read
	/// overloads. Given bytes with field 2 only, it returns a wrapper whose Error is filled and
	/// whose Body is left at its default.
	/// </summary>
	private static Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest> Read(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest> result, ProtoReader source)
	{
		int field;
		// A negative or zero return also ends the loop, so the condition checks for greater than
		// zero and not for inequality with zero.
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (result == null)
					{
						Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest> result2 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>));
						ProtoReader.NoteObject(result2, source);
						result = result2;
					}
					// Unknown fields are discarded instead of stored, so they are lost if this
					// wrapper is written back out.
					source.SkipField();
				}
				else
				{
					if (result == null)
					{
						Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest> result3 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>));
						ProtoReader.NoteObject(result3, source);
						result = result3;
					}
					ErrorDescription error = result.Error;
					SubItemToken token = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token, source);
					ErrorDescription error2 = errorDescription;
					if (error2 != null)
					{
						result.Error = error2;
					}
				}
			}
			else
			{
				if (result == null)
				{
					Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest> result4 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>));
					ProtoReader.NoteObject(result4, source);
					result = result4;
				}
				// If the same field 1 appears twice, the second nested Read receives the body
				// built from the first, and scalar fields set in the second overwrite those from
				// the first.
				Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest body = result.Body;
				SubItemToken token2 = ProtoReader.StartSubItem(source);
				Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest requestRemoveAndAddIdentityRequest = Read(body, source);
				ProtoReader.EndSubItem(token2, source);
				Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest body2 = requestRemoveAndAddIdentityRequest;
				if (body2 != null)
				{
					result.Body = body2;
				}
			}
		}
		// This fallback keeps the non-null return rule when the loop body never ran.
		if (result == null)
		{
			Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest> result5 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>));
			ProtoReader.NoteObject(result5, source);
			result = result5;
		}
		return result;
	}

	/// <summary>
	/// Writes a RemoveIdentityRequest wrapper. It uses the same field numbers and wire types as its
	/// Read counterpart, so a round trip keeps both non-null members.
	/// </summary>
	private static void Write(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest> result, ProtoWriter dest)
	{
		Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest body = result.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = result.Error;
		if (error != null)
		{
			// Field 2 carries the ErrorDescription. Read must see the same number for the error to
			// land in Error and not be skipped.
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}

	/// <summary>
	/// Reads a RemoveIdentityRequest wrapper. It merges into the supplied instance or creates one,
	/// and returns null in no case.
	/// </summary>
	private static Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest> Read(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest> result, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (result == null)
					{
						Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest> result2 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>));
						ProtoReader.NoteObject(result2, source);
						result = result2;
					}
					source.SkipField();
				}
				else
				{
					if (result == null)
					{
						Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest> result3 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>));
						ProtoReader.NoteObject(result3, source);
						result = result3;
					}
					// Passing the current Error lets a partially filled ErrorDescription gain any
					// fields it was missing from the new bytes.
					ErrorDescription error = result.Error;
					SubItemToken token = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token, source);
					ErrorDescription error2 = errorDescription;
					if (error2 != null)
					{
						result.Error = error2;
					}
				}
			}
			else
			{
				if (result == null)
				{
					Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest> result4 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>));
					ProtoReader.NoteObject(result4, source);
					result = result4;
				}
				// The body is read inside its own length limit, so extra bytes after the nested
				// message belong to the wrapper, not to the body.
				Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest body = result.Body;
				SubItemToken token2 = ProtoReader.StartSubItem(source);
				Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest requestRemoveIdentityRequest = Read(body, source);
				ProtoReader.EndSubItem(token2, source);
				Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest body2 = requestRemoveIdentityRequest;
				if (body2 != null)
				{
					result.Body = body2;
				}
			}
		}
		if (result == null)
		{
			Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest> result5 = (Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>));
			ProtoReader.NoteObject(result5, source);
			result = result5;
		}
		return result;
	}

	/// <summary>
	/// Writes the AdminGetAdminAccountsRequest wrapper in the same two-field layout as the login
	/// wrappers, so admin and login results share one wire shape.
	/// </summary>
	private static void Write(Result<AdminGetAdminAccountsRequest> result, ProtoWriter dest)
	{
		AdminGetAdminAccountsRequest body = result.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		// An ErrorDescription can be written alongside a Body; nothing here requires the two to be
		// mutually exclusive.
		ErrorDescription error = result.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}

	/// <summary>
	/// Reads the AdminGetAdminAccountsRequest wrapper. An empty input returns a fresh wrapper with
	/// neither member set.
	/// </summary>
	private static Result<AdminGetAdminAccountsRequest> Read(Result<AdminGetAdminAccountsRequest> result, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (result == null)
					{
						Result<AdminGetAdminAccountsRequest> result2 = (Result<AdminGetAdminAccountsRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminGetAdminAccountsRequest>));
						ProtoReader.NoteObject(result2, source);
						result = result2;
					}
					source.SkipField();
				}
				else
				{
					if (result == null)
					{
						Result<AdminGetAdminAccountsRequest> result3 = (Result<AdminGetAdminAccountsRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminGetAdminAccountsRequest>));
						ProtoReader.NoteObject(result3, source);
						result = result3;
					}
					ErrorDescription error = result.Error;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// The nested Read for ErrorDescription is chosen by the static type of error,
					// so it runs even when the current Error is null.
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token, source);
					ErrorDescription error2 = errorDescription;
					if (error2 != null)
					{
						result.Error = error2;
					}
				}
			}
			else
			{
				if (result == null)
				{
					Result<AdminGetAdminAccountsRequest> result4 = (Result<AdminGetAdminAccountsRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminGetAdminAccountsRequest>));
					ProtoReader.NoteObject(result4, source);
					result = result4;
				}
				AdminGetAdminAccountsRequest body = result.Body;
				SubItemToken token2 = ProtoReader.StartSubItem(source);
				// Returning the nested result and assigning it afterwards lets the nested reader
				// either fill the passed body or create a new one.
				AdminGetAdminAccountsRequest adminGetAdminAccountsRequest = Read(body, source);
				ProtoReader.EndSubItem(token2, source);
				AdminGetAdminAccountsRequest body2 = adminGetAdminAccountsRequest;
				if (body2 != null)
				{
					result.Body = body2;
				}
			}
		}
		if (result == null)
		{
			Result<AdminGetAdminAccountsRequest> result5 = (Result<AdminGetAdminAccountsRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminGetAdminAccountsRequest>));
			ProtoReader.NoteObject(result5, source);
			result = result5;
		}
		return result;
	}

	/// <summary>
	/// Writes the AdminGetIdentitiesRequest wrapper, omitting null members so that the output
	/// length depends only on what is set.
	/// </summary>
	private static void Write(Result<AdminGetIdentitiesRequest> result, ProtoWriter dest)
	{
		AdminGetIdentitiesRequest body = result.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = result.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}

	/// <summary>
	/// Reads the AdminGetIdentitiesRequest wrapper. Field headers are handled in stream order, and
	/// repeats merge into earlier values.
	/// </summary>
	private static Result<AdminGetIdentitiesRequest> Read(Result<AdminGetIdentitiesRequest> result, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (result == null)
					{
						Result<AdminGetIdentitiesRequest> result2 = (Result<AdminGetIdentitiesRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminGetIdentitiesRequest>));
						ProtoReader.NoteObject(result2, source);
						result = result2;
					}
					// Skipping keeps the reader aligned on the next header. Without it, the unread
					// payload would be parsed as a field header.
					source.SkipField();
				}
				else
				{
					if (result == null)
					{
						Result<AdminGetIdentitiesRequest> result3 = (Result<AdminGetIdentitiesRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminGetIdentitiesRequest>));
						ProtoReader.NoteObject(result3, source);
						result = result3;
					}
					ErrorDescription error = result.Error;
					SubItemToken token = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token, source);
					ErrorDescription error2 = errorDescription;
					if (error2 != null)
					{
						result.Error = error2;
					}
				}
			}
			else
			{
				if (result == null)
				{
					Result<AdminGetIdentitiesRequest> result4 = (Result<AdminGetIdentitiesRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminGetIdentitiesRequest>));
					ProtoReader.NoteObject(result4, source);
					result = result4;
				}
				// The body starts as whatever the caller supplied or the type default, and the
				// nested Read builds on it.
				AdminGetIdentitiesRequest body = result.Body;
				SubItemToken token2 = ProtoReader.StartSubItem(source);
				AdminGetIdentitiesRequest adminGetIdentitiesRequest = Read(body, source);
				ProtoReader.EndSubItem(token2, source);
				AdminGetIdentitiesRequest body2 = adminGetIdentitiesRequest;
				if (body2 != null)
				{
					result.Body = body2;
				}
			}
		}
		if (result == null)
		{
			Result<AdminGetIdentitiesRequest> result5 = (Result<AdminGetIdentitiesRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminGetIdentitiesRequest>));
			ProtoReader.NoteObject(result5, source);
			result = result5;
		}
		return result;
	}

	/// <summary>
	/// Writes the AdminMigrateDeviceIdsRequest wrapper, with field 1 for the body and field 2 for
	/// the error.
	/// </summary>
	private static void Write(Result<AdminMigrateDeviceIdsRequest> result, ProtoWriter dest)
	{
		AdminMigrateDeviceIdsRequest body = result.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = result.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}

	/// <summary>
	/// Reads the AdminMigrateDeviceIdsRequest wrapper. Creation is deferred until the first header
	/// or the end of input, and a supplied instance is never replaced.
	/// </summary>
	private static Result<AdminMigrateDeviceIdsRequest> Read(Result<AdminMigrateDeviceIdsRequest> result, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (result == null)
					{
						Result<AdminMigrateDeviceIdsRequest> result2 = (Result<AdminMigrateDeviceIdsRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminMigrateDeviceIdsRequest>));
						ProtoReader.NoteObject(result2, source);
						result = result2;
					}
					source.SkipField();
				}
				else
				{
					if (result == null)
					{
						Result<AdminMigrateDeviceIdsRequest> result3 = (Result<AdminMigrateDeviceIdsRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminMigrateDeviceIdsRequest>));
						ProtoReader.NoteObject(result3, source);
						result = result3;
					}
					ErrorDescription error = result.Error;
					SubItemToken token = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token, source);
					ErrorDescription error2 = errorDescription;
					if (error2 != null)
					{
						result.Error = error2;
					}
				}
			}
			else
			{
				if (result == null)
				{
					Result<AdminMigrateDeviceIdsRequest> result4 = (Result<AdminMigrateDeviceIdsRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminMigrateDeviceIdsRequest>));
					ProtoReader.NoteObject(result4, source);
					result = result4;
				}
				AdminMigrateDeviceIdsRequest body = result.Body;
				SubItemToken token2 = ProtoReader.StartSubItem(source);
				AdminMigrateDeviceIdsRequest adminMigrateDeviceIdsRequest = Read(body, source);
				ProtoReader.EndSubItem(token2, source);
				AdminMigrateDeviceIdsRequest body2 = adminMigrateDeviceIdsRequest;
				if (body2 != null)
				{
					result.Body = body2;
				}
			}
		}
		// When no header was read and no instance was supplied, this creates the empty wrapper
		// that is returned.
		if (result == null)
		{
			Result<AdminMigrateDeviceIdsRequest> result5 = (Result<AdminMigrateDeviceIdsRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AdminMigrateDeviceIdsRequest>));
			ProtoReader.NoteObject(result5, source);
			result = result5;
		}
		return result;
	}

	/// <summary>
	/// Writes the AdminRemoveIdentityRequest wrapper in the shared layout, with Body as field 1 and
	/// Error as field 2.
	/// </summary>
	private static void Write(Result<AdminRemoveIdentityRequest> result, ProtoWriter dest)
	{
		AdminRemoveIdentityRequest body = result.Body;
		if (body != null)
		{
			// Field 1 matches the Body branch used by every Read overload for these wrappers.
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = result.Error;
		if (error != null)
		{
			// The error sub-message follows the body when both are present, and each is
			// length-prefixed on its own.
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}
}
