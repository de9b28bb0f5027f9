/*
 * Holds static Write and Read overloads that encode and decode the item DTOs, the cosmetic
 * loadout, the lobby member name, the account deletion reason, and the int-to-reward-list map
 * entries. Each overload uses the field numbers declared on its type. Writers emit a field header
 * and then the value, and nest child messages between StartSubItem and EndSubItem. The message
 * readers loop over field headers until the reader reports the end, then switch on the field
 * number. The class readers create their target on the first field and skip unknown numbers.
 * Nested ItemChangedDto and UnclaimedFameTierRewardDto values go through their own overloads, so a
 * field number change must match here, in the reader and on the DTO attribute.
 */
using System.Collections.Generic;
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Services.Login.Protocol.Client.Responses;
using FallGuys.Lobby.Protocol.Common;
using FallGuys.Lobby.Protocol.Common.Lobbies;
using FallGuys.Player.Protocol.Client.Episodes;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Encodes an ItemAddedDto body as fields 1 to 3. Nothing here writes the message's own header
	/// or length. value must be non-null, since GetType is called on it first.
	/// </summary>
	private static void Write(ItemAddedDto value, ProtoWriter writer)
	{
		// Only the exact type passes. A subclass instance goes to ThrowUnexpectedSubtype, because
		// the code below encodes just the three members declared on ItemAddedDto.
		if (value.GetType() != typeof(ItemAddedDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ItemAddedDto), value.GetType());
		}
		// Strings are skipped only when null, so the empty default is still written. For example,
		// ContentId "" becomes tag byte 0x0A followed by a length byte of 0.
		string contentId = value.ContentId;
		if (contentId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(contentId, writer);
		}
		string contentType = value.ContentType;
		if (contentType != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(contentType, writer);
		}
		List<ItemChangedDto> changes = value.Changes;
		if (changes != null)
		{
			List<ItemChangedDto> list = changes;
			// Each element gets its own header, which is how a repeated message field is laid out.
			// Field 3 with wire type 2 gives tag (3 << 3) | 2 = 26, so a two-element list begins
			// each element with byte 0x1A. An empty list writes nothing.
			foreach (ItemChangedDto item in list)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				// StartSubItem and EndSubItem bracket the nested message so its length prefix can
				// be emitted. The token ties the two calls together, so they must pair up around
				// the single nested Write.
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	/// <summary>
	/// Decodes an ItemAddedDto from the reader's current message and returns it. It merges into
	/// value when one is passed and builds a new instance otherwise. Fields may arrive in any order
	/// and may repeat; a repeated string field keeps its last value.
	/// </summary>
	private static ItemAddedDto Read(ItemAddedDto value, ProtoReader reader)
	{
		while (true)
		{
			int field = reader.ReadFieldHeader();
			// A non-positive field number is how the reader reports the end of the current message
			// or sub-item. This is the loop's only exit.
			if (field <= 0)
			{
				break;
			}
			switch (field)
			{
			case 1:
			{
				// The instance is created on the first field seen and registered with the reader
				// through NoteObject. Each case repeats this because any field may come first.
				if (value == null)
				{
					ItemAddedDto created = (value = new ItemAddedDto());
					ProtoReader.NoteObject(created, reader);
				}
				string contentId = reader.ReadString();
				if (contentId != null)
				{
					value.ContentId = contentId;
				}
				break;
			}
			case 2:
			{
				if (value == null)
				{
					ItemAddedDto created = (value = new ItemAddedDto());
					ProtoReader.NoteObject(created, reader);
				}
				string contentType = reader.ReadString();
				if (contentType != null)
				{
					value.ContentType = contentType;
				}
				break;
			}
			case 3:
			{
				if (value == null)
				{
					ItemAddedDto created = (value = new ItemAddedDto());
					ProtoReader.NoteObject(created, reader);
				}
				// The existing list is reused when there is one, and the property initializer
				// supplies an empty list. So decoding into a populated instance appends to Changes
				// rather than replacing it. A new list is made only if the property is null.
				List<ItemChangedDto> changes = value.Changes;
				List<ItemChangedDto> list = changes;
				if (changes == null)
				{
					changes = new List<ItemChangedDto>();
				}
				// TryReadFieldHeader consumes the next header only when it carries the same field
				// number. So three back-to-back field 3 entries are read in one pass through this
				// case. Entries separated by other fields bring the loop back here and append to
				// the same list.
				int fieldNumber = reader.FieldNumber;
				do
				{
					List<ItemChangedDto> target = changes;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					ItemChangedDto entry = Read((ItemChangedDto)null, reader);
					ProtoReader.EndSubItem(token, reader);
					target.Add(entry);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				// list still holds the original reference and is cleared when the loop filled that
				// same list. As a result, the setter runs only when a new list was created for a
				// null property.
				list = (object)list == changes ? null : changes;
				if (list != null)
				{
					value.Changes = list;
				}
				break;
			}
			default:
			{
				if (value == null)
				{
					ItemAddedDto created = (value = new ItemAddedDto());
					ProtoReader.NoteObject(created, reader);
				}
				// Unknown field numbers are read past with SkipField rather than rejected. The
				// instance is created here too so that the method returns non-null.
				reader.SkipField();
				break;
			}
			}
		}
		// An empty message with no fields, read with a null value, still yields a fresh instance
		// holding the default empty strings and list.
		if (value == null)
		{
			ItemAddedDto created = (value = new ItemAddedDto());
			ProtoReader.NoteObject(created, reader);
		}
		return value;
	}

	/// <summary>
	/// Uses the same scheme as the ItemAddedDto writer. Id is field 1, so content ID, content type
	/// and changes move to fields 2, 3 and 4.
	/// </summary>
	private static void Write(ItemRemovedDto value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(ItemRemovedDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ItemRemovedDto), value.GetType());
		}
		string id = value.Id;
		if (id != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(id, writer);
		}
		string contentId = value.ContentId;
		if (contentId != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(contentId, writer);
		}
		string contentType = value.ContentType;
		if (contentType != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(contentType, writer);
		}
		List<ItemChangedDto> changes = value.Changes;
		if (changes != null)
		{
			List<ItemChangedDto> list = changes;
			foreach (ItemChangedDto item in list)
			{
				// Field 4 with wire type 2 makes each element's tag (4 << 3) | 2 = 34, byte 0x22.
				ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	/// <summary>
	/// Mirrors the ItemAddedDto reader with the shifted field numbers. The changes list at field 4
	/// is likewise appended to, not replaced.
	/// </summary>
	private static ItemRemovedDto Read(ItemRemovedDto value, ProtoReader reader)
	{
		while (true)
		{
			int field = reader.ReadFieldHeader();
			if (field <= 0)
			{
				break;
			}
			switch (field)
			{
			case 1:
			{
				if (value == null)
				{
					ItemRemovedDto created = (value = new ItemRemovedDto());
					ProtoReader.NoteObject(created, reader);
				}
				string id = reader.ReadString();
				if (id != null)
				{
					value.Id = id;
				}
				break;
			}
			case 2:
			{
				if (value == null)
				{
					ItemRemovedDto created = (value = new ItemRemovedDto());
					ProtoReader.NoteObject(created, reader);
				}
				string contentId = reader.ReadString();
				if (contentId != null)
				{
					value.ContentId = contentId;
				}
				break;
			}
			case 3:
			{
				if (value == null)
				{
					ItemRemovedDto created = (value = new ItemRemovedDto());
					ProtoReader.NoteObject(created, reader);
				}
				string contentType = reader.ReadString();
				if (contentType != null)
				{
					value.ContentType = contentType;
				}
				break;
			}
			case 4:
			{
				if (value == null)
				{
					ItemRemovedDto created = (value = new ItemRemovedDto());
					ProtoReader.NoteObject(created, reader);
				}
				List<ItemChangedDto> changes = value.Changes;
				List<ItemChangedDto> list = changes;
				if (changes == null)
				{
					changes = new List<ItemChangedDto>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					List<ItemChangedDto> target = changes;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					ItemChangedDto entry = Read((ItemChangedDto)null, reader);
					ProtoReader.EndSubItem(token, reader);
					target.Add(entry);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				list = (object)list == changes ? null : changes;
				if (list != null)
				{
					value.Changes = list;
				}
				break;
			}
			default:
			{
				if (value == null)
				{
					ItemRemovedDto created = (value = new ItemRemovedDto());
					ProtoReader.NoteObject(created, reader);
				}
				reader.SkipField();
				break;
			}
			}
		}
		if (value == null)
		{
			ItemRemovedDto created = (value = new ItemRemovedDto());
			ProtoReader.NoteObject(created, reader);
		}
		return value;
	}

	/// <summary>
	/// Writes one dictionary entry as a nested message: the int key as field 1, and each reward in
	/// the value list as a separate field 2 sub-message. Nothing here writes the entry's own header
	/// or length.
	/// </summary>
	private static void Write(KeyValuePair<int, List<UnclaimedFameTierRewardDto>> pair, ProtoWriter writer)
	{
		int key = pair.Key;
		// The key is written unconditionally, so a key of 0 still costs the bytes 0x08 0x00.
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(key, writer);
		List<UnclaimedFameTierRewardDto> value = pair.Value;
		// A null or empty list writes no field 2 at all. On reading, such an entry ends up with
		// whatever value the incoming pair carried.
		if (value != null)
		{
			List<UnclaimedFameTierRewardDto> list = value;
			foreach (UnclaimedFameTierRewardDto item in list)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	/// <summary>
	/// Decodes one dictionary entry. Starting values come from the incoming pair, so fields missing
	/// from the data keep them. The reader works on locals and builds a new pair at the end,
	/// because a KeyValuePair cannot be modified.
	/// </summary>
	private static KeyValuePair<int, List<UnclaimedFameTierRewardDto>> Read(KeyValuePair<int, List<UnclaimedFameTierRewardDto>> pair, ProtoReader reader)
	{
		int key = pair.Key;
		List<UnclaimedFameTierRewardDto> list = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				// A repeated key field overwrites the earlier one, so the last key wins.
				key = reader.ReadInt32();
				break;
			case 2:
			{
				// original remembers the incoming list. When that list is non-null, rewards are
				// appended to it in place, so a list shared with the caller's pair is modified.
				List<UnclaimedFameTierRewardDto> original = list;
				if (list == null)
				{
					list = new List<UnclaimedFameTierRewardDto>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					List<UnclaimedFameTierRewardDto> target = list;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					UnclaimedFameTierRewardDto entry = Read((UnclaimedFameTierRewardDto)null, reader);
					ProtoReader.EndSubItem(token, reader);
					target.Add(entry);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				List<UnclaimedFameTierRewardDto> replacement = (object)original == list ? null : list;
				if (replacement != null)
				{
					list = replacement;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		// The final key and list form the returned pair. The caller's pair is passed by value and
		// is not changed.
		pair = new KeyValuePair<int, List<UnclaimedFameTierRewardDto>>(key, list);
		return pair;
	}

	/// <summary>
	/// Encodes an ItemDto: three strings at fields 1 to 3, each skipped only when null, then the
	/// quantity.
	/// </summary>
	private static void Write(ItemDto value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(ItemDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ItemDto), value.GetType());
		}
		string id = value.Id;
		if (id != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(id, writer);
		}
		string contentId = value.ContentId;
		if (contentId != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(contentId, writer);
		}
		string contentType = value.ContentType;
		if (contentType != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(contentType, writer);
		}
		// Quantity has no default check and is always emitted as a varint. For example, 5 gives
		// bytes 0x20 0x05, and 0 still writes 0x20 0x00. A negative quantity goes out
		// sign-extended and takes ten bytes.
		int quantity = value.Quantity;
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(quantity, writer);
	}

	/// <summary>
	/// Decodes an ItemDto field by field into value or a newly created instance. Missing fields
	/// keep their defaults; for example, an absent field 4 leaves Quantity at 0 on a new instance.
	/// </summary>
	private static ItemDto Read(ItemDto value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (value == null)
				{
					ItemDto created = (value = new ItemDto());
					ProtoReader.NoteObject(created, reader);
				}
				string id = reader.ReadString();
				if (id != null)
				{
					value.Id = id;
				}
				break;
			}
			case 2:
			{
				if (value == null)
				{
					ItemDto created = (value = new ItemDto());
					ProtoReader.NoteObject(created, reader);
				}
				string contentId = reader.ReadString();
				if (contentId != null)
				{
					value.ContentId = contentId;
				}
				break;
			}
			case 3:
			{
				if (value == null)
				{
					ItemDto created = (value = new ItemDto());
					ProtoReader.NoteObject(created, reader);
				}
				string contentType = reader.ReadString();
				if (contentType != null)
				{
					value.ContentType = contentType;
				}
				break;
			}
			case 4:
			{
				if (value == null)
				{
					ItemDto created = (value = new ItemDto());
					ProtoReader.NoteObject(created, reader);
				}
				int quantity = reader.ReadInt32();
				value.Quantity = quantity;
				break;
			}
			default:
			{
				if (value == null)
				{
					ItemDto created = (value = new ItemDto());
					ProtoReader.NoteObject(created, reader);
				}
				reader.SkipField();
				break;
			}
			}
		}
		if (value == null)
		{
			ItemDto created = (value = new ItemDto());
			ProtoReader.NoteObject(created, reader);
		}
		return value;
	}

	/// <summary>
	/// Writes the ten loadout references as string fields 1 to 10 in declaration order, skipping
	/// each only when null. An all-default loadout therefore still emits ten zero-length fields, 20
	/// bytes in total.
	/// </summary>
	private static void Write(CosmeticLoadoutDto value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(CosmeticLoadoutDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(CosmeticLoadoutDto), value.GetType());
		}
		string upper = value.UpperContentReference;
		if (upper != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(upper, writer);
		}
		string lower = value.LowerContentReference;
		if (lower != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(lower, writer);
		}
		string faceplate = value.FaceplateContentReference;
		if (faceplate != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(faceplate, writer);
		}
		string colourScheme = value.ColourSchemeContentReference;
		if (colourScheme != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(colourScheme, writer);
		}
		string pattern = value.PatternContentReference;
		if (pattern != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
			ProtoWriter.WriteString(pattern, writer);
		}
		string punchline = value.PunchlineContentReference;
		if (punchline != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			ProtoWriter.WriteString(punchline, writer);
		}
		string monolithicCostume = value.MonolithicCostumeContentReference;
		if (monolithicCostume != null)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
			ProtoWriter.WriteString(monolithicCostume, writer);
		}
		string nameplate = value.NameplateContentReference;
		if (nameplate != null)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
			ProtoWriter.WriteString(nameplate, writer);
		}
		string nickname = value.NicknameContentReference;
		if (nickname != null)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
			ProtoWriter.WriteString(nickname, writer);
		}
		string plinth = value.PlinthContentReference;
		if (plinth != null)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
			ProtoWriter.WriteString(plinth, writer);
		}
	}

	/// <summary>
	/// Decodes a loadout one reference at a time. Numbers outside 1 to 10 are skipped, and an
	/// instance is created on first use so the result is never null.
	/// </summary>
	private static CosmeticLoadoutDto Read(CosmeticLoadoutDto value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (value == null)
				{
					CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
					ProtoReader.NoteObject(created, reader);
				}
				string upperContentReference = reader.ReadString();
				if (upperContentReference != null)
				{
					value.UpperContentReference = upperContentReference;
				}
				break;
			}
			case 2:
			{
				if (value == null)
				{
					CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
					ProtoReader.NoteObject(created, reader);
				}
				string lowerContentReference = reader.ReadString();
				if (lowerContentReference != null)
				{
					value.LowerContentReference = lowerContentReference;
				}
				break;
			}
			case 3:
			{
				if (value == null)
				{
					CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
					ProtoReader.NoteObject(created, reader);
				}
				string faceplateContentReference = reader.ReadString();
				if (faceplateContentReference != null)
				{
					value.FaceplateContentReference = faceplateContentReference;
				}
				break;
			}
			case 4:
			{
				if (value == null)
				{
					CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
					ProtoReader.NoteObject(created, reader);
				}
				string colourSchemeContentReference = reader.ReadString();
				if (colourSchemeContentReference != null)
				{
					value.ColourSchemeContentReference = colourSchemeContentReference;
				}
				break;
			}
			case 5:
			{
				if (value == null)
				{
					CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
					ProtoReader.NoteObject(created, reader);
				}
				string patternContentReference = reader.ReadString();
				if (patternContentReference != null)
				{
					value.PatternContentReference = patternContentReference;
				}
				break;
			}
			case 6:
			{
				if (value == null)
				{
					CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
					ProtoReader.NoteObject(created, reader);
				}
				string punchlineContentReference = reader.ReadString();
				if (punchlineContentReference != null)
				{
					value.PunchlineContentReference = punchlineContentReference;
				}
				break;
			}
			case 7:
			{
				if (value == null)
				{
					CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
					ProtoReader.NoteObject(created, reader);
				}
				string monolithicCostumeContentReference = reader.ReadString();
				if (monolithicCostumeContentReference != null)
				{
					value.MonolithicCostumeContentReference = monolithicCostumeContentReference;
				}
				break;
			}
			case 8:
			{
				if (value == null)
				{
					CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
					ProtoReader.NoteObject(created, reader);
				}
				string nameplateContentReference = reader.ReadString();
				if (nameplateContentReference != null)
				{
					value.NameplateContentReference = nameplateContentReference;
				}
				break;
			}
			case 9:
			{
				if (value == null)
				{
					CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
					ProtoReader.NoteObject(created, reader);
				}
				string nicknameContentReference = reader.ReadString();
				if (nicknameContentReference != null)
				{
					value.NicknameContentReference = nicknameContentReference;
				}
				break;
			}
			case 10:
			{
				if (value == null)
				{
					CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
					ProtoReader.NoteObject(created, reader);
				}
				string plinthContentReference = reader.ReadString();
				if (plinthContentReference != null)
				{
					value.PlinthContentReference = plinthContentReference;
				}
				break;
			}
			default:
			{
				if (value == null)
				{
					CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
					ProtoReader.NoteObject(created, reader);
				}
				reader.SkipField();
				break;
			}
			}
		}
		if (value == null)
		{
			CosmeticLoadoutDto created = (value = new CosmeticLoadoutDto());
			ProtoReader.NoteObject(created, reader);
		}
		return value;
	}

	/// <summary>
	/// Writes the three segment indexes and the language index as varint fields 1 to 4. The player
	/// name follows as field 5 when it is non-null.
	/// </summary>
	private static void Write(LobbyMemberNameDto value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(LobbyMemberNameDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(LobbyMemberNameDto), value.GetType());
		}
		// The four ints are written even when 0, so each encoded name spends at least eight bytes
		// on them.
		int firstSegmentIndex = value.FirstSegmentIndex;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(firstSegmentIndex, writer);
		int secondSegmentIndex = value.SecondSegmentIndex;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(secondSegmentIndex, writer);
		int thirdSegmentIndex = value.ThirdSegmentIndex;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(thirdSegmentIndex, writer);
		int languageIndex = value.LanguageIndex;
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(languageIndex, writer);
		string playerName = value.PlayerName;
		if (playerName != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
			ProtoWriter.WriteString(playerName, writer);
		}
	}

	/// <summary>
	/// Decodes a lobby member name. Each int field overwrites its property directly, while the
	/// player name is set only when ReadString returns non-null.
	/// </summary>
	private static LobbyMemberNameDto Read(LobbyMemberNameDto value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (value == null)
				{
					LobbyMemberNameDto created = (value = new LobbyMemberNameDto());
					ProtoReader.NoteObject(created, reader);
				}
				int firstSegmentIndex = reader.ReadInt32();
				value.FirstSegmentIndex = firstSegmentIndex;
				break;
			}
			case 2:
			{
				if (value == null)
				{
					LobbyMemberNameDto created = (value = new LobbyMemberNameDto());
					ProtoReader.NoteObject(created, reader);
				}
				int secondSegmentIndex = reader.ReadInt32();
				value.SecondSegmentIndex = secondSegmentIndex;
				break;
			}
			case 3:
			{
				if (value == null)
				{
					LobbyMemberNameDto created = (value = new LobbyMemberNameDto());
					ProtoReader.NoteObject(created, reader);
				}
				int thirdSegmentIndex = reader.ReadInt32();
				value.ThirdSegmentIndex = thirdSegmentIndex;
				break;
			}
			case 4:
			{
				if (value == null)
				{
					LobbyMemberNameDto created = (value = new LobbyMemberNameDto());
					ProtoReader.NoteObject(created, reader);
				}
				int languageIndex = reader.ReadInt32();
				value.LanguageIndex = languageIndex;
				break;
			}
			case 5:
			{
				if (value == null)
				{
					LobbyMemberNameDto created = (value = new LobbyMemberNameDto());
					ProtoReader.NoteObject(created, reader);
				}
				string playerName = reader.ReadString();
				if (playerName != null)
				{
					value.PlayerName = playerName;
				}
				break;
			}
			default:
			{
				if (value == null)
				{
					LobbyMemberNameDto created = (value = new LobbyMemberNameDto());
					ProtoReader.NoteObject(created, reader);
				}
				reader.SkipField();
				break;
			}
			}
		}
		if (value == null)
		{
			LobbyMemberNameDto created = (value = new LobbyMemberNameDto());
			ProtoReader.NoteObject(created, reader);
		}
		return value;
	}

	/// <summary>
	/// Writes the enum as its underlying int in varint field 1. For example, Banned is the fourth
	/// member with value 3, giving bytes 0x08 0x03.
	/// </summary>
	private static void Write(AccountDeletionReasonResponse value, ProtoWriter writer)
	{
		int intValue = (int)value;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(intValue, writer);
	}

	/// <summary>
	/// Reads the current value as an int32 and casts it without a range check, so 7 becomes an enum
	/// value with no named member. The incoming value parameter is not used.
	/// </summary>
	private static AccountDeletionReasonResponse Read(AccountDeletionReasonResponse value, ProtoReader reader)
	{
		return (AccountDeletionReasonResponse)reader.ReadInt32();
	}
}
