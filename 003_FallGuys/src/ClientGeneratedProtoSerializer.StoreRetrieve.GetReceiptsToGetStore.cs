/*
 * Reads and writes protobuf wire data for several store query types, the `Message<T>` envelopes
 * that wrap them, `StoreItem` and `AndroidReceiptPaymentOption`, as overloads of one partial
 * serializer class. Each envelope writer puts its body in field 1 as a length-delimited
 * sub-message and calls the body type's own `Write`. Each envelope reader likewise calls the body
 * type's `Read` inside a sub-item. Every reader creates its target lazily without running a
 * constructor and registers it with the reader. Writers and readers must keep the same field
 * numbers and wire types for the data to round-trip.
 */
using Catapult.Protocol;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Commands.Refunds.Steam;
using FallGuys.Store.Protocol.Client.Commands.Retrieve;
using ProtoBuf;
using ProtoBuf.Meta;
public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Loops until `ReadFieldHeader` returns 0, which marks the end of the current message or
	/// sub-item. Field 1 holds the body and any other field number is discarded.
	/// </summary>
	private static Message<GetReceiptsQuery> Read(Message<GetReceiptsQuery> obj, ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			if (fieldNumber == 1)
			{
				if (obj == null)
				{
					// `GetUninitializedObject` builds the instance without running any constructor
					// or field initializers, so unset fields keep CLR defaults; `NoteObject` then
					// registers the new instance with the reader.
					Message<GetReceiptsQuery> created = (Message<GetReceiptsQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetReceiptsQuery>));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				// Passing the existing body lets the nested read merge into it; when it is null,
				// the `GetReceiptsQuery` overload creates a fresh one.
				GetReceiptsQuery body = obj.Body;
				// `StartSubItem` confines the reader to the nested message's length-prefixed
				// bytes, so the inner loop stops at its end. `EndSubItem` must follow to return to
				// the outer message.
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GetReceiptsQuery readBody = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				// Only a non-null result replaces the body, so an existing body is never cleared
				// here.
				if (readBody != null)
				{
					obj.Body = readBody;
				}
			}
			else
			{
				if (obj == null)
				{
					Message<GetReceiptsQuery> created = (Message<GetReceiptsQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetReceiptsQuery>));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				// An unrecognised field is still consumed so that the next header is read from the
				// right position.
				reader.SkipField();
			}
		}
		// Input with no fields at all still yields a new instance, so this method never returns
		// null.
		if (obj == null)
		{
			Message<GetReceiptsQuery> created = (Message<GetReceiptsQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetReceiptsQuery>));
			ProtoReader.NoteObject(created, reader);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// The exact-type check rejects subclasses, whose extra members this writer would silently
	/// drop. A null `StorefrontId` writes nothing, which the reader sees as an absent field.
	/// </summary>
	private static void Write(GetStorefrontByIdQuery obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(GetStorefrontByIdQuery))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(GetStorefrontByIdQuery), obj.GetType());
		}
		string storefrontId = obj.StorefrontId;
		if (storefrontId != null)
		{
			// Field 1 with the String wire type is a length-delimited UTF-8 value, so its tag byte
			// is (1 << 3) | 2 = 0x0A.
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(storefrontId, writer);
		}
	}

	/// <summary>
	/// If field 1 appears more than once, the last value read wins. Absent or unknown fields leave
	/// `StorefrontId` as it was, or null on a freshly created object.
	/// </summary>
	private static GetStorefrontByIdQuery Read(GetStorefrontByIdQuery obj, ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			if (fieldNumber == 1)
			{
				if (obj == null)
				{
					GetStorefrontByIdQuery created = (GetStorefrontByIdQuery)BclHelpers.GetUninitializedObject(typeof(GetStorefrontByIdQuery));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				string storefrontId = reader.ReadString();
				if (storefrontId != null)
				{
					obj.StorefrontId = storefrontId;
				}
			}
			else
			{
				if (obj == null)
				{
					GetStorefrontByIdQuery created = (GetStorefrontByIdQuery)BclHelpers.GetUninitializedObject(typeof(GetStorefrontByIdQuery));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			GetStorefrontByIdQuery created = (GetStorefrontByIdQuery)BclHelpers.GetUninitializedObject(typeof(GetStorefrontByIdQuery));
			ProtoReader.NoteObject(created, reader);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// `StartSubItem` and `EndSubItem` frame the body with a length prefix, so the pair must always
	/// run together around `Write(body)`. A null body writes no field at all, leaving an empty
	/// envelope.
	/// </summary>
	private static void Write(Message<GetStorefrontByIdQuery> obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Message<GetStorefrontByIdQuery>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<GetStorefrontByIdQuery>), obj.GetType());
		}
		GetStorefrontByIdQuery body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Mirrors the envelope writer: field 1 is decoded as a nested `GetStorefrontByIdQuery` and
	/// merged into any existing body.
	/// </summary>
	private static Message<GetStorefrontByIdQuery> Read(Message<GetStorefrontByIdQuery> obj, ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			if (fieldNumber == 1)
			{
				if (obj == null)
				{
					Message<GetStorefrontByIdQuery> created = (Message<GetStorefrontByIdQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetStorefrontByIdQuery>));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				GetStorefrontByIdQuery body = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GetStorefrontByIdQuery readBody = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (readBody != null)
				{
					obj.Body = readBody;
				}
			}
			else
			{
				if (obj == null)
				{
					Message<GetStorefrontByIdQuery> created = (Message<GetStorefrontByIdQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetStorefrontByIdQuery>));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			Message<GetStorefrontByIdQuery> created = (Message<GetStorefrontByIdQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetStorefrontByIdQuery>));
			ProtoReader.NoteObject(created, reader);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// Same layout as the storefront query: only `StoreId` in field 1, omitted when null.
	/// </summary>
	private static void Write(GetStoreQuery obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(GetStoreQuery))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(GetStoreQuery), obj.GetType());
		}
		string storeId = obj.StoreId;
		if (storeId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(storeId, writer);
		}
	}

	/// <summary>
	/// A repeated field 1 overwrites the previous `StoreId`, and unknown fields are skipped.
	/// </summary>
	private static GetStoreQuery Read(GetStoreQuery obj, ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			if (fieldNumber == 1)
			{
				if (obj == null)
				{
					GetStoreQuery created = (GetStoreQuery)BclHelpers.GetUninitializedObject(typeof(GetStoreQuery));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				string storeId = reader.ReadString();
				if (storeId != null)
				{
					obj.StoreId = storeId;
				}
			}
			else
			{
				if (obj == null)
				{
					GetStoreQuery created = (GetStoreQuery)BclHelpers.GetUninitializedObject(typeof(GetStoreQuery));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			GetStoreQuery created = (GetStoreQuery)BclHelpers.GetUninitializedObject(typeof(GetStoreQuery));
			ProtoReader.NoteObject(created, reader);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// A null body produces an envelope with no fields; a non-null body is framed as sub-message
	/// field 1.
	/// </summary>
	private static void Write(Message<GetStoreQuery> obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Message<GetStoreQuery>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<GetStoreQuery>), obj.GetType());
		}
		GetStoreQuery body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// The body is read inside its own sub-item and only replaces the current body when the nested
	/// read returns an instance.
	/// </summary>
	private static Message<GetStoreQuery> Read(Message<GetStoreQuery> obj, ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			if (fieldNumber == 1)
			{
				if (obj == null)
				{
					Message<GetStoreQuery> created = (Message<GetStoreQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetStoreQuery>));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				GetStoreQuery body = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GetStoreQuery readBody = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (readBody != null)
				{
					obj.Body = readBody;
				}
			}
			else
			{
				if (obj == null)
				{
					Message<GetStoreQuery> created = (Message<GetStoreQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetStoreQuery>));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			Message<GetStoreQuery> created = (Message<GetStoreQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetStoreQuery>));
			ProtoReader.NoteObject(created, reader);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// The four numeric fields are always written, even when zero, while the two strings are
	/// written only when non-null. As a varint example, an `ItemId` of 300 is written as tag 0x08
	/// followed by bytes 0xAC 0x02.
	/// </summary>
	private static void Write(StoreItem obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(StoreItem))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(StoreItem), obj.GetType());
		}
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteUInt64(obj.ItemId, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteUInt64(obj.Quantity, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteUInt64(obj.Amount, writer);
		string itemStatus = obj.ItemStatus;
		if (itemStatus != null)
		{
			// The tag for field 4 as a string is (4 << 3) | 2 = 0x22.
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(itemStatus, writer);
		}
		// `Vat` is written between the two string fields, so on the wire the field order is 1
		// through 6.
		ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
		ProtoWriter.WriteUInt64(obj.Vat, writer);
		string description = obj.Description;
		if (description != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			ProtoWriter.WriteString(description, writer);
		}
	}

	/// <summary>
	/// Fields may arrive in any order and each case handles one field number. A numeric field that
	/// is absent keeps its prior value, or 0 on an uninitialized instance.
	/// </summary>
	private static StoreItem Read(StoreItem obj, ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (obj == null)
				{
					StoreItem created = (StoreItem)BclHelpers.GetUninitializedObject(typeof(StoreItem));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				// The value is read as a varint, matching the Variant wire type used by the
				// writer.
				obj.ItemId = reader.ReadUInt64();
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					StoreItem created = (StoreItem)BclHelpers.GetUninitializedObject(typeof(StoreItem));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				obj.Quantity = reader.ReadUInt64();
				break;
			}
			case 3:
			{
				if (obj == null)
				{
					StoreItem created = (StoreItem)BclHelpers.GetUninitializedObject(typeof(StoreItem));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				obj.Amount = reader.ReadUInt64();
				break;
			}
			case 4:
			{
				if (obj == null)
				{
					StoreItem created = (StoreItem)BclHelpers.GetUninitializedObject(typeof(StoreItem));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				// A null string is never assigned, so a field-4 string keeps the earlier
				// `ItemStatus` value instead of clearing it.
				string itemStatus = reader.ReadString();
				if (itemStatus != null)
				{
					obj.ItemStatus = itemStatus;
				}
				break;
			}
			case 5:
			{
				if (obj == null)
				{
					StoreItem created = (StoreItem)BclHelpers.GetUninitializedObject(typeof(StoreItem));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				obj.Vat = reader.ReadUInt64();
				break;
			}
			case 6:
			{
				if (obj == null)
				{
					StoreItem created = (StoreItem)BclHelpers.GetUninitializedObject(typeof(StoreItem));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				string description = reader.ReadString();
				if (description != null)
				{
					obj.Description = description;
				}
				break;
			}
			default:
			{
				if (obj == null)
				{
					StoreItem created = (StoreItem)BclHelpers.GetUninitializedObject(typeof(StoreItem));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				// Skipping keeps the reader aligned when the data contains field numbers above 6.
				reader.SkipField();
				break;
			}
			}
		}
		if (obj == null)
		{
			StoreItem created = (StoreItem)BclHelpers.GetUninitializedObject(typeof(StoreItem));
			ProtoReader.NoteObject(created, reader);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// A `StoreItem` body is nested like the query bodies. Its zero-valued numeric fields still
	/// take space inside the sub-message.
	/// </summary>
	private static void Write(Message<StoreItem> obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Message<StoreItem>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<StoreItem>), obj.GetType());
		}
		StoreItem body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Merges field 1 into the existing `StoreItem`, so numeric values absent from the new data
	/// survive from the old body.
	/// </summary>
	private static Message<StoreItem> Read(Message<StoreItem> obj, ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			if (fieldNumber == 1)
			{
				if (obj == null)
				{
					Message<StoreItem> created = (Message<StoreItem>)BclHelpers.GetUninitializedObject(typeof(Message<StoreItem>));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				StoreItem body = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				StoreItem readBody = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				if (readBody != null)
				{
					obj.Body = readBody;
				}
			}
			else
			{
				if (obj == null)
				{
					Message<StoreItem> created = (Message<StoreItem>)BclHelpers.GetUninitializedObject(typeof(Message<StoreItem>));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			Message<StoreItem> created = (Message<StoreItem>)BclHelpers.GetUninitializedObject(typeof(Message<StoreItem>));
			ProtoReader.NoteObject(created, reader);
			obj = created;
		}
		return obj;
	}

	/// <summary>
	/// Both strings are optional on the wire: `Receipt` goes in field 1 and `Signature` in field 2.
	/// Each is omitted when null, so an object with both null serializes to zero bytes.
	/// </summary>
	private static void Write(AndroidReceiptPaymentOption obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(AndroidReceiptPaymentOption))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(AndroidReceiptPaymentOption), obj.GetType());
		}
		string receipt = obj.Receipt;
		if (receipt != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(receipt, writer);
		}
		string signature = obj.Signature;
		if (signature != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(signature, writer);
		}
	}

	/// <summary>
	/// `Receipt` and `Signature` are read independently, so either can be missing from the data. A
	/// missing field leaves the corresponding property null on a newly created instance.
	/// </summary>
	private static AndroidReceiptPaymentOption Read(AndroidReceiptPaymentOption obj, ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (obj == null)
				{
					AndroidReceiptPaymentOption created = (AndroidReceiptPaymentOption)BclHelpers.GetUninitializedObject(typeof(AndroidReceiptPaymentOption));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				string receipt = reader.ReadString();
				if (receipt != null)
				{
					obj.Receipt = receipt;
				}
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					AndroidReceiptPaymentOption created = (AndroidReceiptPaymentOption)BclHelpers.GetUninitializedObject(typeof(AndroidReceiptPaymentOption));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				string signature = reader.ReadString();
				if (signature != null)
				{
					obj.Signature = signature;
				}
				break;
			}
			default:
			{
				if (obj == null)
				{
					AndroidReceiptPaymentOption created = (AndroidReceiptPaymentOption)BclHelpers.GetUninitializedObject(typeof(AndroidReceiptPaymentOption));
					ProtoReader.NoteObject(created, reader);
					obj = created;
				}
				reader.SkipField();
				break;
			}
			}
		}
		// Empty input still yields a new, uninitialized `AndroidReceiptPaymentOption` whose
		// strings stay null.
		if (obj == null)
		{
			AndroidReceiptPaymentOption created = (AndroidReceiptPaymentOption)BclHelpers.GetUninitializedObject(typeof(AndroidReceiptPaymentOption));
			ProtoReader.NoteObject(created, reader);
			obj = created;
		}
		return obj;
	}
}
