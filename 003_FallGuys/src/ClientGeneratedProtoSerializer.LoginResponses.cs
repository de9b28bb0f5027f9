/*
 * Converts several login-service response types, and the generic message wrapper around each one,
 * to and from the protocol-buffer wire format using protobuf-net's ProtoWriter and ProtoReader.
 * Each type has a Write/Read pair. A wrapper's Write calls the body's Write inside a
 * length-delimited field 1, and its Read calls the body's Read, so whole objects are built by this
 * recursion. The Read methods share one pattern: loop over field headers, create the target object
 * lazily, dispatch on the field number, and skip unknown fields. A StartSubItem call must always
 * be paired with EndSubItem around the nested Write or Read it brackets.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;
using ProtoBuf.Meta;
using global::FallGuys.Gateway.Protocol;
using global::FallGuys.Common.Targeting.Protocol;
using global::Catapult.Services.Gateway.Protocol;
using global::Catapult.Modules.Items.Protocol;
using global::FallGuys.Player.Protocol;
using global::FallGuys.Lobby.Protocol;
using global::FallGuys.Store.Protocol;
using global::FallGuys.Match.Protocol;
using global::Catapult.Services.Login.Protocol;
using global::Catapult.Protocol;
	public sealed partial class ClientGeneratedProtoSerializer : TypeModel
	{
		/// <summary>
		/// Emits every account as its own field 1 entry, followed by Total as field 2. Example: two
		/// accounts and Total 2 produce tag 0x0A, a length and the first account; tag 0x0A, a
		/// length and the second account; then tag 0x10 and the varint 2.
		/// </summary>
		private static void Write(global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse instance, ProtoWriter writer)
		{
			// Rejects derived types, because only the properties of this exact type are written
			// and any extra state a subclass carries would be silently lost.
			if (instance.GetType() != typeof(global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse), instance.GetType());
			List<global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> accounts = instance.Accounts;
			// A null list writes no field 1 entries, which the reader cannot tell apart from an
			// empty list.
			if (accounts != null)
			{
				List<global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>.Enumerator enumerator = accounts.GetEnumerator();
				using (enumerator)
				{
					while (enumerator.MoveNext())
					{
						global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse item = enumerator.Current;
						// Each element gets its own header. The repeated field is not packed,
						// because packing applies only to scalar values and not to nested
						// messages.
						ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
						// StartSubItem and EndSubItem bracket the nested message so that its
						// length prefix covers exactly the bytes the recursive Write emits.
						SubItemToken token = ProtoWriter.StartSubItem(item, writer);
						ClientGeneratedProtoSerializer.Write(item, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
			}
			// Total is written unconditionally, so even 0 costs two bytes. A negative value
			// encoded through WriteInt32 as a varint takes ten bytes.
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteInt32(instance.Total, writer);
		}
		/// <summary>
		/// Builds an AccountsResponse from the current message or sub-item. When the caller passes
		/// an existing instance, incoming fields are merged into it instead of replacing it.
		/// </summary>
		private static global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse Read(global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse instance, ProtoReader reader)
		{
			int field;
			// ReadFieldHeader returns 0 at the end of the message or of the enclosing sub-item,
			// which ends the loop.
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
				case 1:
					{
						// The object is created only when the first field arrives, so a
						// caller-supplied instance is reused and never overwritten.
						if (instance == null)
						{
							// GetUninitializedObject runs no constructor, so every property starts
							// at its default value, such as a null list and a Total of 0.
							instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse)));
							// NoteObject registers the new object with the reader so that
							// reference-tracked data can point back to it.
							ProtoReader.NoteObject(instance, reader);
						}
						List<global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> accounts = instance.Accounts;
						List<global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> existing = accounts;
						// If the property already holds a list, incoming elements are appended to
						// it rather than replacing it, which is the merge behaviour of repeated
						// fields.
						if (accounts == null)
							accounts = new List<global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>();
						// The field number is captured so that the loop below keeps consuming only
						// consecutive entries with this same number.
						int fieldNumber = reader.FieldNumber;
						do
						{
							List<global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> list = accounts;
							SubItemToken token = ProtoReader.StartSubItem(reader);
							// Each element is read into a fresh object (null is passed), so
							// elements never merge into one another.
							global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse element = ClientGeneratedProtoSerializer.Read((global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)null, reader);
							ProtoReader.EndSubItem(token, reader);
							list.Add(element);
						}
						while (reader.TryReadFieldHeader(fieldNumber));
						// The property is set only when a new list was created here. A list that
						// already existed was filled in place and needs no assignment.
						existing = ((existing == accounts) ? null : accounts);
						if (existing != null)
						{
							instance.Accounts = existing;
						}
						continue;
					}
				case 2:
					{
						if (instance == null)
						{
							instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse)));
							ProtoReader.NoteObject(instance, reader);
						}
						// If field 2 appears more than once, each occurrence overwrites the
						// previous value, so the last one wins.
						int total = reader.ReadInt32();
						instance.Total = total;
						continue;
					}
				}
				// Unknown field numbers still cause the object to be created and are then skipped,
				// so newer senders with extra fields remain readable.
				if (instance == null)
				{
					instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse)));
					ProtoReader.NoteObject(instance, reader);
				}
				reader.SkipField();
			}
			// An empty payload still yields a default object rather than null, and the wrapper
			// Read depends on that.
			if (instance == null)
			{
				instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse)));
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}
		/// <summary>
		/// Writes the wrapper's Body as a nested message in field 1. The wrapper has no other
		/// fields here.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse> instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>), instance.GetType());
			global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse body = instance.Body;
			// With a null body nothing at all is written, and reading the result back gives a
			// wrapper whose Body keeps its default value.
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		/// <summary>
		/// Reads the wrapper, delegating field 1 to the body's Read and skipping every other field
		/// number.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse> instance, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
				case 1:
					{
						if (instance == null)
						{
							instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)));
							ProtoReader.NoteObject(instance, reader);
						}
						// The current body is passed in, so a second field 1 entry merges into the
						// body already read instead of replacing it.
						global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse body = instance.Body;
						SubItemToken token = ProtoReader.StartSubItem(reader);
						global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse read = ClientGeneratedProtoSerializer.Read(body, reader);
						ProtoReader.EndSubItem(token, reader);
						global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse value = read;
						// The body Read above always returns an object, so Body is set whenever
						// field 1 is present.
						if (value != null)
						{
							instance.Body = value;
						}
						continue;
					}
				}
				if (instance == null)
				{
					instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)));
					ProtoReader.NoteObject(instance, reader);
				}
				reader.SkipField();
			}
			if (instance == null)
			{
				instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)));
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}
		/// <summary>
		/// The response carries no properties on the wire. Only the exact-type check runs, and the
		/// encoded body has zero length.
		/// </summary>
		private static void Write(global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse), instance.GetType());
		}
		/// <summary>
		/// Every incoming field is skipped. The result is always an object with default property
		/// values, whether the payload is empty or not.
		/// </summary>
		private static global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse Read(global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse instance, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				if (instance == null)
				{
					instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse)));
					ProtoReader.NoteObject(instance, reader);
				}
				reader.SkipField();
			}
			if (instance == null)
			{
				instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse)));
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}
		/// <summary>
		/// Nests the empty body in field 1. A present but empty body costs two bytes, tag 0x0A and
		/// length 0, while a null body costs none.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse> instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>), instance.GetType());
			global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse body = instance.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		/// <summary>
		/// Same wrapper pattern as the other Read methods: field 1 is merged into the existing body
		/// and all other fields are skipped.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse> instance, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
				case 1:
					{
						if (instance == null)
						{
							instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)));
							ProtoReader.NoteObject(instance, reader);
						}
						global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse body = instance.Body;
						SubItemToken token = ProtoReader.StartSubItem(reader);
						global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse read = ClientGeneratedProtoSerializer.Read(body, reader);
						ProtoReader.EndSubItem(token, reader);
						global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse value = read;
						if (value != null)
						{
							instance.Body = value;
						}
						continue;
					}
				}
				if (instance == null)
				{
					instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)));
					ProtoReader.NoteObject(instance, reader);
				}
				reader.SkipField();
			}
			if (instance == null)
			{
				instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)));
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}
		/// <summary>
		/// Writes each identity as a separate field 1 entry. This is the same layout as the account
		/// list, minus the trailing count.
		/// </summary>
		private static void Write(global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse), instance.GetType());
			List<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> identities = instance.Identities;
			// A null list and an empty list both produce no output.
			if (identities != null)
			{
				List<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>.Enumerator enumerator = identities.GetEnumerator();
				using (enumerator)
				{
					while (enumerator.MoveNext())
					{
						global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse item = enumerator.Current;
						ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(item, writer);
						ClientGeneratedProtoSerializer.Write(item, writer);
						ProtoWriter.EndSubItem(token, writer);
					}
				}
			}
		}
		/// <summary>
		/// Reads repeated field 1 entries into the Identities list, reusing a list already present
		/// on the instance.
		/// </summary>
		private static global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse Read(global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse instance, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
				case 1:
					{
						if (instance == null)
						{
							instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse)));
							ProtoReader.NoteObject(instance, reader);
						}
						// Capturing the original reference is what lets the comparison below
						// decide whether the property must be assigned.
						List<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> identities = instance.Identities;
						List<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> existing = identities;
						if (identities == null)
							identities = new List<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>();
						int fieldNumber = reader.FieldNumber;
						do
						{
							List<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> list = identities;
							SubItemToken token = ProtoReader.StartSubItem(reader);
							// A null is passed, so each identity is created fresh by the
							// IdentityResponse Read.
							global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse element = ClientGeneratedProtoSerializer.Read((global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)null, reader);
							ProtoReader.EndSubItem(token, reader);
							list.Add(element);
						}
						while (reader.TryReadFieldHeader(fieldNumber));
						// If Identities already returned a list, the elements were appended to it
						// and no assignment happens. If it was null, the new list is stored.
						existing = ((existing == identities) ? null : identities);
						if (existing != null)
						{
							instance.Identities = existing;
						}
						continue;
					}
				}
				if (instance == null)
				{
					instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse)));
					ProtoReader.NoteObject(instance, reader);
				}
				reader.SkipField();
			}
			if (instance == null)
			{
				instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse)));
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}
		/// <summary>
		/// Wraps an IdentitiesResponse body in field 1 as a length-delimited sub-message.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse> instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>), instance.GetType());
			global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse body = instance.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		/// <summary>
		/// Reads the wrapper by merging field 1 into the current Body through the
		/// IdentitiesResponse Read.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse> instance, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
				case 1:
					{
						if (instance == null)
						{
							instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)));
							ProtoReader.NoteObject(instance, reader);
						}
						global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse body = instance.Body;
						SubItemToken token = ProtoReader.StartSubItem(reader);
						global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse read = ClientGeneratedProtoSerializer.Read(body, reader);
						ProtoReader.EndSubItem(token, reader);
						global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse value = read;
						if (value != null)
						{
							instance.Body = value;
						}
						continue;
					}
				}
				if (instance == null)
				{
					instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)));
					ProtoReader.NoteObject(instance, reader);
				}
				reader.SkipField();
			}
			if (instance == null)
			{
				instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)));
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}
		/// <summary>
		/// Writes four optional strings as fields 1 to 4 in that order. Each is omitted when null.
		/// </summary>
		private static void Write(global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse), instance.GetType());
			string type = instance.Type;
			// Only null is skipped. An empty string is still written, as the header followed by a
			// zero length, so it reads back as empty rather than unset.
			if (type != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				ProtoWriter.WriteString(type, writer);
			}
			string token = instance.Token;
			if (token != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				ProtoWriter.WriteString(token, writer);
			}
			string id = instance.Id;
			if (id != null)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				ProtoWriter.WriteString(id, writer);
			}
			string accountId = instance.AccountId;
			if (accountId != null)
			{
				ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
				ProtoWriter.WriteString(accountId, writer);
			}
		}
		/// <summary>
		/// Fields may arrive in any order because each case sets only its own property. Unknown
		/// numbers are skipped after the object is created.
		/// </summary>
		private static global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse Read(global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse instance, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
				case 1:
					{
						if (instance == null)
						{
							instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)));
							ProtoReader.NoteObject(instance, reader);
						}
						// The null check keeps a value already on a caller-supplied instance if
						// ReadString ever yields null. A repeated field number overwrites the
						// earlier value.
						string type = reader.ReadString();
						if (type != null)
						{
							instance.Type = type;
						}
						continue;
					}
				case 2:
					{
						if (instance == null)
						{
							instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)));
							ProtoReader.NoteObject(instance, reader);
						}
						// Token is field 2. Swapping field numbers between Write and Read would
						// silently misassign values, since all four fields are strings with the
						// same wire type.
						string token = reader.ReadString();
						if (token != null)
						{
							instance.Token = token;
						}
						continue;
					}
				case 3:
					{
						if (instance == null)
						{
							instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)));
							ProtoReader.NoteObject(instance, reader);
						}
						string id = reader.ReadString();
						if (id != null)
						{
							instance.Id = id;
						}
						continue;
					}
				case 4:
					{
						if (instance == null)
						{
							instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)));
							ProtoReader.NoteObject(instance, reader);
						}
						string accountId = reader.ReadString();
						if (accountId != null)
						{
							instance.AccountId = accountId;
						}
						continue;
					}
				}
				// Reached only for field numbers other than 1 to 4.
				if (instance == null)
				{
					instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)));
					ProtoReader.NoteObject(instance, reader);
				}
				reader.SkipField();
			}
			// A message with no fields still returns an object whose four strings are at their
			// default values.
			if (instance == null)
			{
				instance = ((global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)));
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}
		/// <summary>
		/// Puts a single IdentityResponse body in field 1 of the wrapper.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>), instance.GetType());
			global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse body = instance.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		/// <summary>
		/// Merges field 1 into the existing Body through the IdentityResponse Read and skips
		/// everything else.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> instance, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
				case 1:
					{
						if (instance == null)
						{
							instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)));
							ProtoReader.NoteObject(instance, reader);
						}
						global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse body = instance.Body;
						SubItemToken token = ProtoReader.StartSubItem(reader);
						// The sub-item bounds stop the body's field loop at the end of its
						// length-delimited region, so the body Read cannot consume the wrapper's
						// later fields.
						global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse read = ClientGeneratedProtoSerializer.Read(body, reader);
						ProtoReader.EndSubItem(token, reader);
						global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse value = read;
						if (value != null)
						{
							instance.Body = value;
						}
						continue;
					}
				}
				if (instance == null)
				{
					instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)));
					ProtoReader.NoteObject(instance, reader);
				}
				reader.SkipField();
			}
			if (instance == null)
			{
				instance = ((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)));
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}
		/// <summary>
		/// Writes AccountId as field 1 and SupportId as field 2, each omitted when null. As in the
		/// identity writer, an empty string is still emitted.
		/// </summary>
		private static void Write(global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse), instance.GetType());
			string accountId = instance.AccountId;
			if (accountId != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				ProtoWriter.WriteString(accountId, writer);
			}
			string supportId = instance.SupportId;
			if (supportId != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				ProtoWriter.WriteString(supportId, writer);
			}
		}
	}
