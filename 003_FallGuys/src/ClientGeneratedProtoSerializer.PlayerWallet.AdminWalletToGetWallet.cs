/*
 * Encodes and decodes player tags, admin wallets, platform pockets and the Message envelopes
 * around some of them in the protocol buffers wire format, using protobuf-net's ProtoWriter and
 * ProtoReader. Each Write overload first rejects any subclass of its exact type, then writes
 * numbered field headers and values. Each Read overload loops over field headers until the reader
 * returns zero, switches on the field number and skips unknown fields. Envelope methods frame the
 * body as a length-delimited field 1 and pass it to the body type's own overload. The wallet
 * methods call the pocket methods for each map value, and the C# compiler picks each overload by
 * its static parameter type.
 */
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.Services.Login.Protocol.Client;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Gateway.Protocol.Client;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Common;
using FallGuys.Match.Protocol.Client;
using FallGuys.Player.Protocol.Client;
using FallGuys.Player.Protocol.Client.Wallet;
using FallGuys.Store.Protocol.Client;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Runtime.CompilerServices;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Decodes a Message envelope whose only known field, 1, holds an InitializePlayerStateCommand
    /// body. A non-null obj lets the caller merge into an existing envelope. A null obj is replaced
    /// by a fresh instance on the first field or after the loop, so the method never returns null.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand> obj, ProtoReader reader)
    {
        int fieldNumber;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop. Each case ends with continue, so control goes back to reading the next header.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber)
        {
            case 1:
                if (obj == null)
                {
                    // GetUninitializedObject makes the instance without running any constructor or
                    // field initializer. NoteObject registers it with the reader at once, before
                    // any of its fields are filled.
                    Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand> newItem = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>));
                    ProtoReader.NoteObject(newItem, reader);
                    obj = newItem;
                }
                // The current Body is passed down, so a second field 1 in the same stream merges
                // into the body read earlier instead of starting a new one.
                FallGuys.Player.Protocol.Client.InitializePlayerStateCommand oldKey = obj.Body;
                // StartSubItem reads the length prefix and bounds the nested Read to that many
                // bytes. EndSubItem checks that the nested read stopped at that point and restores
                // the outer message's bounds.
                var token = ProtoReader.StartSubItem(reader);
                var oldVal = Read(oldKey, reader);
                ProtoReader.EndSubItem(token, reader);
                FallGuys.Player.Protocol.Client.InitializePlayerStateCommand body = oldVal;
                // A null result leaves any Body already on the envelope untouched.
                if (body != null)
                {
                    obj.Body = body;
                }
                continue;
            default:
                // An unknown field number still forces the envelope to exist. SkipField then
                // discards the value according to its wire type, so fields this overload does not
                // know do not stop decoding.
                if (obj == null)
                {
                    Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand> newItem = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>));
                    ProtoReader.NoteObject(newItem, reader);
                    obj = newItem;
                }
                reader.SkipField();
                continue;
        }
        // A zero-length message never enters the loop body. This creates the envelope anyway, and
        // its Body is left null because no constructor ran.
        if (obj == null)
        {
            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand> newItem = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>));
            ProtoReader.NoteObject(newItem, reader);
            obj = newItem;
        }
        return obj;
    }

    /// <summary>
    /// Writes Value as field 1 and Description as field 2, both as length-delimited strings. A null
    /// string writes no field at all, so on read that property keeps whatever the created or merged
    /// instance already holds.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.PlayerTagDto obj, ProtoWriter writer)
    {
        // Only the exact type is accepted. A subclass instance is rejected through
        // ThrowUnexpectedSubtype, because this overload writes only these two fields and would
        // drop anything the subclass adds.
        if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.PlayerTagDto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.PlayerTagDto), obj.GetType());
        }
        string value = obj.Value;
        if (value != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(value, writer);
        }
        string description = obj.Description;
        if (description != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(description, writer);
        }
    }

    /// <summary>
    /// Reads field 1 into Value and field 2 into Description. A repeated field number overwrites
    /// the earlier value, and the instance is created on the first field or at the end, so the
    /// result is never null.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.PlayerTagDto Read(FallGuys.Player.Protocol.Client.PlayerTagDto obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber)
        {
            case 1:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.PlayerTagDto newItem = (FallGuys.Player.Protocol.Client.PlayerTagDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerTagDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    // The setter runs only for a non-null string, so a Value set earlier is never
                    // cleared to null here.
                    string newVal3 = reader.ReadString();
                    if (newVal3 != null)
                    {
                        obj.Value = newVal3;
                    }
                    continue;
                }
            case 2:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.PlayerTagDto newItem = (FallGuys.Player.Protocol.Client.PlayerTagDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerTagDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    string newVal2 = reader.ReadString();
                    if (newVal2 != null)
                    {
                        obj.Description = newVal2;
                    }
                    continue;
                }
            default:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.PlayerTagDto newItem = (FallGuys.Player.Protocol.Client.PlayerTagDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerTagDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    reader.SkipField();
                    continue;
                }
        }
        if (obj == null)
        {
            FallGuys.Player.Protocol.Client.PlayerTagDto newItem = (FallGuys.Player.Protocol.Client.PlayerTagDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerTagDto));
            ProtoReader.NoteObject(newItem, reader);
            obj = newItem;
        }
        return obj;
    }

    /// <summary>
    /// Wraps the tag as length-delimited field 1. With a null Body the envelope is written with no
    /// fields, and the matching Read turns that back into an envelope whose Body is null.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto> obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto>), obj.GetType());
        }
        FallGuys.Player.Protocol.Client.PlayerTagDto body = obj.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // The body is handed to StartSubItem while its fields are written by the PlayerTagDto
            // overload above. EndSubItem then completes the length prefix from the bytes that
            // overload produced.
            var token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Decodes the PlayerTagDto envelope using the same lazy creation and merge rules as the other
    /// envelope readers in this class.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto> obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber)
        {
            case 1:
                if (obj == null)
                {
                    Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto> newItem = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto>));
                    ProtoReader.NoteObject(newItem, reader);
                    obj = newItem;
                }
                FallGuys.Player.Protocol.Client.PlayerTagDto oldKey = obj.Body;
                var token = ProtoReader.StartSubItem(reader);
                // This calls the PlayerTagDto overload with the current Body. That overload always
                // returns an instance, so the null check below passes for every field 1 and Body
                // is always assigned.
                var oldVal = Read(oldKey, reader);
                ProtoReader.EndSubItem(token, reader);
                FallGuys.Player.Protocol.Client.PlayerTagDto body = oldVal;
                if (body != null)
                {
                    obj.Body = body;
                }
                continue;
            default:
                // Unknown fields still create the envelope before being skipped, so a stream
                // holding only unknown data yields an empty envelope rather than null.
                if (obj == null)
                {
                    Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto> newItem = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto>));
                    ProtoReader.NoteObject(newItem, reader);
                    obj = newItem;
                }
                reader.SkipField();
                continue;
        }
        if (obj == null)
        {
            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto> newItem = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto>));
            ProtoReader.NoteObject(newItem, reader);
            obj = newItem;
        }
        return obj;
    }

    /// <summary>
    /// Always writes the four counters as varint fields 1 to 4 and the two flags as fields 5 and 7,
    /// so zero and false still reach the wire. PlatformPockets is written as repeated field 6 only
    /// when the dictionary is non-null.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto), obj.GetType());
        }
        int kudos = obj.Kudos;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        // Int32 values are written as varints. Under the protocol buffers encoding a negative
        // value takes ten bytes, but it still reads back exactly through ReadInt32.
        ProtoWriter.WriteInt32(kudos, writer);
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt32(obj.Crowns, writer);
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
        ProtoWriter.WriteInt32(obj.CrownShards, writer);
        ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
        ProtoWriter.WriteInt32(obj.Gems, writer);
        ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
        ProtoWriter.WriteBoolean(obj.IsWalletMigrationCompleted, writer);
        // A map has no wire type of its own. Each key/value pair becomes a separate field-6
        // sub-message with the key in field 1 and the pocket in field 2, which is the standard
        // protocol buffers map layout.
        System.Collections.Generic.Dictionary<string, FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto> platformPockets = obj.PlatformPockets;
        if (platformPockets != null)
        {
            // Entries are written in the dictionary's enumeration order, and the reader does not
            // depend on that order.
            System.Collections.Generic.Dictionary<string, FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>.Enumerator enumerator = platformPockets.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
                // A map entry has no object of its own, so null is passed as the instance for this
                // sub-item.
                var token = ProtoWriter.StartSubItem(null, writer);
                string key = enumerator.Current.Key;
                // An empty key writes no field 1. The reader starts each key at "", so the key
                // still comes back the same: a pocket stored under "" is sent as an entry holding
                // only field 2.
                if (key != null && key != "")
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    ProtoWriter.WriteString(key, writer);
                }
                FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto value = enumerator.Current.Value;
                // A null pocket writes only the key, and the reader then stores that key with a
                // null value.
                if (value != null)
                {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    var token2 = ProtoWriter.StartSubItem(value, writer);
                    Write(value, writer);
                    ProtoWriter.EndSubItem(token2, writer);
                }
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        // Field 7 is written after the map, but the reader dispatches on field number, so its
        // position on the wire does not affect decoding.
        bool isCrownToKudosConversionCompleted = obj.IsCrownToKudosConversionCompleted;
        ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
        ProtoWriter.WriteBoolean(isCrownToKudosConversionCompleted, writer);
    }

    /// <summary>
    /// Decodes fields 1 to 7 into the wallet and returns a non-null instance even for an empty
    /// message. Scalar fields overwrite any earlier value, while field 6 adds entries to the
    /// existing PlatformPockets dictionary.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto Read(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber)
        {
            case 1:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto newItem = (FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    // Each counter takes the last value seen for its field number, which is the
                    // standard protocol buffers rule for repeated scalars.
                    obj.Kudos = reader.ReadInt32();
                    continue;
                }
            case 2:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto newItem = (FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    obj.Crowns = reader.ReadInt32();
                    continue;
                }
            case 3:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto newItem = (FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    obj.CrownShards = reader.ReadInt32();
                    continue;
                }
            case 4:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto newItem = (FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    obj.Gems = reader.ReadInt32();
                    continue;
                }
            case 5:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto newItem = (FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    obj.IsWalletMigrationCompleted = reader.ReadBoolean();
                    continue;
                }
            case 6:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto newItem = (FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    // An instance made here skipped its constructor and field initializers, so
                    // PlatformPockets may be null. A new dictionary is created in that case;
                    // otherwise entries merge into the one already present.
                    System.Collections.Generic.Dictionary<string, FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto> newVal3 = obj.PlatformPockets;
                    if (newVal3 == null)
                    {
                        newVal3 = new System.Collections.Generic.Dictionary<string, FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>();
                    }
                    // The do/while first reads the entry whose header was just taken, then
                    // continues while the next header is also field 6. TryReadFieldHeader leaves
                    // any other header for the outer loop. Entries separated by other fields come
                    // back through case 6 and merge into the same dictionary.
                    do
                    {
                        // These defaults match what the writer leaves out: a missing key becomes
                        // "" and a missing pocket stays null.
                        string newKey = "";
                        FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto newVal = default(FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto);
                        var token = ProtoReader.StartSubItem(reader);
                        int innerField;
                        while ((innerField = reader.ReadFieldHeader()) > 0)
                        {
                            switch (innerField)
                            {
                                case 1:
                                    {
                                        newKey = reader.ReadString();
                                        continue;
                                    }
                                case 2:
                                    {
                                        // newVal starts null for each entry, so the pocket
                                        // overload creates a fresh instance. A second field 2
                                        // inside the same entry merges into the pocket read first.
                                        FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto oldVal = newVal;
                                        var token2 = ProtoReader.StartSubItem(reader);
                                        var oldVal2 = Read(oldVal, reader);
                                        ProtoReader.EndSubItem(token2, reader);
                                        newVal = oldVal2;
                                        continue;
                                    }
                            }
                            // Only inner fields other than 1 and 2 reach SkipField, because both
                            // cases above continue the loop.
                            reader.SkipField();
                        }
                        ProtoReader.EndSubItem(token, reader);
                        // The indexer stores the entry instead of Add, so a duplicate key keeps
                        // the last pocket read rather than throwing. For example, entries ("a",
                        // p1) then ("a", p2) leave a single entry mapping "a" to p2.
                        newVal3[newKey] = newVal;
                    }
                    while (reader.TryReadFieldHeader(6));
                    if (newVal3 != null)
                    {
                        obj.PlatformPockets = newVal3;
                    }
                    continue;
                }
            case 7:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto newItem = (FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    // The conversion flag comes from field 7 whatever its position in the stream,
                    // and the last occurrence wins.
                    obj.IsCrownToKudosConversionCompleted = reader.ReadBoolean();
                    continue;
                }
            default:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto newItem = (FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    reader.SkipField();
                    continue;
                }
        }
        // This covers an empty wallet message: the caller still gets an instance, with counters
        // and flags at their uninitialized defaults and PlatformPockets null.
        if (obj == null)
        {
            FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto newItem = (FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto));
            ProtoReader.NoteObject(newItem, reader);
            obj = newItem;
        }
        return obj;
    }

    /// <summary>
    /// Writes the pocket id as field 1 when it is non-null and IsShared as field 2 in every case.
    /// Each platform name becomes its own field 3, and each currency amount becomes a field-4 map
    /// entry.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto), obj.GetType());
        }
        string platformPocketId = obj.PlatformPocketId;
        if (platformPocketId != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(platformPocketId, writer);
        }
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteBoolean(obj.IsShared, writer);
        System.Collections.Generic.List<string> platforms = obj.Platforms;
        if (platforms != null)
        {
            System.Collections.Generic.List<string>.Enumerator enumerator = platforms.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Strings cannot be packed in protocol buffers, so each element gets its own
                // field-3 header, and the reader appends the elements in the order they were
                // written.
                ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                ProtoWriter.WriteString(enumerator.Current, writer);
            }
        }
        System.Collections.Generic.Dictionary<string, int> currencyAmounts = obj.CurrencyAmounts;
        if (currencyAmounts != null)
        {
            System.Collections.Generic.Dictionary<string, int>.Enumerator enumerator = currencyAmounts.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(null, writer);
                string key = enumerator.Current.Key;
                // Key and amount are each left out when they hold their default, "" or 0. The
                // reader's defaults restore them, so amount 0 under key "x" is sent as an entry
                // holding only field 1.
                if (key != null && key != "")
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    ProtoWriter.WriteString(key, writer);
                }
                int value = enumerator.Current.Value;
                if (value != 0)
                {
                    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                    ProtoWriter.WriteInt32(value, writer);
                }
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }

    /// <summary>
    /// Decodes a platform pocket. Strings and flags overwrite earlier values, while the platform
    /// list and currency map are extended in place when the object already holds them. The instance
    /// is created lazily, and the result is never null.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto Read(FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber)
        {
            case 1:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto newItem = (FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    string newVal4 = reader.ReadString();
                    if (newVal4 != null)
                    {
                        obj.PlatformPocketId = newVal4;
                    }
                    continue;
                }
            case 2:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto newItem = (FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    obj.IsShared = reader.ReadBoolean();
                    continue;
                }
            case 3:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto newItem = (FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    // newVal2 keeps the list that was on the object before reading. Afterwards it
                    // shows whether a new list had to be created.
                    System.Collections.Generic.List<string> newVal3 = obj.Platforms;
                    System.Collections.Generic.List<string> newVal2 = newVal3;
                    if (newVal3 == null)
                    {
                        newVal3 = new System.Collections.Generic.List<string>();
                    }
                    // reader.FieldNumber is the number of the header just read, 3 here, so the
                    // loop keeps taking consecutive field-3 strings until a different header
                    // appears.
                    int listField = reader.FieldNumber;
                    do
                    {
                        newVal3.Add(reader.ReadString());
                    }
                    while (reader.TryReadFieldHeader(listField));
                    // When strings were appended to the list already on the object, the setter is
                    // skipped because that list already holds them. Only a newly created list is
                    // assigned. For example, with Platforms null, two strings produce a new
                    // two-element list that gets assigned. With Platforms already [x], the list
                    // grows to three elements and no setter runs.
                    newVal2 = ((object)newVal2 == (object)newVal3) ? null : newVal3;
                    if (newVal2 != null)
                    {
                        obj.Platforms = newVal2;
                    }
                    continue;
                }
            case 4:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto newItem = (FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    // Same rule as the wallet's pocket map: an existing dictionary is reused, and
                    // a new one is created only when CurrencyAmounts is null.
                    System.Collections.Generic.Dictionary<string, int> newVal = obj.CurrencyAmounts;
                    if (newVal == null)
                    {
                        newVal = new System.Collections.Generic.Dictionary<string, int>();
                    }
                    do
                    {
                        // A missing key reads as "" and a missing amount as 0, which matches the
                        // fields the writer leaves out.
                        string key2 = "";
                        int value2 = default(int);
                        var token = ProtoReader.StartSubItem(reader);
                        int innerField;
                        while ((innerField = reader.ReadFieldHeader()) > 0)
                        {
                            switch (innerField)
                            {
                                case 1:
                                    {
                                        key2 = reader.ReadString();
                                        continue;
                                    }
                                case 2:
                                    {
                                        value2 = reader.ReadInt32();
                                        continue;
                                    }
                            }
                            reader.SkipField();
                        }
                        ProtoReader.EndSubItem(token, reader);
                        // Duplicate currency keys keep the last amount read. For example, entries
                        // ("x", 5) then ("x", 7) leave "x" mapped to 7.
                        newVal[key2] = value2;
                    }
                    while (reader.TryReadFieldHeader(4));
                    if (newVal != null)
                    {
                        obj.CurrencyAmounts = newVal;
                    }
                    continue;
                }
            default:
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto newItem = (FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto));
                        ProtoReader.NoteObject(newItem, reader);
                        obj = newItem;
                    }
                    reader.SkipField();
                    continue;
                }
        }
        // An empty pocket message still yields an instance, with its collections null and its id
        // unset.
        if (obj == null)
        {
            FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto newItem = (FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto));
            ProtoReader.NoteObject(newItem, reader);
            obj = newItem;
        }
        return obj;
    }

    /// <summary>
    /// Wraps the admin wallet as length-delimited field 1. A null Body produces an envelope with no
    /// fields.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto> obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>), obj.GetType());
        }
        FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto body = obj.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            var token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Decodes the admin wallet envelope, merging field 1 into any existing Body and creating the
    /// envelope even when the stream is empty.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto> obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber)
        {
            case 1:
                if (obj == null)
                {
                    Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto> newItem = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>));
                    ProtoReader.NoteObject(newItem, reader);
                    obj = newItem;
                }
                FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto oldKey = obj.Body;
                var token = ProtoReader.StartSubItem(reader);
                // This calls the wallet Read above with the current Body. That overload returns an
                // instance even for an empty sub-message, so Body is always set after a field 1.
                var oldVal = Read(oldKey, reader);
                ProtoReader.EndSubItem(token, reader);
                FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto body = oldVal;
                if (body != null)
                {
                    obj.Body = body;
                }
                continue;
            default:
                if (obj == null)
                {
                    Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto> newItem = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>));
                    ProtoReader.NoteObject(newItem, reader);
                    obj = newItem;
                }
                reader.SkipField();
                continue;
        }
        if (obj == null)
        {
            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto> newItem = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>));
            ProtoReader.NoteObject(newItem, reader);
            obj = newItem;
        }
        return obj;
    }

    /// <summary>
    /// The query has no fields to write: after the exact-type check nothing is written, so it
    /// serializes as an empty message.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery obj, ProtoWriter writer)
    {
        if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery), obj.GetType());
        }
    }
}
