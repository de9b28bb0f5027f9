/*
 * Reads and writes protobuf-net wire data for result wrappers that each hold an optional body and
 * an optional ErrorDescription, one typed overload per store DTO. Each Write puts the body in
 * field 1 and the error in field 2 as length-delimited sub-messages, and leaves out null members.
 * Each Read loops over field headers until the current message ends, dispatches on the field
 * number and delegates each nested payload to the matching typed Read overload. The wrapper is
 * created lazily and merged into, so Read never returns null. Every StartSubItem token must reach
 * its EndSubItem, with the nested call between them, so the reader and writer stay aligned.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using FallGuys.Store.Protocol.Client.Dtos;
using ProtoBuf;
using ProtoBuf.Meta;

    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        /// <summary>
        /// Builds a Result&lt;ReceiptsDto&gt; from the current message. If the caller passes an
        /// existing instance, the data is merged into it; otherwise a new one is created on first
        /// need.
        /// </summary>
        private static Catapult.Protocol.Result<ReceiptsDto> Read(Catapult.Protocol.Result<ReceiptsDto> result, ProtoBuf.ProtoReader reader)
		{
			int field;
			// ReadFieldHeader returns the next field number and returns 0 at the end of the
			// current message or sub-item limit, which ends the loop. The loop therefore consumes
			// only the bytes bounded by the enclosing StartSubItem.
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				ProtoBuf.SubItemToken token;
				// Field 1 goes to the else branch (body). Every other number is handled inside
				// this block.
				if (field != 1)
				{
					// Numbers other than 1 and 2 are unknown here. For example, a field 5 in the
					// stream is skipped instead of making the read fail.
					if (field != 2)
					{
						// The wrapper is created even for an unknown field, so the instance exists
						// as soon as any content has been seen.
						if (result == null)
						{
							// GetUninitializedObject bypasses the constructor, so no field
							// initializers run and Body and Error start at their default values
							// until the stream sets them.
							Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>));
							// NoteObject registers the new instance with the reader before any
							// nested content is read. This lets reference-tracked data later in
							// the stream resolve to this same object.
							ProtoBuf.ProtoReader.NoteObject(created, reader);
							result = created;
						}
						// SkipField consumes the payload according to its wire type, so the next
						// ReadFieldHeader starts on a real header and not in the middle of a
						// value.
						reader.SkipField();
						continue;
					}
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					// The current Error is passed in so that a second field 2 in the stream merges
					// into the same ErrorDescription, following protobuf merge rules, instead of
					// starting a fresh one.
					Catapult.Protocol.Internal.ErrorDescription error = result.Error;
					// StartSubItem reads the length prefix and narrows the reader to that many
					// bytes, so the nested Read stops at the sub-message boundary. EndSubItem
					// restores the outer limit, so the token must come back to it after the nested
					// call.
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					Catapult.Protocol.Internal.ErrorDescription error2 = errorDescription;
					// A null from the nested read keeps the previous Error. A non-null one is
					// stored, which is normally the same merged instance.
					if (error2 != null)
					{
						result.Error = error2;
						continue;
					}
					continue;
				}
				else
				{
					// Field 1 carries the body. The wrapper is created first so Body can be read
					// and assigned below.
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					// The existing Body is handed to the nested Read. If field 1 appears twice,
					// the second pass adds members to the object built by the first rather than
					// replacing it.
					ReceiptsDto body = result.Body;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The ReceiptsDto overload reads only inside the limit set just above. Its own
					// loop ends when ReadFieldHeader reaches that limit, and EndSubItem then
					// resumes the wrapper's loop.
					ReceiptsDto receiptsDto = ClientGeneratedProtoSerializer.Read(body, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					ReceiptsDto receiptsDto2 = receiptsDto;
					// Only a non-null result is stored, so the Body from an earlier occurrence is
					// never cleared.
					if (receiptsDto2 != null)
					{
						result.Body = receiptsDto2;
						continue;
					}
					continue;
				}
			}
			// Reached with a null result when the message held no fields at all, such as a
			// zero-length sub-message. An empty wrapper is still created and noted, so callers get
			// a non-null object whose Body and Error are both unset.
			if (result == null)
			{
				Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				result = created;
			}
			return result;
		}

        /// <summary>
        /// Writes a Result&lt;StoreBundleDto&gt; as up to two length-delimited fields. For example,
        /// with a body and no error the output is the tag byte 0x0A ((1 &lt;&lt; 3) | 2), a varint
        /// length, then the body bytes, and nothing for field 2.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<StoreBundleDto> result, ProtoBuf.ProtoWriter writer)
		{
			StoreBundleDto body = result.Body;
			ProtoBuf.SubItemToken token;
			// Null members are left out. A wrapper with neither member therefore writes zero
			// bytes, which the matching Read turns back into an empty, non-null wrapper.
			if (body != null)
			{
				// WireType.String is the length-delimited wire type that the Read side expects
				// when it calls StartSubItem for field 1.
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				// StartSubItem reserves room for the length prefix and EndSubItem fills it in once
				// the nested Write has finished. Skipping EndSubItem would leave the prefix wrong
				// for everything after it.
				token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
			// The error is written after the body as field 2, with tag byte 0x12 ((2 << 3) | 2).
			// Read dispatches by field number, so this order is not required for decoding.
			Catapult.Protocol.Internal.ErrorDescription error = result.Error;
			if (error != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
				ClientGeneratedProtoSerializer.Write(error, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
		}

        /// <summary>
        /// Decodes Result&lt;StoreBundleDto&gt; in the same way as the ReceiptsDto reader, so a
        /// value produced by the Write above round-trips through this method.
        /// </summary>
        private static Catapult.Protocol.Result<StoreBundleDto> Read(Catapult.Protocol.Result<StoreBundleDto> result, ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				ProtoBuf.SubItemToken token;
				if (field != 1)
				{
					if (field != 2)
					{
						// Even a message made only of unknown fields still produces a wrapper,
						// with Body and Error left at their defaults.
						if (result == null)
						{
							Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>));
							ProtoBuf.ProtoReader.NoteObject(created, reader);
							result = created;
						}
						reader.SkipField();
						continue;
					}
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					// The existing Error is merged into rather than replaced when field 2 repeats
					// within one message.
					Catapult.Protocol.Internal.ErrorDescription error = result.Error;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					Catapult.Protocol.Internal.ErrorDescription error2 = errorDescription;
					if (error2 != null)
					{
						result.Error = error2;
						continue;
					}
					continue;
				}
				else
				{
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					StoreBundleDto body = result.Body;
					// The reader's limit is narrowed to the body's length prefix. The
					// StoreBundleDto overload then stops exactly at the end of the body, and
					// EndSubItem hands control back to this loop.
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					StoreBundleDto storeBundleDto = ClientGeneratedProtoSerializer.Read(body, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					// A null nested result keeps any Body set by an earlier field 1.
					StoreBundleDto storeBundleDto2 = storeBundleDto;
					if (storeBundleDto2 != null)
					{
						result.Body = storeBundleDto2;
						continue;
					}
					continue;
				}
			}
			// An empty input still yields a non-null wrapper, so callers do not need a null check.
			if (result == null)
			{
				Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				result = created;
			}
			return result;
		}

        /// <summary>
        /// Writes Result&lt;StoreBundleItemDto&gt;: the body in field 1, the error in field 2, and
        /// neither when null. With both null the output is empty.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<StoreBundleItemDto> result, ProtoBuf.ProtoWriter writer)
		{
			StoreBundleItemDto body = result.Body;
			ProtoBuf.SubItemToken token;
			if (body != null)
			{
				// The field header comes first and the StartSubItem/EndSubItem pair wraps the
				// nested Write, so the reader sees a tag, a length, then exactly that many bytes.
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
			Catapult.Protocol.Internal.ErrorDescription error = result.Error;
			if (error != null)
			{
				// The error sub-message follows the body. A reader that receives only field 2
				// still builds the wrapper, with Body left unset.
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
				ClientGeneratedProtoSerializer.Write(error, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
		}

        /// <summary>
        /// Decodes Result&lt;StoreBundleItemDto&gt;, pairing with the Write above. The dispatch is
        /// the same: 1 is the body, 2 is the error, anything else is skipped.
        /// </summary>
        private static Catapult.Protocol.Result<StoreBundleItemDto> Read(Catapult.Protocol.Result<StoreBundleItemDto> result, ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				ProtoBuf.SubItemToken token;
				if (field != 1)
				{
					if (field != 2)
					{
						if (result == null)
						{
							Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>));
							ProtoBuf.ProtoReader.NoteObject(created, reader);
							result = created;
						}
						// The skipped payload's length depends on its wire type, and SkipField
						// handles each case so the loop stays on field boundaries.
						reader.SkipField();
						continue;
					}
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					Catapult.Protocol.Internal.ErrorDescription error = result.Error;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The nested ErrorDescription read ends at the sub-item boundary. This stops
					// it from consuming the wrapper's following fields.
					Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					Catapult.Protocol.Internal.ErrorDescription error2 = errorDescription;
					if (error2 != null)
					{
						result.Error = error2;
						continue;
					}
					continue;
				}
				else
				{
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					StoreBundleItemDto body = result.Body;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The current Body is passed through, so repeated occurrences of field 1
					// accumulate into one StoreBundleItemDto.
					StoreBundleItemDto storeBundleItemDto = ClientGeneratedProtoSerializer.Read(body, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					StoreBundleItemDto storeBundleItemDto2 = storeBundleItemDto;
					if (storeBundleItemDto2 != null)
					{
						result.Body = storeBundleItemDto2;
						continue;
					}
					continue;
				}
			}
			// With no fields read, the method falls back to a freshly noted empty wrapper instead
			// of returning null.
			if (result == null)
			{
				Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				result = created;
			}
			return result;
		}

        /// <summary>
        /// Writes Result&lt;StoreBundleRewardDto&gt;. For a wrapper holding only an error, the
        /// output starts with tag byte 0x12 and no field 1 is written.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<StoreBundleRewardDto> result, ProtoBuf.ProtoWriter writer)
		{
			StoreBundleRewardDto body = result.Body;
			ProtoBuf.SubItemToken token;
			if (body != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
			// The error is read after the body block. Its write does not depend on whether the
			// body was null.
			Catapult.Protocol.Internal.ErrorDescription error = result.Error;
			if (error != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
				ClientGeneratedProtoSerializer.Write(error, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
		}

        /// <summary>
        /// Decodes Result&lt;StoreBundleRewardDto&gt; with the same lazy-create, merge and skip
        /// rules as the readers above.
        /// </summary>
        private static Catapult.Protocol.Result<StoreBundleRewardDto> Read(Catapult.Protocol.Result<StoreBundleRewardDto> result, ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				ProtoBuf.SubItemToken token;
				if (field != 1)
				{
					if (field != 2)
					{
						if (result == null)
						{
							Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>));
							ProtoBuf.ProtoReader.NoteObject(created, reader);
							result = created;
						}
						reader.SkipField();
						continue;
					}
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					// Reading the current Error before StartSubItem lets the nested reader merge
					// into it.
					Catapult.Protocol.Internal.ErrorDescription error = result.Error;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					Catapult.Protocol.Internal.ErrorDescription error2 = errorDescription;
					if (error2 != null)
					{
						result.Error = error2;
						continue;
					}
					continue;
				}
				else
				{
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					StoreBundleRewardDto body = result.Body;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The StoreBundleRewardDto overload reads only within the limit set by
					// StartSubItem. EndSubItem must follow before the next ReadFieldHeader.
					StoreBundleRewardDto storeBundleRewardDto = ClientGeneratedProtoSerializer.Read(body, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					StoreBundleRewardDto storeBundleRewardDto2 = storeBundleRewardDto;
					if (storeBundleRewardDto2 != null)
					{
						result.Body = storeBundleRewardDto2;
						continue;
					}
					continue;
				}
			}
			// A zero-length input still returns an instance registered with the reader through
			// NoteObject.
			if (result == null)
			{
				Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				result = created;
			}
			return result;
		}

        /// <summary>
        /// Writes Result&lt;StoreDto&gt;. Each present member becomes a length-prefixed
        /// sub-message, body before error.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<StoreDto> result, ProtoBuf.ProtoWriter writer)
		{
			StoreDto body = result.Body;
			ProtoBuf.SubItemToken token;
			if (body != null)
			{
				// Field 1 with the length-delimited wire type matches what the StoreDto reader
				// below expects for the body.
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
			Catapult.Protocol.Internal.ErrorDescription error = result.Error;
			if (error != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
				ClientGeneratedProtoSerializer.Write(error, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
		}

        /// <summary>
        /// Decodes Result&lt;StoreDto&gt;. If the caller supplies an existing wrapper, the same
        /// instance is filled and returned.
        /// </summary>
        private static Catapult.Protocol.Result<StoreDto> Read(Catapult.Protocol.Result<StoreDto> result, ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				ProtoBuf.SubItemToken token;
				if (field != 1)
				{
					if (field != 2)
					{
						if (result == null)
						{
							Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto>));
							ProtoBuf.ProtoReader.NoteObject(created, reader);
							result = created;
						}
						reader.SkipField();
						continue;
					}
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					// A repeated field 2 merges into the existing ErrorDescription rather than
					// resetting it.
					Catapult.Protocol.Internal.ErrorDescription error = result.Error;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					Catapult.Protocol.Internal.ErrorDescription error2 = errorDescription;
					if (error2 != null)
					{
						result.Error = error2;
						continue;
					}
					continue;
				}
				else
				{
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					StoreDto body = result.Body;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The nested StoreDto read is bounded by its length prefix, so over-reading
					// into the wrapper's next field cannot happen as long as the token pairing
					// holds.
					StoreDto storeDto = ClientGeneratedProtoSerializer.Read(body, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					StoreDto storeDto2 = storeDto;
					if (storeDto2 != null)
					{
						result.Body = storeDto2;
						continue;
					}
					continue;
				}
			}
			// This covers an input with no fields. The returned wrapper has no Body and no Error.
			if (result == null)
			{
				Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto>));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				result = created;
			}
			return result;
		}

        /// <summary>
        /// Writes Result&lt;StoresDto&gt;. A wrapper with both members produces field 1 followed by
        /// field 2, each as a tag, a length and a payload.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<StoresDto> result, ProtoBuf.ProtoWriter writer)
		{
			StoresDto body = result.Body;
			ProtoBuf.SubItemToken token;
			if (body != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
			Catapult.Protocol.Internal.ErrorDescription error = result.Error;
			if (error != null)
			{
				// The error's length is back-filled by EndSubItem once its nested Write completes.
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
				ClientGeneratedProtoSerializer.Write(error, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
		}

        /// <summary>
        /// Decodes Result&lt;StoresDto&gt;. Unknown field numbers are skipped, and the wrapper
        /// exists once any field has been seen.
        /// </summary>
        private static Catapult.Protocol.Result<StoresDto> Read(Catapult.Protocol.Result<StoresDto> result, ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				ProtoBuf.SubItemToken token;
				if (field != 1)
				{
					if (field != 2)
					{
						if (result == null)
						{
							Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto>));
							ProtoBuf.ProtoReader.NoteObject(created, reader);
							result = created;
						}
						reader.SkipField();
						continue;
					}
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					// The current Error is handed to the nested read so repeated occurrences
					// combine.
					Catapult.Protocol.Internal.ErrorDescription error = result.Error;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					Catapult.Protocol.Internal.ErrorDescription error2 = errorDescription;
					if (error2 != null)
					{
						result.Error = error2;
						continue;
					}
					continue;
				}
				else
				{
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					StoresDto body = result.Body;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The existing StoresDto is passed in, so a body split across two field 1
					// entries ends up merged in one object.
					StoresDto storesDto = ClientGeneratedProtoSerializer.Read(body, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					StoresDto storesDto2 = storesDto;
					if (storesDto2 != null)
					{
						result.Body = storesDto2;
						continue;
					}
					continue;
				}
			}
			// A non-null wrapper is guaranteed on return, even when the input was empty.
			if (result == null)
			{
				Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto>));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				result = created;
			}
			return result;
		}

        /// <summary>
        /// Writes Result&lt;StoreSectionDto&gt;, omitting null members. For example, a body with no
        /// error yields tag 0x0A, a length and the body bytes only.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<StoreSectionDto> result, ProtoBuf.ProtoWriter writer)
		{
			StoreSectionDto body = result.Body;
			ProtoBuf.SubItemToken token;
			if (body != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
				ClientGeneratedProtoSerializer.Write(body, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
			Catapult.Protocol.Internal.ErrorDescription error = result.Error;
			if (error != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
				ClientGeneratedProtoSerializer.Write(error, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
		}

        /// <summary>
        /// Decodes Result&lt;StoreSectionDto&gt;, the counterpart of the Write above, using the
        /// same field-number dispatch and merge behaviour.
        /// </summary>
        private static Catapult.Protocol.Result<StoreSectionDto> Read(Catapult.Protocol.Result<StoreSectionDto> result, ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				ProtoBuf.SubItemToken token;
				if (field != 1)
				{
					if (field != 2)
					{
						if (result == null)
						{
							Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>));
							ProtoBuf.ProtoReader.NoteObject(created, reader);
							result = created;
						}
						reader.SkipField();
						continue;
					}
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					// A later field 2 merges into this existing Error instead of replacing it.
					Catapult.Protocol.Internal.ErrorDescription error = result.Error;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					Catapult.Protocol.Internal.ErrorDescription error2 = errorDescription;
					if (error2 != null)
					{
						result.Error = error2;
						continue;
					}
					continue;
				}
				else
				{
					if (result == null)
					{
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						result = created;
					}
					StoreSectionDto body = result.Body;
					token = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The StoreSectionDto overload stops at the body's length boundary, and
					// EndSubItem restores the wrapper's limit before the loop continues.
					StoreSectionDto storeSectionDto = ClientGeneratedProtoSerializer.Read(body, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					StoreSectionDto storeSectionDto2 = storeSectionDto;
					if (storeSectionDto2 != null)
					{
						result.Body = storeSectionDto2;
						continue;
					}
					continue;
				}
			}
			// As in every reader here, an empty message produces a fresh, noted wrapper rather
			// than null.
			if (result == null)
			{
				Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				result = created;
			}
			return result;
		}
	}
