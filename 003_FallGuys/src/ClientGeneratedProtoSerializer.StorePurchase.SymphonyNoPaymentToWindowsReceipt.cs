/*
 * Converts store purchase commands and payment options to and from the protobuf wire format
 * through protobuf-net's ProtoReader and ProtoWriter, as part of a TypeModel. Each Write emits its
 * type's fields in ascending field-number order. Each Read loops over field headers until the
 * reader reports none left, filling an instance made without running a constructor. Message
 * wrappers carry their body as length-delimited field 1, so their Write and Read wrap the body's
 * own writer or reader between StartSubItem and EndSubItem, and each token must go back to its
 * matching End call. Readers merge into an instance passed in, otherwise build a new one, and
 * never return null.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Fills a Message wrapper whose body is a SymphonyNoPaymentOption. Field 1 is the body, and
	/// any other field is skipped. When a wrapper is passed in, its current Body goes to the body
	/// reader, so the fields read are layered onto that existing object rather than a new one.
	/// </summary>
	private static global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> Read(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> a, ProtoReader r)
	{
		int fieldNumber;
		// ReadFieldHeader gives zero or less at the end of the current scope, either the end of
		// the stream or the end of an enclosing sub-item, and that ends the loop. Fields may
		// arrive in any order, because each case makes sure the instance exists before using it.
		while ((fieldNumber = r.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			default:
				// The instance is created even for an unknown field, so a message holding only
				// unrecognised fields still yields an object. GetUninitializedObject skips
				// constructors, so field initialisers do not run, and NoteObject is told about the
				// object before any of its contents are read.
				if (a == null)
				{
					global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> created = (global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				// SkipField consumes the whole value, whatever its wire type, so the reader lands
				// on the next header.
				r.SkipField();
				break;
			case 1:
				if (a == null)
				{
					global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> obj = (global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>));
					ProtoReader.NoteObject(obj, r);
					a = obj;
				}
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption body = a.Body;
				// StartSubItem limits the reader to the length-prefixed body, so the nested Read's
				// loop stops at the body's end instead of running on into the outer message.
				// EndSubItem with the same token then returns the reader to the wrapper's scope.
				SubItemToken token = ProtoReader.StartSubItem(r);
				// The body is read through the PaymentOption overload and cast back through
				// object. A result of any other PaymentOption type makes this cast throw
				// InvalidCastException, and a null result stays null.
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption symphonyNoPaymentOption = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption)(object)Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)body, r);
				ProtoReader.EndSubItem(token, r);
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption symphonyNoPaymentOption2 = symphonyNoPaymentOption;
				// Body is replaced only when the reader returned an object, so an existing Body is
				// never cleared here.
				if (symphonyNoPaymentOption2 != null)
				{
					a.Body = symphonyNoPaymentOption2;
				}
				break;
			}
		}
		// This is reached when the scope held no fields at all, as with a zero-length body. An
		// empty instance is returned so callers never receive null.
		if (a == null)
		{
			global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> created = (global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>));
			ProtoReader.NoteObject(created, r);
			a = created;
		}
		return a;
	}

	/// <summary>
	/// Writes four fields. The strings in fields 1 and 4 appear only when non-null. The numbers in
	/// fields 2 and 3 are always written, so even a zero costs a header and one value byte each.
	/// </summary>
	private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand a, ProtoWriter w)
	{
		// The check demands the exact type. A derived instance could hold members this writer does
		// not know, so ThrowUnexpectedSubtype is raised instead of silently dropping them.
		if (a.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand), a.GetType());
		}
		string authCode = a.AuthCode;
		if (authCode != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, w);
			ProtoWriter.WriteString(authCode, w);
		}
		// ServiceLabel is an unsigned 64-bit varint, so 300 takes two value bytes and the largest
		// ulong takes ten.
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, w);
		ProtoWriter.WriteUInt64(a.ServiceLabel, w);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, w);
		// PsnEnvironment is written as an int32 varint. Under protobuf's int32 encoding a negative
		// value is sign-extended, so -1 takes ten bytes while 1 takes one.
		ProtoWriter.WriteInt32(a.PsnEnvironment, w);
		string productId = a.ProductId;
		if (productId != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, w);
			ProtoWriter.WriteString(productId, w);
		}
	}

	/// <summary>
	/// Reads the same four fields back into a new or existing command. If a scalar field appears
	/// more than once, the last value wins. A string is assigned only when ReadString yields
	/// non-null, so a value already on a merged instance survives otherwise.
	/// </summary>
	private static global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand Read(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand a, ProtoReader r)
	{
		int fieldNumber;
		// The field cases below each repeat the lazy creation, since any of them may be the first
		// header seen.
		while ((fieldNumber = r.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			default:
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand));
					ProtoReader.NoteObject(obj, r);
					a = obj;
				}
				r.SkipField();
				break;
			case 1:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				string authCode = r.ReadString();
				if (authCode != null)
				{
					a.AuthCode = authCode;
				}
				break;
			}
			case 2:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				// ReadUInt64 pairs with WriteUInt64 in the writer, so the full unsigned range
				// round-trips.
				ulong serviceLabel = r.ReadUInt64();
				a.ServiceLabel = serviceLabel;
				break;
			}
			case 3:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				// ReadInt32 pairs with WriteInt32 in the writer, so a ten-byte negative varint
				// comes back as the original negative int.
				int psnEnvironment = r.ReadInt32();
				a.PsnEnvironment = psnEnvironment;
				break;
			}
			case 4:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				string productId = r.ReadString();
				if (productId != null)
				{
					a.ProductId = productId;
				}
				break;
			}
			}
		}
		// With no fields present, a blank command comes back, with AuthCode and ProductId left
		// null and the numbers at zero.
		if (a == null)
		{
			global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand));
			ProtoReader.NoteObject(created, r);
			a = created;
		}
		return a;
	}

	/// <summary>
	/// Wraps the command as field 1 using the command's exact-type writer directly. A null Body
	/// writes nothing, and the Read below turns the resulting empty message into a wrapper whose
	/// Body is left unset.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> a, ProtoWriter w)
	{
		// Only the wrapper's own type is checked here. The body's type is checked inside the
		// nested Write.
		if (a.GetType() != typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>), a.GetType());
		}
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand body = a.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, w);
			// StartSubItem opens a length-delimited scope for field 1, and EndSubItem closes it
			// with the token so the body's length prefix matches what the nested Write emitted.
			// The two calls must stay paired around exactly that Write.
			SubItemToken token = ProtoWriter.StartSubItem(body, w);
			Write(body, w);
			ProtoWriter.EndSubItem(token, w);
		}
	}

	/// <summary>
	/// Fills a Message wrapper around a SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand.
	/// Field 1 merges into any existing Body, and other fields are skipped.
	/// </summary>
	private static global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> Read(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> a, ProtoReader r)
	{
		int fieldNumber;
		while ((fieldNumber = r.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			default:
				if (a == null)
				{
					global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> obj = (global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>));
					ProtoReader.NoteObject(obj, r);
					a = obj;
				}
				r.SkipField();
				break;
			case 1:
				if (a == null)
				{
					global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> created = (global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand body = a.Body;
				SubItemToken token = ProtoReader.StartSubItem(r);
				// The exact-type reader is called, so unlike the payment-option wrappers no cast
				// is needed on the result.
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand symphonyProcessPendingPsnDlcPurchasesAndRefundsCommand = Read(body, r);
				ProtoReader.EndSubItem(token, r);
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand symphonyProcessPendingPsnDlcPurchasesAndRefundsCommand2 = symphonyProcessPendingPsnDlcPurchasesAndRefundsCommand;
				if (symphonyProcessPendingPsnDlcPurchasesAndRefundsCommand2 != null)
				{
					a.Body = symphonyProcessPendingPsnDlcPurchasesAndRefundsCommand2;
				}
				break;
			}
		}
		if (a == null)
		{
			global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> created = (global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>));
			ProtoReader.NoteObject(created, r);
			a = created;
		}
		return a;
	}

	/// <summary>
	/// Writes five optional strings, then Option, then the Lines array as repeated field 7 and the
	/// single Line as field 8. Each nested line is a length-delimited sub-item written by the
	/// ItemPaymentLine writer.
	/// </summary>
	private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption a, ProtoWriter w)
	{
		if (a.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption), a.GetType());
		}
		string storeId = a.StoreId;
		if (storeId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, w);
			ProtoWriter.WriteString(storeId, w);
		}
		string sectionId = a.SectionId;
		if (sectionId != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, w);
			ProtoWriter.WriteString(sectionId, w);
		}
		string storefrontId = a.StorefrontId;
		if (storefrontId != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, w);
			ProtoWriter.WriteString(storefrontId, w);
		}
		string bundleSlotId = a.BundleSlotId;
		if (bundleSlotId != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, w);
			ProtoWriter.WriteString(bundleSlotId, w);
		}
		string bundleId = a.BundleId;
		if (bundleId != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, w);
			ProtoWriter.WriteString(bundleId, w);
		}
		// Option is written unconditionally, so a zero value still appears on the wire.
		int option = a.Option;
		ProtoWriter.WriteFieldHeader(6, WireType.Variant, w);
		ProtoWriter.WriteInt32(option, w);
		// Lines is an unpacked repeated field: each non-null element gets its own field 7 header
		// and its own sub-item. Null elements are dropped, so [x, null, y] reads back as [x, y],
		// and a null or empty array writes nothing.
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] lines = a.Lines;
		if (lines != null)
		{
			global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] array = lines;
			foreach (global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine itemPaymentLine in array)
			{
				if (itemPaymentLine != null)
				{
					ProtoWriter.WriteFieldHeader(7, WireType.String, w);
					SubItemToken token = ProtoWriter.StartSubItem(itemPaymentLine, w);
					Write(itemPaymentLine, w);
					ProtoWriter.EndSubItem(token, w);
				}
			}
		}
		// Field 8 is omitted when Line is null. A reader then keeps whatever Line the target
		// object already had.
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine line = a.Line;
		if (line != null)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.String, w);
			SubItemToken token2 = ProtoWriter.StartSubItem(line, w);
			Write(line, w);
			ProtoWriter.EndSubItem(token2, w);
		}
	}

	/// <summary>
	/// Reads a SymphonySeasonPassItemPaymentOption, merging into the object passed in when there is
	/// one. Strings and Option overwrite earlier values, field 7 appends to Lines, and field 8
	/// merges into Line.
	/// </summary>
	private static global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption Read(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption a, ProtoReader r)
	{
		int fieldNumber;
		while ((fieldNumber = r.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			default:
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption));
					ProtoReader.NoteObject(obj, r);
					a = obj;
				}
				r.SkipField();
				break;
			case 1:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				string storeId = r.ReadString();
				if (storeId != null)
				{
					a.StoreId = storeId;
				}
				break;
			}
			case 2:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				string sectionId = r.ReadString();
				if (sectionId != null)
				{
					a.SectionId = sectionId;
				}
				break;
			}
			case 3:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				string storefrontId = r.ReadString();
				if (storefrontId != null)
				{
					a.StorefrontId = storefrontId;
				}
				break;
			}
			case 4:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				string bundleSlotId = r.ReadString();
				if (bundleSlotId != null)
				{
					a.BundleSlotId = bundleSlotId;
				}
				break;
			}
			case 5:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				string bundleId = r.ReadString();
				if (bundleId != null)
				{
					a.BundleId = bundleId;
				}
				break;
			}
			case 6:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				int option = r.ReadInt32();
				a.Option = option;
				break;
			}
			case 7:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				// Items are collected into a List first, because the number of consecutive field 7
				// entries is not known until the run ends.
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] lines = a.Lines;
				List<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine> list = new List<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>();
				// The current field number is saved so TryReadFieldHeader continues the loop only
				// while the next header is also field 7. Any other header is left for the outer
				// loop to read.
				fieldNumber = r.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(r);
					// Each line is read into a new object, since null is passed in. Field 8, by
					// contrast, merges into the existing Line.
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine itemPaymentLine = Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)null, r);
					ProtoReader.EndSubItem(token, r);
					list.Add(itemPaymentLine);
				}
				while (r.TryReadFieldHeader(fieldNumber));
				// New items are appended after existing ones rather than replacing them. With 2
				// existing lines and 3 read, the new array has length 5, with the old entries at
				// indexes 0 and 1 and the new ones at 2 to 4. If field 7 reappears after another
				// field, this case runs again and appends again.
				int existingCount = (lines != null) ? lines.Length : 0;
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] array = new global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[existingCount + list.Count];
				if (existingCount != 0)
				{
					lines.CopyTo(array, 0);
				}
				list.CopyTo(array, existingCount);
				if (array != null)
				{
					a.Lines = array;
				}
				break;
			}
			case 8:
			{
				if (a == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				// Field 8 merges into the current Line when one exists, so its fields absent from
				// this occurrence keep their earlier values.
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine line = a.Line;
				SubItemToken token2 = ProtoReader.StartSubItem(r);
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine itemPaymentLine = Read(line, r);
				ProtoReader.EndSubItem(token2, r);
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine itemPaymentLine2 = itemPaymentLine;
				if (itemPaymentLine2 != null)
				{
					a.Line = itemPaymentLine2;
				}
				break;
			}
			}
		}
		// A scope with no fields gives an object whose strings and arrays are null and whose
		// Option is zero.
		if (a == null)
		{
			global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption created = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption));
			ProtoReader.NoteObject(created, r);
			a = created;
		}
		return a;
	}

	/// <summary>
	/// Wraps a SymphonySeasonPassItemPaymentOption as field 1. A null Body leaves the wrapper
	/// empty.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> a, ProtoWriter w)
	{
		if (a.GetType() != typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>), a.GetType());
		}
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption body = a.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, w);
			SubItemToken token = ProtoWriter.StartSubItem(body, w);
			// The cast picks the PaymentOption overload instead of this type's own writer above.
			// What goes inside field 1 is therefore whatever the PaymentOption writer emits for
			// this body.
			Write((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)body, w);
			ProtoWriter.EndSubItem(token, w);
		}
	}

	/// <summary>
	/// Fills a Message wrapper around a SymphonySeasonPassItemPaymentOption. The body goes through
	/// the PaymentOption reader, matching how the writer above emits it.
	/// </summary>
	private static global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> Read(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> a, ProtoReader r)
	{
		int fieldNumber;
		while ((fieldNumber = r.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			default:
				if (a == null)
				{
					global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> obj = (global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>));
					ProtoReader.NoteObject(obj, r);
					a = obj;
				}
				r.SkipField();
				break;
			case 1:
				if (a == null)
				{
					global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> created = (global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>));
					ProtoReader.NoteObject(created, r);
					a = created;
				}
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption body = a.Body;
				SubItemToken token = ProtoReader.StartSubItem(r);
				// The result is cast back through object. Any PaymentOption of another concrete
				// type throws InvalidCastException here, and null leaves Body untouched.
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption symphonySeasonPassItemPaymentOption = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)(object)Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)body, r);
				ProtoReader.EndSubItem(token, r);
				global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption symphonySeasonPassItemPaymentOption2 = symphonySeasonPassItemPaymentOption;
				if (symphonySeasonPassItemPaymentOption2 != null)
				{
					a.Body = symphonySeasonPassItemPaymentOption2;
				}
				break;
			}
		}
		if (a == null)
		{
			global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> created = (global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>));
			ProtoReader.NoteObject(created, r);
			a = created;
		}
		return a;
	}

	/// <summary>
	/// Writes the receipt as a single length-delimited string in field 1, omitted entirely when
	/// Receipt is null. Like the other writers, it rejects derived types before writing.
	/// </summary>
	private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption a, ProtoWriter w)
	{
		if (a.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption), a.GetType());
		}
		string receipt = a.Receipt;
		if (receipt != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, w);
			ProtoWriter.WriteString(receipt, w);
		}
	}
}
