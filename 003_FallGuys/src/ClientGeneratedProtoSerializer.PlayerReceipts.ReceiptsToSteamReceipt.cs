/*
 * Converts receipt data to and from protobuf wire format using protobuf-net's low-level
 * ProtoReader and ProtoWriter. Each Message wrapper overload carries its payload as a single
 * length-delimited field 1. Its Read and Write hand off to the payload overloads between
 * StartSubItem and EndSubItem, which fence off the nested bytes. The ReceiptsDto reader collects
 * four repeated fields, reading each element with the matching element Read overload, while the
 * two receipt types that have both a Read and a Write here map scalar fields one by one. Every
 * Read creates its target lazily, so it can merge into an object passed in or build a fresh one,
 * and it never returns null.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;
using System.CodeDom.Compiler;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
	/// <summary>
	/// Merges a ReceiptsDto from the current message or sub-message. obj may be an existing
	/// instance whose lists are extended, or null to have one created. Fields 1 to 4 are lists of
	/// receipt sub-messages, and any other field number is skipped.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto Read(FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto obj, ProtoBuf.ProtoReader source) {
		int field;
		// ReadFieldHeader returns 0 once the current message or enclosing sub-item is used up,
		// which ends the loop. Each positive value is the field number of the next entry.
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
			case 1: {
				// GetUninitializedObject builds the instance without running a constructor or
				// field initializers, so every member starts at its zero value and the list
				// properties are null. NoteObject hands the new instance to the reader before any
				// nested read starts.
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto created = (FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// psnReceipts2 keeps the list the object held on entry. After reading, this tells
				// the code whether it grew an existing list or must store a new one.
				List<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto> psnReceipts2, psnReceipts = obj.PsnReceipts;
				psnReceipts2 = psnReceipts;
				// A missing list is replaced by a fresh one here but not yet assigned to the
				// object. The do-while below always adds at least one element before the
				// assignment decision.
				if (psnReceipts == null) {
					psnReceipts = new List<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>();
				}
				// The current field number is saved so the loop below keeps consuming elements
				// only while the following headers repeat that same number.
				int fieldNumber = source.FieldNumber;
				// The body runs at least once because this field's header was already consumed.
				// TryReadFieldHeader then takes the next header only when it repeats the saved
				// number, so three adjacent field-1 entries become three elements in one pass, and
				// any other header is left for the outer ReadFieldHeader.
				do {
					// Each element is a length-delimited sub-message. StartSubItem bounds the
					// reader to it, and the element Read is given null so a new element is created
					// every time. EndSubItem closes the bound before the element is appended.
					List<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto> obj2 = psnReceipts; SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(source); FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto obj3 = Read((FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto)null, source); ProtoBuf.ProtoReader.EndSubItem(token2, source); obj2.Add(obj3);
				} while (source.TryReadFieldHeader(fieldNumber));
				// If the list is the same reference held on entry, the elements were appended in
				// place and psnReceipts2 becomes null, so no setter call is made. Example: an
				// entry list with 1 item plus 2 read gives 3 items in that same list. A null entry
				// list instead gives a new 2-item list, which is assigned below.
				psnReceipts2 = ((object)psnReceipts2 == (object)psnReceipts) ? null : psnReceipts;
				if (psnReceipts2 != null) {
					// Once stored, the list is found non-null by any later, non-adjacent run of
					// field 1 in the same message, so that run appends instead of replacing.
					obj.PsnReceipts = psnReceipts2;
				}
				continue;
			}
			// Field 2 follows the same steps as field 1: reuse the existing list, read each
			// element with its own Read overload, and assign only a newly created list.
			case 2: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto created = (FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				List<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> steamReceipts2, steamReceipts = obj.SteamReceipts;
				steamReceipts2 = steamReceipts;
				if (steamReceipts == null) {
					steamReceipts = new List<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>();
				}
				int fieldNumber = source.FieldNumber;
				do {
					List<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> obj4 = steamReceipts; SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(source); FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto obj5 = Read((FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)null, source); ProtoBuf.ProtoReader.EndSubItem(token2, source); obj4.Add(obj5);
				} while (source.TryReadFieldHeader(fieldNumber));
				steamReceipts2 = ((object)steamReceipts2 == (object)steamReceipts) ? null : steamReceipts;
				if (steamReceipts2 != null) {
					obj.SteamReceipts = steamReceipts2;
				}
				continue;
			}
			// Field 3 repeats the same list-merge steps with its own element reader.
			case 3: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto created = (FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				List<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> steamDlcReceipts2, steamDlcReceipts = obj.SteamDlcReceipts;
				steamDlcReceipts2 = steamDlcReceipts;
				if (steamDlcReceipts == null) {
					steamDlcReceipts = new List<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>();
				}
				int fieldNumber = source.FieldNumber;
				do {
					List<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> obj6 = steamDlcReceipts; SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(source); FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto obj7 = Read((FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)null, source); ProtoBuf.ProtoReader.EndSubItem(token2, source); obj6.Add(obj7);
				} while (source.TryReadFieldHeader(fieldNumber));
				steamDlcReceipts2 = ((object)steamDlcReceipts2 == (object)steamDlcReceipts) ? null : steamDlcReceipts;
				if (steamDlcReceipts2 != null) {
					obj.SteamDlcReceipts = steamDlcReceipts2;
				}
				continue;
			}
			// Field 4 follows the same steps. Like the others, it expects each element as a
			// separate length-delimited entry with its own header.
			case 4: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto created = (FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				List<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto> amazonEntitlementReceipts2, amazonEntitlementReceipts = obj.AmazonEntitlementReceipts;
				amazonEntitlementReceipts2 = amazonEntitlementReceipts;
				if (amazonEntitlementReceipts == null) {
					amazonEntitlementReceipts = new List<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>();
				}
				int fieldNumber = source.FieldNumber;
				do {
					List<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto> obj8 = amazonEntitlementReceipts; SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(source); FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto obj9 = Read((FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto)null, source); ProtoBuf.ProtoReader.EndSubItem(token2, source); obj8.Add(obj9);
				} while (source.TryReadFieldHeader(fieldNumber));
				amazonEntitlementReceipts2 = ((object)amazonEntitlementReceipts2 == (object)amazonEntitlementReceipts) ? null : amazonEntitlementReceipts;
				if (amazonEntitlementReceipts2 != null) {
					obj.AmazonEntitlementReceipts = amazonEntitlementReceipts2;
				}
				continue;
			}
			default: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto created = (FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// Unknown field numbers are skipped by their wire type, so extra fields do not
				// stop the read. The object is still created first, so such a message yields an
				// instance.
				source.SkipField();
				continue;
			}
			}
		}
		// This is reached with a null obj only when the message had no fields at all, as with a
		// zero-length sub-item. A fresh instance whose lists are null is then returned instead of
		// null.
		if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto created = (FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
		return obj;
	}
	/// <summary>
	/// Writes the wrapper as one message in which field 1 holds the body as a nested message. A
	/// null body writes nothing, producing an empty message.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> obj, ProtoBuf.ProtoWriter dest) {
		// Only the exact wrapper type is written. Any derived type reaches ThrowUnexpectedSubtype,
		// which raises an error instead of serializing it.
		if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>), obj.GetType());
		}
		FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto value = obj.Body;
		if (value == null) {
		} else {
			// The String wire type means length-delimited, so the header byte is (1 << 3) | 2 =
			// 0x0A.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			// StartSubItem and EndSubItem bracket the nested write so the writer can put the
			// body's byte length before it. The whole body must be written between them.
			SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, dest);
			Write(value, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
	}
	/// <summary>
	/// Reads the wrapper. Its only known field is 1, whose nested bytes are merged into the
	/// existing Body if there is one.
	/// </summary>
	private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> obj, ProtoBuf.ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
			case 1: {
				if (obj == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// Passing the current Body makes repeated field-1 entries merge into one body
				// instead of replacing it. The nested Read is fenced by StartSubItem and
				// EndSubItem, so it stops at the body's length.
				FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto value = obj.Body; SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(source); FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto value2 = Read(value, source); ProtoBuf.ProtoReader.EndSubItem(token2, source); FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto value3 = value2;
				// The ReceiptsDto reader above returns a non-null object on every path, so this
				// check passes and Body is set even for an empty body entry.
				if (value3 != null) {
					obj.Body = value3;
				}
				continue;
			}
			default: {
				if (obj == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// Other fields are skipped after the wrapper is created, which keeps the return
				// value non-null.
				source.SkipField();
				continue;
			}
			}
		}
		// For an input with no fields and a null obj, this returns an uninitialized wrapper whose
		// Body is null.
		if (obj == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
		return obj;
	}
	/// <summary>
	/// Writes the seven fields in ascending order. DlcId, IsRefunded and ProcessedAt are written
	/// every time, even when zero, false or default. The strings are skipped when null, and
	/// PurchaseDate is skipped when it has no value, so a reader sees those as absent.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto obj, ProtoBuf.ProtoWriter dest) {
		if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto), obj.GetType());
		}
		// DlcId goes out as a varint after header 0x08. A value like 300 takes two bytes (0xAC
		// 0x02), while 0 still costs the header and one byte because nothing here suppresses
		// defaults.
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteUInt64(obj.DlcId, dest);
		string steamId = obj.SteamId;
		// A null string writes neither header nor value. On reading, the member then keeps its
		// prior value, which is null on a fresh object.
		if (steamId == null) {
		} else {
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(steamId, dest);
		}
		string accountId = obj.AccountId;
		if (accountId == null) {
		} else {
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(accountId, dest);
		}
		// Only a PurchaseDate with a value produces field 4. BclHelpers.WriteDateTime encodes it
		// as a length-delimited block, hence the String wire type.
		DateTime? purchaseDate = obj.PurchaseDate;
		if (purchaseDate != null) {
			DateTime value = purchaseDate.GetValueOrDefault();
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
			ProtoBuf.BclHelpers.WriteDateTime(value, dest);
		}
		// IsRefunded is a varint 0 or 1 under header (5 << 3) | 0 = 0x28, and false is still
		// written.
		ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteBoolean(obj.IsRefunded, dest);
		// ProcessedAt is not nullable, so field 6 is always present, even for DateTime's default
		// value.
		DateTime processedAt = obj.ProcessedAt;
		ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest);
		ProtoBuf.BclHelpers.WriteDateTime(processedAt, dest);
		string id = obj.Id;
		if (id == null) {
		} else {
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(id, dest);
		}
	}
	/// <summary>
	/// Reads the receipt field by field. When a field number appears more than once, the later
	/// value overwrites the earlier one. Fields that never appear keep the zero values of a fresh
	/// object, or the values of an obj passed in.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto Read(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto obj, ProtoBuf.ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
			case 1: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// ReadUInt64 decodes the varint that WriteUInt64 produced for field 1.
				UInt64 value = source.ReadUInt64();
				obj.DlcId = value;
				continue;
			}
			case 2: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// A null string result leaves the existing SteamId untouched instead of clearing
				// it.
				string value2 = source.ReadString();
				if (value2 != null) {
					obj.SteamId = value2;
				}
				continue;
			}
			case 3: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				string value3 = source.ReadString();
				if (value3 != null) {
					obj.AccountId = value3;
				}
				continue;
			}
			case 4: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// Any field-4 entry yields a value, so PurchaseDate becomes non-null. It stays
				// null on a fresh object only when field 4 is missing from the message.
				DateTime? value4 = new DateTime?(ProtoBuf.BclHelpers.ReadDateTime(source));
				obj.PurchaseDate = value4;
				continue;
			}
			case 5: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// ReadBoolean turns the varint into true or false, mirroring the always-written
				// field 5.
				bool value5 = source.ReadBoolean();
				obj.IsRefunded = value5;
				continue;
			}
			case 6: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// ProcessedAt uses the same BclHelpers date format as field 4. On a fresh object
				// it stays at DateTime's default if field 6 is absent.
				DateTime value6 = ProtoBuf.BclHelpers.ReadDateTime(source);
				obj.ProcessedAt = value6;
				continue;
			}
			case 7: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				string value7 = source.ReadString();
				if (value7 != null) {
					obj.Id = value7;
				}
				continue;
			}
			default: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// Unknown numbers, including any beyond 7, are skipped without error.
				source.SkipField();
				continue;
			}
			}
		}
		// For an empty sub-message with a null obj, this returns a fresh instance with zero values
		// throughout.
		if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
		return obj;
	}
	/// <summary>
	/// Does the same wrapper write as for the receipts list: an exact type check, then the body as
	/// length-delimited field 1 unless it is null.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> obj, ProtoBuf.ProtoWriter dest) {
		if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>), obj.GetType());
		}
		FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto value = obj.Body;
		// A null body leaves the wrapper with no fields, which the matching Read turns back into a
		// wrapper with a null Body.
		if (value == null) {
		} else {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, dest);
			Write(value, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
	}
	/// <summary>
	/// Mirrors the write. Field 1 is merged into the existing Body through the element reader
	/// above, everything else is skipped, and a wrapper is always returned.
	/// </summary>
	private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> obj, ProtoBuf.ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
			case 1: {
				if (obj == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// As in the receipts wrapper, the nested reader never returns null, so Body is
				// always assigned after a field-1 entry.
				FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto value = obj.Body; SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(source); FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto value2 = Read(value, source); ProtoBuf.ProtoReader.EndSubItem(token2, source); FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto value3 = value2;
				if (value3 != null) {
					obj.Body = value3;
				}
				continue;
			}
			default: {
				if (obj == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				source.SkipField();
				continue;
			}
			}
		}
		if (obj == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
		return obj;
	}
	/// <summary>
	/// Writes the eight fields in order. The four ulong members, IsRefunded and ProcessedAt are
	/// always written, while PurchaseDate and Id are written only when present.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto obj, ProtoBuf.ProtoWriter dest) {
		if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto), obj.GetType());
		}
		// ItemId, OrderId and SteamId follow as three varint fields under headers 0x08, 0x10 and
		// 0x18. Here SteamId is numeric, unlike the string SteamId of the DLC receipt.
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteUInt64(obj.ItemId, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteUInt64(obj.OrderId, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteUInt64(obj.SteamId, dest);
		// Field 4 is optional. When it is skipped, the next field written is 5, which protobuf
		// readers accept because fields are matched by number, not position.
		DateTime? purchaseDate = obj.PurchaseDate;
		if (purchaseDate != null) {
			DateTime value = purchaseDate.GetValueOrDefault();
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
			ProtoBuf.BclHelpers.WriteDateTime(value, dest);
		}
		// TransactionId under header 0x28 and IsRefunded under 0x30 are written even when zero or
		// false.
		ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteUInt64(obj.TransactionId, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteBoolean(obj.IsRefunded, dest);
		DateTime processedAt = obj.ProcessedAt;
		// ProcessedAt at field 7 is always present. Id at field 8, with header (8 << 3) | 2 =
		// 0x42, is written only when non-null.
		ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, dest);
		ProtoBuf.BclHelpers.WriteDateTime(processedAt, dest);
		string id = obj.Id;
		if (id == null) {
		} else {
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(id, dest);
		}
	}
	/// <summary>
	/// Reads the receipt with the same pattern as the DLC reader: lazy uninitialized creation, last
	/// value wins for a repeated field, and unknown fields are skipped.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto Read(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto obj, ProtoBuf.ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
			case 1: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// Fields 1, 2, 3 and 5 are all plain varints, so nothing in the bytes tells them
				// apart. The case numbers here must match the write above, or values land in the
				// wrong members without error.
				UInt64 value = source.ReadUInt64();
				obj.ItemId = value;
				continue;
			}
			case 2: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				UInt64 value2 = source.ReadUInt64();
				obj.OrderId = value2;
				continue;
			}
			case 3: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				UInt64 value3 = source.ReadUInt64();
				obj.SteamId = value3;
				continue;
			}
			case 4: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// A present field 4 always makes PurchaseDate non-null, matching the write that
				// emits it only for a value.
				DateTime? value4 = new DateTime?(ProtoBuf.BclHelpers.ReadDateTime(source));
				obj.PurchaseDate = value4;
				continue;
			}
			case 5: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				UInt64 value5 = source.ReadUInt64();
				obj.TransactionId = value5;
				continue;
			}
			case 6: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				bool value6 = source.ReadBoolean();
				obj.IsRefunded = value6;
				continue;
			}
			case 7: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				DateTime value7 = ProtoBuf.BclHelpers.ReadDateTime(source);
				obj.ProcessedAt = value7;
				continue;
			}
			case 8: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// A null string leaves Id unchanged.
				string value8 = source.ReadString();
				if (value8 != null) {
					obj.Id = value8;
				}
				continue;
			}
			default: {
				if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
				// Fields numbered beyond 8 or otherwise unrecognised are skipped, so they do not
				// stop the read.
				source.SkipField();
				continue;
			}
			}
		}
		// For an input with no fields and a null obj, this returns a fresh instance instead of
		// null.
		if (obj == null) { FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto created = (FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)); ProtoBuf.ProtoReader.NoteObject(created, source); obj = created; }
		return obj;
	}
}
