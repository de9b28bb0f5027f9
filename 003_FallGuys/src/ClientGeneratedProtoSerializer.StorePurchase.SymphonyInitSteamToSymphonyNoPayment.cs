/*
 * Reads and writes protobuf wire data for a Steam transaction start command, a paid item payment
 * option, a no-payment option, and the Catapult.Protocol.Message wrappers that carry each of them.
 * Every reader loops over field headers, creates its object lazily without running a constructor,
 * dispatches on field number and skips unknown fields. Nested objects are read or written between
 * a StartSubItem/EndSubItem token pair. Every writer first rejects subclasses and then emits
 * non-null members in field-number order. Each wrapper holds its body as length-delimited field 1.
 */
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Fills initialInstance, or a new object if it is null, from the current sub-item. Field 1 is
	/// IapId, 2 is SteamId, 3 is a nested ExpectedRegionPrice and 4 is DisplayName. The method
	/// always returns a non-null object, even when the input has no fields.
	/// </summary>
	private static SymphonyInitSteamTransactionCommand Read(SymphonyInitSteamTransactionCommand initialInstance, ProtoReader source)
	{
		// The loop only ends through the return statement below. That happens once ReadFieldHeader
		// reports no further field (a value of 0 or less) at the end of the enclosing sub-item or
		// stream.
		while (true)
		{
			int field;
			if ((field = source.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
				case 1:
				{
					// GetUninitializedObject skips constructors, so any field initializers on the
					// type do not run. NoteObject registers the new instance with the reader
					// before any of its members are read.
					if (initialInstance == null)
					{
						initialInstance = (SymphonyInitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(SymphonyInitSteamTransactionCommand));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string iapId = source.ReadString();
					// A null string leaves any value already on the instance in place, so merging
					// into an existing object keeps its prior IapId.
					if (iapId != null)
					{
						initialInstance.IapId = iapId;
					}
					continue;
				}
				case 2:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyInitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(SymphonyInitSteamTransactionCommand));
						ProtoReader.NoteObject(initialInstance, source);
					}
					ulong value = source.ReadUInt64();
					// A ulong cannot be null, so a repeated field 2 simply overwrites SteamId and
					// the last occurrence wins.
					initialInstance.SteamId = value;
					continue;
				}
				case 3:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyInitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(SymphonyInitSteamTransactionCommand));
						ProtoReader.NoteObject(initialInstance, source);
					}
					// The current ExpectedRegionPrice is passed to the nested reader as its
					// starting instance. A second field 3 therefore continues from the object the
					// first one produced instead of replacing it outright.
					PurchaseIapRegionPrice what = initialInstance.ExpectedRegionPrice;
					SubItemToken token = ProtoReader.StartSubItem(source);
					PurchaseIapRegionPrice purchaseIapRegionPrice = Read(what, source);
					// EndSubItem must pair with the token from StartSubItem. Skipping it would
					// leave the reader positioned inside the nested message.
					ProtoReader.EndSubItem(token, source);
					PurchaseIapRegionPrice purchaseIapRegionPrice2 = purchaseIapRegionPrice;
					if (purchaseIapRegionPrice2 != null)
					{
						initialInstance.ExpectedRegionPrice = purchaseIapRegionPrice2;
					}
					continue;
				}
				case 4:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyInitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(SymphonyInitSteamTransactionCommand));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string displayName = source.ReadString();
					if (displayName != null)
					{
						initialInstance.DisplayName = displayName;
					}
					continue;
				}
				}
				// Unknown field numbers still force an instance to exist before being skipped. A
				// payload containing only unrecognised fields therefore yields an empty object
				// rather than null.
				if (initialInstance == null)
				{
					initialInstance = (SymphonyInitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(SymphonyInitSteamTransactionCommand));
					ProtoReader.NoteObject(initialInstance, source);
				}
				source.SkipField();
				continue;
			}
			// This point is reached at end of input. For a zero-length sub-item it creates the
			// instance here, so callers never receive null.
			if (initialInstance == null)
			{
				initialInstance = (SymphonyInitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(SymphonyInitSteamTransactionCommand));
				ProtoReader.NoteObject(initialInstance, source);
			}
			return initialInstance;
		}
	}

	/// <summary>
	/// Serialises a command wrapper as one optional field 1. Any subclass of the wrapper is
	/// rejected through ThrowUnexpectedSubtype before anything is written.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<SymphonyInitSteamTransactionCommand> message, ProtoWriter dest)
	{
		if (message.GetType() != typeof(Catapult.Protocol.Message<SymphonyInitSteamTransactionCommand>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<SymphonyInitSteamTransactionCommand>), message.GetType());
		}
		SymphonyInitSteamTransactionCommand body = message.Body;
		// A null Body writes no bytes at all. On reading, field 1 is then absent and a freshly
		// created wrapper keeps Body null.
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// The inverse of the writer above. Field 1 is decoded as a nested
	/// SymphonyInitSteamTransactionCommand, and every other field number is skipped.
	/// </summary>
	private static Catapult.Protocol.Message<SymphonyInitSteamTransactionCommand> Read(Catapult.Protocol.Message<SymphonyInitSteamTransactionCommand> message, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (message == null)
				{
					message = (Catapult.Protocol.Message<SymphonyInitSteamTransactionCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<SymphonyInitSteamTransactionCommand>));
					ProtoReader.NoteObject(message, source);
				}
				source.SkipField();
				continue;
			}
			if (message == null)
			{
				message = (Catapult.Protocol.Message<SymphonyInitSteamTransactionCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<SymphonyInitSteamTransactionCommand>));
				ProtoReader.NoteObject(message, source);
			}
			// The existing Body is handed to the command reader, so a repeated field 1 continues
			// from the same command object. Body is only replaced when a non-null result comes
			// back.
			SymphonyInitSteamTransactionCommand what = message.Body;
			SubItemToken token = ProtoReader.StartSubItem(source);
			SymphonyInitSteamTransactionCommand symphonyInitSteamTransactionCommand = Read(what, source);
			ProtoReader.EndSubItem(token, source);
			SymphonyInitSteamTransactionCommand symphonyInitSteamTransactionCommand2 = symphonyInitSteamTransactionCommand;
			if (symphonyInitSteamTransactionCommand2 != null)
			{
				message.Body = symphonyInitSteamTransactionCommand2;
			}
		}
		if (message == null)
		{
			message = (Catapult.Protocol.Message<SymphonyInitSteamTransactionCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<SymphonyInitSteamTransactionCommand>));
			ProtoReader.NoteObject(message, source);
		}
		return message;
	}

	/// <summary>
	/// Field layout: 1 StoreId, 2 SectionId, 3 StorefrontId, 4 BundleSlotId, 5 BundleId, 6 each
	/// entry of Lines, 7 the single Line. Strings and nested lines that are null are omitted
	/// entirely.
	/// </summary>
	private static void Write(SymphonyItemPaymentOption item, ProtoWriter dest)
	{
		if (item.GetType() != typeof(SymphonyItemPaymentOption))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(SymphonyItemPaymentOption), item.GetType());
		}
		string storeId = item.StoreId;
		if (storeId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(storeId, dest);
		}
		string sectionId = item.SectionId;
		if (sectionId != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			ProtoWriter.WriteString(sectionId, dest);
		}
		string storefrontId = item.StorefrontId;
		if (storefrontId != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
			ProtoWriter.WriteString(storefrontId, dest);
		}
		string bundleSlotId = item.BundleSlotId;
		if (bundleSlotId != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
			ProtoWriter.WriteString(bundleSlotId, dest);
		}
		string bundleId = item.BundleId;
		if (bundleId != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
			ProtoWriter.WriteString(bundleId, dest);
		}
		ItemPaymentLine[] lines = item.Lines;
		if (lines != null)
		{
			ItemPaymentLine[] array = lines;
			foreach (ItemPaymentLine itemPaymentLine in array)
			{
				// Null array entries are dropped rather than encoded. Writing [a, null, b]
				// produces two field-6 records, so the reader rebuilds a two-element array [a, b].
				if (itemPaymentLine == null)
				{
					continue;
				}
				// Each element gets its own field-6 header and length-delimited block. The
				// reader's TryReadFieldHeader loop relies on this to gather consecutive entries.
				ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(itemPaymentLine, dest);
				Write(itemPaymentLine, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
		// Line uses field 7, separate from the repeated field 6, so both can be present in the
		// same payload.
		ItemPaymentLine line = item.Line;
		if (line != null)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(line, dest);
			Write(line, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Reads a paid payment option using the field numbers the writer above emits. Lines are
	/// appended to any existing array, and Line is merged into any existing object.
	/// </summary>
	private static SymphonyItemPaymentOption Read(SymphonyItemPaymentOption initialInstance, ProtoReader source)
	{
		while (true)
		{
			int field;
			if ((field = source.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
				case 1:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyItemPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string storeId = source.ReadString();
					if (storeId != null)
					{
						initialInstance.StoreId = storeId;
					}
					continue;
				}
				case 2:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyItemPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string sectionId = source.ReadString();
					if (sectionId != null)
					{
						initialInstance.SectionId = sectionId;
					}
					continue;
				}
				case 3:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyItemPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string storefrontId = source.ReadString();
					if (storefrontId != null)
					{
						initialInstance.StorefrontId = storefrontId;
					}
					continue;
				}
				case 4:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyItemPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string bundleSlotId = source.ReadString();
					if (bundleSlotId != null)
					{
						initialInstance.BundleSlotId = bundleSlotId;
					}
					continue;
				}
				case 5:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyItemPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string bundleId = source.ReadString();
					if (bundleId != null)
					{
						initialInstance.BundleId = bundleId;
					}
					continue;
				}
				case 6:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyItemPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					// The current Lines array is captured so newly read elements are added after
					// it rather than replacing it.
					ItemPaymentLine[] lines = initialInstance.Lines;
					List<ItemPaymentLine> list = new List<ItemPaymentLine>();
					// FieldNumber is the number of the header just read (6). TryReadFieldHeader
					// advances only while the next header has that same number, so one pass
					// gathers a run of adjacent field-6 records.
					int fieldNumber = source.FieldNumber;
					do
					{
						List<ItemPaymentLine> list2 = list;
						SubItemToken token = ProtoReader.StartSubItem(source);
						// Each element starts from null, so every entry becomes a fresh
						// ItemPaymentLine. Entries are never merged into earlier ones.
						ItemPaymentLine item = Read((ItemPaymentLine)null, source);
						ProtoReader.EndSubItem(token, source);
						list2.Add(item);
					}
					while (source.TryReadFieldHeader(fieldNumber));
					ItemPaymentLine[] oldArr = lines;
					int existingLength;
					if (lines != null)
					{
						existingLength = lines.Length;
					}
					else
					{
						existingLength = 0;
					}
					int copyOffset = existingLength;
					// The new array is sized for old plus new entries. Example: with 2 existing
					// lines and 3 read here, an array of 5 is built, with the old items at 0 and 1
					// and the new ones at 2 to 4.
					lines = new ItemPaymentLine[existingLength + list.Count];
					// When there was no prior array (or an empty one), copyOffset is 0 and only
					// the list is copied, starting at index 0.
					if (copyOffset != 0)
					{
						oldArr.CopyTo(lines, 0);
					}
					list.CopyTo(lines, copyOffset);
					ItemPaymentLine[] array = lines;
					if (array != null)
					{
						initialInstance.Lines = array;
					}
					continue;
				}
				case 7:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyItemPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					ItemPaymentLine what = initialInstance.Line;
					SubItemToken token = ProtoReader.StartSubItem(source);
					ItemPaymentLine itemPaymentLine = Read(what, source);
					ProtoReader.EndSubItem(token, source);
					ItemPaymentLine itemPaymentLine2 = itemPaymentLine;
					if (itemPaymentLine2 != null)
					{
						initialInstance.Line = itemPaymentLine2;
					}
					continue;
				}
				}
				// As in the other readers, an unrecognised field still causes the instance to be
				// created before its bytes are skipped.
				if (initialInstance == null)
				{
					initialInstance = (SymphonyItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyItemPaymentOption));
					ProtoReader.NoteObject(initialInstance, source);
				}
				source.SkipField();
				continue;
			}
			if (initialInstance == null)
			{
				initialInstance = (SymphonyItemPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyItemPaymentOption));
				ProtoReader.NoteObject(initialInstance, source);
			}
			return initialInstance;
		}
	}

	/// <summary>
	/// Wraps a SymphonyItemPaymentOption body as field 1, using the same exact-type check and
	/// null-body rule as the command wrapper.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<SymphonyItemPaymentOption> message, ProtoWriter dest)
	{
		if (message.GetType() != typeof(Catapult.Protocol.Message<SymphonyItemPaymentOption>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<SymphonyItemPaymentOption>), message.GetType());
		}
		SymphonyItemPaymentOption body = message.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			// The cast to PaymentOption routes the body through the PaymentOption writer overload
			// rather than the SymphonyItemPaymentOption one above. Whatever subtype encoding that
			// overload emits is what ends up on the wire.
			Write((PaymentOption)body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Reads field 1 as a payment option and skips every other field, creating the wrapper lazily
	/// so it is never null on return.
	/// </summary>
	private static Catapult.Protocol.Message<SymphonyItemPaymentOption> Read(Catapult.Protocol.Message<SymphonyItemPaymentOption> message, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (message == null)
				{
					message = (Catapult.Protocol.Message<SymphonyItemPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<SymphonyItemPaymentOption>));
					ProtoReader.NoteObject(message, source);
				}
				source.SkipField();
				continue;
			}
			if (message == null)
			{
				message = (Catapult.Protocol.Message<SymphonyItemPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<SymphonyItemPaymentOption>));
				ProtoReader.NoteObject(message, source);
			}
			SymphonyItemPaymentOption what = message.Body;
			SubItemToken token = ProtoReader.StartSubItem(source);
			// The existing body is passed in as a PaymentOption, and the result is cast back. If
			// the PaymentOption reader returns a different subtype, the cast throws
			// InvalidCastException.
			SymphonyItemPaymentOption symphonyItemPaymentOption = (SymphonyItemPaymentOption)Read((PaymentOption)what, source);
			ProtoReader.EndSubItem(token, source);
			SymphonyItemPaymentOption symphonyItemPaymentOption2 = symphonyItemPaymentOption;
			if (symphonyItemPaymentOption2 != null)
			{
				message.Body = symphonyItemPaymentOption2;
			}
		}
		if (message == null)
		{
			message = (Catapult.Protocol.Message<SymphonyItemPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<SymphonyItemPaymentOption>));
			ProtoReader.NoteObject(message, source);
		}
		return message;
	}

	/// <summary>
	/// Field numbering here differs from SymphonyItemPaymentOption. StorefrontId is 2 and SectionId
	/// is 3, the reverse of the paid option, and there are no line fields.
	/// </summary>
	private static void Write(SymphonyNoPaymentOption item, ProtoWriter dest)
	{
		if (item.GetType() != typeof(SymphonyNoPaymentOption))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(SymphonyNoPaymentOption), item.GetType());
		}
		string storeId = item.StoreId;
		if (storeId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(storeId, dest);
		}
		string storefrontId = item.StorefrontId;
		if (storefrontId != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			ProtoWriter.WriteString(storefrontId, dest);
		}
		string sectionId = item.SectionId;
		if (sectionId != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
			ProtoWriter.WriteString(sectionId, dest);
		}
		string bundleSlotId = item.BundleSlotId;
		if (bundleSlotId != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
			ProtoWriter.WriteString(bundleSlotId, dest);
		}
		string bundleId = item.BundleId;
		if (bundleId != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
			ProtoWriter.WriteString(bundleId, dest);
		}
	}

	/// <summary>
	/// Mirrors the writer above with the same numbering, 2 for StorefrontId and 3 for SectionId.
	/// Every string field keeps its previous value when the read yields null.
	/// </summary>
	private static SymphonyNoPaymentOption Read(SymphonyNoPaymentOption initialInstance, ProtoReader source)
	{
		while (true)
		{
			int field;
			if ((field = source.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
				case 1:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyNoPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyNoPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string storeId = source.ReadString();
					if (storeId != null)
					{
						initialInstance.StoreId = storeId;
					}
					continue;
				}
				case 2:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyNoPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyNoPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string storefrontId = source.ReadString();
					if (storefrontId != null)
					{
						initialInstance.StorefrontId = storefrontId;
					}
					continue;
				}
				case 3:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyNoPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyNoPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string sectionId = source.ReadString();
					if (sectionId != null)
					{
						initialInstance.SectionId = sectionId;
					}
					continue;
				}
				case 4:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyNoPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyNoPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string bundleSlotId = source.ReadString();
					if (bundleSlotId != null)
					{
						initialInstance.BundleSlotId = bundleSlotId;
					}
					continue;
				}
				case 5:
				{
					if (initialInstance == null)
					{
						initialInstance = (SymphonyNoPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyNoPaymentOption));
						ProtoReader.NoteObject(initialInstance, source);
					}
					string bundleId = source.ReadString();
					if (bundleId != null)
					{
						initialInstance.BundleId = bundleId;
					}
					continue;
				}
				}
				if (initialInstance == null)
				{
					initialInstance = (SymphonyNoPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyNoPaymentOption));
					ProtoReader.NoteObject(initialInstance, source);
				}
				source.SkipField();
				continue;
			}
			// Reached at the end of the sub-item. An option with no fields still returns an
			// uninitialised, non-null instance.
			if (initialInstance == null)
			{
				initialInstance = (SymphonyNoPaymentOption)BclHelpers.GetUninitializedObject(typeof(SymphonyNoPaymentOption));
				ProtoReader.NoteObject(initialInstance, source);
			}
			return initialInstance;
		}
	}

	/// <summary>
	/// Like the paid-option wrapper, this one writes a non-null body as field 1. It then serialises
	/// the body through the PaymentOption overload via the cast.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<SymphonyNoPaymentOption> message, ProtoWriter dest)
	{
		if (message.GetType() != typeof(Catapult.Protocol.Message<SymphonyNoPaymentOption>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<SymphonyNoPaymentOption>), message.GetType());
		}
		SymphonyNoPaymentOption body = message.Body;
		// With a null Body nothing follows the type check, so the wrapper encodes as zero bytes.
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write((PaymentOption)body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
}
