/*
 * Converts Result wrappers around the login admin request types to and from protocol-buffers form,
 * and writes message headers by their concrete subtype. Each Result is a two-field message: field
 * 1 carries the body and field 2 an ErrorDescription, each as a length-delimited nested message
 * framed by a StartSubItem/EndSubItem pair. The Read overloads loop over field headers until the
 * reader reports 0, create the result lazily without running its constructor, and merge nested
 * data into any body or error already present. The Write overloads emit only non-null fields and
 * hand nested content to the overloads of this class picked by parameter type.
 */
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using Catapult.Services.Login.Protocol.Client.Requests.Admin;
using System;

public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel {
	
	 /// <summary>
	 /// Decodes a Result holding an AdminRemoveIdentityRequest, or merges into obj when the caller
	 /// passes an existing instance. The return value must be used, because obj may be replaced by
	 /// a newly created instance when it arrives null.
	 /// </summary>
	 private static global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest> Read(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>  obj, global::ProtoBuf.ProtoReader reader) {
		int fieldNumber;
		// ReadFieldHeader yields 0 once the current message or sub-item is exhausted, so this loop
		// stops at the end of the enclosing length prefix rather than the end of the whole stream.
		while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
			global::ProtoBuf.SubItemToken subToken;
			switch (fieldNumber) {
			case 1:
				// The instance is created without running any constructor, so fields start at
				// their CLR defaults. NoteObject registers it with the reader before its children
				// are read, so the reader's object tracking sees the parent first.
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)newObj; } 
				// Starting from the current Body makes a repeated field 1 merge into the same
				// body: a stream with field 1 twice yields one body combining both payloads, with
				// later scalar values winning.
				global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest value = obj.Body;
				// StartSubItem reads the length prefix and limits the reader to that many bytes,
				// so the nested Read cannot consume fields that belong to this Result.
				subToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				value = Read(value, reader);
				// EndSubItem checks that the nested read stopped exactly at the sub-item boundary
				// and restores the outer limit; skipping it would leave the reader confined to the
				// inner message.
				global::ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
				var deferredValue = value;
				// A null result from the nested Read leaves any Body already on obj in place.
				if(deferredValue != default(object)) {
					obj.Body = deferredValue;
				}
				continue;
			case 2:
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)newObj; } 
				// Same merge rule as the body: an ErrorDescription already on obj, or one from an
				// earlier field 2, receives the new data instead of being replaced.
				global::Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
				subToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				error = Read(error, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
				var deferredval = error;
				if(deferredval != default(object)) {
					obj.Error = deferredval;
				}
				continue;
			default:
				// Even an unknown field forces the result into existence, so any non-empty message
				// produces a non-null Result.
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)newObj; }
				// Unknown field numbers are skipped by wire type, so data with extra fields added
				// by a newer writer still decodes; those fields are dropped rather than kept.
				reader.SkipField();
				continue;
			}
		}
		// Covers an empty message, where the loop never ran: the caller still receives a Result
		// with Body and Error both null instead of null itself.
		if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)newObj; }
		return obj;
	}

	 /// <summary>
	 /// Encodes a Result holding an AdminSearchUsersByIdentityRequest. A null a throws on the first
	 /// property access, since no guard precedes it.
	 /// </summary>
	 private static void Write(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>  a, global::ProtoBuf.ProtoWriter  b) {
		global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest body = a.Body;
		global::ProtoBuf.SubItemToken tok;
		// A null Body writes nothing for field 1, so absence and null cannot be told apart after a
		// round trip through Read.
		if(body != default(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest)) {
			// WireType.String is the length-delimited type, so the key byte is (1 << 3) | 2 = 10
			// (0x0A), followed by the length of the body's bytes.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
			// Passing the body lets the writer track the instance being written while its nested
			// content is emitted.
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			// EndSubItem writes or patches the length prefix once the nested content size is
			// known; every StartSubItem needs this matching call in the same order.
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
		}
		// Error is written independently of Body, so a Result carrying both produces both fields,
		// body first.
		global::Catapult.Protocol.Internal.ErrorDescription error = a.Error;
		if(error != default(global::Catapult.Protocol.Internal.ErrorDescription)) {
			// Field 2 with the same wire type gives key byte (2 << 3) | 2 = 18 (0x12).
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
			Write(error, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
		}
	}

	 /// <summary>
	 /// Reader for a Result holding an AdminSearchUsersByIdentityRequest; it pairs with the Write
	 /// above, and field numbers 1 and 2 must stay aligned between the two.
	 /// </summary>
	 private static global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest> Read(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>  obj, global::ProtoBuf.ProtoReader reader) {
		int fieldNumber;
		// Fields may arrive in any order. A stream with field 2 before field 1 fills Error first
		// and Body second, with the same outcome.
		while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
			global::ProtoBuf.SubItemToken subToken;
			switch (fieldNumber) {
			case 1:
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)newObj; } 
				global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest value = obj.Body;
				subToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				// Dispatches to the overload whose parameter type is
				// AdminSearchUsersByIdentityRequest, which reads inside the sub-item limit set
				// just above.
				value = Read(value, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
				var deferredValue = value;
				// Assignment happens only after EndSubItem has succeeded, so an exception inside
				// the nested read leaves obj.Body untouched if no body was there before.
				if(deferredValue != default(object)) {
					obj.Body = deferredValue;
				}
				continue;
			case 2:
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)newObj; } 
				global::Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
				subToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				error = Read(error, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
				var deferredval = error;
				if(deferredval != default(object)) {
					obj.Error = deferredval;
				}
				continue;
			default:
				// Lazy creation here means a message made only of unknown fields still returns an
				// empty Result.
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)newObj; }
				reader.SkipField();
				continue;
			}
		}
		// Guarantees a non-null return for zero-length input.
		if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)newObj; }
		return obj;
	}

	 /// <summary>
	 /// Encodes a Result holding an AdminSearchUsersByIdRequest using the same two-field layout:
	 /// body on field 1, error on field 2, each omitted when null.
	 /// </summary>
	 private static void Write(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>  a, global::ProtoBuf.ProtoWriter  b) {
		global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest body = a.Body;
		global::ProtoBuf.SubItemToken tok;
		// Keeping the null check is what lets Read's final fallback produce a Result with a null
		// Body when neither field is present.
		if(body != default(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
		}
		global::Catapult.Protocol.Internal.ErrorDescription error = a.Error;
		if(error != default(global::Catapult.Protocol.Internal.ErrorDescription)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
			Write(error, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
		}
	}

	 /// <summary>
	 /// Reader for a Result holding an AdminSearchUsersByIdRequest; the layout and merge behaviour
	 /// match the other Result readers in this class.
	 /// </summary>
	 private static global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest> Read(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>  obj, global::ProtoBuf.ProtoReader reader) {
		int fieldNumber;
		// A field header with the right number but an unexpected wire type is left to the nested
		// reader and sub-item handling to detect.
		while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
			global::ProtoBuf.SubItemToken subToken;
			switch (fieldNumber) {
			case 1:
				// NoteObject must run before the nested read so the parent is registered ahead of
				// its children.
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)newObj; } 
				global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest value = obj.Body;
				subToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				value = Read(value, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
				var deferredValue = value;
				if(deferredValue != default(object)) {
					obj.Body = deferredValue;
				}
				continue;
			case 2:
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)newObj; } 
				global::Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
				subToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				error = Read(error, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
				var deferredval = error;
				if(deferredval != default(object)) {
					obj.Error = deferredval;
				}
				continue;
			default:
				// Skipping rather than failing keeps decoding tolerant of fields this class does
				// not map.
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)newObj; }
				reader.SkipField();
				continue;
			}
		}
		// With no fields read at all, this is the only place the instance is created.
		if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)newObj; }
		return obj;
	}

	 /// <summary>
	 /// Encodes a Result holding an AdminUpdateAccountBucketRequest; a Result with both Body and
	 /// Error null produces zero bytes.
	 /// </summary>
	 private static void Write(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>  a, global::ProtoBuf.ProtoWriter  b) {
		global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest body = a.Body;
		global::ProtoBuf.SubItemToken tok;
		// Omitting a null body keeps the encoding minimal: a Result holding only an error is just
		// the field 2 key, a length and the error bytes.
		if(body != default(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
		}
		global::Catapult.Protocol.Internal.ErrorDescription error = a.Error;
		if(error != default(global::Catapult.Protocol.Internal.ErrorDescription)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
			Write(error, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
		}
	}

	 /// <summary>
	 /// Reader for a Result holding an AdminUpdateAccountBucketRequest. Passing a non-null obj
	 /// merges the incoming fields into it rather than building a new Result.
	 /// </summary>
	 private static global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest> Read(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>  obj, global::ProtoBuf.ProtoReader reader) {
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
			global::ProtoBuf.SubItemToken subToken;
			switch (fieldNumber) {
			case 1:
				// Creation happens inside each branch so an empty message and a populated one
				// follow the same path to a non-null result.
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)newObj; } 
				global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest value = obj.Body;
				subToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				value = Read(value, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
				var deferredValue = value;
				if(deferredValue != default(object)) {
					obj.Body = deferredValue;
				}
				continue;
			case 2:
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)newObj; } 
				global::Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
				subToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				// Dispatches to the ErrorDescription reader, which sees only the bytes inside this
				// field's length prefix.
				error = Read(error, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
				var deferredval = error;
				if(deferredval != default(object)) {
					obj.Error = deferredval;
				}
				continue;
			default:
				// Unknown fields still cause the Result to be created before they are skipped.
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)newObj; }
				reader.SkipField();
				continue;
			}
		}
		if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)newObj; }
		return obj;
	}

	 /// <summary>
	 /// Encodes a Result holding an AdminUpdateAccountRequest; nested content goes through the
	 /// overloads for the body type and for ErrorDescription.
	 /// </summary>
	 private static void Write(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>  a, global::ProtoBuf.ProtoWriter  b) {
		global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest body = a.Body;
		global::ProtoBuf.SubItemToken tok;
		if(body != default(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
		}
		global::Catapult.Protocol.Internal.ErrorDescription error = a.Error;
		// Error goes on field 2 after the body, so readers that keep the last value of a field see
		// the same outcome whatever order they receive them in.
		if(error != default(global::Catapult.Protocol.Internal.ErrorDescription)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
			Write(error, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
		}
	}

	 /// <summary>
	 /// Reader for a Result holding an AdminUpdateAccountRequest, ending with the same non-null
	 /// guarantee as the other readers.
	 /// </summary>
	 private static global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest> Read(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>  obj, global::ProtoBuf.ProtoReader reader) {
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
			global::ProtoBuf.SubItemToken subToken;
			switch (fieldNumber) {
			case 1:
				// The uninitialized instance skips constructor logic, so any defaults a
				// constructor would set are absent unless the stream supplies them.
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)newObj; } 
				global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest value = obj.Body;
				subToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				value = Read(value, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
				var deferredValue = value;
				if(deferredValue != default(object)) {
					obj.Body = deferredValue;
				}
				continue;
			case 2:
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)newObj; } 
				global::Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
				subToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				error = Read(error, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
				var deferredval = error;
				if(deferredval != default(object)) {
					obj.Error = deferredval;
				}
				continue;
			default:
				// Unmapped fields are discarded once the instance exists.
				if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)newObj; }
				reader.SkipField();
				continue;
			}
		}
		if(obj == default(object)) { object newObj = global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)); global::ProtoBuf.ProtoReader.NoteObject(newObj, reader); obj = (global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)newObj; }
		return obj;
	}

	 /// <summary>
	 /// Writes a MessageHeader by its concrete type: the first subtype that matches is wrapped as a
	 /// nested message under that subtype's own field number, and the method returns, so only one
	 /// envelope is written per call. The checks run in a fixed order, so if one listed type
	 /// derived from another the earlier check would win. Field numbers this large need longer
	 /// keys: fields 2056396 to 31685340 give 4-byte varint keys, and fields from 40969762 upward
	 /// exceed 2^25 and give 5-byte keys.
	 /// </summary>
	 private static void Write(global::Catapult.Protocol.MessageHeader  a, global::ProtoBuf.ProtoWriter  b) {
		global::ProtoBuf.SubItemToken tok;
		// The as cast and the is test agree, so the typed variable is non-null whenever the branch
		// is taken.
		global::Catapult.Protocol.Headers.UserSessionHeader a2 = a as global::Catapult.Protocol.Headers.UserSessionHeader;
		if(a is global::Catapult.Protocol.Headers.UserSessionHeader) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2056396, global::ProtoBuf.WireType.String, b);
			// Null is passed instead of the instance, so the writer does no instance tracking for
			// header sub-items, unlike the Result writers.
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, b);
			Write(a2, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
			// Returning here ensures that only the subtype's envelope is emitted for this header.
			return;
		}
		global::Catapult.Protocol.Headers.RequestTimeHeader a3 = a as global::Catapult.Protocol.Headers.RequestTimeHeader;
		if(a is global::Catapult.Protocol.Headers.RequestTimeHeader) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(28087538, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, b);
			Write(a3, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
			return;
		}
		global::Catapult.Protocol.Headers.CorrelationHeader a4 = a as global::Catapult.Protocol.Headers.CorrelationHeader;
		if(a is global::Catapult.Protocol.Headers.CorrelationHeader) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(31685340, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, b);
			Write(a4, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
			return;
		}
		global::Catapult.Protocol.Headers.DateTimeOverrideHeader a5 = a as global::Catapult.Protocol.Headers.DateTimeOverrideHeader;
		if(a is global::Catapult.Protocol.Headers.DateTimeOverrideHeader) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(40969762, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, b);
			Write(a5, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
			return;
		}
		global::Catapult.Protocol.Headers.OperationHeader a6 = a as global::Catapult.Protocol.Headers.OperationHeader;
		// Each branch writes the same envelope shape with a different key; the reading side must
		// map these same numbers to the same subtypes or headers will come back as the wrong type.
		if(a is global::Catapult.Protocol.Headers.OperationHeader) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(51110556, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, b);
			Write(a6, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
			return;
		}
		global::Catapult.Protocol.Internal.AuthHeader a7 = a as global::Catapult.Protocol.Internal.AuthHeader;
		if(a is global::Catapult.Protocol.Internal.AuthHeader) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(52514095, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, b);
			Write(a7, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
			return;
		}
		global::Catapult.Protocol.Headers.TraceHeader a8 = a as global::Catapult.Protocol.Headers.TraceHeader;
		if(a is global::Catapult.Protocol.Headers.TraceHeader) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(60349934, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, b);
			Write(a8, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
			return;
		}
		global::Catapult.Protocol.Headers.TimestampHeader a9 = a as global::Catapult.Protocol.Headers.TimestampHeader;
		if(a is global::Catapult.Protocol.Headers.TimestampHeader) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(89108981, global::ProtoBuf.WireType.String, b);
			tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, b);
			Write(a9, b);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, b);
			return;
		}
		// Reached only when no listed subtype matched. A plain MessageHeader writes nothing, since
		// it has no fields of its own here, and a null a throws NullReferenceException from
		// GetType.
		if(a.GetType() != typeof(global::Catapult.Protocol.MessageHeader)) {
			// Any other subtype is rejected rather than silently written as the base type, so
			// adding a header subtype requires a new branch above.
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.MessageHeader), a.GetType());
		}
	}

	 
}
