/*
 * Converts Result<T> envelopes for several store DTO types to and from the protobuf wire format.
 * Each envelope carries an optional Body as field 1 and an optional ErrorDescription as field 2,
 * both as nested length-delimited messages. Each Write emits only the non-null parts, wrapping
 * each in a sub-item so its payload is length-prefixed. Each Read walks field headers until the
 * current message ends and hands nested payloads to the overload for that DTO or ErrorDescription.
 * Reads create the envelope lazily without running a constructor, so even an empty message yields
 * a non-null instance.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Builds a Result of SeasonPassOptionDto from the current message, or merges into it. A
	/// non-null a is filled in place and returned, so fields absent from the stream keep their
	/// existing values.
	/// </summary>
	private static Result<SeasonPassOptionDto> Read(Result<SeasonPassOptionDto> a, ProtoReader b)
	{
		int field;
		// ReadFieldHeader yields 0 once the current message or bounded sub-item is exhausted,
		// which ends the loop. Tags decode to field numbers, so field 1 with wire type 2 arrives
		// as byte 0x0A (1 shifted left 3, or 2) and field 2 as 0x12.
		while ((field = b.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			if (field == 1)
			{
				// The envelope is only allocated when a field needs it. GetUninitializedObject
				// skips constructors and field initializers, so Body and Error start null.
				if (a == null)
				{
					a = (Result<SeasonPassOptionDto>)BclHelpers.GetUninitializedObject(typeof(Result<SeasonPassOptionDto>));
					// Registers the new instance with the reader before any nested read runs for
					// it.
					ProtoReader.NoteObject(a, b);
				}
				// The current Body is passed to the nested Read, so a repeated field 1 merges into
				// the same object instead of replacing it.
				SeasonPassOptionDto body = a.Body;
				// StartSubItem reads the length prefix and limits the reader to that many bytes.
				// EndSubItem with the same token must follow the nested Read, or the outer loop
				// would resume inside the child payload.
				token = ProtoReader.StartSubItem(b);
				SeasonPassOptionDto b2 = Read(body, b);
				ProtoReader.EndSubItem(token, b);
				SeasonPassOptionDto seasonPassOptionDto = b2;
				// Only a non-null result replaces Body, so an empty nested result never clears a
				// value already present.
				if (seasonPassOptionDto != null)
				{
					a.Body = seasonPassOptionDto;
				}
				continue;
			}
			if (field == 2)
			{
				if (a == null)
				{
					a = (Result<SeasonPassOptionDto>)BclHelpers.GetUninitializedObject(typeof(Result<SeasonPassOptionDto>));
					ProtoReader.NoteObject(a, b);
				}
				// Field 2 follows the same merge pattern, with the existing Error passed down to
				// the ErrorDescription overload.
				ErrorDescription error = a.Error;
				token = ProtoReader.StartSubItem(b);
				ErrorDescription b3 = Read(error, b);
				ProtoReader.EndSubItem(token, b);
				ErrorDescription errorDescription = b3;
				if (errorDescription != null)
				{
					a.Error = errorDescription;
				}
				continue;
			}
			// Any other field number still forces the envelope into existence before its payload
			// is discarded.
			if (a == null)
			{
				a = (Result<SeasonPassOptionDto>)BclHelpers.GetUninitializedObject(typeof(Result<SeasonPassOptionDto>));
				ProtoReader.NoteObject(a, b);
			}
			// SkipField consumes the unknown field's payload according to its wire type, keeping
			// the stream aligned for the next header.
			b.SkipField();
		}
		// A message with no fields reaches this point with a still null and gets a fresh envelope,
		// so the method never returns null.
		if (a == null)
		{
			a = (Result<SeasonPassOptionDto>)BclHelpers.GetUninitializedObject(typeof(Result<SeasonPassOptionDto>));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Writes the Body, then the Error, each as its own length-delimited field. The parameter a
	/// must not be null, since its properties are read without a check.
	/// </summary>
	private static void Write(Result<SymphonyBundleItemDto> a, ProtoWriter b)
	{
		SymphonyBundleItemDto body = a.Body;
		// A null Body writes nothing for field 1, so a merging reader keeps whatever Body it
		// already had.
		if (body != null)
		{
			// WireType.String is protobuf's length-delimited wire type, used here for the nested
			// message.
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			// The token ties the length prefix to the bytes written by the nested Write.
			// EndSubItem closes that length-prefixed block and must receive the matching token.
			SubItemToken token = ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			ProtoWriter.EndSubItem(token, b);
		}
		// Body and Error are written independently. An envelope with both set produces both
		// fields, and one with neither produces an empty message that the readers still turn into
		// an envelope.
		ErrorDescription error = a.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, b);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, b);
			Write(error, b);
			ProtoWriter.EndSubItem(token2, b);
		}
	}

	/// <summary>
	/// Uses the same field loop as the SeasonPassOptionDto reader, delegating field 1 to the
	/// SymphonyBundleItemDto overload. Unknown fields are skipped and the result is never null.
	/// </summary>
	private static Result<SymphonyBundleItemDto> Read(Result<SymphonyBundleItemDto> a, ProtoReader b)
	{
		int field;
		while ((field = b.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			if (field == 1)
			{
				if (a == null)
				{
					a = (Result<SymphonyBundleItemDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyBundleItemDto>));
					ProtoReader.NoteObject(a, b);
				}
				SymphonyBundleItemDto body = a.Body;
				token = ProtoReader.StartSubItem(b);
				SymphonyBundleItemDto b2 = Read(body, b);
				ProtoReader.EndSubItem(token, b);
				SymphonyBundleItemDto symphonyBundleItemDto = b2;
				if (symphonyBundleItemDto != null)
				{
					a.Body = symphonyBundleItemDto;
				}
				continue;
			}
			if (field == 2)
			{
				if (a == null)
				{
					a = (Result<SymphonyBundleItemDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyBundleItemDto>));
					ProtoReader.NoteObject(a, b);
				}
				ErrorDescription error = a.Error;
				token = ProtoReader.StartSubItem(b);
				ErrorDescription b3 = Read(error, b);
				// As with the body, EndSubItem must close the error payload before the loop reads
				// the next header.
				ProtoReader.EndSubItem(token, b);
				ErrorDescription errorDescription = b3;
				if (errorDescription != null)
				{
					a.Error = errorDescription;
				}
				continue;
			}
			if (a == null)
			{
				a = (Result<SymphonyBundleItemDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyBundleItemDto>));
				ProtoReader.NoteObject(a, b);
			}
			b.SkipField();
		}
		if (a == null)
		{
			a = (Result<SymphonyBundleItemDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyBundleItemDto>));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Serializes a Result of SymphonyCompletedPurchaseDto with Body as field 1 and Error as field
	/// 2, omitting whichever is null.
	/// </summary>
	private static void Write(Result<SymphonyCompletedPurchaseDto> a, ProtoWriter b)
	{
		SymphonyCompletedPurchaseDto body = a.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			SubItemToken token = ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			ProtoWriter.EndSubItem(token, b);
		}
		ErrorDescription error = a.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, b);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, b);
			Write(error, b);
			ProtoWriter.EndSubItem(token2, b);
		}
	}

	/// <summary>
	/// Reads a Result of SymphonyCompletedPurchaseDto, merging field 1 into the existing Body and
	/// field 2 into the existing Error.
	/// </summary>
	private static Result<SymphonyCompletedPurchaseDto> Read(Result<SymphonyCompletedPurchaseDto> a, ProtoReader b)
	{
		int field;
		while ((field = b.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			if (field == 1)
			{
				if (a == null)
				{
					a = (Result<SymphonyCompletedPurchaseDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyCompletedPurchaseDto>));
					ProtoReader.NoteObject(a, b);
				}
				SymphonyCompletedPurchaseDto body = a.Body;
				token = ProtoReader.StartSubItem(b);
				SymphonyCompletedPurchaseDto b2 = Read(body, b);
				ProtoReader.EndSubItem(token, b);
				SymphonyCompletedPurchaseDto symphonyCompletedPurchaseDto = b2;
				if (symphonyCompletedPurchaseDto != null)
				{
					a.Body = symphonyCompletedPurchaseDto;
				}
				continue;
			}
			if (field == 2)
			{
				if (a == null)
				{
					a = (Result<SymphonyCompletedPurchaseDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyCompletedPurchaseDto>));
					ProtoReader.NoteObject(a, b);
				}
				ErrorDescription error = a.Error;
				token = ProtoReader.StartSubItem(b);
				ErrorDescription b3 = Read(error, b);
				ProtoReader.EndSubItem(token, b);
				ErrorDescription errorDescription = b3;
				if (errorDescription != null)
				{
					a.Error = errorDescription;
				}
				continue;
			}
			if (a == null)
			{
				a = (Result<SymphonyCompletedPurchaseDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyCompletedPurchaseDto>));
				ProtoReader.NoteObject(a, b);
			}
			b.SkipField();
		}
		if (a == null)
		{
			a = (Result<SymphonyCompletedPurchaseDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyCompletedPurchaseDto>));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Serializes a Result of SymphonyStoreBundleDto in the same two-field layout, skipping null
	/// parts.
	/// </summary>
	private static void Write(Result<SymphonyStoreBundleDto> a, ProtoWriter b)
	{
		SymphonyStoreBundleDto body = a.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			SubItemToken token = ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			ProtoWriter.EndSubItem(token, b);
		}
		ErrorDescription error = a.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, b);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, b);
			Write(error, b);
			ProtoWriter.EndSubItem(token2, b);
		}
	}

	/// <summary>
	/// Reads a Result of SymphonyStoreBundleDto. Fields may arrive in any order or repeat, and each
	/// occurrence merges into the value already held.
	/// </summary>
	private static Result<SymphonyStoreBundleDto> Read(Result<SymphonyStoreBundleDto> a, ProtoReader b)
	{
		int field;
		while ((field = b.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			if (field == 1)
			{
				if (a == null)
				{
					a = (Result<SymphonyStoreBundleDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleDto>));
					ProtoReader.NoteObject(a, b);
				}
				SymphonyStoreBundleDto body = a.Body;
				token = ProtoReader.StartSubItem(b);
				SymphonyStoreBundleDto b2 = Read(body, b);
				ProtoReader.EndSubItem(token, b);
				SymphonyStoreBundleDto symphonyStoreBundleDto = b2;
				if (symphonyStoreBundleDto != null)
				{
					a.Body = symphonyStoreBundleDto;
				}
				continue;
			}
			if (field == 2)
			{
				if (a == null)
				{
					a = (Result<SymphonyStoreBundleDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleDto>));
					ProtoReader.NoteObject(a, b);
				}
				ErrorDescription error = a.Error;
				token = ProtoReader.StartSubItem(b);
				ErrorDescription b3 = Read(error, b);
				ProtoReader.EndSubItem(token, b);
				ErrorDescription errorDescription = b3;
				if (errorDescription != null)
				{
					a.Error = errorDescription;
				}
				continue;
			}
			if (a == null)
			{
				a = (Result<SymphonyStoreBundleDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleDto>));
				ProtoReader.NoteObject(a, b);
			}
			b.SkipField();
		}
		if (a == null)
		{
			a = (Result<SymphonyStoreBundleDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleDto>));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Serializes a Result of SymphonyStoreBundleItemDto, with the body nested through the
	/// SymphonyStoreBundleItemDto Write overload.
	/// </summary>
	private static void Write(Result<SymphonyStoreBundleItemDto> a, ProtoWriter b)
	{
		SymphonyStoreBundleItemDto body = a.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			SubItemToken token = ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			ProtoWriter.EndSubItem(token, b);
		}
		ErrorDescription error = a.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, b);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, b);
			Write(error, b);
			ProtoWriter.EndSubItem(token2, b);
		}
	}

	/// <summary>
	/// Reads a Result of SymphonyStoreBundleItemDto. Field numbers other than 1 and 2 are skipped
	/// rather than rejected.
	/// </summary>
	private static Result<SymphonyStoreBundleItemDto> Read(Result<SymphonyStoreBundleItemDto> a, ProtoReader b)
	{
		int field;
		while ((field = b.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			if (field == 1)
			{
				if (a == null)
				{
					a = (Result<SymphonyStoreBundleItemDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleItemDto>));
					ProtoReader.NoteObject(a, b);
				}
				SymphonyStoreBundleItemDto body = a.Body;
				token = ProtoReader.StartSubItem(b);
				SymphonyStoreBundleItemDto b2 = Read(body, b);
				ProtoReader.EndSubItem(token, b);
				SymphonyStoreBundleItemDto symphonyStoreBundleItemDto = b2;
				if (symphonyStoreBundleItemDto != null)
				{
					a.Body = symphonyStoreBundleItemDto;
				}
				continue;
			}
			if (field == 2)
			{
				if (a == null)
				{
					a = (Result<SymphonyStoreBundleItemDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleItemDto>));
					ProtoReader.NoteObject(a, b);
				}
				ErrorDescription error = a.Error;
				token = ProtoReader.StartSubItem(b);
				ErrorDescription b3 = Read(error, b);
				ProtoReader.EndSubItem(token, b);
				ErrorDescription errorDescription = b3;
				if (errorDescription != null)
				{
					a.Error = errorDescription;
				}
				continue;
			}
			if (a == null)
			{
				a = (Result<SymphonyStoreBundleItemDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleItemDto>));
				ProtoReader.NoteObject(a, b);
			}
			b.SkipField();
		}
		if (a == null)
		{
			a = (Result<SymphonyStoreBundleItemDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleItemDto>));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Serializes a Result of SymphonyStoreBundleRewardDto, writing field 1 before field 2 when
	/// both are present.
	/// </summary>
	private static void Write(Result<SymphonyStoreBundleRewardDto> a, ProtoWriter b)
	{
		SymphonyStoreBundleRewardDto body = a.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			SubItemToken token = ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			ProtoWriter.EndSubItem(token, b);
		}
		ErrorDescription error = a.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, b);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, b);
			Write(error, b);
			ProtoWriter.EndSubItem(token2, b);
		}
	}

	/// <summary>
	/// Reads a Result of SymphonyStoreBundleRewardDto, returning a fresh uninitialized envelope
	/// when a is null and the message is empty.
	/// </summary>
	private static Result<SymphonyStoreBundleRewardDto> Read(Result<SymphonyStoreBundleRewardDto> a, ProtoReader b)
	{
		int field;
		while ((field = b.ReadFieldHeader()) > 0)
		{
			SubItemToken token;
			if (field == 1)
			{
				if (a == null)
				{
					a = (Result<SymphonyStoreBundleRewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleRewardDto>));
					ProtoReader.NoteObject(a, b);
				}
				SymphonyStoreBundleRewardDto body = a.Body;
				token = ProtoReader.StartSubItem(b);
				SymphonyStoreBundleRewardDto b2 = Read(body, b);
				ProtoReader.EndSubItem(token, b);
				SymphonyStoreBundleRewardDto symphonyStoreBundleRewardDto = b2;
				if (symphonyStoreBundleRewardDto != null)
				{
					a.Body = symphonyStoreBundleRewardDto;
				}
				continue;
			}
			if (field == 2)
			{
				if (a == null)
				{
					a = (Result<SymphonyStoreBundleRewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleRewardDto>));
					ProtoReader.NoteObject(a, b);
				}
				ErrorDescription error = a.Error;
				token = ProtoReader.StartSubItem(b);
				ErrorDescription b3 = Read(error, b);
				ProtoReader.EndSubItem(token, b);
				ErrorDescription errorDescription = b3;
				if (errorDescription != null)
				{
					a.Error = errorDescription;
				}
				continue;
			}
			if (a == null)
			{
				a = (Result<SymphonyStoreBundleRewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleRewardDto>));
				ProtoReader.NoteObject(a, b);
			}
			b.SkipField();
		}
		if (a == null)
		{
			a = (Result<SymphonyStoreBundleRewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyStoreBundleRewardDto>));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Serializes a Result of SymphonyStoreDto in the same Body-then-Error layout as the other
	/// Write overloads.
	/// </summary>
	private static void Write(Result<SymphonyStoreDto> a, ProtoWriter b)
	{
		SymphonyStoreDto body = a.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			SubItemToken token = ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			ProtoWriter.EndSubItem(token, b);
		}
		ErrorDescription error = a.Error;
		if (error != null)
		{
			// Field 2 is written after field 1, but the Read overloads in this class accept the
			// two fields in either order.
			ProtoWriter.WriteFieldHeader(2, WireType.String, b);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, b);
			Write(error, b);
			ProtoWriter.EndSubItem(token2, b);
		}
	}
}
