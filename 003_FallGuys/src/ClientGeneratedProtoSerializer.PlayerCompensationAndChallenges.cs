/*
 * Converts player content history and content metadata envelopes, challenges and challenge groups
 * between objects and the protobuf wire format, using protobuf-net's low-level ProtoWriter and
 * ProtoReader calls. Each Write method emits the object's fields as numbered fields and rejects
 * any runtime subtype. Each Read method loops over field headers and dispatches on the field
 * number, creating the target lazily and skipping numbers it does not know. Each Message<T>
 * envelope carries its body as field 1, a length-prefixed sub-message, and hands it to the body
 * type's own Read or Write between paired StartSubItem and EndSubItem calls. ChallengeGroupDto's
 * Write calls ChallengeDto's Write once for each list element.
 */
using FallGuys.Player.Protocol.Client.Compensation;
using ProtoBuf;
using Catapult.Protocol;
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;
using FallGuys.Player.Protocol.Client.Challenges;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Reads a Message&lt;PlayerContentHistoryDto&gt; envelope and merges into result when the
	/// caller passes one. A new instance is created only when result is null, and only once a field
	/// arrives or input ends. Field 1 is the body; every other field number is skipped.
	/// </summary>
	private static Message<PlayerContentHistoryDto> Read(Message<PlayerContentHistoryDto> result, ProtoReader source)
	{
		int field;
		// ReadFieldHeader returns 0 when the current message or sub-item ends, which stops the
		// loop; positive values are field numbers.
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				// Unknown fields still force the envelope to exist, so the method returns a
				// non-null result even when every field is skipped.
				if (result == null)
				{
					Message<PlayerContentHistoryDto> message;
					// GetUninitializedObject builds the object without running any constructor, so
					// fields a constructor would set, Body included, start at their type defaults.
					result = (message = (Message<PlayerContentHistoryDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlayerContentHistoryDto>)));
					// NoteObject records the new instance with the reader before its fields are
					// filled in.
					ProtoReader.NoteObject(message, source);
				}
				// SkipField consumes the unknown field's payload so the next ReadFieldHeader
				// starts on a field boundary.
				source.SkipField();
			}
			else
			{
				if (result == null)
				{
					Message<PlayerContentHistoryDto> message2;
					result = (message2 = (Message<PlayerContentHistoryDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlayerContentHistoryDto>)));
					ProtoReader.NoteObject(message2, source);
				}
				// The current body goes to the body Read so that a repeated field 1 merges into
				// the same object instead of replacing it.
				PlayerContentHistoryDto playerContentHistoryDto = result.Body;
				// The body is length-prefixed; StartSubItem limits reading to that length, and the
				// token must reach EndSubItem so the reader resumes after the sub-message.
				ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
				PlayerContentHistoryDto playerContentHistoryDto2 = Read(playerContentHistoryDto, source);
				ProtoReader.EndSubItem(token, source);
				PlayerContentHistoryDto playerContentHistoryDto3 = playerContentHistoryDto2;
				// A null result from the body Read keeps any body already present.
				if (playerContentHistoryDto3 != null)
				{
					result.Body = playerContentHistoryDto3;
				}
			}
		}
		// Covers empty input: with no fields at all, a fresh envelope with an unset Body is still
		// returned, never null.
		if (result == null)
		{
			Message<PlayerContentHistoryDto> message3;
			result = (message3 = (Message<PlayerContentHistoryDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlayerContentHistoryDto>)));
			ProtoReader.NoteObject(message3, source);
		}
		return result;
	}

    /// <summary>
    /// Writes PlayerContentMetadataDto as field 1 Category and field 2 Value, a string map sent as
    /// one entry sub-message per pair. A null Category or a null map writes nothing, and an empty
    /// map writes no entries either, so a reader cannot tell an empty map from a missing one.
    /// </summary>
    private static void Write(PlayerContentMetadataDto instance, ProtoWriter dest)
    {
        // The exact-type check means a derived instance throws before any bytes are written,
        // because only this type's fields are known here.
        Type itemType = instance.GetType();
        if (itemType != typeof(PlayerContentMetadataDto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(PlayerContentMetadataDto), itemType);
        }
        string category = instance.Category;
        if (category != null)
        {
            // Category is written whenever it is non-null, including an empty string.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(category, dest);
        }
        Dictionary<string, string> value = instance.Value;
        if (value != null)
        {
            // Each pair becomes its own repeated field 2 sub-message holding key as field 1 and
            // value as field 2, the usual protobuf map-entry layout.
            foreach (KeyValuePair<string, string> keyValuePair in value)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                // No instance is given to StartSubItem here because the entry is a key/value pair,
                // not an object the writer tracks.
                ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                string key = keyValuePair.Key;
                if (key != null)
                {
                    // Null and empty keys are both omitted; the reader defaults a missing key to
                    // "", so both come back as "".
                    if (!(key == ""))
                    {
                        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                        ProtoWriter.WriteString(key, dest);
                    }
                }
                string value2 = keyValuePair.Value;
                if (value2 != null)
                {
                    // Values follow the same rule: a pair ("mode", null) or ("mode", "") is sent
                    // with only its key and reads back as ("mode", "").
                    if (!(value2 == ""))
                    {
                        ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                        ProtoWriter.WriteString(value2, dest);
                    }
                }
                // Closing the token writes or fixes the entry's length prefix; every StartSubItem
                // needs this matching EndSubItem.
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads PlayerContentMetadataDto fields 1 and 2 into result, creating it lazily and skipping
    /// other numbers. Map entries are merged into an existing dictionary, so reading into a
    /// populated object adds or overwrites keys and never clears the old ones.
    /// </summary>
    private static PlayerContentMetadataDto Read(PlayerContentMetadataDto result, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                // Field numbers other than 1 and 2 fall through to the skip branch below.
                if (field != 2)
                {
                    if (result == null)
                    {
                        PlayerContentMetadataDto playerContentMetadataDto;
                        result = (playerContentMetadataDto = (PlayerContentMetadataDto)BclHelpers.GetUninitializedObject(typeof(PlayerContentMetadataDto)));
                        ProtoReader.NoteObject(playerContentMetadataDto, source);
                    }
                    source.SkipField();
                }
                else
                {
                    if (result == null)
                    {
                        PlayerContentMetadataDto playerContentMetadataDto2;
                        result = (playerContentMetadataDto2 = (PlayerContentMetadataDto)BclHelpers.GetUninitializedObject(typeof(PlayerContentMetadataDto)));
                        ProtoReader.NoteObject(playerContentMetadataDto2, source);
                    }
                    // An existing dictionary is reused; one is created only if the object has
                    // none, which includes a freshly uninitialized object.
                    Dictionary<string, string> dictionary = result.Value;
                    if (dictionary == null)
                    {
                        dictionary = new Dictionary<string, string>();
                    }
                    // The do-while reads the first entry, whose header the outer loop has already
                    // consumed, then keeps reading while the next header is also field 2.
                    do
                    {
                        // Key and value start as "" for each entry, so an entry missing either
                        // field stores "" for it.
                        string key = "";
                        string value = "";
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        int fieldNumber;
                        while ((fieldNumber = source.ReadFieldHeader()) > 0)
                        {
                            if (fieldNumber != 1)
                            {
                                if (fieldNumber != 2)
                                {
                                    // Unknown fields inside an entry are skipped so the entry loop
                                    // stays aligned.
                                    source.SkipField();
                                }
                                else
                                {
                                    value = source.ReadString();
                                }
                            }
                            else
                            {
                                // A key read from the wire replaces the "" default for this entry
                                // only.
                                key = source.ReadString();
                            }
                        }
                        ProtoReader.EndSubItem(token, source);
                        // The indexer assignment means a duplicate key keeps the last value read:
                        // entries ("a","1") then ("a","2") leave a = "2".
                        dictionary[key] = value;
                    }
                    while (source.TryReadFieldHeader(2));
                    if (dictionary != null)
                    {
                        // Assigning back attaches a newly created dictionary to the object; for a
                        // reused one it is the same reference.
                        result.Value = dictionary;
                    }
                }
            }
            else
            {
                if (result == null)
                {
                    PlayerContentMetadataDto playerContentMetadataDto3;
                    result = (playerContentMetadataDto3 = (PlayerContentMetadataDto)BclHelpers.GetUninitializedObject(typeof(PlayerContentMetadataDto)));
                    ProtoReader.NoteObject(playerContentMetadataDto3, source);
                }
                // Only a non-null string overwrites Category, so a value already set is kept
                // otherwise.
                string category = source.ReadString();
                if (category != null)
                {
                    result.Category = category;
                }
            }
        }
        // With no fields read at all, a new instance with unset Category and Value is returned.
        if (result == null)
        {
            PlayerContentMetadataDto playerContentMetadataDto4;
            result = (playerContentMetadataDto4 = (PlayerContentMetadataDto)BclHelpers.GetUninitializedObject(typeof(PlayerContentMetadataDto)));
            ProtoReader.NoteObject(playerContentMetadataDto4, source);
        }
        return result;
    }

    /// <summary>
    /// Wraps a PlayerContentMetadataDto as field 1 of the envelope. A null body writes an empty
    /// envelope.
    /// </summary>
    private static void Write(Message<PlayerContentMetadataDto> instance, ProtoWriter dest)
    {
        Type itemType = instance.GetType();
        if (itemType != typeof(Message<PlayerContentMetadataDto>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<PlayerContentMetadataDto>), itemType);
        }
        PlayerContentMetadataDto body = instance.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // The body instance goes to StartSubItem along with the writer; the body's fields are
            // written inside this length-prefixed block.
            ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Reads the envelope whose field 1 holds a PlayerContentMetadataDto, following the same
    /// lazy-creation and merge rules as the other envelope readers.
    /// </summary>
    private static Message<PlayerContentMetadataDto> Read(Message<PlayerContentMetadataDto> result, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (result == null)
                {
                    Message<PlayerContentMetadataDto> message;
                    result = (message = (Message<PlayerContentMetadataDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlayerContentMetadataDto>)));
                    ProtoReader.NoteObject(message, source);
                }
                source.SkipField();
            }
            else
            {
                if (result == null)
                {
                    Message<PlayerContentMetadataDto> message2;
                    result = (message2 = (Message<PlayerContentMetadataDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlayerContentMetadataDto>)));
                    ProtoReader.NoteObject(message2, source);
                }
                // The existing body is passed on so a repeated field 1 merges into it, including
                // its Value dictionary.
                PlayerContentMetadataDto playerContentMetadataDto = result.Body;
                ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
                PlayerContentMetadataDto playerContentMetadataDto2 = Read(playerContentMetadataDto, source);
                ProtoReader.EndSubItem(token, source);
                PlayerContentMetadataDto playerContentMetadataDto3 = playerContentMetadataDto2;
                if (playerContentMetadataDto3 != null)
                {
                    result.Body = playerContentMetadataDto3;
                }
            }
        }
        // Empty input still returns an envelope whose Body is unset.
        if (result == null)
        {
            Message<PlayerContentMetadataDto> message3;
            result = (message3 = (Message<PlayerContentMetadataDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlayerContentMetadataDto>)));
            ProtoReader.NoteObject(message3, source);
        }
        return result;
    }

    /// <summary>
    /// Writes ChallengeDto as fields 1 to 14. Strings and nullable dates are written only when
    /// present, but the numbers and flags are always written, even when 0 or false. The field
    /// numbers here must match the dispatch in the Read below.
    /// </summary>
    private static void Write(ChallengeDto instance, ProtoWriter dest)
    {
        // Only ChallengeDto itself is accepted; a derived runtime type throws.
        Type itemType = instance.GetType();
        if (itemType != typeof(ChallengeDto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ChallengeDto), itemType);
        }
        // A null Id is omitted, while an empty string is written as a zero-length field.
        string id = instance.Id;
        if (id != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(id, dest);
        }
        string challengeId = instance.ChallengeId;
        if (challengeId != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(challengeId, dest);
        }
        // Progress and Goal are written as varints with no default check, so 0 still costs a
        // header byte and a value byte.
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
        ProtoWriter.WriteInt32(instance.Progress, dest);
        ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
        ProtoWriter.WriteInt32(instance.Goal, dest);
        string rewardId = instance.RewardId;
        if (rewardId != null)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
            ProtoWriter.WriteString(rewardId, dest);
        }
        ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
        // IsAcknowledged is always sent; false goes out as a varint 0.
        ProtoWriter.WriteBoolean(instance.IsAcknowledged, dest);
        // Only a CompletedAt with a value writes field 7; null leaves the field out, and the
        // reader then keeps its current value.
        DateTime? completedAt = instance.CompletedAt;
        if (completedAt != null)
        {
            DateTime value = completedAt.GetValueOrDefault();
            // The String wire type matches BclHelpers' date encoding, which writes the DateTime as
            // a length-delimited sub-message.
            ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
            BclHelpers.WriteDateTime(value, dest);
        }
        string rarity = instance.Rarity;
        if (rarity != null)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.String, dest);
            ProtoWriter.WriteString(rarity, dest);
        }
        ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
        // Seen, like IsAcknowledged, is written unconditionally as field 9.
        ProtoWriter.WriteBoolean(instance.Seen, dest);
        string displayName = instance.DisplayName;
        if (displayName != null)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.String, dest);
            ProtoWriter.WriteString(displayName, dest);
        }
        string episodeId = instance.EpisodeId;
        if (episodeId != null)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.String, dest);
            ProtoWriter.WriteString(episodeId, dest);
        }
        string replacedChallengeId = instance.ReplacedChallengeId;
        if (replacedChallengeId != null)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.String, dest);
            ProtoWriter.WriteString(replacedChallengeId, dest);
        }
        string rewardContentId = instance.RewardContentId;
        if (rewardContentId != null)
        {
            ProtoWriter.WriteFieldHeader(13, WireType.String, dest);
            ProtoWriter.WriteString(rewardContentId, dest);
        }
        // The completedAt local is reused to hold LockedUntil, which goes out as field 14 with the
        // same date encoding.
        completedAt = instance.LockedUntil;
        if (completedAt != null)
        {
            DateTime value2 = completedAt.GetValueOrDefault();
            ProtoWriter.WriteFieldHeader(14, WireType.String, dest);
            BclHelpers.WriteDateTime(value2, dest);
        }
    }

    /// <summary>
    /// Reads ChallengeDto fields 1 to 14 into result, creating it lazily, and skips every other
    /// field number. Each field sets one property, so a field repeated on the wire keeps the last
    /// value read. Fields absent from the input leave the property untouched, which on a new
    /// uninitialized object means its type default.
    /// </summary>
    private static ChallengeDto Read(ChallengeDto result, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            // The nested if/else tests the field number one value at a time; the innermost branch,
            // at field 14 and beyond, is the fallback for unknown numbers.
            if (field != 1)
            {
                if (field != 2)
                {
                    if (field != 3)
                    {
                        if (field != 4)
                        {
                            if (field != 5)
                            {
                                if (field != 6)
                                {
                                    if (field != 7)
                                    {
                                        if (field != 8)
                                        {
                                            if (field != 9)
                                            {
                                                if (field != 10)
                                                {
                                                    if (field != 11)
                                                    {
                                                        if (field != 12)
                                                        {
                                                            if (field != 13)
                                                            {
                                                                if (field != 14)
                                                                {
                                                                    // An unknown number still creates the object, so the
                                                                    // result is never null.
                                                                    if (result == null)
                                                                    {
                                                                        ChallengeDto challengeDto;
                                                                        result = (challengeDto = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                                                        ProtoReader.NoteObject(challengeDto, source);
                                                                    }
                                                                    source.SkipField();
                                                                }
                                                                else
                                                                {
                                                                    if (result == null)
                                                                    {
                                                                        ChallengeDto challengeDto16;
                                                                        result = (challengeDto16 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                                                        ProtoReader.NoteObject(challengeDto16, source);
                                                                    }
                                                                    // Wrapping the date in DateTime? makes LockedUntil
                                                                    // non-null whenever field 14 is present on the wire.
                                                                    result.LockedUntil = new DateTime?(BclHelpers.ReadDateTime(source));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (result == null)
                                                                {
                                                                    ChallengeDto challengeDto24;
                                                                    result = (challengeDto24 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                                                    ProtoReader.NoteObject(challengeDto24, source);
                                                                }
                                                                // String fields 5, 8, 10, 11, 12 and 13 each assign
                                                                // only a non-null value, so a value already set is
                                                                // never replaced with null.
                                                                string rewardContentId = source.ReadString();
                                                                if (rewardContentId != null)
                                                                {
                                                                    result.RewardContentId = rewardContentId;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (result == null)
                                                            {
                                                                ChallengeDto challengeDto26;
                                                                result = (challengeDto26 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                                                ProtoReader.NoteObject(challengeDto26, source);
                                                            }
                                                            string replacedChallengeId = source.ReadString();
                                                            if (replacedChallengeId != null)
                                                            {
                                                                result.ReplacedChallengeId = replacedChallengeId;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (result == null)
                                                        {
                                                            ChallengeDto challengeDto28;
                                                            result = (challengeDto28 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                                            ProtoReader.NoteObject(challengeDto28, source);
                                                        }
                                                        string episodeId = source.ReadString();
                                                        if (episodeId != null)
                                                        {
                                                            result.EpisodeId = episodeId;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (result == null)
                                                    {
                                                        ChallengeDto challengeDto30;
                                                        result = (challengeDto30 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                                        ProtoReader.NoteObject(challengeDto30, source);
                                                    }
                                                    string displayName = source.ReadString();
                                                    if (displayName != null)
                                                    {
                                                        result.DisplayName = displayName;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (result == null)
                                                {
                                                    ChallengeDto challengeDto32;
                                                    result = (challengeDto32 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                                    ProtoReader.NoteObject(challengeDto32, source);
                                                }
                                                // The booleans and integers are assigned directly
                                                // from the varint; a wire value of 0 sets false or
                                                // 0.
                                                result.Seen = source.ReadBoolean();
                                            }
                                        }
                                        else
                                        {
                                            if (result == null)
                                            {
                                                ChallengeDto challengeDto34;
                                                result = (challengeDto34 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                                ProtoReader.NoteObject(challengeDto34, source);
                                            }
                                            string rarity = source.ReadString();
                                            if (rarity != null)
                                            {
                                                result.Rarity = rarity;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (result == null)
                                        {
                                            ChallengeDto challengeDto44;
                                            result = (challengeDto44 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                            ProtoReader.NoteObject(challengeDto44, source);
                                        }
                                        // CompletedAt uses the same nullable-date decoding as
                                        // LockedUntil.
                                        result.CompletedAt = new DateTime?(BclHelpers.ReadDateTime(source));
                                    }
                                }
                                else
                                {
                                    if (result == null)
                                    {
                                        ChallengeDto challengeDto46;
                                        result = (challengeDto46 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                        ProtoReader.NoteObject(challengeDto46, source);
                                    }
                                    result.IsAcknowledged = source.ReadBoolean();
                                }
                            }
                            else
                            {
                                if (result == null)
                                {
                                    ChallengeDto challengeDto48;
                                    result = (challengeDto48 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                    ProtoReader.NoteObject(challengeDto48, source);
                                }
                                string rewardId = source.ReadString();
                                if (rewardId != null)
                                {
                                    result.RewardId = rewardId;
                                }
                            }
                        }
                        else
                        {
                            if (result == null)
                            {
                                ChallengeDto challengeDto50;
                                result = (challengeDto50 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                                ProtoReader.NoteObject(challengeDto50, source);
                            }
                            // Goal and Progress come from ReadInt32, matching the WriteInt32 calls
                            // in the Write above.
                            result.Goal = source.ReadInt32();
                        }
                    }
                    else
                    {
                        if (result == null)
                        {
                            ChallengeDto challengeDto52;
                            result = (challengeDto52 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                            ProtoReader.NoteObject(challengeDto52, source);
                        }
                        result.Progress = source.ReadInt32();
                    }
                }
                else
                {
                    if (result == null)
                    {
                        ChallengeDto challengeDto54;
                        result = (challengeDto54 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                        ProtoReader.NoteObject(challengeDto54, source);
                    }
                    string challengeId = source.ReadString();
                    if (challengeId != null)
                    {
                        result.ChallengeId = challengeId;
                    }
                }
            }
            else
            {
                if (result == null)
                {
                    ChallengeDto challengeDto56;
                    result = (challengeDto56 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
                    ProtoReader.NoteObject(challengeDto56, source);
                }
                string id = source.ReadString();
                if (id != null)
                {
                    result.Id = id;
                }
            }
        }
        // Input with no fields at all still yields a fresh ChallengeDto rather than null.
        if (result == null)
        {
            ChallengeDto challengeDto58;
            result = (challengeDto58 = (ChallengeDto)BclHelpers.GetUninitializedObject(typeof(ChallengeDto)));
            ProtoReader.NoteObject(challengeDto58, source);
        }
        return result;
    }

    /// <summary>
    /// Wraps a ChallengeDto as field 1 of the envelope; with a null body nothing is written.
    /// </summary>
    private static void Write(Message<ChallengeDto> instance, ProtoWriter dest)
    {
        Type itemType = instance.GetType();
        if (itemType != typeof(Message<ChallengeDto>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<ChallengeDto>), itemType);
        }
        ChallengeDto body = instance.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Reads the envelope whose field 1 is a ChallengeDto, creating it lazily and skipping every
    /// other field number.
    /// </summary>
    private static Message<ChallengeDto> Read(Message<ChallengeDto> result, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (result == null)
                {
                    Message<ChallengeDto> message;
                    result = (message = (Message<ChallengeDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengeDto>)));
                    ProtoReader.NoteObject(message, source);
                }
                source.SkipField();
            }
            else
            {
                if (result == null)
                {
                    Message<ChallengeDto> message2;
                    result = (message2 = (Message<ChallengeDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengeDto>)));
                    ProtoReader.NoteObject(message2, source);
                }
                // Passing the current body lets a repeated field 1 merge its fields into one
                // ChallengeDto, later values replacing earlier ones field by field.
                ChallengeDto challengeDto = result.Body;
                ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
                ChallengeDto challengeDto2 = Read(challengeDto, source);
                ProtoReader.EndSubItem(token, source);
                ChallengeDto challengeDto3 = challengeDto2;
                if (challengeDto3 != null)
                {
                    result.Body = challengeDto3;
                }
            }
        }
        // Empty input returns an envelope with an unset Body.
        if (result == null)
        {
            Message<ChallengeDto> message3;
            result = (message3 = (Message<ChallengeDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengeDto>)));
            ProtoReader.NoteObject(message3, source);
        }
        return result;
    }

    /// <summary>
    /// Writes ChallengeGroupDto: its string ids as fields 1, 2 and 6, each challenge as a repeated
    /// field 3 sub-message, the optional next refresh date as field 4, and IsSeen always as field
    /// 5.
    /// </summary>
    private static void Write(ChallengeGroupDto instance, ProtoWriter dest)
    {
        Type itemType = instance.GetType();
        if (itemType != typeof(ChallengeGroupDto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(ChallengeGroupDto), itemType);
        }
        string id = instance.Id;
        if (id != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(id, dest);
        }
        string challengeContentId = instance.ChallengeContentId;
        if (challengeContentId != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(challengeContentId, dest);
        }
        // A null list and an empty list both write nothing for field 3.
        List<ChallengeDto> challenges = instance.Challenges;
        if (challenges != null)
        {
            foreach (ChallengeDto challengeDto in challenges)
            {
                // Each element gets its own field 3 header and length prefix, so three challenges
                // produce three separate field 3 entries in list order.
                ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(challengeDto, dest);
                // This calls the ChallengeDto Write above, which checks each element's exact type.
                Write(challengeDto, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        // NextRefreshDate is written only when it has a value, using the same date encoding as the
        // challenge dates.
        DateTime? nextRefreshDate = instance.NextRefreshDate;
        if (nextRefreshDate != null)
        {
            DateTime value = nextRefreshDate.GetValueOrDefault();
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            BclHelpers.WriteDateTime(value, dest);
        }
        ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
        // IsSeen is written even when false.
        ProtoWriter.WriteBoolean(instance.IsSeen, dest);
        // ChallengeGroupContentId is field 6 and comes after field 5 in the written output.
        string challengeGroupContentId = instance.ChallengeGroupContentId;
        if (challengeGroupContentId != null)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
            ProtoWriter.WriteString(challengeGroupContentId, dest);
        }
    }
}
