/*
 * Converts a handful of message types to and from the protobuf wire format through protobuf-net's
 * ProtoWriter and ProtoReader. Each body type gets a Write/Read pair that maps its members to
 * numbered fields, and each Message<T> wrapper gets a pair that nests its Body as field 1 in a
 * length-prefixed sub-item. Writers call the body overload between StartSubItem and EndSubItem,
 * and readers do the same between the reader's StartSubItem and EndSubItem, so the token from each
 * start must reach the matching end. Every Read accepts an existing instance or null and merges
 * incoming fields into it, creating the object only when needed. Field numbers and wire types must
 * match on both sides for a round trip to work.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;

/// <summary>Serializer/Deserializer for all types in modules "FallGuys.GeneratedProtocol" </summary>
public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Writes a wrapper whose only field is its Body, as field 1. Overload resolution picks the
    /// body's own Write for the nested call.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> path_to_root, ProtoBuf.ProtoWriter dest)
    {
        // Only this exact closed type is accepted. A derived instance raises
        // ThrowUnexpectedSubtype rather than being written with just the base's fields.
        if(path_to_root.GetType() != typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>))
            ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>), path_to_root.GetType());
        FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto body;
        // When Body is null nothing is written, so an empty wrapper serializes to zero bytes. Read
        // then returns a wrapper whose Body was never set.
        if((body = path_to_root.Body) != null)
        {
            // WireType.String here means length-delimited. The body's bytes are wrapped with a
            // length prefix, which StartSubItem reserves and EndSubItem fills in once the nested
            // Write has finished.
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Reads a wrapper until the current sub-item or the stream runs out of fields. Passing an
    /// existing instance merges into it, and passing null makes the method create one.
    /// </summary>
    private static global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> Read(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> path_to_root, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        // ReadFieldHeader returns 0 at the end of the enclosing sub-item or input, and that ends
        // the loop. Each case must consume its whole field so that the next header read lines up.
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    // The instance is created only when the first field arrives, so a caller's
                    // existing object is kept and filled in.
                    if(path_to_root == null)
                    {
                        // GetUninitializedObject does not run a constructor, so any defaults a
                        // constructor or field initializer would set are absent on objects made
                        // here.
                        path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>));
                        // NoteObject registers the new instance with the reader so that
                        // protobuf-net's object tracking can resolve references to it.
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    // The current Body is handed to the nested Read, so a repeated field 1 merges
                    // into the same body instead of replacing it.
                    FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto existing = path_to_root.Body;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    // The nested Read runs inside the sub-item boundary set by StartSubItem, so
                    // its field loop stops at the end of the body's bytes and not at the end of
                    // the outer message.
                    FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto read = Read(existing, source);
                    ProtoReader.EndSubItem(token, source);
                    // The nested Read never returns null here, so this assignment always happens,
                    // and it sets the same object again when a body already existed.
                    if(read != null) path_to_root.Body = read;
                    continue;
                default:
                    if(path_to_root == null)
                    {
                        path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    // Unknown field numbers are skipped rather than rejected, so data written with
                    // extra fields still reads. This still forces the wrapper to exist.
                    source.SkipField();
                    break;
            }
        }
        // Empty input (no fields at all) still yields a new, constructor-less instance, so callers
        // never get null back.
        if(path_to_root == null)
        {
            path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>));
            ProtoReader.NoteObject(path_to_root, source);
        }
        return path_to_root;
    }

    /// <summary>
    /// Writes each element of Rewards as its own field-1 sub-item, in list order. A null list
    /// writes nothing, and an empty list also writes nothing, so both read back the same way.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto path_to_root, ProtoBuf.ProtoWriter dest)
    {
        if(path_to_root.GetType() != typeof(FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto))
            ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto), path_to_root.GetType());
        System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> rewards;
        if((rewards = path_to_root.Rewards) != null)
        {
            System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>.Enumerator enumerator = rewards.GetEnumerator();
            while(enumerator.MoveNext())
            {
                global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto reward = enumerator.Current;
                // Repeated elements are not packed: every element repeats the field-1 header with
                // its own length prefix. For example, three rewards give three headers.
                ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(reward, dest);
                Write(reward, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }
    /// <summary>
    /// Reads the Rewards list, appending every field-1 element to whatever list the target already
    /// holds.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto Read(FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto path_to_root, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(path_to_root == null)
                    {
                        path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    // The current list is kept in original so that the code can later tell whether
                    // a new list had to be made.
                    System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> rewards = path_to_root.Rewards;
                    System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> original = rewards;
                    // A new list is made only when the target has none. An existing list is
                    // appended to in place, so earlier items are kept.
                    if(rewards == null) rewards = new System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>();
                    // The field number is captured so that the do/while below keeps consuming only
                    // runs of this same field.
                    int field = source.FieldNumber;
                    do
                    {
                        System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> list = rewards;
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // Null is passed rather than an existing element, so each wire element
                        // becomes a new item and is never merged into a previous one.
                        global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto item = Read((global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto)null, source);
                        ProtoReader.EndSubItem(token, source);
                        list.Add(item);
                    } while(source.TryReadFieldHeader(field));
                    // When the existing list was reused, original becomes null and no setter call
                    // is made. Only a newly made list is assigned back to Rewards.
                    original = ReferenceEquals(original, rewards) ? null : rewards;
                    if(original != null) path_to_root.Rewards = original;
                    continue;
                default:
                    if(path_to_root == null)
                    {
                        path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if(path_to_root == null)
        {
            path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto));
            ProtoReader.NoteObject(path_to_root, source);
        }
        return path_to_root;
    }

    /// <summary>
    /// Same wrapper pattern as the receipt message: the ranked-rewards body goes out as field 1 in
    /// a length-delimited sub-item, and nothing is written when Body is null.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto> path_to_root, ProtoBuf.ProtoWriter dest)
    {
        if(path_to_root.GetType() != typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>))
            ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>), path_to_root.GetType());
        FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto body;
        if((body = path_to_root.Body) != null)
        {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Same merge-reading pattern: field 1 is read into the existing Body, unknown fields are
    /// skipped, and a new wrapper is returned for empty input.
    /// </summary>
    private static global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto> Read(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto> path_to_root, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(path_to_root == null)
                    {
                        path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto existing = path_to_root.Body;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    // The body Read above appends its rewards to the existing body's list, so
                    // repeated field-1 bodies add up their rewards.
                    FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto read = Read(existing, source);
                    ProtoReader.EndSubItem(token, source);
                    if(read != null) path_to_root.Body = read;
                    continue;
                default:
                    if(path_to_root == null)
                    {
                        path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if(path_to_root == null)
        {
            path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>));
            ProtoReader.NoteObject(path_to_root, source);
        }
        return path_to_root;
    }

    /// <summary>
    /// Writes the key string as field 1 and the optional timestamp as field 2. A member that is
    /// null is left out of the output entirely.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand path_to_root, ProtoBuf.ProtoWriter dest)
    {
        if(path_to_root.GetType() != typeof(FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand))
            ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand), path_to_root.GetType());
        string key; System.DateTime? startedAt;
        if((key = path_to_root.RankingCycleChainkey) != null)
        {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoWriter.WriteString(key, dest);
        }
        System.DateTime value;
        // A null StartedAt writes no field 2, so after a round trip the value stays null and is
        // not turned into a default date.
        if((startedAt = path_to_root.StartedAt) != null)
        {
            value = startedAt.GetValueOrDefault();
            // The date uses WireType.String because BclHelpers.WriteDateTime encodes it as a
            // nested length-delimited value rather than a plain integer.
            ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            BclHelpers.WriteDateTime(value, dest);
        }
    }
    /// <summary>
    /// Reads the key and the timestamp, merging into the given instance. Fields that are missing
    /// leave their members untouched.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand Read(FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand path_to_root, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(path_to_root == null)
                    {
                        path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    string key = source.ReadString();
                    // Only a non-null string is assigned, so an existing key is never overwritten
                    // with null.
                    if(key != null) path_to_root.RankingCycleChainkey = key;
                    continue;
                case 2:
                    if(path_to_root == null)
                    {
                        path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    // BclHelpers.ReadDateTime decodes the nested date form written by
                    // WriteDateTime. The result is assigned without a null check, so a later field
                    // 2 replaces an earlier one.
                    System.DateTime? startedAt = BclHelpers.ReadDateTime(source);
                    path_to_root.StartedAt = startedAt;
                    continue;
                default:
                    if(path_to_root == null)
                    {
                        path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if(path_to_root == null)
        {
            path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand));
            ProtoReader.NoteObject(path_to_root, source);
        }
        return path_to_root;
    }

    /// <summary>
    /// Wrapper writer for the claim command. Its body goes out through the command Write above, as
    /// field 1.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand> path_to_root, ProtoBuf.ProtoWriter dest)
    {
        if(path_to_root.GetType() != typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>))
            ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>), path_to_root.GetType());
        FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand body;
        if((body = path_to_root.Body) != null)
        {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Wrapper reader for the claim command. The existing Body is passed down so that its key and
    /// date can be updated in place.
    /// </summary>
    private static global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand> Read(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand> path_to_root, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(path_to_root == null)
                    {
                        path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand existing = path_to_root.Body;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    // Inside the body, field numbers start again at 1, so the key and the
                    // wrapper's Body field both use number 1 without clashing.
                    FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand read = Read(existing, source);
                    ProtoReader.EndSubItem(token, source);
                    if(read != null) path_to_root.Body = read;
                    continue;
                default:
                    if(path_to_root == null)
                    {
                        path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if(path_to_root == null)
        {
            path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>));
            ProtoReader.NoteObject(path_to_root, source);
        }
        return path_to_root;
    }

    /// <summary>
    /// Writes the key as field 1 when it is present. The integer score is always written as field
    /// 2.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand path_to_root, ProtoBuf.ProtoWriter dest)
    {
        if(path_to_root.GetType() != typeof(FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand))
            ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand), path_to_root.GetType());
        string key; int score;
        if((key = path_to_root.Chainkey) != null)
        {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoWriter.WriteString(key, dest);
        }
        // The score is written unconditionally as a varint, even when it is 0. A negative int32
        // takes ten bytes in protobuf varint encoding, for example -1.
        score = path_to_root.ScoreOverride;
        ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        ProtoWriter.WriteInt32(score, dest);
    }
    /// <summary>
    /// Reads the key and the score override into the given or a new instance. An unknown field is
    /// skipped.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand Read(FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand path_to_root, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(path_to_root == null)
                    {
                        path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    string key = source.ReadString();
                    // A null string does not clear an existing key.
                    if(key != null) path_to_root.Chainkey = key;
                    continue;
                case 2:
                    if(path_to_root == null)
                    {
                        path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    // Each field 2 overwrites the score. If none arrives on an instance created
                    // here, the score keeps the zero left by GetUninitializedObject.
                    int score = source.ReadInt32();
                    path_to_root.ScoreOverride = score;
                    continue;
                default:
                    if(path_to_root == null)
                    {
                        path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if(path_to_root == null)
        {
            path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand));
            ProtoReader.NoteObject(path_to_root, source);
        }
        return path_to_root;
    }

    /// <summary>
    /// Wrapper writer for the debug score command. Its body is field 1, and because the score is
    /// always written, a non-null body always produces some bytes.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand> path_to_root, ProtoBuf.ProtoWriter dest)
    {
        if(path_to_root.GetType() != typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>))
            ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>), path_to_root.GetType());
        FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand body;
        if((body = path_to_root.Body) != null)
        {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Wrapper reader for the debug score command. It merges into the existing Body the same way
    /// the other wrapper readers do.
    /// </summary>
    private static global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand> Read(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand> path_to_root, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(path_to_root == null)
                    {
                        path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand existing = path_to_root.Body;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand read = Read(existing, source);
                    ProtoReader.EndSubItem(token, source);
                    if(read != null) path_to_root.Body = read;
                    continue;
                default:
                    if(path_to_root == null)
                    {
                        path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if(path_to_root == null)
        {
            path_to_root = (global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>));
            ProtoReader.NoteObject(path_to_root, source);
        }
        return path_to_root;
    }

    /// <summary>
    /// Writes each array entry as its own field-1 string. A null array writes nothing.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery path_to_root, ProtoBuf.ProtoWriter dest)
    {
        if(path_to_root.GetType() != typeof(FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery))
            ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery), path_to_root.GetType());
        string[] keys;
        if((keys = path_to_root.Chainkeys) != null)
        {
            for(int index = 0; index < keys.Length; ++index)
            {
                // Null entries are skipped, so ["a", null, "b"] is written as two strings and
                // reads back as a two-element array, which shifts later indexes.
                string key; if((key = keys[index]) == null)
                    continue;
                ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                ProtoWriter.WriteString(key, dest);
            }
        }
    }
    /// <summary>
    /// Reads the repeated key strings and appends them to any array already on the target.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery Read(FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery path_to_root, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(path_to_root == null)
                    {
                        path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    string[] existing = path_to_root.Chainkeys, combined;
                    // Values from one consecutive run of field-1 headers are gathered here first,
                    // because an array cannot grow in place.
                    System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
                    int field = source.FieldNumber;
                    do
                    {
                        // Each string is read right after its header. The loop goes on only while
                        // the next header is also field 1.
                        values.Add(source.ReadString());
                    } while(source.TryReadFieldHeader(field));
                    {
                        // The result array holds the old entries followed by the new ones. With an
                        // existing ["a"] and a run of "b" and "c", oldLength is 1, combined has
                        // length 3, and it ends up as ["a","b","c"].
                        int oldLength = existing == null ? 0 : existing.Length;
                        // The field variable is reused to hold the copy offset, since the run loop
                        // above no longer needs the field number.
                        field = oldLength;
                        combined = new string[oldLength + values.Count];
                        // The copy is skipped when there were no earlier entries, which covers
                        // both a null array and an empty one.
                        if(field != 0) Array.Copy(existing, 0, combined, 0, field);
                        values.CopyTo(combined, field);
                    }
                    existing = combined;
                    // combined is always a new non-null array here, so the setter always runs and
                    // each separate run of field-1 entries builds a fresh, longer array.
                    if(existing != null) path_to_root.Chainkeys = existing;
                    continue;
                default:
                    if(path_to_root == null)
                    {
                        path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery));
                        ProtoReader.NoteObject(path_to_root, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if(path_to_root == null)
        {
            path_to_root = (FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery));
            ProtoReader.NoteObject(path_to_root, source);
        }
        return path_to_root;
    }

    /// <summary>
    /// Wrapper writer for the scores query. The body goes out as field 1 in a length-delimited
    /// sub-item, and a null Body writes nothing.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery> path_to_root, ProtoBuf.ProtoWriter dest)
    {
        if(path_to_root.GetType() != typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>))
            ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>), path_to_root.GetType());
        FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery body;
        if((body = path_to_root.Body) != null)
        {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(body, dest);
            // The query Write emits each key as its own field-1 string inside the sub-item.
            Write(body, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }
}
