/*
 * Reads and writes protobuf wire data for two login responses, two admin responses and the Message
 * wrapper around each, as overloads of a partial TypeModel class. Each Read overload loops over
 * field headers until the reader returns zero, creates its target lazily without running a
 * constructor, fills the field numbers it knows and skips the rest, and always returns a non-null
 * instance. Each wrapper overload handles only field 1, a length-delimited sub-item holding the
 * body, and passes it to the overload for the body type between paired StartSubItem and EndSubItem
 * calls. Write overloads first reject any runtime type other than the exact declared type, then
 * emit only non-null members.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Merges wire data into value, or into a fresh instance when value is null: field 1 sets
    /// AccountId and field 2 sets SupportId. If a field number repeats, the later string wins.
    /// Properties with no matching field on the wire keep whatever they held before the call.
    /// </summary>
    private static global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse Read(global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse value, ProtoReader source)
	{
		int field;
		// ReadFieldHeader yields 0 at the end of the current message or sub-item, which ends the
		// loop; any positive number is a field to handle.
		while ((field = source.ReadFieldHeader()) > 0)
		{
			string stringValue;
			switch (field)
			{
				case 1:
					// The instance is built only when the first field arrives or the loop ends, so
					// a passed-in object is reused as is. GetUninitializedObject skips
					// constructors, so field initializers and constructor defaults do not run on a
					// fresh instance.
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse));
						// NoteObject registers the new instance with the reader before any of its
						// fields are filled.
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					stringValue = source.ReadString();
					// A null result leaves the existing AccountId untouched instead of clearing
					// it.
					if (stringValue != null) value.AccountId = stringValue;
					break;
				case 2:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					stringValue = source.ReadString();
					if (stringValue != null) value.SupportId = stringValue;
					break;
				default:
					// Unknown field numbers are still consumed with SkipField so the reader stays
					// aligned on the next header; an unknown field alone is enough to create the
					// instance.
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					source.SkipField();
					break;
			}
		}
		// Reached when the input held no fields at all, so an empty message still yields a
		// non-null object.
		if (value == null)
		{ // virtual ctor
			global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse));
			ProtoReader.NoteObject(__newInst, source);
			value = __newInst;
		}
		return value;
	}
	/// <summary>
	/// Emits the wrapper as at most one field: the body as field 1 with wire type String, which is
	/// length-delimited. message must be non-null, because GetType is called on it first.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> message, ProtoWriter dest)
	{
		// The match must be exact, so a subclass of the wrapper is rejected through
		// ThrowUnexpectedSubtype rather than written with the wrapper's layout.
		if (message.GetType() != (typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>), message.GetType());
		}
		global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse value = message.Body;
		// A null Body writes nothing, so reading the result back returns a wrapper whose Body was
		// never set.
		if (value != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			// StartSubItem opens the length-prefixed block and EndSubItem closes it once the
			// body's own fields are written; the two calls must stay paired around the nested
			// Write.
			SubItemToken token = ProtoWriter.StartSubItem(value, dest);
			Write(value, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
    /// <summary>
    /// Reads field 1 as a nested body and passes the current Body in, so a second field-1
    /// occurrence merges into the same body instead of replacing it.
    /// </summary>
    private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse body;
			switch (field)
			{
				case 1:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> __newInst = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					body = value.Body;
					{
						// StartSubItem limits the reader to the body's length, so the nested
						// Read's ReadFieldHeader returns 0 at the end of the body rather than
						// running on into the wrapper's later fields.
						SubItemToken st = ProtoReader.StartSubItem(source);
						body = Read(body, source);
						ProtoReader.EndSubItem(st, source);
					}
					// The nested Read above never returns null, so Body is always assigned once
					// field 1 appears.
					if (body != null) value.Body = body;
					break;
				default:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> __newInst = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					source.SkipField();
					break;
			}
		}
		if (value == null)
		{ // virtual ctor
			global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> __newInst = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>));
			ProtoReader.NoteObject(__newInst, source);
			value = __newInst;
		}
		return value;
	}
	/// <summary>
	/// Writes field numbers in ascending order: strings 1, 2 and 4 to 7 only when non-null, field 3
	/// once per Roles element, and field 8 once per ExtraIdentities entry. Only null is tested for
	/// the plain string fields, so an empty string is still written.
	/// </summary>
	private static void Write(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse message, ProtoWriter dest)
	{
		if (message.GetType() != (typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse), message.GetType());
		}
		{
			string value = (string)message.SessionToken;
			if (value != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				ProtoWriter.WriteString(value, dest);
			}
		}
		{
			string value = (string)message.AccountId;
			if (value != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				ProtoWriter.WriteString(value, dest);
			}
		}
		{
			// Each Roles element becomes its own field-3 record, which matches the reader's loop
			// over repeated field-3 headers. Null elements are dropped, so ["a", null, "b"] is
			// read back as a two-element array.
			string[] value = (string[])message.Roles;
			if (value != null)
			{
				for (int i = 0; i < value.Length; i++)
				{
					string item = value[i];
					if (item != null)
					{
						ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
						ProtoWriter.WriteString(item, dest);
					}
				}
			}
		}
		{
			string value = (string)message.ContentUrl;
			if (value != null)
			{
				ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
				ProtoWriter.WriteString(value, dest);
			}
		}
		{
			string value = (string)message.ContentVersion;
			if (value != null)
			{
				ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
				ProtoWriter.WriteString(value, dest);
			}
		}
		{
			string value = (string)message.ContentEtag;
			if (value != null)
			{
				ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
				ProtoWriter.WriteString(value, dest);
			}
		}
		{
			string value = (string)message.AnalyticsId;
			if (value != null)
			{
				ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
				ProtoWriter.WriteString(value, dest);
			}
		}
		{
			// Each dictionary entry is written as a field-8 sub-item, with the key as field 1 and
			// the value as field 2, which is the entry layout the reader's case 8 expects.
			Dictionary<string, string> dict = (Dictionary<string, string>)message.ExtraIdentities;
			if (dict != null)
			{
				Dictionary<string, string>.Enumerator iter = dict.GetEnumerator();
				try
				{
					while (iter.MoveNext())
					{
						ProtoWriter.WriteFieldHeader(8, WireType.String, dest);
						// The entry sub-item wraps no object of its own, so null is passed where
						// the body writers pass value.
						SubItemToken token2 = ProtoWriter.StartSubItem(null, dest);
						{
							const string key = "";
							string value = (string)iter.Current.Key;
							// Empty keys and values are left out of the entry. The reader starts
							// both as empty strings, so they still come back as empty strings: a
							// pair with an empty key and value "x" is written as field 2 only and
							// read back unchanged.
							if (value != null && value != key)
							{
								ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
								ProtoWriter.WriteString(value, dest);
							}
						}
						{
							const string value = "";
							string value2 = (string)iter.Current.Value;
							if (value2 != null && value2 != value)
							{
								ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
								ProtoWriter.WriteString(value2, dest);
							}
						}
						ProtoWriter.EndSubItem(token2, dest);
					}
				}
				finally { Dictionary<string, string>.Enumerator enumerator = iter; ((IDisposable)enumerator).Dispose(); }
			}
		}
	}
	/// <summary>
	/// Follows the same merge pattern as the LookupAccountResponse reader and adds an array field
	/// and a map field. String fields overwrite, Roles appends, and ExtraIdentities adds or
	/// replaces entries.
	/// </summary>
	private static global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse Read(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			string stringValue;
			switch (field)
			{
				case 1:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					stringValue = source.ReadString();
					if (stringValue != null) value.SessionToken = stringValue;
					break;
				case 2:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					stringValue = source.ReadString();
					if (stringValue != null) value.AccountId = stringValue;
					break;
				case 3:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					// Roles is grown rather than replaced: the existing array is copied first and
					// the newly read strings are placed after it.
					string[] rolesTmp = value.Roles;
					{
						List<string> tmpList = new List<string>();
						// FieldNumber is the current field, 3. TryReadFieldHeader consumes the
						// next header only if it carries that same number, so a run of adjacent
						// field-3 records is gathered in one pass and any other header is left for
						// the outer loop.
						int field2 = source.FieldNumber;
						do
						{
							// The list keeps wire order, so roles come back in the order they were
							// written.
							tmpList.Add(source.ReadString());
						}
						while (source.TryReadFieldHeader(field2));
						// A null Roles counts as length 0. Example: an existing Roles of two
						// strings plus a run of three incoming gives count 2 and a new array of 5,
						// with the old strings at indices 0 to 1 and the new ones at 2 to 4.
						int count = (rolesTmp == null) ? 0 : rolesTmp.Length;
						string[] arr = new string[count + tmpList.Count];
						if (count != 0) (rolesTmp).CopyTo(arr, 0);
						tmpList.CopyTo(arr, count);
						rolesTmp = arr;
					}
					// rolesTmp is never null at this point because arr was just assigned to it, so
					// Roles is replaced by the combined array.
					if (rolesTmp != null) value.Roles = rolesTmp;
					break;
				case 4:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					stringValue = source.ReadString();
					if (stringValue != null) value.ContentUrl = stringValue;
					break;
				case 5:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					stringValue = source.ReadString();
					if (stringValue != null) value.ContentVersion = stringValue;
					break;
				case 6:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					stringValue = source.ReadString();
					if (stringValue != null) value.ContentEtag = stringValue;
					break;
				case 7:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					stringValue = source.ReadString();
					if (stringValue != null) value.AnalyticsId = stringValue;
					break;
				case 8:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					// The map is created and attached on first use, so ExtraIdentities stays null
					// if no field 8 arrives, and any entries it already holds are kept.
					Dictionary<string, string> dictTmp = value.ExtraIdentities;
					if (dictTmp == null)
					{
						dictTmp = new Dictionary<string, string>();
						value.ExtraIdentities = dictTmp;
					}
					do
					{
						// Key and value start as empty strings, so an entry that lacks field 1 or
						// field 2 is stored with an empty string rather than null.
						string key2 = ""; string mapValue = "";
						SubItemToken token2 = ProtoReader.StartSubItem(source);
						// This reuses the outer field variable. The inner loop leaves it at 0,
						// which is harmless because the outer loop reads a fresh header next.
						while ((field = source.ReadFieldHeader()) > 0)
						{
							switch (field)
							{
								case 1:
									key2 = source.ReadString();
									break;
								case 2:
									mapValue = source.ReadString();
									break;
								default:
									// Unknown fields inside an entry are skipped, so extra entry
									// members do not break reading.
									source.SkipField();
									break;
							}
						}
						// EndSubItem must follow the inner loop so the reader resumes in the outer
						// message after the entry's length.
						ProtoReader.EndSubItem(token2, source);
						// The indexer adds or overwrites, so a duplicate key later in the stream
						// replaces the earlier value instead of throwing.
						dictTmp[key2] = mapValue;
					} while (source.TryReadFieldHeader(8));
					break;
				default:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					source.SkipField();
					break;
			}
		}
		if (value == null)
		{ // virtual ctor
			global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse));
			ProtoReader.NoteObject(__newInst, source);
			value = __newInst;
		}
		return value;
	}
	/// <summary>
	/// Uses the same wrapper layout as the LookupAccountResponse wrapper. The body goes out as
	/// length-delimited field 1 through the SessionTokenResponse writer above, and nothing is
	/// written when Body is null.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> message, ProtoWriter dest)
	{
		if (message.GetType() != (typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>), message.GetType());
		}
		global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse value = message.Body;
		if (value != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(value, dest);
			Write(value, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
    /// <summary>
    /// Mirrors the LookupAccountResponse wrapper reader but delegates to the SessionTokenResponse
    /// reader. Repeated field-1 bodies therefore merge, appending Roles and adding map entries
    /// across occurrences.
    /// </summary>
    private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse body;
			switch (field)
			{
				case 1:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> __newInst = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					body = value.Body;
					{
						SubItemToken st = ProtoReader.StartSubItem(source);
						body = Read(body, source);
						ProtoReader.EndSubItem(st, source);
					}
					if (body != null) value.Body = body;
					break;
				default:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> __newInst = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					source.SkipField();
					break;
			}
		}
		if (value == null)
		{ // virtual ctor
			global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> __newInst = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>));
			ProtoReader.NoteObject(__newInst, source);
			value = __newInst;
		}
		return value;
	}

	/// <summary>
	/// No members of AdminMigrateDeviceIdsResponse are serialized here: after the exact-type check
	/// nothing is written, so its encoded form is zero bytes long.
	/// </summary>
	private static void Write(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse message, ProtoWriter dest)
	{
		if (message.GetType() != (typeof(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse)))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse), message.GetType());
		}
	}
	/// <summary>
	/// Every field is skipped, so the result always has no members set from the wire, whatever the
	/// input contains; it is the passed-in instance or a fresh one.
	/// </summary>
	private static global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse Read(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				default:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					source.SkipField();
					break;
			}
		}
		if (value == null)
		{ // virtual ctor
			global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse));
			ProtoReader.NoteObject(__newInst, source);
			value = __newInst;
		}
		return value;
	}
	/// <summary>
	/// A non-null Body still produces a field-1 header followed by a zero length, even though the
	/// body writes nothing. This lets the reader tell a present body from an absent one.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> message, ProtoWriter dest)
	{
		if (message.GetType() != (typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>), message.GetType());
		}
		global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse value = message.Body;
		if (value != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(value, dest);
			Write(value, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
    /// <summary>
    /// Field 1 still goes through the body reader, which consumes the empty or unknown-field body
    /// and returns an instance, so Body becomes non-null whenever field 1 is present.
    /// </summary>
    private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse body;
			switch (field)
			{
				case 1:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> __newInst = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					body = value.Body;
					{
						SubItemToken st = ProtoReader.StartSubItem(source);
						body = Read(body, source);
						ProtoReader.EndSubItem(st, source);
					}
					if (body != null) value.Body = body;
					break;
				default:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> __newInst = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					source.SkipField();
					break;
			}
		}
		if (value == null)
		{ // virtual ctor
			global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> __newInst = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>));
			ProtoReader.NoteObject(__newInst, source);
			value = __newInst;
		}
		return value;
	}

	/// <summary>
	/// Like the migrate-device-ids writer, this only checks the runtime type and writes no fields.
	/// </summary>
	private static void Write(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse message, ProtoWriter dest)
	{
		if (message.GetType() != (typeof(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse)))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse), message.GetType());
		}
	}
	/// <summary>
	/// Skips every field and returns either the passed-in instance unchanged or a fresh one when
	/// value is null.
	/// </summary>
	private static global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse Read(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				default:
					if (value == null)
					{ // virtual ctor
						global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse));
						ProtoReader.NoteObject(__newInst, source);
						value = __newInst;
					}
					source.SkipField();
					break;
			}
		}
		if (value == null)
		{ // virtual ctor
			global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse __newInst = (global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse));
			ProtoReader.NoteObject(__newInst, source);
			value = __newInst;
		}
		return value;
	}
	/// <summary>
	/// Wraps the field-less body as field 1. A null Body writes nothing; otherwise the output is a
	/// header and a zero-length sub-item.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse> message, ProtoWriter dest)
	{
		if (message.GetType() != (typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>), message.GetType());
		}
		global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse value = message.Body;
		if (value != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(value, dest);
			Write(value, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
}
