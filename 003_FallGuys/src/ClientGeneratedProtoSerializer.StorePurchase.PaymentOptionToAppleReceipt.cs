/*
 * Converts store purchase payment options to and from protobuf wire data through protobuf-net's
 * ProtoWriter and ProtoReader. A polymorphic Write and Read pair for PaymentOption ties one field
 * number to each concrete subtype and nests that subtype's own fields inside the field as a
 * length-delimited sub-message. On reading, the subtype becomes known only when its field number
 * appears, so the reader creates the object or swaps it for the right subtype at that point. A
 * Message wrapper with an AndroidReceiptPaymentOption body stores the body as field 1 and routes
 * it through the polymorphic pair, so the body is nested twice. AppleReceiptPaymentOption writes
 * its Receipt string as field 1, and the overloads call each other through overload resolution on
 * the static argument type.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Writes exactly one field for obj: the number tied to its runtime subtype, with that
	/// subtype's fields nested inside. The checks run top to bottom and the first match returns, so
	/// this order decides the field whenever a value passes more than one check. obj must not be
	/// null, because every type test fails on null and the final GetType call then dereferences it.
	/// </summary>
	private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption obj, ProtoWriter writer)
	{
		// The as-cast and the is-test name the same type, so slotO is non-null whenever the branch
		// is taken. The subtype overload therefore receives a typed reference.
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption slotO = obj as global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption;
		if (obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)
		{
			// Field 13911919 marks a PsnPaymentOption, and Read maps the same number back to that
			// subtype. Changing a number here without changing the matching case in Read breaks
			// round trips. WireType.String makes the nested value length-delimited.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(13911919, global::ProtoBuf.WireType.String, writer);
			// StartSubItem opens the length-delimited block and EndSubItem closes it, filling in
			// the length once the nested bytes are known. Both calls must pair on the same token
			// around the nested Write.
			global::ProtoBuf.SubItemToken token13911919 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			ClientGeneratedProtoSerializer.Write(slotO, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token13911919, writer);
			// Returning here keeps each value to a single subtype field; falling through would run
			// the later checks and reach the exact-type test at the end.
			return;
		}
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption slotR = obj as global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption;
		if (obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(19204385, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token19204385 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			ClientGeneratedProtoSerializer.Write(slotR, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token19204385, writer);
			return;
		}
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption slotJ = obj as global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption;
		if (obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(27757653, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token27757653 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			ClientGeneratedProtoSerializer.Write(slotJ, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token27757653, writer);
			return;
		}
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption slotAE = obj as global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption;
		if (obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(27779771, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token27779771 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			ClientGeneratedProtoSerializer.Write(slotAE, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token27779771, writer);
			return;
		}
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption slotS = obj as global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption;
		if (obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(35792254, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token35792254 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			ClientGeneratedProtoSerializer.Write(slotS, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token35792254, writer);
			return;
		}
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption slotX = obj as global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption;
		if (obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(52883834, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token52883834 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			ClientGeneratedProtoSerializer.Write(slotX, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token52883834, writer);
			return;
		}
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption slotC = obj as global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption;
		if (obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(61827536, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token61827536 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			ClientGeneratedProtoSerializer.Write(slotC, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token61827536, writer);
			return;
		}
		// AppleReceiptPaymentOption goes out as field 66271219. Its own Write overload, at the end
		// of this class, then emits Receipt as field 1 inside this block.
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption slotG = obj as global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption;
		if (obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(66271219, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token66271219 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			ClientGeneratedProtoSerializer.Write(slotG, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token66271219, writer);
			return;
		}
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption slotE = obj as global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption;
		if (obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(69884647, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token69884647 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			ClientGeneratedProtoSerializer.Write(slotE, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token69884647, writer);
			return;
		}
		// Field 72758322 carries AndroidReceiptPaymentOption. The Message wrapper's Write also
		// lands here when it forwards its body.
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption slotL = obj as global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption;
		if (obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(72758322, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token72758322 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			ClientGeneratedProtoSerializer.Write(slotL, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token72758322, writer);
			return;
		}
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption slotI = obj as global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption;
		if (obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(95034780, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token95034780 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			ClientGeneratedProtoSerializer.Write(slotI, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token95034780, writer);
			return;
		}
		// Reached only when no subtype check matched. A plain PaymentOption writes no field at all
		// and so encodes as zero bytes, while any other type is rejected.
		if (obj.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption))
		{
			// ThrowUnexpectedSubtype raises an exception naming the expected and the actual type,
			// so a subclass with no branch above is never written as an empty base value.
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption), obj.GetType());
		}
	}

	/// <summary>
	/// Decodes a PaymentOption and returns the instance to use, which may not be the obj passed in,
	/// because the object is created or replaced as subtype fields arrive. The result is never
	/// null, and a block with no fields gives a bare PaymentOption. Example: a block holding only
	/// field 72758322 returns an AndroidReceiptPaymentOption filled by its own Read.
	/// </summary>
	private static global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption Read(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption obj, ProtoReader reader)
	{
		int field;
		// ReadFieldHeader returns 0 at the end of the current sub-message or stream, which ends
		// the loop. Each known field continues the loop, and any other field falls out of the
		// switch to be skipped.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 13911919:
				{
					// Only an existing object of the wrong type needs replacing. When obj is null,
					// the cast below yields null and the subtype Read creates the instance itself.
					// When obj is already this subtype, it is read into in place.
					if (obj != null && !(obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption))
					{
						// GetUninitializedObject builds the subtype without running any
						// constructor, so constructor logic and field initialisers do not run for
						// it.
						global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption created11 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption));
						// NoteObject registers the new instance with the reader's object tracking
						// before any nested data is read into it.
						ProtoReader.NoteObject(created11, reader);
						// Merge carries the state already decoded into the old object over to the
						// new subtype instance, so fields read before this header are kept. If two
						// different subtype fields appear in one block, the later one wins and
						// takes the earlier data along.
						obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)ProtoReader.Merge(reader, obj, created11);
					}
					// The nested Read must stay between StartSubItem and EndSubItem so that it
					// stops at the sub-message's length and leaves the outer loop on the next
					// outer header.
					SubItemToken token11 = ProtoReader.StartSubItem(reader);
					// The subtype Read fills or creates the instance within the sub-message's
					// bounds. Its return value becomes obj, so a null obj on entry is replaced by
					// the new instance.
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption x11 = ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)obj, reader);
					ProtoReader.EndSubItem(token11, reader);
					obj = x11;
				}
				// continue restarts the loop instead of reaching the code after the switch, which
				// handles only unknown fields.
				continue;
				case 19204385:
				{
					if (obj != null && !(obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption))
					{
						global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption created5 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption));
						ProtoReader.NoteObject(created5, reader);
						obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)ProtoReader.Merge(reader, obj, created5);
					}
					SubItemToken token5 = ProtoReader.StartSubItem(reader);
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption x5 = ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption)obj, reader);
					ProtoReader.EndSubItem(token5, reader);
					obj = x5;
				}
				continue;
				case 27757653:
				{
					if (obj != null && !(obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption))
					{
						global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption created12 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption));
						ProtoReader.NoteObject(created12, reader);
						obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)ProtoReader.Merge(reader, obj, created12);
					}
					SubItemToken token12 = ProtoReader.StartSubItem(reader);
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption x12 = ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption)obj, reader);
					ProtoReader.EndSubItem(token12, reader);
					obj = x12;
				}
				continue;
				case 27779771:
				{
					if (obj != null && !(obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption))
					{
						global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption created9 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption));
						ProtoReader.NoteObject(created9, reader);
						obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)ProtoReader.Merge(reader, obj, created9);
					}
					SubItemToken token9 = ProtoReader.StartSubItem(reader);
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption x9 = ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption)obj, reader);
					ProtoReader.EndSubItem(token9, reader);
					obj = x9;
				}
				continue;
				case 35792254:
				{
					if (obj != null && !(obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption))
					{
						global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption created13 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption));
						ProtoReader.NoteObject(created13, reader);
						obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)ProtoReader.Merge(reader, obj, created13);
					}
					SubItemToken token13 = ProtoReader.StartSubItem(reader);
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption x13 = ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption)obj, reader);
					ProtoReader.EndSubItem(token13, reader);
					obj = x13;
				}
				continue;
				case 52883834:
				{
					if (obj != null && !(obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption))
					{
						global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption created10 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption));
						ProtoReader.NoteObject(created10, reader);
						obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)ProtoReader.Merge(reader, obj, created10);
					}
					SubItemToken token10 = ProtoReader.StartSubItem(reader);
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption x10 = ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)obj, reader);
					ProtoReader.EndSubItem(token10, reader);
					obj = x10;
				}
				continue;
				case 61827536:
				{
					if (obj != null && !(obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption))
					{
						global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption created14 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption));
						ProtoReader.NoteObject(created14, reader);
						obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)ProtoReader.Merge(reader, obj, created14);
					}
					SubItemToken token14 = ProtoReader.StartSubItem(reader);
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption x14 = ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)obj, reader);
					ProtoReader.EndSubItem(token14, reader);
					obj = x14;
				}
				continue;
				// Same pattern for AppleReceiptPaymentOption: a wrong-typed existing object is
				// swapped and merged, then the Apple Read consumes the nested block.
				case 66271219:
				{
					if (obj != null && !(obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption))
					{
						global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption created1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption));
						ProtoReader.NoteObject(created1, reader);
						obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)ProtoReader.Merge(reader, obj, created1);
					}
					SubItemToken token1 = ProtoReader.StartSubItem(reader);
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption x1 = ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption)obj, reader);
					ProtoReader.EndSubItem(token1, reader);
					obj = x1;
				}
				continue;
				case 69884647:
				{
					if (obj != null && !(obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption))
					{
						global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption created6 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption));
						ProtoReader.NoteObject(created6, reader);
						obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)ProtoReader.Merge(reader, obj, created6);
					}
					SubItemToken token6 = ProtoReader.StartSubItem(reader);
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption x6 = ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)obj, reader);
					ProtoReader.EndSubItem(token6, reader);
					obj = x6;
				}
				continue;
				case 72758322:
				{
					if (obj != null && !(obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption))
					{
						global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption created2 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption));
						ProtoReader.NoteObject(created2, reader);
						obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)ProtoReader.Merge(reader, obj, created2);
					}
					SubItemToken token2 = ProtoReader.StartSubItem(reader);
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption x2 = ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption)obj, reader);
					ProtoReader.EndSubItem(token2, reader);
					obj = x2;
				}
				continue;
				// Same pattern for SteamPaymentOption. Each case's locals live in their own
				// braces, so reusing a name from an earlier case does not clash.
				case 95034780:
				{
					if (obj != null && !(obj is global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption))
					{
						global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption created15 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption));
						ProtoReader.NoteObject(created15, reader);
						obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)ProtoReader.Merge(reader, obj, created15);
					}
					SubItemToken token14 = ProtoReader.StartSubItem(reader);
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption x14 = ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption)obj, reader);
					ProtoReader.EndSubItem(token14, reader);
					obj = x14;
				}
				continue;
			}
			// An unknown field still means a value is present, so a bare PaymentOption is created
			// if none exists yet. A later subtype field would then swap it through Merge.
			if (obj == null)
			{
				obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption));
				ProtoReader.NoteObject(obj, reader);
			}
			// SkipField consumes the unknown field's payload according to its wire type, so the
			// next header read starts at the correct byte.
			reader.SkipField();
		}
		// An empty block leaves obj null. Creating a bare PaymentOption here keeps the result
		// non-null on every path.
		if (obj == null)
		{
			obj = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes a Message whose body type is AndroidReceiptPaymentOption, emitting only Body as field
	/// 1. The body goes through the PaymentOption overload, so the bytes nest twice: field 1 wraps
	/// field 72758322, which wraps the Android option's own fields. A null Body writes nothing.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption> obj, ProtoWriter writer)
	{
		// Only this exact closed generic type is accepted, so a derived message type is rejected
		// before any bytes are written.
		if (obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>), obj.GetType());
		}
		// Body is read once into a local, so the null test and the write use the same reference.
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption x1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption) obj.Body;
		if (x1 != null)
		{
			// Field 1 with the String wire type makes the body a length-delimited sub-message.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			SubItemToken token1 = global::ProtoBuf.ProtoWriter.StartSubItem(x1, writer);
			// The upcast selects the polymorphic PaymentOption overload instead of a subtype
			// overload. That adds the subtype field header which the matching Read needs to pick
			// the type.
			ClientGeneratedProtoSerializer.Write((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)x1, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token1, writer);
		}
	}

	/// <summary>
	/// Decodes the Message wrapper, reading field 1 in the double-nested form that Write produces
	/// and skipping other fields. The result is never null. An empty block yields a message built
	/// by GetUninitializedObject, with no constructor run and Body never assigned.
	/// </summary>
	private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					// The message is created only on the first field, so an obj passed in by the
					// caller is read into rather than replaced.
					if (obj == null)
					{
						obj = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>));
						ProtoReader.NoteObject(obj, reader);
					}
					// The current Body is passed to the polymorphic Read, so a repeated field 1
					// merges into the existing body instead of starting a new one.
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption x1 = obj.Body;
					SubItemToken token1 = ProtoReader.StartSubItem(reader);
					// The polymorphic Read returns a PaymentOption. This cast succeeds only when
					// the decoded body is an AndroidReceiptPaymentOption, and any other subtype
					// raises InvalidCastException here.
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption x2 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption) ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)x1, reader);
					ProtoReader.EndSubItem(token1, reader);
					global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption value = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption) x2;
					if (value != null)
					{
						// Body is assigned only a non-null value, so this path never clears an
						// existing body.
						obj.Body = value;
					}
				}
				continue;
			}
			// An unknown field still creates the message, so the returned object exists even when
			// field 1 never appears.
			if (obj == null)
			{
				obj = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>));
				ProtoReader.NoteObject(obj, reader);
			}
			// Skipping the unknown payload keeps the reader aligned on the next field header.
			reader.SkipField();
		}
		// With no fields at all, a new message is created here, so the caller always receives a
		// non-null result.
		if (obj == null)
		{
			obj = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes an AppleReceiptPaymentOption's own fields. The polymorphic Write calls it inside the
	/// 66271219 sub-message, so no subtype header is written here.
	/// </summary>
	private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption obj, ProtoWriter writer)
	{
		// Only the exact type is accepted, so a subclass would be rejected here instead of being
		// written with only the Apple fields.
		if (obj.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption), obj.GetType());
		}
		string x1 = obj.Receipt;
		// A null Receipt is left out entirely, with no header and no bytes, so the field is simply
		// absent on the wire.
		if (x1 != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			// WriteString emits the string's UTF-8 bytes behind a length prefix, which matches the
			// String wire type in the header above.
			global::ProtoBuf.ProtoWriter.WriteString(x1, writer);
		}
	}
}
