/*
 * Converts store purchase messages to and from the protobuf wire format by hand, with one Read and
 * one Write overload per type. Each Read loops over field headers and creates its target lazily
 * without running constructors. Field 1 goes into the body and field 2 into the error, and any
 * other field is skipped. A nested value is bracketed by StartSubItem and EndSubItem and decoded
 * by the overload for its own type, so the overloads call one another down the object graph.
 * Payment types are routed through the overload for their base type and then cast back to the
 * derived type.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol.Internal;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Fills a receipt payment option from the reader, or creates one when obj is null, and returns
	/// it. It reads only field 1, as a string, into Receipt. If field 1 appears twice, the later
	/// value overwrites the earlier one.
	/// </summary>
	private static FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption Read(FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption obj, ProtoReader reader)
	{
		int field;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop; a positive number is the field number just read.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				// The instance is created only when the first field arrives, so an existing obj
				// passed by the caller is updated in place rather than replaced.
				if (obj == null)
				{
					// GetUninitializedObject skips constructors and field initializers, so every
					// property starts at its type's default, for example Receipt starts as null.
					var result = (FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption));
					// Registers the new instance with the reader as soon as it exists, before any
					// of its fields are read.
					ProtoReader.NoteObject(result, reader);
					obj = result;
				}
				// An unrecognised field is consumed whole according to its wire type, so the
				// reader stays aligned for the next header.
				reader.SkipField();
			}
			else
			{
				if (obj == null)
				{
					var result = (FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption));
					ProtoReader.NoteObject(result, reader);
					obj = result;
				}
				var result2 = reader.ReadString();
				// A null string never overwrites a Receipt that is already set.
				if (result2 != null)
				{
					obj.Receipt = result2;
				}
			}
		}
		// With empty input the loop never runs, so this branch makes sure a non-null instance with
		// default properties is still returned.
		if (obj == null)
		{
			var result = (FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption));
			ProtoReader.NoteObject(result, reader);
			obj = result;
		}
		return obj;
	}

	/// <summary>
	/// Writes a Message wrapper as one length-delimited field 1 that holds the payment option.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption> obj, ProtoWriter writer)
	{
		// Only the exact Message type is accepted; any subclass makes ThrowUnexpectedSubtype throw
		// before any bytes are written.
		if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>), obj.GetType());
		}
		FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption body = obj.Body;
		// A null body writes nothing, so the message is encoded as zero bytes and reads back with
		// a null Body.
		if (body != null)
		{
			// Field 1 with length-delimited wire type encodes as the tag byte (1 << 3) | 2 = 0x0A.
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			// StartSubItem and EndSubItem must be paired. The token from StartSubItem goes to
			// EndSubItem, which closes the nested message so its length prefix can be written.
			var value = ProtoWriter.StartSubItem(body, writer);
			// The cast chooses the PaymentOption overload rather than this one, so the body is
			// written starting from its base type.
			Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)body, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
	}

	/// <summary>
	/// Reads a Message wrapper. Field 1 is the nested payment option and any other field is
	/// skipped. A null obj is created on demand, and an instance is always returned.
	/// </summary>
	private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (obj == null)
				{
					var result = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>));
					ProtoReader.NoteObject(result, reader);
					obj = result;
				}
				reader.SkipField();
			}
			else
			{
				if (obj == null)
				{
					var result = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>));
					ProtoReader.NoteObject(result, reader);
					obj = result;
				}
				// The current Body, which may be null, is passed down so the nested read merges
				// into an existing object instead of discarding it.
				var body = obj.Body;
				// StartSubItem limits the reader to the nested message's length, so the inner
				// loop's ReadFieldHeader returns 0 at its end and not at the end of the outer
				// message.
				var value = ProtoReader.StartSubItem(reader);
				// The body is read through the PaymentOption overload and cast back. An object of
				// any other PaymentOption type would make this cast throw InvalidCastException.
				var paymentOption = (FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption)Read((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)body, reader);
				ProtoReader.EndSubItem(value, reader);
				var paymentOption2 = paymentOption;
				// A null result leaves the current Body unchanged rather than clearing it.
				if (paymentOption2 != null)
				{
					obj.Body = paymentOption2;
				}
			}
		}
		if (obj == null)
		{
			var result = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>));
			ProtoReader.NoteObject(result, reader);
			obj = result;
		}
		return obj;
	}

	/// <summary>
	/// Writes a Result as up to two length-delimited fields: body as field 1, then error as field
	/// 2. Either one is left out when it is null. Unlike the Message writer, this one does not
	/// check for subtypes.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto> obj, ProtoWriter writer)
	{
		FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto body = obj.Body;
		if (body != null)
		{
			// Example: with both values set the output begins with tag 0x0A and the body bytes,
			// then tag 0x12 for the error. With both null the Result encodes as zero bytes.
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
		ErrorDescription error = obj.Error;
		if (error != null)
		{
			// Field 2 with length-delimited wire type encodes as (2 << 3) | 2 = 0x12.
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
	}

	/// <summary>
	/// Reads a Result in whatever order the fields arrive. Field 1 merges into Body and field 2
	/// into Error, so a stream holding both sets both. Any other field number is skipped.
	/// </summary>
	private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				// Unknown field numbers reach the SkipField branch only after both known numbers
				// have been ruled out.
				if (field != 2)
				{
					if (obj == null)
					{
						var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>));
						ProtoReader.NoteObject(result, reader);
						obj = result;
					}
					reader.SkipField();
				}
				else
				{
					if (obj == null)
					{
						var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>));
						ProtoReader.NoteObject(result, reader);
						obj = result;
					}
					// The existing Error is handed to the ErrorDescription reader so a repeated
					// field 2 merges into the same object.
					var error = obj.Error;
					var value = ProtoReader.StartSubItem(reader);
					var errorDescription = (ErrorDescription)Read(error, reader);
					ProtoReader.EndSubItem(value, reader);
					ErrorDescription errorDescription2 = errorDescription;
					// Only a non-null result replaces Error, so a previously read error is never
					// cleared here.
					if (errorDescription2 != null)
					{
						obj.Error = errorDescription2;
					}
				}
			}
			else
			{
				if (obj == null)
				{
					var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>));
					ProtoReader.NoteObject(result, reader);
					obj = result;
				}
				var body = obj.Body;
				var value = ProtoReader.StartSubItem(reader);
				// The nested reader returns the object it filled, which is either the Body passed
				// in or a new instance when Body was null.
				var completedPurchaseDto = (FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto)Read(body, reader);
				ProtoReader.EndSubItem(value, reader);
				var completedPurchaseDto2 = completedPurchaseDto;
				if (completedPurchaseDto2 != null)
				{
					obj.Body = completedPurchaseDto2;
				}
			}
		}
		// When no fields arrive, an empty Result is returned with both Body and Error null.
		if (obj == null)
		{
			var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>));
			ProtoReader.NoteObject(result, reader);
			obj = result;
		}
		return obj;
	}

	/// <summary>
	/// Same layout as the CompletedPurchaseDto writer: field 1 holds the body, field 2 the error,
	/// and a null value writes nothing.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto> obj, ProtoWriter writer)
	{
		FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
		ErrorDescription error = obj.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
	}

	/// <summary>
	/// Mirrors the CompletedPurchaseDto Result reader field for field, with CompletedPurchasesDto
	/// as the body type.
	/// </summary>
	private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (obj == null)
					{
						var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>));
						ProtoReader.NoteObject(result, reader);
						obj = result;
					}
					reader.SkipField();
				}
				else
				{
					if (obj == null)
					{
						var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>));
						ProtoReader.NoteObject(result, reader);
						obj = result;
					}
					var error = obj.Error;
					var value = ProtoReader.StartSubItem(reader);
					var errorDescription = (ErrorDescription)Read(error, reader);
					ProtoReader.EndSubItem(value, reader);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						obj.Error = errorDescription2;
					}
				}
			}
			else
			{
				if (obj == null)
				{
					var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>));
					ProtoReader.NoteObject(result, reader);
					obj = result;
				}
				var body = obj.Body;
				var value = ProtoReader.StartSubItem(reader);
				var completedPurchasesDto = (FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto)Read(body, reader);
				ProtoReader.EndSubItem(value, reader);
				var completedPurchasesDto2 = completedPurchasesDto;
				if (completedPurchasesDto2 != null)
				{
					obj.Body = completedPurchasesDto2;
				}
			}
		}
		if (obj == null)
		{
			var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>));
			ProtoReader.NoteObject(result, reader);
			obj = result;
		}
		return obj;
	}

	/// <summary>
	/// Same two-field layout, but the body is written through the PaymentDto overload.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto> obj, ProtoWriter writer)
	{
		FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(body, writer);
			// The cast to PaymentDto chooses the base-type writer for the IapPaymentDto body.
			Write((FallGuys.Store.Protocol.Client.Dtos.PaymentDto)body, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
		ErrorDescription error = obj.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
	}

	/// <summary>
	/// Reads a Result whose body is an IapPaymentDto, decoding it through the PaymentDto reader.
	/// </summary>
	private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (obj == null)
					{
						var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>));
						ProtoReader.NoteObject(result, reader);
						obj = result;
					}
					reader.SkipField();
				}
				else
				{
					if (obj == null)
					{
						var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>));
						ProtoReader.NoteObject(result, reader);
						obj = result;
					}
					var error = obj.Error;
					var value = ProtoReader.StartSubItem(reader);
					var errorDescription = (ErrorDescription)Read(error, reader);
					ProtoReader.EndSubItem(value, reader);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						obj.Error = errorDescription2;
					}
				}
			}
			else
			{
				if (obj == null)
				{
					var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>));
					ProtoReader.NoteObject(result, reader);
					obj = result;
				}
				var body = obj.Body;
				var value = ProtoReader.StartSubItem(reader);
				// The base-type reader's return value is cast back to IapPaymentDto. If it returns
				// another PaymentDto type, the cast throws instead of storing the wrong type.
				var iapPaymentDto = (FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto)Read((FallGuys.Store.Protocol.Client.Dtos.PaymentDto)body, reader);
				ProtoReader.EndSubItem(value, reader);
				var iapPaymentDto2 = iapPaymentDto;
				if (iapPaymentDto2 != null)
				{
					obj.Body = iapPaymentDto2;
				}
			}
		}
		if (obj == null)
		{
			var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>));
			ProtoReader.NoteObject(result, reader);
			obj = result;
		}
		return obj;
	}

	/// <summary>
	/// Writes a Result holding an IapRegionPriceDto. It calls the body's own overload directly,
	/// with no base-type cast.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto> obj, ProtoWriter writer)
	{
		FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
		ErrorDescription error = obj.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
	}

	/// <summary>
	/// Same merge rules as the other Result readers: field 1 goes to the IapRegionPriceDto body,
	/// field 2 to Error, and anything else is skipped.
	/// </summary>
	private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (obj == null)
					{
						var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>));
						ProtoReader.NoteObject(result, reader);
						obj = result;
					}
					reader.SkipField();
				}
				else
				{
					if (obj == null)
					{
						var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>));
						ProtoReader.NoteObject(result, reader);
						obj = result;
					}
					var error = obj.Error;
					var value = ProtoReader.StartSubItem(reader);
					var errorDescription = (ErrorDescription)Read(error, reader);
					ProtoReader.EndSubItem(value, reader);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						obj.Error = errorDescription2;
					}
				}
			}
			else
			{
				if (obj == null)
				{
					var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>));
					ProtoReader.NoteObject(result, reader);
					obj = result;
				}
				var body = obj.Body;
				var value = ProtoReader.StartSubItem(reader);
				var iapRegionPriceDto = (FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto)Read(body, reader);
				ProtoReader.EndSubItem(value, reader);
				var iapRegionPriceDto2 = iapRegionPriceDto;
				if (iapRegionPriceDto2 != null)
				{
					obj.Body = iapRegionPriceDto2;
				}
			}
		}
		if (obj == null)
		{
			var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>));
			ProtoReader.NoteObject(result, reader);
			obj = result;
		}
		return obj;
	}

	/// <summary>
	/// Writes a Result holding an ItemPaymentDto. Like the IapPaymentDto writer, it routes the body
	/// through the PaymentDto overload.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto> obj, ProtoWriter writer)
	{
		FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(body, writer);
			Write((FallGuys.Store.Protocol.Client.Dtos.PaymentDto)body, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
		ErrorDescription error = obj.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
	}

	/// <summary>
	/// Reads a Result holding an ItemPaymentDto. It shares the base-type path and the cast back
	/// with the IapPaymentDto reader.
	/// </summary>
	private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (obj == null)
					{
						var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>));
						ProtoReader.NoteObject(result, reader);
						obj = result;
					}
					reader.SkipField();
				}
				else
				{
					if (obj == null)
					{
						var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>));
						ProtoReader.NoteObject(result, reader);
						obj = result;
					}
					var error = obj.Error;
					var value = ProtoReader.StartSubItem(reader);
					var errorDescription = (ErrorDescription)Read(error, reader);
					ProtoReader.EndSubItem(value, reader);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						obj.Error = errorDescription2;
					}
				}
			}
			else
			{
				if (obj == null)
				{
					var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>));
					ProtoReader.NoteObject(result, reader);
					obj = result;
				}
				var body = obj.Body;
				var value = ProtoReader.StartSubItem(reader);
				// A body that comes back as a PaymentDto of another type fails this cast, which
				// throws InvalidCastException.
				var itemPaymentDto = (FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto)Read((FallGuys.Store.Protocol.Client.Dtos.PaymentDto)body, reader);
				ProtoReader.EndSubItem(value, reader);
				var itemPaymentDto2 = itemPaymentDto;
				if (itemPaymentDto2 != null)
				{
					obj.Body = itemPaymentDto2;
				}
			}
		}
		if (obj == null)
		{
			var result = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>));
			ProtoReader.NoteObject(result, reader);
			obj = result;
		}
		return obj;
	}

	/// <summary>
	/// Writes a Result holding an ItemPaymentLineDto with the same field 1 and field 2 layout. The
	/// body is written by its own overload.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> obj, ProtoWriter writer)
	{
		FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
		// The error is written after the body, so the bytes always put field 1 before field 2.
		ErrorDescription error = obj.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			var value = ProtoWriter.StartSubItem(error, writer);
			Write(error, writer);
			ProtoWriter.EndSubItem(value, writer);
		}
	}

}
