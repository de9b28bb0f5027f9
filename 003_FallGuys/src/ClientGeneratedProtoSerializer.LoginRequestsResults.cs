/*
 * Converts login-service result wrappers, each holding a request body and an ErrorDescription, to
 * and from protobuf wire data as part of a TypeModel serializer. Each Read and Write pair uses the
 * same layout: field 1 carries the body and field 2 carries the error, both as nested
 * length-delimited messages. Write emits only the members that are non-null, and Read merges
 * whatever fields arrive into an existing or freshly allocated wrapper. The nested Read and Write
 * overloads for each body type and for ErrorDescription are picked by overload resolution on the
 * argument's static type, so each wrapper delegates its inner members to them.
 */
using Catapult.Services.Login.Protocol.Client.Requests;
using ProtoBuf;
using ProtoBuf.Meta;

using Catapult.Protocol;
using Catapult.Protocol.Internal;
	public sealed partial class ClientGeneratedProtoSerializer : TypeModel
	{
		/// <summary>
		/// Returns the wrapper passed in, updated in place, or a new one when instance is null; the
		/// return value is non-null even for an empty message, because the fallback after the loop
		/// allocates one.
		/// </summary>
		private static Result<AddIdentityRequest> Read(Result<AddIdentityRequest> instance, ProtoReader source)
		{
			int field;
			// ReadFieldHeader yields 0 at the end of the current message or sub-item, which ends
			// the loop; each pass handles exactly one field, keyed by its number.
			while ((field = source.ReadFieldHeader()) > 0)
			{
				if (field == 1)
				{
					// The wrapper is allocated only when the first field arrives, so a
					// caller-supplied instance is reused and merged into rather than replaced.
					if (instance == null)
					{
						// GetUninitializedObject allocates without running any constructor or
						// field initializer, so Body and Error start at their default values until
						// a field sets them.
						Result<AddIdentityRequest> result = (Result<AddIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AddIdentityRequest>));
						// NoteObject registers the new object with the reader before its members
						// are read, keeping the reader's object bookkeeping in step with the order
						// of creation.
						ProtoReader.NoteObject(result, source);
						instance = result;
					}
					// The current body is passed to the nested Read so that a repeated field 1
					// merges into the earlier body instead of discarding it; on the first
					// occurrence this is the default value and the nested Read allocates.
					AddIdentityRequest body = instance.Body;
					// StartSubItem reads the length prefix and bounds the reader to it, so the
					// nested Read stops at the body's end; EndSubItem must be called with the same
					// token to restore the outer limit.
					SubItemToken token = ProtoReader.StartSubItem(source);
					AddIdentityRequest addIdentityRequest = Read(body, source);
					ProtoReader.EndSubItem(token, source);
					AddIdentityRequest addIdentityRequest2 = addIdentityRequest;
					// A null result from the nested Read leaves the existing Body untouched rather
					// than clearing it.
					if (addIdentityRequest2 != null)
					{
						instance.Body = addIdentityRequest2;
					}
				}
				else if (field == 2)
				{
					if (instance == null)
					{
						Result<AddIdentityRequest> result2 = (Result<AddIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AddIdentityRequest>));
						ProtoReader.NoteObject(result2, source);
						instance = result2;
					}
					// The error is merged the same way as the body: any earlier ErrorDescription
					// is handed to the nested Read and replaced only by a non-null result.
					ErrorDescription error = instance.Error;
					SubItemToken token2 = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token2, source);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						instance.Error = errorDescription2;
					}
				}
				else
				{
					// Unknown field numbers still cause the wrapper to be allocated, so a message
					// made only of unrecognised fields yields an empty wrapper, not null.
					if (instance == null)
					{
						Result<AddIdentityRequest> result3 = (Result<AddIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AddIdentityRequest>));
						ProtoReader.NoteObject(result3, source);
						instance = result3;
					}
					// SkipField consumes the unknown field's payload according to its wire type,
					// keeping the reader aligned on the next header; without it the loop would
					// misread the payload as a header.
					source.SkipField();
				}
			}
			// Reached when the data had no fields at all, for example a zero-length sub-item; the
			// caller then gets a wrapper with both Body and Error at their defaults.
			if (instance == null)
			{
				Result<AddIdentityRequest> result4 = (Result<AddIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AddIdentityRequest>));
				ProtoReader.NoteObject(result4, source);
				instance = result4;
			}
			return instance;
		}

		/// <summary>
		/// The caller must pass a non-null instance, since Body is read from it without a check;
		/// fields go out in ascending number order, body then error.
		/// </summary>
		private static void Write(Result<AuthenticateRequest> instance, ProtoWriter dest)
		{
			AuthenticateRequest body = instance.Body;
			if (body != null)
			{
				// WireType.String is protobuf's length-delimited type, the one used for nested
				// messages, matching how Read consumes field 1 with StartSubItem.
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				// The token from StartSubItem marks where the body's length prefix belongs;
				// EndSubItem uses it to close the sub-message once the nested Write finishes.
				SubItemToken token = ProtoWriter.StartSubItem(body, dest);
				Write(body, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
			// Body and error are written independently, so a wrapper carrying both produces field
			// 1 followed by field 2, and one with neither writes nothing, which Read turns back
			// into an empty wrapper.
			ErrorDescription error = instance.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
				Write(error, dest);
				ProtoWriter.EndSubItem(token2, dest);
			}
		}

		/// <summary>
		/// Handles Result&lt;AuthenticateRequest&gt; exactly as the AddIdentityRequest reader does:
		/// field 1 merges into Body, field 2 into Error, others are skipped, and a wrapper is
		/// returned even for empty input.
		/// </summary>
		private static Result<AuthenticateRequest> Read(Result<AuthenticateRequest> instance, ProtoReader source)
		{
			int field;
			while ((field = source.ReadFieldHeader()) > 0)
			{
				if (field == 1)
				{
					if (instance == null)
					{
						Result<AuthenticateRequest> result = (Result<AuthenticateRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AuthenticateRequest>));
						ProtoReader.NoteObject(result, source);
						instance = result;
					}
					AuthenticateRequest body = instance.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Resolves to the AuthenticateRequest overload of Read, which receives the
					// existing body or a default value and returns the merged result.
					AuthenticateRequest authenticateRequest = Read(body, source);
					ProtoReader.EndSubItem(token, source);
					AuthenticateRequest authenticateRequest2 = authenticateRequest;
					if (authenticateRequest2 != null)
					{
						instance.Body = authenticateRequest2;
					}
				}
				else if (field == 2)
				{
					if (instance == null)
					{
						Result<AuthenticateRequest> result2 = (Result<AuthenticateRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AuthenticateRequest>));
						ProtoReader.NoteObject(result2, source);
						instance = result2;
					}
					ErrorDescription error = instance.Error;
					SubItemToken token2 = ProtoReader.StartSubItem(source);
					// Shares the ErrorDescription reader with every other wrapper here, so a
					// change to that reader affects all of them.
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token2, source);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						instance.Error = errorDescription2;
					}
				}
				else
				{
					if (instance == null)
					{
						Result<AuthenticateRequest> result3 = (Result<AuthenticateRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AuthenticateRequest>));
						ProtoReader.NoteObject(result3, source);
						instance = result3;
					}
					source.SkipField();
				}
			}
			// An empty authenticate result still comes back as a non-null wrapper, so callers can
			// test Body and Error directly.
			if (instance == null)
			{
				Result<AuthenticateRequest> result4 = (Result<AuthenticateRequest>)BclHelpers.GetUninitializedObject(typeof(Result<AuthenticateRequest>));
				ProtoReader.NoteObject(result4, source);
				instance = result4;
			}
			return instance;
		}

		/// <summary>
		/// Writes Result&lt;CreateAccountRequest&gt; with the shared layout; a wrapper whose Body
		/// and Error are both null produces no bytes.
		/// </summary>
		private static void Write(Result<CreateAccountRequest> instance, ProtoWriter dest)
		{
			CreateAccountRequest body = instance.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(body, dest);
				// Resolves to the CreateAccountRequest overload of Write; the argument's static
				// type picks the overload, not the runtime type.
				Write(body, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
			ErrorDescription error = instance.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
				Write(error, dest);
				ProtoWriter.EndSubItem(token2, dest);
			}
		}

		/// <summary>
		/// Reads Result&lt;CreateAccountRequest&gt;; given a message holding only field 2, the
		/// wrapper is created at that field, Error is filled, and Body stays at its default.
		/// </summary>
		private static Result<CreateAccountRequest> Read(Result<CreateAccountRequest> instance, ProtoReader source)
		{
			int field;
			while ((field = source.ReadFieldHeader()) > 0)
			{
				if (field == 1)
				{
					if (instance == null)
					{
						Result<CreateAccountRequest> result = (Result<CreateAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<CreateAccountRequest>));
						ProtoReader.NoteObject(result, source);
						instance = result;
					}
					CreateAccountRequest body = instance.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// The nested Read is bounded by the sub-item limit set just above, so a short
					// or malformed body cannot consume the following error field.
					CreateAccountRequest createAccountRequest = Read(body, source);
					ProtoReader.EndSubItem(token, source);
					CreateAccountRequest createAccountRequest2 = createAccountRequest;
					if (createAccountRequest2 != null)
					{
						instance.Body = createAccountRequest2;
					}
				}
				else if (field == 2)
				{
					if (instance == null)
					{
						Result<CreateAccountRequest> result2 = (Result<CreateAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<CreateAccountRequest>));
						ProtoReader.NoteObject(result2, source);
						instance = result2;
					}
					ErrorDescription error = instance.Error;
					SubItemToken token2 = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token2, source);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						instance.Error = errorDescription2;
					}
				}
				else
				{
					if (instance == null)
					{
						Result<CreateAccountRequest> result3 = (Result<CreateAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<CreateAccountRequest>));
						ProtoReader.NoteObject(result3, source);
						instance = result3;
					}
					source.SkipField();
				}
			}
			if (instance == null)
			{
				Result<CreateAccountRequest> result4 = (Result<CreateAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<CreateAccountRequest>));
				ProtoReader.NoteObject(result4, source);
				instance = result4;
			}
			return instance;
		}

		/// <summary>
		/// Writes Result&lt;ForgetAccountRequest&gt;; field numbers 1 and 2 must stay in step with
		/// the matching Read below or round-tripped values would land in the wrong member.
		/// </summary>
		private static void Write(Result<ForgetAccountRequest> instance, ProtoWriter dest)
		{
			ForgetAccountRequest body = instance.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(body, dest);
				Write(body, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
			ErrorDescription error = instance.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
				Write(error, dest);
				ProtoWriter.EndSubItem(token2, dest);
			}
		}

		/// <summary>
		/// Reads Result&lt;ForgetAccountRequest&gt;; when a caller passes an existing wrapper it is
		/// updated and returned as the same object rather than a copy.
		/// </summary>
		private static Result<ForgetAccountRequest> Read(Result<ForgetAccountRequest> instance, ProtoReader source)
		{
			int field;
			while ((field = source.ReadFieldHeader()) > 0)
			{
				if (field == 1)
				{
					if (instance == null)
					{
						Result<ForgetAccountRequest> result = (Result<ForgetAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<ForgetAccountRequest>));
						ProtoReader.NoteObject(result, source);
						instance = result;
					}
					ForgetAccountRequest body = instance.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Resolves to the ForgetAccountRequest reader, which merges into the current
					// body when one is already present.
					ForgetAccountRequest forgetAccountRequest = Read(body, source);
					ProtoReader.EndSubItem(token, source);
					ForgetAccountRequest forgetAccountRequest2 = forgetAccountRequest;
					if (forgetAccountRequest2 != null)
					{
						instance.Body = forgetAccountRequest2;
					}
				}
				else if (field == 2)
				{
					if (instance == null)
					{
						Result<ForgetAccountRequest> result2 = (Result<ForgetAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<ForgetAccountRequest>));
						ProtoReader.NoteObject(result2, source);
						instance = result2;
					}
					ErrorDescription error = instance.Error;
					SubItemToken token2 = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token2, source);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						instance.Error = errorDescription2;
					}
				}
				else
				{
					if (instance == null)
					{
						Result<ForgetAccountRequest> result3 = (Result<ForgetAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<ForgetAccountRequest>));
						ProtoReader.NoteObject(result3, source);
						instance = result3;
					}
					source.SkipField();
				}
			}
			if (instance == null)
			{
				Result<ForgetAccountRequest> result4 = (Result<ForgetAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<ForgetAccountRequest>));
				ProtoReader.NoteObject(result4, source);
				instance = result4;
			}
			return instance;
		}

		/// <summary>
		/// Writes Result&lt;LoginRequest&gt;; the body sub-message is fully closed before the error
		/// header starts, because sub-items must be nested and ended in order.
		/// </summary>
		private static void Write(Result<LoginRequest> instance, ProtoWriter dest)
		{
			LoginRequest body = instance.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(body, dest);
				Write(body, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
			ErrorDescription error = instance.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
				Write(error, dest);
				ProtoWriter.EndSubItem(token2, dest);
			}
		}

		/// <summary>
		/// Reads Result&lt;LoginRequest&gt; with the same merge rules; if field 1 appears twice,
		/// the second occurrence is read into the body produced by the first.
		/// </summary>
		private static Result<LoginRequest> Read(Result<LoginRequest> instance, ProtoReader source)
		{
			int field;
			while ((field = source.ReadFieldHeader()) > 0)
			{
				if (field == 1)
				{
					if (instance == null)
					{
						Result<LoginRequest> result = (Result<LoginRequest>)BclHelpers.GetUninitializedObject(typeof(Result<LoginRequest>));
						ProtoReader.NoteObject(result, source);
						instance = result;
					}
					LoginRequest body = instance.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					LoginRequest loginRequest = Read(body, source);
					ProtoReader.EndSubItem(token, source);
					LoginRequest loginRequest2 = loginRequest;
					if (loginRequest2 != null)
					{
						instance.Body = loginRequest2;
					}
				}
				else if (field == 2)
				{
					if (instance == null)
					{
						Result<LoginRequest> result2 = (Result<LoginRequest>)BclHelpers.GetUninitializedObject(typeof(Result<LoginRequest>));
						ProtoReader.NoteObject(result2, source);
						instance = result2;
					}
					ErrorDescription error = instance.Error;
					SubItemToken token2 = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token2, source);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						instance.Error = errorDescription2;
					}
				}
				else
				{
					if (instance == null)
					{
						Result<LoginRequest> result3 = (Result<LoginRequest>)BclHelpers.GetUninitializedObject(typeof(Result<LoginRequest>));
						ProtoReader.NoteObject(result3, source);
						instance = result3;
					}
					// Skipping instead of failing lets newer senders add fields after 2 without
					// breaking this reader.
					source.SkipField();
				}
			}
			if (instance == null)
			{
				Result<LoginRequest> result4 = (Result<LoginRequest>)BclHelpers.GetUninitializedObject(typeof(Result<LoginRequest>));
				ProtoReader.NoteObject(result4, source);
				instance = result4;
			}
			return instance;
		}

		/// <summary>
		/// Writes Result&lt;LookupAccountRequest&gt;; StartSubItem is given the body object itself,
		/// and the returned token must reach the matching EndSubItem.
		/// </summary>
		private static void Write(Result<LookupAccountRequest> instance, ProtoWriter dest)
		{
			LookupAccountRequest body = instance.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(body, dest);
				Write(body, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
			ErrorDescription error = instance.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
				Write(error, dest);
				ProtoWriter.EndSubItem(token2, dest);
			}
		}

		/// <summary>
		/// Reads Result&lt;LookupAccountRequest&gt;; all four allocation sites here build the same
		/// kind of uninitialized wrapper, differing only in which field triggered it.
		/// </summary>
		private static Result<LookupAccountRequest> Read(Result<LookupAccountRequest> instance, ProtoReader source)
		{
			int field;
			while ((field = source.ReadFieldHeader()) > 0)
			{
				if (field == 1)
				{
					if (instance == null)
					{
						Result<LookupAccountRequest> result = (Result<LookupAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<LookupAccountRequest>));
						ProtoReader.NoteObject(result, source);
						instance = result;
					}
					LookupAccountRequest body = instance.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					LookupAccountRequest lookupAccountRequest = Read(body, source);
					ProtoReader.EndSubItem(token, source);
					LookupAccountRequest lookupAccountRequest2 = lookupAccountRequest;
					if (lookupAccountRequest2 != null)
					{
						instance.Body = lookupAccountRequest2;
					}
				}
				else if (field == 2)
				{
					if (instance == null)
					{
						Result<LookupAccountRequest> result2 = (Result<LookupAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<LookupAccountRequest>));
						ProtoReader.NoteObject(result2, source);
						instance = result2;
					}
					ErrorDescription error = instance.Error;
					SubItemToken token2 = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token2, source);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						instance.Error = errorDescription2;
					}
				}
				else
				{
					if (instance == null)
					{
						Result<LookupAccountRequest> result3 = (Result<LookupAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<LookupAccountRequest>));
						ProtoReader.NoteObject(result3, source);
						instance = result3;
					}
					source.SkipField();
				}
			}
			// With no fields read, this is the only place the wrapper is created, and it is still
			// registered through NoteObject like the others.
			if (instance == null)
			{
				Result<LookupAccountRequest> result4 = (Result<LookupAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Result<LookupAccountRequest>));
				ProtoReader.NoteObject(result4, source);
				instance = result4;
			}
			return instance;
		}

		/// <summary>
		/// Writes Result&lt;RefreshSessionTokenRequest&gt; with the shared two-field layout,
		/// omitting null members so the reader leaves them at their defaults.
		/// </summary>
		private static void Write(Result<RefreshSessionTokenRequest> instance, ProtoWriter dest)
		{
			RefreshSessionTokenRequest body = instance.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(body, dest);
				// Resolves to the RefreshSessionTokenRequest overload of Write; the enclosing
				// sub-item supplies the length prefix, so that overload writes only the body's own
				// fields.
				Write(body, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
			ErrorDescription error = instance.Error;
			if (error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
				// The error goes through the shared ErrorDescription writer, and EndSubItem then
				// closes field 2, completing the wrapper.
				Write(error, dest);
				ProtoWriter.EndSubItem(token2, dest);
			}
		}
	}
