/*
 * Serializes five cosmetic item DTOs to and from the protobuf wire format with protobuf-net, along
 * with the `Message<T>` wrappers of three of them: `LowerCostumePieceDto`, `MonolithicCostumeDto`
 * and `NameplateDto`. Each `Write` overload first checks the exact runtime type, then writes the
 * fields in ascending field-number order. Each `Read` overload loops over field headers, assigns
 * the fields it knows, skips the rest, and creates its target lazily without running a
 * constructor. Nesting works by overload resolution: a `Message<T>` frames its `Body` as sub-item
 * field 1 and calls the DTO's `Write`/`Read`. Each DTO frames its `Item` the same way through the
 * `ItemDto` overloads.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Cosmetics;
using Catapult.Modules.Items.Protocol.Dtos;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Writes up to three fields. The header bytes are 0x0A for Item, 0x12 for EarnedAt and 0x18
	/// for IsFavourite, each computed as (field &lt;&lt; 3) | wire type. Item is left out when
	/// null, but EarnedAt and IsFavourite are written even when they hold their defaults.
	/// </summary>
	private static void Write(LowerCostumePieceDto instance, ProtoBuf.ProtoWriter writer)
	{
		// Only these three members are written, so a derived instance would silently lose its
		// extra state. An exact type match is required, and any other type throws.
		if (instance.GetType() != typeof(LowerCostumePieceDto))
		{
			ThrowUnexpectedSubtype(typeof(LowerCostumePieceDto), instance.GetType());
		}
		ItemDto item = instance.Item;
		if (item != null)
		{
			// WireType.String marks a length-delimited field. The token from StartSubItem must go
			// back to EndSubItem after the nested Write finishes, so the nested length gets framed
			// correctly.
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(item, writer);
			Write(item, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		DateTime earnedAt = instance.EarnedAt;
		// BclHelpers writes a DateTime as a nested message, which is why this header uses the
		// length-delimited wire type rather than Variant.
		ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
		ProtoBuf.BclHelpers.WriteDateTime(earnedAt, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(instance.IsFavourite, writer);
	}
	/// <summary>
	/// Accepts a null instance or an existing one to merge into. A new object is made with
	/// GetUninitializedObject, so no constructor or field initializer runs, and any field absent
	/// from the input keeps its CLR default (null, default(DateTime), false).
	/// </summary>
	private static LowerCostumePieceDto Read(LowerCostumePieceDto instance, ProtoBuf.ProtoReader reader)
	{
		int fieldNumber;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop. Fields may therefore arrive in any order, and a field may repeat.
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (instance == null)
				{
					LowerCostumePieceDto lowerCostumePieceDto = (LowerCostumePieceDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LowerCostumePieceDto));
					// The new object is registered with the reader before any field is assigned to
					// it. The same create-and-note step repeats in every branch, so whichever
					// field comes first produces the instance.
					ProtoBuf.ProtoReader.NoteObject(lowerCostumePieceDto, reader);
					instance = lowerCostumePieceDto;
				}
				// The current Item is passed in so that a repeated field 1 merges into the same
				// ItemDto instead of replacing it. The result is only assigned when it is
				// non-null.
				ItemDto item = instance.Item;
				SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				ItemDto item2 = Read(item, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				ItemDto item3 = item2;
				if (item3 != null)
				{
					instance.Item = item3;
				}
				continue;
			}
			case 2:
			{
				if (instance == null)
				{
					LowerCostumePieceDto lowerCostumePieceDto2 = (LowerCostumePieceDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LowerCostumePieceDto));
					ProtoBuf.ProtoReader.NoteObject(lowerCostumePieceDto2, reader);
					instance = lowerCostumePieceDto2;
				}
				// A repeated field 2 overwrites the earlier value, so the last EarnedAt on the
				// wire wins.
				DateTime earnedAt = ProtoBuf.BclHelpers.ReadDateTime(reader);
				instance.EarnedAt = earnedAt;
				continue;
			}
			case 3:
			{
				if (instance == null)
				{
					LowerCostumePieceDto lowerCostumePieceDto3 = (LowerCostumePieceDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LowerCostumePieceDto));
					ProtoBuf.ProtoReader.NoteObject(lowerCostumePieceDto3, reader);
					instance = lowerCostumePieceDto3;
				}
				bool isFavourite = reader.ReadBoolean();
				instance.IsFavourite = isFavourite;
				continue;
			}
			}
			// Unknown field numbers still force the instance into existence, so a payload made
			// only of unknown fields yields an object rather than null. SkipField then consumes
			// that field's payload according to its wire type.
			if (instance == null)
			{
				LowerCostumePieceDto lowerCostumePieceDto4 = (LowerCostumePieceDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LowerCostumePieceDto));
				ProtoBuf.ProtoReader.NoteObject(lowerCostumePieceDto4, reader);
				instance = lowerCostumePieceDto4;
			}
			reader.SkipField();
		}
		// With empty input the loop never runs, and this still returns a fresh default instance.
		// Callers therefore never get null back from Read.
		if (instance == null)
		{
			LowerCostumePieceDto lowerCostumePieceDto5 = (LowerCostumePieceDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LowerCostumePieceDto));
			ProtoBuf.ProtoReader.NoteObject(lowerCostumePieceDto5, reader);
			instance = lowerCostumePieceDto5;
		}
		return instance;
	}

	/// <summary>
	/// The wrapper carries a single field: Body, as sub-item field 1. A null Body writes no bytes
	/// at all, and Read turns that empty payload into a wrapper whose Body is null.
	/// </summary>
	private static void Write(Message<LowerCostumePieceDto> instance, ProtoBuf.ProtoWriter writer)
	{
		if (instance.GetType() != typeof(Message<LowerCostumePieceDto>))
		{
			ThrowUnexpectedSubtype(typeof(Message<LowerCostumePieceDto>), instance.GetType());
		}
		LowerCostumePieceDto body = instance.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Reads the wrapper by delegating field 1 to the LowerCostumePieceDto Read overload. Any other
	/// field number is skipped.
	/// </summary>
	private static Message<LowerCostumePieceDto> Read(Message<LowerCostumePieceDto> instance, ProtoBuf.ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (instance == null)
				{
					Message<LowerCostumePieceDto> message = (Message<LowerCostumePieceDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<LowerCostumePieceDto>));
					ProtoBuf.ProtoReader.NoteObject(message, reader);
					instance = message;
				}
				// The existing Body is passed down so that a second field 1 merges into it. A null
				// result leaves the current Body unchanged.
				LowerCostumePieceDto body = instance.Body;
				SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				LowerCostumePieceDto lowerCostumePieceDto = Read(body, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				LowerCostumePieceDto lowerCostumePieceDto2 = lowerCostumePieceDto;
				if (lowerCostumePieceDto2 != null)
				{
					instance.Body = lowerCostumePieceDto2;
				}
				continue;
			}
			}
			if (instance == null)
			{
				Message<LowerCostumePieceDto> message2 = (Message<LowerCostumePieceDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<LowerCostumePieceDto>));
				ProtoBuf.ProtoReader.NoteObject(message2, reader);
				instance = message2;
			}
			reader.SkipField();
		}
		// An empty payload still produces a wrapper object, with Body left at null.
		if (instance == null)
		{
			Message<LowerCostumePieceDto> message3 = (Message<LowerCostumePieceDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<LowerCostumePieceDto>));
			ProtoBuf.ProtoReader.NoteObject(message3, reader);
			instance = message3;
		}
		return instance;
	}

	/// <summary>
	/// Field numbers and wire types here match LowerCostumePieceDto exactly (Item 1, EarnedAt 2,
	/// IsFavourite 3). The bytes written for one type therefore read back cleanly as the other.
	/// </summary>
	private static void Write(MonolithicCostumeDto instance, ProtoBuf.ProtoWriter writer)
	{
		if (instance.GetType() != typeof(MonolithicCostumeDto))
		{
			ThrowUnexpectedSubtype(typeof(MonolithicCostumeDto), instance.GetType());
		}
		ItemDto item = instance.Item;
		if (item != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(item, writer);
			Write(item, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		DateTime earnedAt = instance.EarnedAt;
		ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
		ProtoBuf.BclHelpers.WriteDateTime(earnedAt, writer);
		bool isFavourite = instance.IsFavourite;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(isFavourite, writer);
	}
	/// <summary>
	/// Follows the same lazy-create, merge and skip pattern as the LowerCostumePieceDto reader,
	/// with the same three fields.
	/// </summary>
	private static MonolithicCostumeDto Read(MonolithicCostumeDto instance, ProtoBuf.ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (instance == null)
				{
					MonolithicCostumeDto monolithicCostumeDto = (MonolithicCostumeDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MonolithicCostumeDto));
					ProtoBuf.ProtoReader.NoteObject(monolithicCostumeDto, reader);
					instance = monolithicCostumeDto;
				}
				// Merges into any Item already present on the instance.
				ItemDto item = instance.Item;
				SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				ItemDto item2 = Read(item, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				ItemDto item3 = item2;
				if (item3 != null)
				{
					instance.Item = item3;
				}
				continue;
			}
			case 2:
			{
				if (instance == null)
				{
					MonolithicCostumeDto monolithicCostumeDto2 = (MonolithicCostumeDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MonolithicCostumeDto));
					ProtoBuf.ProtoReader.NoteObject(monolithicCostumeDto2, reader);
					instance = monolithicCostumeDto2;
				}
				DateTime earnedAt = ProtoBuf.BclHelpers.ReadDateTime(reader);
				instance.EarnedAt = earnedAt;
				continue;
			}
			case 3:
			{
				if (instance == null)
				{
					MonolithicCostumeDto monolithicCostumeDto3 = (MonolithicCostumeDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MonolithicCostumeDto));
					ProtoBuf.ProtoReader.NoteObject(monolithicCostumeDto3, reader);
					instance = monolithicCostumeDto3;
				}
				bool isFavourite = reader.ReadBoolean();
				instance.IsFavourite = isFavourite;
				continue;
			}
			}
			// Skipping unknown fields keeps a payload with extra fields readable here.
			if (instance == null)
			{
				MonolithicCostumeDto monolithicCostumeDto4 = (MonolithicCostumeDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MonolithicCostumeDto));
				ProtoBuf.ProtoReader.NoteObject(monolithicCostumeDto4, reader);
				instance = monolithicCostumeDto4;
			}
			reader.SkipField();
		}
		if (instance == null)
		{
			MonolithicCostumeDto monolithicCostumeDto5 = (MonolithicCostumeDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MonolithicCostumeDto));
			ProtoBuf.ProtoReader.NoteObject(monolithicCostumeDto5, reader);
			instance = monolithicCostumeDto5;
		}
		return instance;
	}

	/// <summary>
	/// Writes Body as field 1 only when it is non-null.
	/// </summary>
	private static void Write(Message<MonolithicCostumeDto> instance, ProtoBuf.ProtoWriter writer)
	{
		if (instance.GetType() != typeof(Message<MonolithicCostumeDto>))
		{
			ThrowUnexpectedSubtype(typeof(Message<MonolithicCostumeDto>), instance.GetType());
		}
		MonolithicCostumeDto body = instance.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Delegates field 1 to the MonolithicCostumeDto reader and keeps the existing Body when that
	/// returns null.
	/// </summary>
	private static Message<MonolithicCostumeDto> Read(Message<MonolithicCostumeDto> instance, ProtoBuf.ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (instance == null)
				{
					Message<MonolithicCostumeDto> message = (Message<MonolithicCostumeDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<MonolithicCostumeDto>));
					ProtoBuf.ProtoReader.NoteObject(message, reader);
					instance = message;
				}
				MonolithicCostumeDto body = instance.Body;
				SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				MonolithicCostumeDto monolithicCostumeDto = Read(body, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				MonolithicCostumeDto monolithicCostumeDto2 = monolithicCostumeDto;
				if (monolithicCostumeDto2 != null)
				{
					instance.Body = monolithicCostumeDto2;
				}
				continue;
			}
			}
			if (instance == null)
			{
				Message<MonolithicCostumeDto> message2 = (Message<MonolithicCostumeDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<MonolithicCostumeDto>));
				ProtoBuf.ProtoReader.NoteObject(message2, reader);
				instance = message2;
			}
			reader.SkipField();
		}
		// A payload with no fields yields a wrapper with a null Body.
		if (instance == null)
		{
			Message<MonolithicCostumeDto> message3 = (Message<MonolithicCostumeDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<MonolithicCostumeDto>));
			ProtoBuf.ProtoReader.NoteObject(message3, reader);
			instance = message3;
		}
		return instance;
	}

	/// <summary>
	/// Adds TrackedValue as field 3, which moves IsFavourite to field 4. This layout differs from
	/// the other DTOs in this document, so their payloads map their favourite flag onto
	/// TrackedValue here.
	/// </summary>
	private static void Write(NameplateDto instance, ProtoBuf.ProtoWriter writer)
	{
		if (instance.GetType() != typeof(NameplateDto))
		{
			ThrowUnexpectedSubtype(typeof(NameplateDto), instance.GetType());
		}
		ItemDto item = instance.Item;
		if (item != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(item, writer);
			Write(item, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		DateTime earnedAt = instance.EarnedAt;
		ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
		ProtoBuf.BclHelpers.WriteDateTime(earnedAt, writer);
		// TrackedValue is a varint. For example, 5 is encoded as header 0x18 followed by the
		// single byte 0x05, while a negative int32 is sign-extended and takes ten payload bytes.
		int trackedValue = instance.TrackedValue;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(trackedValue, writer);
		bool isFavourite = instance.IsFavourite;
		// Header (4 << 3) | 0 = 0x20.
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(isFavourite, writer);
	}
	/// <summary>
	/// Reads the four Nameplate fields. Each case creates the instance on first use, then assigns
	/// its member.
	/// </summary>
	private static NameplateDto Read(NameplateDto instance, ProtoBuf.ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (instance == null)
				{
					NameplateDto nameplateDto = (NameplateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(NameplateDto));
					ProtoBuf.ProtoReader.NoteObject(nameplateDto, reader);
					instance = nameplateDto;
				}
				// Merges a repeated field 1 into the current Item.
				ItemDto item = instance.Item;
				SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				ItemDto item2 = Read(item, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				ItemDto item3 = item2;
				if (item3 != null)
				{
					instance.Item = item3;
				}
				continue;
			}
			case 2:
			{
				if (instance == null)
				{
					NameplateDto nameplateDto2 = (NameplateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(NameplateDto));
					ProtoBuf.ProtoReader.NoteObject(nameplateDto2, reader);
					instance = nameplateDto2;
				}
				DateTime earnedAt = ProtoBuf.BclHelpers.ReadDateTime(reader);
				instance.EarnedAt = earnedAt;
				continue;
			}
			case 3:
			{
				if (instance == null)
				{
					NameplateDto nameplateDto3 = (NameplateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(NameplateDto));
					ProtoBuf.ProtoReader.NoteObject(nameplateDto3, reader);
					instance = nameplateDto3;
				}
				// ReadInt32 reverses the sign-extended varint from the writer. The last occurrence
				// on the wire wins.
				int trackedValue = reader.ReadInt32();
				instance.TrackedValue = trackedValue;
				continue;
			}
			case 4:
			{
				if (instance == null)
				{
					NameplateDto nameplateDto4 = (NameplateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(NameplateDto));
					ProtoBuf.ProtoReader.NoteObject(nameplateDto4, reader);
					instance = nameplateDto4;
				}
				// IsFavourite is read from field 4 here, not field 3 as in the other DTOs.
				bool isFavourite = reader.ReadBoolean();
				instance.IsFavourite = isFavourite;
				continue;
			}
			}
			// Unknown fields, including any above 4, are created-for and then skipped.
			if (instance == null)
			{
				NameplateDto nameplateDto5 = (NameplateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(NameplateDto));
				ProtoBuf.ProtoReader.NoteObject(nameplateDto5, reader);
				instance = nameplateDto5;
			}
			reader.SkipField();
		}
		// Empty input returns a default NameplateDto: null Item, default EarnedAt, TrackedValue 0,
		// IsFavourite false.
		if (instance == null)
		{
			NameplateDto nameplateDto6 = (NameplateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(NameplateDto));
			ProtoBuf.ProtoReader.NoteObject(nameplateDto6, reader);
			instance = nameplateDto6;
		}
		return instance;
	}

	/// <summary>
	/// Frames Body as sub-item field 1 when it is non-null.
	/// </summary>
	private static void Write(Message<NameplateDto> instance, ProtoBuf.ProtoWriter writer)
	{
		if (instance.GetType() != typeof(Message<NameplateDto>))
		{
			ThrowUnexpectedSubtype(typeof(Message<NameplateDto>), instance.GetType());
		}
		NameplateDto body = instance.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Delegates field 1 to the NameplateDto reader and skips other fields.
	/// </summary>
	private static Message<NameplateDto> Read(Message<NameplateDto> instance, ProtoBuf.ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (instance == null)
				{
					Message<NameplateDto> message = (Message<NameplateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<NameplateDto>));
					ProtoBuf.ProtoReader.NoteObject(message, reader);
					instance = message;
				}
				// The existing Body is handed down so that repeated field 1 data merges into it.
				NameplateDto body = instance.Body;
				SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				NameplateDto nameplateDto = Read(body, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				NameplateDto nameplateDto2 = nameplateDto;
				if (nameplateDto2 != null)
				{
					instance.Body = nameplateDto2;
				}
				continue;
			}
			}
			if (instance == null)
			{
				Message<NameplateDto> message2 = (Message<NameplateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<NameplateDto>));
				ProtoBuf.ProtoReader.NoteObject(message2, reader);
				instance = message2;
			}
			reader.SkipField();
		}
		// Never returns null, even for an empty payload.
		if (instance == null)
		{
			Message<NameplateDto> message3 = (Message<NameplateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<NameplateDto>));
			ProtoBuf.ProtoReader.NoteObject(message3, reader);
			instance = message3;
		}
		return instance;
	}

	/// <summary>
	/// Uses the same three-field layout as LowerCostumePieceDto and MonolithicCostumeDto, with the
	/// same exact-type check.
	/// </summary>
	private static void Write(NicknameDto instance, ProtoBuf.ProtoWriter writer)
	{
		if (instance.GetType() != typeof(NicknameDto))
		{
			ThrowUnexpectedSubtype(typeof(NicknameDto), instance.GetType());
		}
		// Item is left out when null, so a reader then leaves Item at its prior value or at null.
		ItemDto item = instance.Item;
		if (item != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(item, writer);
			Write(item, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		DateTime earnedAt = instance.EarnedAt;
		ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
		ProtoBuf.BclHelpers.WriteDateTime(earnedAt, writer);
		// The flag is written even when false, as varint 0 after header 0x18.
		bool isFavourite = instance.IsFavourite;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(isFavourite, writer);
	}
	/// <summary>
	/// Mirrors the writer: it merges Item, overwrites EarnedAt and IsFavourite with the last values
	/// read, and skips unknown fields.
	/// </summary>
	private static NicknameDto Read(NicknameDto instance, ProtoBuf.ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
			case 1:
			{
				if (instance == null)
				{
					NicknameDto nicknameDto = (NicknameDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(NicknameDto));
					ProtoBuf.ProtoReader.NoteObject(nicknameDto, reader);
					instance = nicknameDto;
				}
				// Passing in the current Item lets a split or repeated field 1 build a single
				// ItemDto.
				ItemDto item = instance.Item;
				SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				ItemDto item2 = Read(item, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				ItemDto item3 = item2;
				if (item3 != null)
				{
					instance.Item = item3;
				}
				continue;
			}
			case 2:
			{
				if (instance == null)
				{
					NicknameDto nicknameDto2 = (NicknameDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(NicknameDto));
					ProtoBuf.ProtoReader.NoteObject(nicknameDto2, reader);
					instance = nicknameDto2;
				}
				DateTime earnedAt = ProtoBuf.BclHelpers.ReadDateTime(reader);
				instance.EarnedAt = earnedAt;
				continue;
			}
			case 3:
			{
				if (instance == null)
				{
					NicknameDto nicknameDto3 = (NicknameDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(NicknameDto));
					ProtoBuf.ProtoReader.NoteObject(nicknameDto3, reader);
					instance = nicknameDto3;
				}
				bool isFavourite = reader.ReadBoolean();
				instance.IsFavourite = isFavourite;
				continue;
			}
			}
			// Created here as well, so that unknown-only payloads still yield an instance before
			// skipping.
			if (instance == null)
			{
				NicknameDto nicknameDto4 = (NicknameDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(NicknameDto));
				ProtoBuf.ProtoReader.NoteObject(nicknameDto4, reader);
				instance = nicknameDto4;
			}
			reader.SkipField();
		}
		// With zero fields read, a new default NicknameDto is returned rather than null.
		if (instance == null)
		{
			NicknameDto nicknameDto5 = (NicknameDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(NicknameDto));
			ProtoBuf.ProtoReader.NoteObject(nicknameDto5, reader);
			instance = nicknameDto5;
		}
		return instance;
	}
}
