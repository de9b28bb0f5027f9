/*
 * Converts item-grant results and cosmetic loadouts between objects and the protobuf wire format,
 * each wrapped in a Message envelope, using the protobuf-net ProtoReader and ProtoWriter API. The
 * Write and Read overloads call each other by nesting: an envelope writes or reads its Body as
 * field 1, and a LoadoutDto does the same for each cosmetic slot and for each emote map entry.
 * Each nested value is bracketed by a StartSubItem/EndSubItem pair. Each reader merges into the
 * instance it is handed, or creates one without running a constructor, and returns a non-null
 * object even for an empty message.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Cosmetics;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Reads an ItemsLeftToGrantDto from the current message until the reader reports no more
    /// fields. Field 1 sets ItemsLeftToGrant. Field 2 appends ItemAddedDto elements to
    /// ItemsGranted. Any other field is skipped and dropped.
    /// </summary>
    private static ItemsLeftToGrantDto Read(ItemsLeftToGrantDto instance, ProtoReader reader)
    {
        int fieldNumber;
        // ReadFieldHeader returns zero or less at the end of the enclosing sub-message or stream,
        // which ends the loop.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
            case 1:
            {
                // The object is created lazily on the first field. GetUninitializedObject skips
                // the constructor. NoteObject registers the new object with the reader so
                // protobuf-net reference tracking can resolve it.
                if (instance == null)
                {
                    ItemsLeftToGrantDto itemsLeftToGrantDto = (ItemsLeftToGrantDto)BclHelpers.GetUninitializedObject(typeof(ItemsLeftToGrantDto));
                    ProtoReader.NoteObject(itemsLeftToGrantDto, reader);
                    instance = itemsLeftToGrantDto;
                }
                // Repeated occurrences of field 1 each overwrite the count, so the last value on
                // the wire wins.
                int itemsLeftToGrant = reader.ReadInt32();
                instance.ItemsLeftToGrant = itemsLeftToGrant;
                continue;
            }
            case 2:
            {
                if (instance == null)
                {
                    ItemsLeftToGrantDto itemsLeftToGrantDto2 = (ItemsLeftToGrantDto)BclHelpers.GetUninitializedObject(typeof(ItemsLeftToGrantDto));
                    ProtoReader.NoteObject(itemsLeftToGrantDto2, reader);
                    instance = itemsLeftToGrantDto2;
                }
                // Elements are added to any list already on the instance rather than replacing it.
                // For example, an existing list of 2 items plus 3 elements on the wire gives 5
                // items.
                List<ItemAddedDto> itemsGranted = instance.ItemsGranted;
                List<ItemAddedDto> list = itemsGranted;
                if (itemsGranted == null)
                {
                    itemsGranted = new List<ItemAddedDto>();
                }
                // The field number is captured so that the do/while can keep consuming consecutive
                // elements carrying the same number. Elements separated by other fields return
                // through the outer switch and are appended to the same list.
                int listFieldNumber = reader.FieldNumber;
                do
                {
                    List<ItemAddedDto> itemsGranted2 = itemsGranted;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Each element is read as a fresh ItemAddedDto, bounded by the sub-item token
                    // so the nested read stops at the element's length prefix.
                    ItemAddedDto item = Read((ItemAddedDto)null, reader);
                    ProtoReader.EndSubItem(token, reader);
                    itemsGranted2.Add(item);
                }
                while (reader.TryReadFieldHeader(listFieldNumber));
                // The property is assigned only when a new list was created here. If the existing
                // list was reused, the comparison yields null and the property is left alone
                // because it already holds the appended items.
                list = ((list == itemsGranted) ? null : itemsGranted);
                if (list != null)
                {
                    instance.ItemsGranted = list;
                }
                continue;
            }
            // Unknown fields are skipped, but the instance is still created first, so a message
            // containing only unknown fields yields an empty object instead of null.
            default:
                if (instance == null)
                {
                    ItemsLeftToGrantDto itemsLeftToGrantDto3 = (ItemsLeftToGrantDto)BclHelpers.GetUninitializedObject(typeof(ItemsLeftToGrantDto));
                    ProtoReader.NoteObject(itemsLeftToGrantDto3, reader);
                    instance = itemsLeftToGrantDto3;
                }
                reader.SkipField();
                continue;
            }
        }
        // Covers a message with no fields at all. The method never returns null, which the
        // envelope reader depends on when it assigns Body.
        if (instance == null)
        {
            ItemsLeftToGrantDto itemsLeftToGrantDto4 = (ItemsLeftToGrantDto)BclHelpers.GetUninitializedObject(typeof(ItemsLeftToGrantDto));
            ProtoReader.NoteObject(itemsLeftToGrantDto4, reader);
            instance = itemsLeftToGrantDto4;
        }
        return instance;
    }

    /// <summary>
    /// Writes the envelope. The exact-type check rejects subclasses of
    /// Message&lt;ItemsLeftToGrantDto&gt;. A null Body writes nothing, so it reads back as an empty
    /// envelope whose Body stays unset.
    /// </summary>
    private static void Write(Message<ItemsLeftToGrantDto> instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(Message<ItemsLeftToGrantDto>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<ItemsLeftToGrantDto>), instance.GetType());
        }
        ItemsLeftToGrantDto body = instance.Body;
        if (body != null)
        {
            // Field 1 uses the length-delimited wire type. The header must be written before
            // StartSubItem so the body's length prefix follows it.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads the envelope. Only field 1 is understood; every other field is skipped.
    /// </summary>
    private static Message<ItemsLeftToGrantDto> Read(Message<ItemsLeftToGrantDto> instance, ProtoReader reader)
    {
        while (true)
        {
            int fieldNumber;
            if ((fieldNumber = reader.ReadFieldHeader()) <= 0)
            {
                break;
            }
            switch (fieldNumber)
            {
            default:
                if (instance == null)
                {
                    Message<ItemsLeftToGrantDto> message = (Message<ItemsLeftToGrantDto>)BclHelpers.GetUninitializedObject(typeof(Message<ItemsLeftToGrantDto>));
                    ProtoReader.NoteObject(message, reader);
                    instance = message;
                }
                reader.SkipField();
                continue;
            case 1:
            {
                if (instance == null)
                {
                    Message<ItemsLeftToGrantDto> message3 = (Message<ItemsLeftToGrantDto>)BclHelpers.GetUninitializedObject(typeof(Message<ItemsLeftToGrantDto>));
                    ProtoReader.NoteObject(message3, reader);
                    instance = message3;
                }
                // The current Body is passed into the nested Read so that a second field 1 on the
                // wire merges into the earlier body instead of replacing it.
                ItemsLeftToGrantDto itemsLeftToGrantDto = instance.Body;
                SubItemToken token = ProtoReader.StartSubItem(reader);
                ItemsLeftToGrantDto value = Read(itemsLeftToGrantDto, reader);
                ProtoReader.EndSubItem(token, reader);
                ItemsLeftToGrantDto itemsLeftToGrantDto2 = value;
                // The nested Read always returns an object, so after any field 1 the Body is set,
                // even if the sub-message was empty.
                if (itemsLeftToGrantDto2 != null)
                {
                    instance.Body = itemsLeftToGrantDto2;
                }
                continue;
            }
            }
        }
        // An empty envelope still produces a Message instance, with Body left as it was in the
        // uninitialized object.
        if (instance == null)
        {
            Message<ItemsLeftToGrantDto> message2 = (Message<ItemsLeftToGrantDto>)BclHelpers.GetUninitializedObject(typeof(Message<ItemsLeftToGrantDto>));
            ProtoReader.NoteObject(message2, reader);
            instance = message2;
        }
        return instance;
    }

    /// <summary>
    /// Serializes a loadout. Each cosmetic slot is written in field order 1 to 7, then 9 to 11, as
    /// a length-delimited sub-message, and only when it is not null. Emotes, as field 8, are
    /// written as one map-entry sub-message per dictionary pair.
    /// </summary>
    private static void Write(LoadoutDto instance, ProtoWriter writer)
    {
        // Only an exact LoadoutDto is accepted; a subclass throws instead of being written with a
        // partial field set.
        if (instance.GetType() != typeof(LoadoutDto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(LoadoutDto), instance.GetType());
        }
        UpperCostumePieceDto upper = instance.Upper;
        SubItemToken token;
        if (upper != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            token = ProtoWriter.StartSubItem(upper, writer);
            Write(upper, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        LowerCostumePieceDto lower = instance.Lower;
        if (lower != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            token = ProtoWriter.StartSubItem(lower, writer);
            Write(lower, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        FaceplateDto faceplate = instance.Faceplate;
        if (faceplate != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            token = ProtoWriter.StartSubItem(faceplate, writer);
            Write(faceplate, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ColourSchemeDto colourScheme = instance.ColourScheme;
        if (colourScheme != null)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            token = ProtoWriter.StartSubItem(colourScheme, writer);
            Write(colourScheme, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        PatternDto pattern = instance.Pattern;
        if (pattern != null)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
            token = ProtoWriter.StartSubItem(pattern, writer);
            Write(pattern, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        PunchlineDto punchline = instance.Punchline;
        if (punchline != null)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
            token = ProtoWriter.StartSubItem(punchline, writer);
            Write(punchline, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        MonolithicCostumeDto monolithicCostume = instance.MonolithicCostume;
        if (monolithicCostume != null)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
            token = ProtoWriter.StartSubItem(monolithicCostume, writer);
            Write(monolithicCostume, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        // Each emote pair becomes its own repeated field 8 entry. Inside it, field 1 is the int
        // key and field 2 is the EmoteDto. Entries appear in the dictionary's enumeration order.
        Dictionary<int, EmoteDto> emotes = instance.Emotes;
        SubItemToken token3;
        if (emotes != null)
        {
            foreach (KeyValuePair<int, EmoteDto> current in emotes)
            {
                ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
                // The entry wrapper is passed null because the key/value pair is not an object of
                // its own for reference tracking. Only the EmoteDto value is passed to its own
                // StartSubItem.
                token = ProtoWriter.StartSubItem(null, writer);
                int key = current.Key;
                // A zero key is left out, matching the reader, which starts each entry with key 0.
                // For example, a pair {0: emote} writes only field 2 and still reads back under
                // key 0.
                if (key != 0)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                    ProtoWriter.WriteInt32(key, writer);
                }
                EmoteDto value = current.Value;
                // A null emote writes an entry that has a key and no field 2. The reader turns
                // this back into a null value under that key.
                if (value != null)
                {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    token3 = ProtoWriter.StartSubItem(value, writer);
                    Write(value, writer);
                    ProtoWriter.EndSubItem(token3, writer);
                }
                // Closes the entry after its key and value so the length prefix covers both.
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        NameplateDto nameplate = instance.Nameplate;
        if (nameplate != null)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
            token3 = ProtoWriter.StartSubItem(nameplate, writer);
            Write(nameplate, writer);
            ProtoWriter.EndSubItem(token3, writer);
        }
        NicknameDto nickname = instance.Nickname;
        if (nickname != null)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
            token3 = ProtoWriter.StartSubItem(nickname, writer);
            Write(nickname, writer);
            ProtoWriter.EndSubItem(token3, writer);
        }
        PlinthDto plinth = instance.Plinth;
        if (plinth != null)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
            token3 = ProtoWriter.StartSubItem(plinth, writer);
            Write(plinth, writer);
            ProtoWriter.EndSubItem(token3, writer);
        }
    }

    /// <summary>
    /// Creates an empty LoadoutDto without running its constructor and registers it with the
    /// reader. It is shared by every branch of the loadout reader.
    /// </summary>
    private static LoadoutDto CreateLoadout(ProtoReader reader)
    {
        LoadoutDto loadoutDto = (LoadoutDto)BclHelpers.GetUninitializedObject(typeof(LoadoutDto));
        ProtoReader.NoteObject(loadoutDto, reader);
        return loadoutDto;
    }

    /// <summary>
    /// Deserializes a loadout, merging into the given instance when one is passed. Each slot field
    /// is read by passing in the slot's current value, so repeated occurrences of a slot merge.
    /// Field 8 fills the emote dictionary, and unknown fields are skipped.
    /// </summary>
    private static LoadoutDto Read(LoadoutDto instance, ProtoReader reader)
    {
        while (true)
        {
            int fieldNumber;
            if ((fieldNumber = reader.ReadFieldHeader()) <= 0)
            {
                break;
            }
            switch (fieldNumber)
            {
            default:
                // Unknown fields still force creation of the loadout, so the result is non-null
                // even when every field is unrecognised.
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                reader.SkipField();
                continue;
            case 1:
            {
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                // The existing Upper piece is handed to its reader and merged into. The same
                // pattern repeats for every slot below.
                UpperCostumePieceDto upperCostumePieceDto = instance.Upper;
                SubItemToken token2 = ProtoReader.StartSubItem(reader);
                UpperCostumePieceDto value2 = Read(upperCostumePieceDto, reader);
                ProtoReader.EndSubItem(token2, reader);
                UpperCostumePieceDto upperCostumePieceDto2 = value2;
                // The assignment only matters when the slot was null before; otherwise the nested
                // Read has already merged into the same object.
                if (upperCostumePieceDto2 != null)
                {
                    instance.Upper = upperCostumePieceDto2;
                }
                continue;
            }
            case 2:
            {
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                LowerCostumePieceDto lowerCostumePieceDto = instance.Lower;
                SubItemToken token3 = ProtoReader.StartSubItem(reader);
                LowerCostumePieceDto value3 = Read(lowerCostumePieceDto, reader);
                ProtoReader.EndSubItem(token3, reader);
                LowerCostumePieceDto lowerCostumePieceDto2 = value3;
                if (lowerCostumePieceDto2 != null)
                {
                    instance.Lower = lowerCostumePieceDto2;
                }
                continue;
            }
            case 3:
            {
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                FaceplateDto faceplateDto = instance.Faceplate;
                SubItemToken token4 = ProtoReader.StartSubItem(reader);
                FaceplateDto value4 = Read(faceplateDto, reader);
                ProtoReader.EndSubItem(token4, reader);
                FaceplateDto faceplateDto2 = value4;
                if (faceplateDto2 != null)
                {
                    instance.Faceplate = faceplateDto2;
                }
                continue;
            }
            case 4:
            {
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                ColourSchemeDto colourSchemeDto = instance.ColourScheme;
                SubItemToken token5 = ProtoReader.StartSubItem(reader);
                ColourSchemeDto value5 = Read(colourSchemeDto, reader);
                ProtoReader.EndSubItem(token5, reader);
                ColourSchemeDto colourSchemeDto2 = value5;
                if (colourSchemeDto2 != null)
                {
                    instance.ColourScheme = colourSchemeDto2;
                }
                continue;
            }
            case 5:
            {
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                PatternDto patternDto = instance.Pattern;
                SubItemToken token6 = ProtoReader.StartSubItem(reader);
                PatternDto value6 = Read(patternDto, reader);
                ProtoReader.EndSubItem(token6, reader);
                PatternDto patternDto2 = value6;
                if (patternDto2 != null)
                {
                    instance.Pattern = patternDto2;
                }
                continue;
            }
            case 6:
            {
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                PunchlineDto punchlineDto = instance.Punchline;
                SubItemToken token7 = ProtoReader.StartSubItem(reader);
                PunchlineDto value7 = Read(punchlineDto, reader);
                ProtoReader.EndSubItem(token7, reader);
                PunchlineDto punchlineDto2 = value7;
                if (punchlineDto2 != null)
                {
                    instance.Punchline = punchlineDto2;
                }
                continue;
            }
            case 7:
            {
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                MonolithicCostumeDto monolithicCostumeDto = instance.MonolithicCostume;
                SubItemToken token8 = ProtoReader.StartSubItem(reader);
                MonolithicCostumeDto value8 = Read(monolithicCostumeDto, reader);
                ProtoReader.EndSubItem(token8, reader);
                MonolithicCostumeDto monolithicCostumeDto2 = value8;
                if (monolithicCostumeDto2 != null)
                {
                    instance.MonolithicCostume = monolithicCostumeDto2;
                }
                continue;
            }
            case 8:
            {
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                // Emotes are added to the existing dictionary when one is present, so entries
                // already on the instance survive unless a key from the wire overwrites them.
                Dictionary<int, EmoteDto> dictionary = instance.Emotes;
                if (dictionary == null)
                {
                    dictionary = new Dictionary<int, EmoteDto>();
                }
                // Consumes consecutive field 8 entries with TryReadFieldHeader(8). A later,
                // non-adjacent field 8 re-enters this case and finds the dictionary already stored
                // on the instance.
                do
                {
                    // Each entry starts from key 0 and a null value. An entry missing field 1
                    // lands under key 0, and one missing field 2 stores null.
                    EmoteDto value = null;
                    int key = 0;
                    SubItemToken token2 = ProtoReader.StartSubItem(reader);
                    int entryFieldNumber;
                    // The entry is read as a small nested message whose fields can appear in any
                    // order. It ends when ReadFieldHeader reaches the end of the entry's length
                    // prefix.
                    while ((entryFieldNumber = reader.ReadFieldHeader()) > 0)
                    {
                        switch (entryFieldNumber)
                        {
                        case 1:
                            key = reader.ReadInt32();
                            continue;
                        // Breaking out of the switch falls through to the value-reading code after
                        // it; keys and unknown fields instead continue the loop directly.
                        case 2:
                            break;
                        default:
                            reader.SkipField();
                            continue;
                        }
                        // The value read so far is passed in, so a repeated field 2 within one
                        // entry merges into the earlier emote instead of replacing it.
                        EmoteDto value2 = value;
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        EmoteDto value3 = Read(value2, reader);
                        ProtoReader.EndSubItem(token, reader);
                        value = value3;
                    }
                    ProtoReader.EndSubItem(token2, reader);
                    // The indexer overwrites duplicates, so if two entries carry the same key, the
                    // later one on the wire wins.
                    dictionary[key] = value;
                }
                while (reader.TryReadFieldHeader(8));
                if (dictionary != null)
                {
                    instance.Emotes = dictionary;
                }
                continue;
            }
            case 9:
            {
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                NameplateDto nameplateDto = instance.Nameplate;
                SubItemToken token8 = ProtoReader.StartSubItem(reader);
                NameplateDto value8 = Read(nameplateDto, reader);
                ProtoReader.EndSubItem(token8, reader);
                NameplateDto nameplateDto2 = value8;
                if (nameplateDto2 != null)
                {
                    instance.Nameplate = nameplateDto2;
                }
                continue;
            }
            case 10:
            {
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                NicknameDto nicknameDto = instance.Nickname;
                SubItemToken token9 = ProtoReader.StartSubItem(reader);
                NicknameDto value9 = Read(nicknameDto, reader);
                ProtoReader.EndSubItem(token9, reader);
                NicknameDto nicknameDto2 = value9;
                if (nicknameDto2 != null)
                {
                    instance.Nickname = nicknameDto2;
                }
                continue;
            }
            case 11:
            {
                if (instance == null)
                {
                    instance = CreateLoadout(reader);
                }
                PlinthDto plinthDto = instance.Plinth;
                SubItemToken token10 = ProtoReader.StartSubItem(reader);
                PlinthDto value10 = Read(plinthDto, reader);
                ProtoReader.EndSubItem(token10, reader);
                PlinthDto plinthDto2 = value10;
                if (plinthDto2 != null)
                {
                    instance.Plinth = plinthDto2;
                }
                continue;
            }
            }
        }
        // Handles an empty loadout message. Callers always get a LoadoutDto back, and the envelope
        // reader relies on this.
        if (instance == null)
        {
            instance = CreateLoadout(reader);
        }
        return instance;
    }

    /// <summary>
    /// Writes the loadout envelope: exact-type check first, then the body as field 1 only when it
    /// is not null.
    /// </summary>
    private static void Write(Message<LoadoutDto> instance, ProtoWriter writer)
    {
        if (instance.GetType() != typeof(Message<LoadoutDto>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<LoadoutDto>), instance.GetType());
        }
        LoadoutDto body = instance.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads the loadout envelope. Field 1 is merged into the existing Body; every other field is
    /// skipped.
    /// </summary>
    private static Message<LoadoutDto> Read(Message<LoadoutDto> instance, ProtoReader reader)
    {
        while (true)
        {
            int fieldNumber;
            if ((fieldNumber = reader.ReadFieldHeader()) <= 0)
            {
                break;
            }
            switch (fieldNumber)
            {
            default:
                if (instance == null)
                {
                    Message<LoadoutDto> message = (Message<LoadoutDto>)BclHelpers.GetUninitializedObject(typeof(Message<LoadoutDto>));
                    ProtoReader.NoteObject(message, reader);
                    instance = message;
                }
                reader.SkipField();
                continue;
            case 1:
            {
                if (instance == null)
                {
                    Message<LoadoutDto> message3 = (Message<LoadoutDto>)BclHelpers.GetUninitializedObject(typeof(Message<LoadoutDto>));
                    ProtoReader.NoteObject(message3, reader);
                    instance = message3;
                }
                // The existing Body is passed through so that a repeated field 1 merges its slots
                // and emotes into the same loadout.
                LoadoutDto loadoutDto = instance.Body;
                SubItemToken token = ProtoReader.StartSubItem(reader);
                LoadoutDto value = Read(loadoutDto, reader);
                ProtoReader.EndSubItem(token, reader);
                LoadoutDto loadoutDto2 = value;
                if (loadoutDto2 != null)
                {
                    instance.Body = loadoutDto2;
                }
                continue;
            }
            }
        }
        // An envelope with no fields still yields a Message instance, keeping the non-null return
        // that the other readers share.
        if (instance == null)
        {
            Message<LoadoutDto> message2 = (Message<LoadoutDto>)BclHelpers.GetUninitializedObject(typeof(Message<LoadoutDto>));
            ProtoReader.NoteObject(message2, reader);
            instance = message2;
        }
        return instance;
    }
}
