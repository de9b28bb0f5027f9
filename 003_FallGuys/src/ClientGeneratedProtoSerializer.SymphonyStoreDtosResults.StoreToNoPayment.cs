/*
 * Converts Catapult.Protocol.Result wrappers around Symphony store and purchase DTOs to and from
 * the protobuf wire format, with one Read or Write overload per wrapped type. Every wrapper here
 * has the same two-field shape: field 1 carries the body and field 2 carries an ErrorDescription,
 * both as length-delimited nested messages. Write emits only the members that are non-null, body
 * first. Read accepts the fields in any order, creates the wrapper lazily and hands each nested
 * message to the overload for the body or error type. Each nested Read or Write sits between
 * StartSubItem and EndSubItem, which bound and size the nested message.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;


public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
		/// <summary>
		/// Merges wire data into instance, or into a new wrapper when instance is null, and returns
		/// it. The loop runs until ReadFieldHeader returns 0, which happens at the end of the
		/// enclosing sub-item or stream. The caller's StartSubItem is what confines this loop to
		/// one message.
		/// </summary>
		private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto> instance, ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				switch (fieldNumber)
				{
					// Field 1 is written with tag byte 0x0A: field number 1 shifted left three
					// bits, OR wire type 2 (length-delimited). It holds the body.
					case 1:
						if (instance == null)
						{
							// GetUninitializedObject builds the wrapper without running any
							// constructor, so Body and Error start at their type defaults rather
							// than at any constructor-set values.
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>));
							// Records the fresh wrapper with the reader's object tracking before
							// any nested read starts.
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						// Passing the current body into Read lets a repeated field 1 merge into
						// the object built by the earlier occurrence, following protobuf merge
						// rules, instead of starting over.
						FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto oldBody = instance.Body;
						// StartSubItem reads the length prefix and caps the reader at the nested
						// message's end. EndSubItem checks that the reader stopped exactly there
						// and restores the outer limit. Dropping EndSubItem would leave the outer
						// loop running under the inner limit.
						SubItemToken bodyToken = ProtoReader.StartSubItem(source);
						FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto body = Read(oldBody, source);
						ProtoReader.EndSubItem(bodyToken, source);
						// The null check keeps the existing body whenever the nested reader yields
						// null.
						if (body != null) {instance.Body = body;}
						continue;
					// Field 2 (tag byte 0x12) carries the error. It is handled independently of
					// field 1, so one message can set both Body and Error.
					case 2:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						Catapult.Protocol.Internal.ErrorDescription oldError = instance.Error;
						SubItemToken errorToken = ProtoReader.StartSubItem(source);
						Catapult.Protocol.Internal.ErrorDescription error = Read(oldError, source);
						ProtoReader.EndSubItem(errorToken, source);
						if (error != null) {instance.Error = error;}
						continue;
					// Unknown field numbers are skipped, so a payload with extra fields still
					// decodes. The wrapper is created here as well, so a message holding only
					// unknown fields still returns non-null.
					default:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						// SkipField consumes the payload according to the wire type of the header
						// just read. Without it, the next ReadFieldHeader would parse payload
						// bytes as a header.
						source.SkipField();
						continue;
				}
			}
			// Reached when the message held no fields at all, for example a zero-length sub-item.
			// The caller then gets an empty wrapper with default Body and Error rather than null.
			if (instance == null)
			{
				instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>));
				ProtoBuf.ProtoReader.NoteObject(instance, source);
			}
			return instance;
		}
		/// <summary>
		/// Writes field 1, then field 2, each only when non-null. A wrapper with neither set
		/// therefore encodes as zero bytes and reads back as an empty wrapper. instance must be
		/// non-null because it is dereferenced at once.
		/// </summary>
		private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto> instance, ProtoBuf.ProtoWriter dest)
		{
			FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto var_body = instance.Body;
			if(var_body != null) 
{
// WireType.String marks a length-delimited payload. That is what lets the matching Read open it
// with StartSubItem, or step over it with SkipField.
ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
// StartSubItem reserves room for the length prefix, and EndSubItem fills that prefix in once the
// nested Write has produced its bytes. The two calls must stay paired around the nested Write.
SubItemToken var_body_token = ProtoWriter.StartSubItem(var_body, dest);
Write(var_body, dest);
ProtoWriter.EndSubItem(var_body_token, dest);
}
			// The error is written after the body. The readers in this class don't depend on that
			// order.
			Catapult.Protocol.Internal.ErrorDescription var_error = instance.Error;
			if(var_error != null) 
{
ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
SubItemToken var_error_token = ProtoWriter.StartSubItem(var_error, dest);
Write(var_error, dest);
ProtoWriter.EndSubItem(var_error_token, dest);
}
		}
		/// <summary>
		/// Same scheme as the other Result readers. It creates the wrapper on the first field seen,
		/// merges field 1 into the existing Body and field 2 into the existing Error, and skips
		/// every other field number.
		/// </summary>
		private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto> instance, ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				switch (fieldNumber)
				{
					case 1:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						// Body is read before the sub-item opens, so the nested reader receives
						// the object to merge into.
						FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto oldBody = instance.Body;
						SubItemToken bodyToken = ProtoReader.StartSubItem(source);
						FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto body = Read(oldBody, source);
						ProtoReader.EndSubItem(bodyToken, source);
						if (body != null) {instance.Body = body;}
						continue;
					case 2:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						Catapult.Protocol.Internal.ErrorDescription oldError = instance.Error;
						// The error message uses the same bounded sub-item pattern. The
						// ErrorDescription overload can only read up to the limit set here.
						SubItemToken errorToken = ProtoReader.StartSubItem(source);
						Catapult.Protocol.Internal.ErrorDescription error = Read(oldError, source);
						ProtoReader.EndSubItem(errorToken, source);
						if (error != null) {instance.Error = error;}
						continue;
					default:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						// Every unhandled field must be consumed here, or the header loop would
						// lose its place in the stream.
						source.SkipField();
						continue;
				}
			}
			// Guarantees a non-null return even when the loop never ran.
			if (instance == null)
			{
				instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>));
				ProtoBuf.ProtoReader.NoteObject(instance, source);
			}
			return instance;
		}
		/// <summary>
		/// Encodes a stores wrapper with the same layout as the other Result writers. Its output
		/// decodes with the SymphonyStoresDto Read that follows it.
		/// </summary>
		private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto> instance, ProtoBuf.ProtoWriter dest)
		{
			FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto var_body = instance.Body;
			if(var_body != null) 
{
ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
SubItemToken var_body_token = ProtoWriter.StartSubItem(var_body, dest);
// Overload resolution on the static type SymphonyStoresDto picks the writer for the nested body.
Write(var_body, dest);
ProtoWriter.EndSubItem(var_body_token, dest);
}
			Catapult.Protocol.Internal.ErrorDescription var_error = instance.Error;
			if(var_error != null) 
{
// Field numbers must match the reader's switch cases: 1 for body, 2 for error. Renumbering one
// side alone would make the other side skip the field as unknown.
ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
SubItemToken var_error_token = ProtoWriter.StartSubItem(var_error, dest);
Write(var_error, dest);
ProtoWriter.EndSubItem(var_error_token, dest);
}
		}
		/// <summary>
		/// Reader paired with the SymphonyStoresDto writer above. It returns the merged wrapper,
		/// never null.
		/// </summary>
		private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto> instance, ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				switch (fieldNumber)
				{
					case 1:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						// Example: the bytes 0A 00 encode field 1 with an empty nested message.
						// The nested Read then sees an exhausted sub-item straight away, and Body
						// is replaced only if that read returns non-null.
						FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto oldBody = instance.Body;
						SubItemToken bodyToken = ProtoReader.StartSubItem(source);
						FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto body = Read(oldBody, source);
						ProtoReader.EndSubItem(bodyToken, source);
						if (body != null) {instance.Body = body;}
						continue;
					case 2:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						Catapult.Protocol.Internal.ErrorDescription oldError = instance.Error;
						SubItemToken errorToken = ProtoReader.StartSubItem(source);
						// A repeated field 2 merges into the ErrorDescription produced by the
						// earlier occurrence, just as the body does.
						Catapult.Protocol.Internal.ErrorDescription error = Read(oldError, source);
						ProtoReader.EndSubItem(errorToken, source);
						if (error != null) {instance.Error = error;}
						continue;
					default:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						source.SkipField();
						continue;
				}
			}
			if (instance == null)
			{
				instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>));
				ProtoBuf.ProtoReader.NoteObject(instance, source);
			}
			return instance;
		}
		/// <summary>
		/// Encodes a section wrapper. Null members are omitted rather than written as empty
		/// messages.
		/// </summary>
		private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto> instance, ProtoBuf.ProtoWriter dest)
		{
			FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto var_body = instance.Body;
			if(var_body != null) 
{
ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
SubItemToken var_body_token = ProtoWriter.StartSubItem(var_body, dest);
// The length prefix covers only the bytes that the section writer emits between the paired
// sub-item calls.
Write(var_body, dest);
ProtoWriter.EndSubItem(var_body_token, dest);
}
			Catapult.Protocol.Internal.ErrorDescription var_error = instance.Error;
			if(var_error != null) 
{
ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
SubItemToken var_error_token = ProtoWriter.StartSubItem(var_error, dest);
Write(var_error, dest);
ProtoWriter.EndSubItem(var_error_token, dest);
}
		}
		/// <summary>
		/// Reader paired with the SymphonyStoreSectionDto writer, following the same lazy-create,
		/// merge and skip rules.
		/// </summary>
		private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto> instance, ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				switch (fieldNumber)
				{
					case 1:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto oldBody = instance.Body;
						SubItemToken bodyToken = ProtoReader.StartSubItem(source);
						FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto body = Read(oldBody, source);
						ProtoReader.EndSubItem(bodyToken, source);
						if (body != null) {instance.Body = body;}
						continue;
					case 2:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						// Example: bytes 12 00 hold only field 2, with zero length. The loop
						// creates the wrapper, reads an empty ErrorDescription sub-item and sets
						// Error if that returns non-null, while Body stays at its default.
						Catapult.Protocol.Internal.ErrorDescription oldError = instance.Error;
						SubItemToken errorToken = ProtoReader.StartSubItem(source);
						Catapult.Protocol.Internal.ErrorDescription error = Read(oldError, source);
						ProtoReader.EndSubItem(errorToken, source);
						if (error != null) {instance.Error = error;}
						continue;
					default:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						source.SkipField();
						continue;
				}
			}
			// An empty section payload still yields a wrapper object.
			if (instance == null)
			{
				instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>));
				ProtoBuf.ProtoReader.NoteObject(instance, source);
			}
			return instance;
		}
		/// <summary>
		/// The IAP purchase body is written through the PurchaseDto overload. Its bytes therefore
		/// come from the base-type writer, not from an IapPurchaseDto-specific one.
		/// </summary>
		private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto> instance, ProtoBuf.ProtoWriter dest)
		{
			FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto var_body = instance.Body;
			if(var_body != null) 
{
ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
SubItemToken var_body_token = ProtoWriter.StartSubItem(var_body, dest);
// The upcast is what selects the PurchaseDto overload. Without it, overload resolution would look
// for an IapPurchaseDto writer.
Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)var_body, dest);
ProtoWriter.EndSubItem(var_body_token, dest);
}
			Catapult.Protocol.Internal.ErrorDescription var_error = instance.Error;
			if(var_error != null) 
{
ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
SubItemToken var_error_token = ProtoWriter.StartSubItem(var_error, dest);
Write(var_error, dest);
ProtoWriter.EndSubItem(var_error_token, dest);
}
		}
		/// <summary>
		/// Reader for IAP purchase results. The body goes through the PurchaseDto reader and is
		/// cast back to IapPurchaseDto.
		/// </summary>
		private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto> instance, ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				switch (fieldNumber)
				{
					case 1:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto oldBody = instance.Body;
						SubItemToken bodyToken = ProtoReader.StartSubItem(source);
						// The old body is upcast so the PurchaseDto reader can merge into it, and
						// the result is cast back down. That cast succeeds for null or an
						// IapPurchaseDto, and throws InvalidCastException for any other
						// PurchaseDto type.
						FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto body = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto)Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)oldBody, source);
						ProtoReader.EndSubItem(bodyToken, source);
						// Body is assigned only after EndSubItem has confirmed that the nested
						// message was fully consumed.
						if (body != null) {instance.Body = body;}
						continue;
					case 2:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						Catapult.Protocol.Internal.ErrorDescription oldError = instance.Error;
						SubItemToken errorToken = ProtoReader.StartSubItem(source);
						Catapult.Protocol.Internal.ErrorDescription error = Read(oldError, source);
						ProtoReader.EndSubItem(errorToken, source);
						if (error != null) {instance.Error = error;}
						continue;
					default:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						source.SkipField();
						continue;
				}
			}
			if (instance == null)
			{
				instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>));
				ProtoBuf.ProtoReader.NoteObject(instance, source);
			}
			return instance;
		}
		/// <summary>
		/// Item purchase results share the base-type path used for IAP purchases. Field 1 holds the
		/// body, written through the PurchaseDto writer.
		/// </summary>
		private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto> instance, ProtoBuf.ProtoWriter dest)
		{
			FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto var_body = instance.Body;
			if(var_body != null) 
{
ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
SubItemToken var_body_token = ProtoWriter.StartSubItem(var_body, dest);
// Upcast so that the shared PurchaseDto writer handles the body.
Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)var_body, dest);
ProtoWriter.EndSubItem(var_body_token, dest);
}
			Catapult.Protocol.Internal.ErrorDescription var_error = instance.Error;
			if(var_error != null) 
{
ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
SubItemToken var_error_token = ProtoWriter.StartSubItem(var_error, dest);
Write(var_error, dest);
ProtoWriter.EndSubItem(var_error_token, dest);
}
		}
		/// <summary>
		/// Reader for item purchase results, routed through the PurchaseDto reader like the IAP
		/// variant.
		/// </summary>
		private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto> instance, ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				switch (fieldNumber)
				{
					case 1:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto oldBody = instance.Body;
						SubItemToken bodyToken = ProtoReader.StartSubItem(source);
						// The downcast requires the PurchaseDto reader to return null or an
						// ItemPurchaseDto; any other type throws InvalidCastException.
						FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto body = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto)Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)oldBody, source);
						ProtoReader.EndSubItem(bodyToken, source);
						if (body != null) {instance.Body = body;}
						continue;
					case 2:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						Catapult.Protocol.Internal.ErrorDescription oldError = instance.Error;
						SubItemToken errorToken = ProtoReader.StartSubItem(source);
						Catapult.Protocol.Internal.ErrorDescription error = Read(oldError, source);
						ProtoReader.EndSubItem(errorToken, source);
						if (error != null) {instance.Error = error;}
						continue;
					default:
						if (instance == null)
						{
							instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>));
							ProtoBuf.ProtoReader.NoteObject(instance, source);
						}
						// Unknown fields, including any field numbers beyond 2, are discarded
						// without touching Body or Error.
						source.SkipField();
						continue;
				}
			}
			if (instance == null)
			{
				instance = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>));
				ProtoBuf.ProtoReader.NoteObject(instance, source);
			}
			return instance;
		}
		/// <summary>
		/// Encodes a no-payment purchase result. The body again goes through the shared PurchaseDto
		/// writer, and the error through the ErrorDescription writer.
		/// </summary>
		private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto> instance, ProtoBuf.ProtoWriter dest)
		{
			FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto var_body = instance.Body;
			if(var_body != null) 
{
ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
SubItemToken var_body_token = ProtoWriter.StartSubItem(var_body, dest);
// Upcast to PurchaseDto so the base-type writer handles the body, as in the other purchase
// wrappers.
Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)var_body, dest);
ProtoWriter.EndSubItem(var_body_token, dest);
}
			Catapult.Protocol.Internal.ErrorDescription var_error = instance.Error;
			if(var_error != null) 
{
// Field 2 goes after the body, using the same header and sub-item pairing as every other Result
// writer here.
ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
SubItemToken var_error_token = ProtoWriter.StartSubItem(var_error, dest);
Write(var_error, dest);
ProtoWriter.EndSubItem(var_error_token, dest);
}
		}
}
