/*
 * Serializes and deserializes Result envelopes that wrap ranked-mode and profile payloads to and
 * from the protobuf wire format, as part of a TypeModel. On the wire an envelope has at most two
 * members: Body as field 1 and Error as field 2, each nested as a length-delimited sub-message.
 * The Write methods emit whichever member is non-null and hand its content to the Write overload
 * chosen by that member's static type. The Read methods walk field headers, create the envelope
 * lazily without running constructors, pass each nested member to the matching Read overload
 * between StartSubItem and EndSubItem, and skip unrecognised fields. Every Read returns a non-null
 * envelope, even for an empty message.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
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
using FallGuys.Player.Protocol.Client.Profile;
using FallGuys.Player.Protocol.Client.RankedMode;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Store.Protocol.Client;

#pragma warning disable CS1591

	public sealed partial class ClientGeneratedProtoSerializer : TypeModel {
		
		/// <summary>
		/// Merges fields from the reader into obj, or into a new envelope if obj is null, and
		/// returns the result. If Body or Error appears twice in the stream, the second occurrence
		/// is merged into the first, because the value already held is passed back into the nested
		/// Read.
		/// </summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery> obj, ProtoReader reader)
		{
			int field;
			// ReadFieldHeader returns 0 at the end of the current message or sub-message, which
			// ends the loop. The field numbers must match the Write side, where 1 is Body and 2 is
			// Error. With wire type 2 (length-delimited), field 1 has the header byte (1 << 3) | 2
			// = 10 and field 2 has (2 << 3) | 2 = 18.
			while ((field = reader.ReadFieldHeader()) > 0) switch(field) {
				case 1: {
					var envelope = obj;
					if(envelope == null) {
						// GetUninitializedObject creates the instance without calling any
						// constructor, so every field starts at its default value and no field
						// initializers run.
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>));
						// The new instance is registered with the reader as soon as it exists,
						// before any nested member is read into it.
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					// The current Body is passed in so the nested Read can merge into it rather
					// than start from nothing.
					var oldval = envelope.Body;
					// StartSubItem reads the length prefix and limits reading to that many bytes.
					// The returned token must reach EndSubItem, which restores the enclosing
					// message's limit. Without that call, later fields of this envelope would be
					// read against the wrong boundary.
					var token = ProtoReader.StartSubItem(reader);
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					// A null result leaves any existing Body in place instead of clearing it.
					if(newval != null) envelope.Body = newval;
					continue;
				}
				case 2: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					// Error follows the same steps as Body but under field 2. If the stream
					// contains both fields, both members end up set.
					var oldval = envelope.Error;
					var token = ProtoReader.StartSubItem(reader);
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					if(newval != null) envelope.Error = newval;
					continue;
				}
				default: {
					if(obj == null) {
						// An unrecognised field still forces the envelope into existence, so the
						// caller gets an object even when every field was skipped.
						obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>));
						ProtoReader.NoteObject(obj, reader);
					}
					// SkipField consumes the field's payload according to its wire type. Fields
					// this code does not know about are therefore passed over instead of failing
					// the read.
					reader.SkipField();
					continue;
				}
			}
			// Reached when the input held no fields at all, for example a zero-length sub-message.
			// The method then returns an empty envelope with Body and Error both null, never null
			// itself.
			if(obj == null) {
				obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>));
				ProtoReader.NoteObject(obj, reader);
			}
			return obj;
		}
		/// <summary>
		/// Writes Body as field 1 and Error as field 2 and leaves out any member that is null. An
		/// envelope with both members null produces zero bytes, which the matching Read turns back
		/// into an empty envelope.
		/// </summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto> obj, ProtoWriter writer)
		{
			var __item = obj.Body;
			if(__item != null)
			{
				// WireType.String means length-delimited, the wire type used for nested messages;
				// it does not mean the payload is text.
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				// StartSubItem and EndSubItem must bracket exactly one nested Write, so that the
				// length prefix covers exactly the nested content. The token ties the two calls to
				// the same sub-item.
				var token = ProtoWriter.StartSubItem(__item, writer);
				// This call resolves to the Write overload for the body's static type; it is not
				// recursion into this method.
				Write(__item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
			var __error = obj.Error;
			if(__error != null)
			{
				// Error gets its own field number so Read can tell it apart from Body. Nothing
				// here prevents writing both when both are non-null.
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				var token = ProtoWriter.StartSubItem(__error, writer);
				Write(__error, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		/// <summary>
		/// Has the same shape as the other Read methods. Field 1 merges into Body, field 2 into
		/// Error, any other field is skipped, and an envelope is returned whatever the input.
		/// </summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto> obj, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) switch(field) {
				case 1: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Body;
					var token = ProtoReader.StartSubItem(reader);
					// This call resolves to the Read overload for the Body's type. That overload
					// receives the old value and may return it, or a new instance if it was null.
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					if(newval != null) envelope.Body = newval;
					continue;
				}
				case 2: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Error;
					var token = ProtoReader.StartSubItem(reader);
					// The Error overload runs inside its own sub-item limit, so it cannot read
					// past the bytes that belong to field 2.
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					if(newval != null) envelope.Error = newval;
					continue;
				}
				default: {
					// The envelope is created before the unknown field is skipped, matching the
					// behaviour of cases 1 and 2.
					if(obj == null) {
						obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>));
						ProtoReader.NoteObject(obj, reader);
					}
					reader.SkipField();
					continue;
				}
			}
			// With no fields present, this is the only place the envelope is created.
			if(obj == null) {
				obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>));
				ProtoReader.NoteObject(obj, reader);
			}
			return obj;
		}
		/// <summary>
		/// Writes the envelope for RankedScoreDto in the same layout as the other Write methods:
		/// Body in field 1, Error in field 2, each only when non-null. Writing Body first does not
		/// matter to Read, which dispatches on each header as it arrives.
		/// </summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto> obj, ProtoWriter writer)
		{
			var __item = obj.Body;
			if(__item != null)
			{
				// The header is written only inside the null check. A null Body therefore leaves
				// no trace on the wire, rather than being written as an empty sub-message.
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				var token = ProtoWriter.StartSubItem(__item, writer);
				Write(__item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
			var __error = obj.Error;
			if(__error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				var token = ProtoWriter.StartSubItem(__error, writer);
				Write(__error, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		/// <summary>
		/// Reads an envelope whose Body is a RankedScoreDto. A caller may pass an existing envelope
		/// to merge into; fields missing from the stream keep their current values.
		/// </summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto> obj, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) switch(field) {
				case 1: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Body;
					var token = ProtoReader.StartSubItem(reader);
					// If the stream is truncated inside the sub-item, the failure is raised by the
					// reader rather than by this method.
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					// Only a non-null result is assigned, so a Body already on the envelope is
					// never cleared by this step.
					if(newval != null) envelope.Body = newval;
					continue;
				}
				case 2: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Error;
					var token = ProtoReader.StartSubItem(reader);
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					if(newval != null) envelope.Error = newval;
					continue;
				}
				default: {
					if(obj == null) {
						obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>));
						ProtoReader.NoteObject(obj, reader);
					}
					reader.SkipField();
					continue;
				}
			}
			if(obj == null) {
				obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>));
				ProtoReader.NoteObject(obj, reader);
			}
			return obj;
		}
		/// <summary>
		/// Writes the envelope for RankedScoresDto. The nested Write for each member sees only that
		/// member, and its output is wrapped by the sub-item calls.
		/// </summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto> obj, ProtoWriter writer)
		{
			var __item = obj.Body;
			if(__item != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				var token = ProtoWriter.StartSubItem(__item, writer);
				Write(__item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
			var __error = obj.Error;
			if(__error != null)
			{
				// Field 2 with wire type String gives the header byte 18, the value that Read's
				// case 2 dispatches on.
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				var token = ProtoWriter.StartSubItem(__error, writer);
				Write(__error, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		/// <summary>
		/// Reads an envelope whose Body is a RankedScoresDto, using the same lazy creation and
		/// merge rules as the other Read methods.
		/// </summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto> obj, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) switch(field) {
				case 1: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Body;
					var token = ProtoReader.StartSubItem(reader);
					// The existing Body from a prior occurrence of field 1 is passed in, so
					// repeated fields merge instead of replacing earlier data.
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					if(newval != null) envelope.Body = newval;
					continue;
				}
				case 2: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Error;
					var token = ProtoReader.StartSubItem(reader);
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					if(newval != null) envelope.Error = newval;
					continue;
				}
				default: {
					if(obj == null) {
						obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>));
						ProtoReader.NoteObject(obj, reader);
					}
					reader.SkipField();
					continue;
				}
			}
			// This check runs after the loop, so it guarantees a non-null return when the message
			// was empty or ended immediately.
			if(obj == null) {
				obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>));
				ProtoReader.NoteObject(obj, reader);
			}
			return obj;
		}
		/// <summary>
		/// Writes the envelope for a GetProfileQuery body. Its Body and Error are encoded exactly
		/// like the ranked-mode envelopes, so the two kinds of envelope share one wire layout.
		/// </summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery> obj, ProtoWriter writer)
		{
			var __item = obj.Body;
			if(__item != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				var token = ProtoWriter.StartSubItem(__item, writer);
				// This call resolves to the GetProfileQuery Write overload, which writes the
				// fields of the query itself.
				Write(__item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
			var __error = obj.Error;
			if(__error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				var token = ProtoWriter.StartSubItem(__error, writer);
				Write(__error, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		/// <summary>
		/// Reads an envelope whose Body is a GetProfileQuery. The loop makes no assumption about
		/// field order, so Error may arrive before Body.
		/// </summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery> obj, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) switch(field) {
				case 1: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Body;
					var token = ProtoReader.StartSubItem(reader);
					// The nested Read for GetProfileQuery fills or creates the body within the
					// limit set by StartSubItem.
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					if(newval != null) envelope.Body = newval;
					continue;
				}
				case 2: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Error;
					var token = ProtoReader.StartSubItem(reader);
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					if(newval != null) envelope.Error = newval;
					continue;
				}
				default: {
					if(obj == null) {
						obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>));
						ProtoReader.NoteObject(obj, reader);
					}
					reader.SkipField();
					continue;
				}
			}
			// An empty GetProfileQuery envelope still comes back as an object, with both members
			// null.
			if(obj == null) {
				obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>));
				ProtoReader.NoteObject(obj, reader);
			}
			return obj;
		}
		/// <summary>
		/// Writes the envelope for a GetRandomNameQuery body. Any member that is null is omitted,
		/// and no default value is written in its place.
		/// </summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery> obj, ProtoWriter writer)
		{
			var __item = obj.Body;
			if(__item != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				var token = ProtoWriter.StartSubItem(__item, writer);
				Write(__item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
			var __error = obj.Error;
			if(__error != null)
			{
				// Field 2 is written after field 1 when both are present. Read does not depend on
				// this order.
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				var token = ProtoWriter.StartSubItem(__error, writer);
				Write(__error, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		/// <summary>
		/// Reads an envelope whose Body is a GetRandomNameQuery, creating the envelope on the first
		/// header of any kind.
		/// </summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery> obj, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) switch(field) {
				case 1: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Body;
					var token = ProtoReader.StartSubItem(reader);
					// The previous Body is reused as the merge target, so several occurrences of
					// field 1 build up one body object.
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					if(newval != null) envelope.Body = newval;
					continue;
				}
				case 2: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Error;
					var token = ProtoReader.StartSubItem(reader);
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					if(newval != null) envelope.Error = newval;
					continue;
				}
				default: {
					if(obj == null) {
						obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>));
						ProtoReader.NoteObject(obj, reader);
					}
					// Skipping keeps the reader aligned on the next header, so the loop can go on
					// reading fields 1 and 2 that follow an unknown field.
					reader.SkipField();
					continue;
				}
			}
			// With no fields present, the envelope is created here without running a constructor.
			if(obj == null) {
				obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>));
				ProtoReader.NoteObject(obj, reader);
			}
			return obj;
		}
		/// <summary>
		/// Writes the envelope for a PlayerNameDto body: Body in field 1 and Error in field 2, each
		/// as a length-delimited sub-message and only when non-null.
		/// </summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto> obj, ProtoWriter writer)
		{
			var __item = obj.Body;
			if(__item != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				var token = ProtoWriter.StartSubItem(__item, writer);
				// This call resolves to the PlayerNameDto Write overload. Its bytes are counted
				// into the length prefix that EndSubItem completes.
				Write(__item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
			var __error = obj.Error;
			if(__error != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				var token = ProtoWriter.StartSubItem(__error, writer);
				Write(__error, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		/// <summary>
		/// Reads an envelope whose Body is a PlayerNameDto and returns it, either the obj passed in
		/// or a newly created one.
		/// </summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto> obj, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) switch(field) {
				case 1: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Body;
					var token = ProtoReader.StartSubItem(reader);
					// The PlayerNameDto Read receives any Body already read, so a repeated field 1
					// merges into it.
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					if(newval != null) envelope.Body = newval;
					continue;
				}
				case 2: {
					var envelope = obj;
					if(envelope == null) {
						envelope = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>));
						ProtoReader.NoteObject(envelope, reader);
						obj = envelope;
					}
					var oldval = envelope.Error;
					var token = ProtoReader.StartSubItem(reader);
					var newval = Read(oldval, reader);
					ProtoReader.EndSubItem(token, reader);
					// A null result from the Error overload leaves any earlier Error untouched.
					if(newval != null) envelope.Error = newval;
					continue;
				}
				default: {
					if(obj == null) {
						obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>));
						ProtoReader.NoteObject(obj, reader);
					}
					reader.SkipField();
					continue;
				}
			}
			// This check ensures the caller always gets an envelope back, even from a message with
			// no fields.
			if(obj == null) {
				obj = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>));
				ProtoReader.NoteObject(obj, reader);
			}
			return obj;
		}
	}

#pragma warning restore CS1591
