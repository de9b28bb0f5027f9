/*
 * Converts lobby data between the protobuf wire format and LobbyDto, LobbyMemberDto and
 * Message<LobbyDto> objects, as part of a TypeModel whose other Read and Write overloads it calls
 * for nested types. Each Read walks the field headers one at a time and dispatches on the field
 * number. It builds its target lazily, so an instance is created only when the first field arrives
 * or when the message ends. Nested messages are read between StartSubItem and EndSubItem, and the
 * object already held in that property is passed in so new data merges into it. The Write methods
 * skip null references and always emit non-nullable value-type fields.
 */
#pragma warning disable CS0108, CS0612, CS1591
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private;
using FallGuys.Lobby.Protocol.Common.Lobbies;
using System;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Deserializes a LobbyDto from the current message in source, merging into obj when it is
    /// non-null and creating one otherwise. Fields may arrive in any order. A scalar field number
    /// that appears twice simply overwrites the earlier value, because each case assigns without
    /// checking. The method returns an instance even when no fields are present.
    /// </summary>
    private static FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto Read(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj, ProtoBuf.ProtoReader source)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the message or sub-item, which ends the loop.
        // Every positive number is dispatched below, including numbers this code does not know.
        while ((field = source.ReadFieldHeader()) > 0)
        switch (field)
        {
            case 1:
                // GetUninitializedObject builds the instance without running any constructor or
                // field initializer, so properties such as Members or Episode start null rather
                // than at any default the class declares. NoteObject hands the new instance to the
                // reader before any field is filled. The same block recurs in every case.
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj3 = obj;
                // Only a non-null string replaces Id, so a null result leaves the Id already on a
                // merged obj untouched. An empty string is still assigned.
                string id = source.ReadString();
                if (id != null)
                {
                    obj3.Id = id;
                }
                break;
            case 2:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj5 = obj;
                // The varint is cast straight to LobbyState with no range check, so a number with
                // no matching member is stored as it is. For example, a wire value of 99 becomes
                // (LobbyState)99.
                LobbyState state = (LobbyState) source.ReadInt32();
                obj5.State = state;
                break;
            case 3:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj7 = obj;
                // Members arrives as repeated entries, one length-delimited sub-message per
                // element. When the property already holds a list, the new members are appended to
                // it; otherwise a fresh list is created.
                var members = obj7.Members;
                var mods2 = members;
                if (members == null)
                {
                    members = new System.Collections.Generic.List<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto>();
                }
                // The field number is captured so the do-while can keep consuming entries while
                // the next header repeats it. For example, three consecutive field-3 headers yield
                // three members in one pass through this case. The header that ends the loop is
                // left for the outer while.
                int fieldNumber = source.FieldNumber;
                do
                {
                    var list = members;
                    // StartSubItem confines the reader to this element's length and returns a
                    // token that EndSubItem must receive, so the nested Read sees only the
                    // element's own fields.
                    var token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // Passing null forces a new LobbyMemberDto for each element instead of merging
                    // into an existing entry.
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto newItem = Read((FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto) null, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    list.Add(newItem);
                }
                while (source.TryReadFieldHeader(fieldNumber));
                // This is a reference comparison. If the list came from obj7.Members, it is
                // already attached, so mods2 becomes null and no assignment happens. Only a newly
                // created list is written back to the property.
                mods2 = (object) mods2 == (object) members ? null : members;
                if (mods2 != null)
                {
                    obj7.Members = mods2;
                }
                break;
            case 4:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj9 = obj;
                // LobbyType gets the same unchecked cast as State, so unknown numbers survive as
                // undefined enum values.
                FallGuys.Lobby.Protocol.Client.LobbyType lobbyType = (FallGuys.Lobby.Protocol.Client.LobbyType) source.ReadInt32();
                obj9.LobbyType = lobbyType;
                break;
            case 5:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                System.Collections.Generic.List<string> showIds = obj.ShowIds;
                if (showIds == null)
                {
                    showIds = new System.Collections.Generic.List<string>();
                }
                // Consecutive field-5 entries are read here, one string each, until a header with
                // another number appears.
                int showIdsField = source.FieldNumber;
                do
                {
                    showIds.Add(source.ReadString());
                }
                while (source.TryReadFieldHeader(showIdsField));
                break;
            case 6:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                // MinSizeToStart and MaxSize are stored exactly as read. Nothing here compares
                // them with each other or checks their sign.
                int minSizeToStart = source.ReadInt32();
                obj.MinSizeToStart = minSizeToStart;
                break;
            case 7:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                int maxSize = source.ReadInt32();
                obj.MaxSize = maxSize;
                break;
            case 8:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj14 = obj;
                string regionId = source.ReadString();
                if (regionId != null)
                {
                    obj14.RegionId = regionId;
                }
                break;
            case 9:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj16 = obj;
                string hostPlatformId = source.ReadString();
                if (hostPlatformId != null)
                {
                    obj16.HostPlatformId = hostPlatformId;
                }
                break;
            case 10:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                bool crossPlayEnabled = source.ReadBoolean();
                obj.CrossPlayEnabled = crossPlayEnabled;
                break;
            case 11:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj19 = obj;
                // The current Episode is handed to the nested Read, so a field 11 that is repeated
                // or split merges into one object instead of replacing it. The result is assigned
                // only when non-null.
                FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto dtoA = obj19.Episode;
                // The token returned by StartSubItem must go to the matching EndSubItem. That
                // pairing keeps the nested Read inside Episode's bytes and lets the outer loop
                // resume after them.
                var token2 = ProtoBuf.ProtoReader.StartSubItem(source);
                FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto dtoB = Read(dtoA, source);
                ProtoBuf.ProtoReader.EndSubItem(token2, source);
                var episode = dtoB;
                if (episode != null)
                {
                    obj19.Episode = episode;
                }
                break;
            case 12:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                int latestNotificationId = source.ReadInt32();
                obj.LatestNotificationId = latestNotificationId;
                break;
            case 13:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj22 = obj;
                string profileId = source.ReadString();
                if (profileId != null)
                {
                    obj22.ProfileId = profileId;
                }
                break;
            case 14:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj24 = obj;
                // PreviewLobbyConfig follows the Episode merge pattern, as do PrivateLobbyConfig
                // and DebugLobbyConfig below. Values already on the existing object survive unless
                // the stream overwrites them.
                FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto dtoA2 = obj24.PreviewLobbyConfig;
                var token3 = ProtoBuf.ProtoReader.StartSubItem(source);
                FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto dtoB2 = Read(dtoA2, source);
                ProtoBuf.ProtoReader.EndSubItem(token3, source);
                var previewLobbyConfig = dtoB2;
                if (previewLobbyConfig != null)
                {
                    obj24.PreviewLobbyConfig = previewLobbyConfig;
                }
                break;
            case 15:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj26 = obj;
                FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto dtoA3 = obj26.PrivateLobbyConfig;
                var token4 = ProtoBuf.ProtoReader.StartSubItem(source);
                FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto dtoB3 = Read(dtoA3, source);
                ProtoBuf.ProtoReader.EndSubItem(token4, source);
                var privateLobbyConfig = dtoB3;
                if (privateLobbyConfig != null)
                {
                    obj26.PrivateLobbyConfig = privateLobbyConfig;
                }
                break;
            case 16:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto obj28 = obj;
                FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto dtoA4 = obj28.DebugLobbyConfig;
                var token5 = ProtoBuf.ProtoReader.StartSubItem(source);
                FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto dtoB4 = Read(dtoA4, source);
                ProtoBuf.ProtoReader.EndSubItem(token5, source);
                var debugLobbyConfig = dtoB4;
                if (debugLobbyConfig != null)
                {
                    obj28.DebugLobbyConfig = debugLobbyConfig;
                }
                break;
            // SkipField consumes an unknown field according to its wire type, so parsing continues
            // at the next header. The object is still created, so a message holding only unknown
            // fields returns an instance.
            default:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
                    obj = created;
                }
                source.SkipField();
                break;
        }
        // This runs when the message held no fields and obj was passed in as null, such as a
        // zero-length body. An uninitialized LobbyDto is returned, so callers never receive null
        // from this method.
        if (obj == null) {
            FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto created;
            ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)), source);
            obj = created;
        }
        return obj;
    }

    /// <summary>
    /// Serializes a Message&lt;LobbyDto&gt; envelope whose only field is its Body, written as field
    /// 1. Any subtype instance is rejected by ThrowUnexpectedSubtype, because the layout here is
    /// fixed to the exact generic type.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto> obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>), obj.GetType());
        FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto lobbyDto = obj.Body;
        // With a null Body nothing is written, so the envelope encodes as zero bytes. It reads
        // back as a Message with Body null.
        if (lobbyDto != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            // StartSubItem and EndSubItem bracket the LobbyDto overload's output and provide the
            // length prefix for field 1's length-delimited payload. The two calls must stay paired
            // around that write.
            var token = ProtoBuf.ProtoWriter.StartSubItem(lobbyDto, writer);
            Write(lobbyDto, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads the envelope written above. Field 1 is merged into the existing Body through the
    /// LobbyDto Read, and every other field number is skipped.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto> Read(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field) {
                case 1: {
                    if (obj == null) {
                        Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto> created;
                        ProtoBuf.ProtoReader.NoteObject(created = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>)), source);
                        obj = created;
                    }
                    Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto> obj4 = obj;
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto dtoA = obj4.Body;
                    var token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // Body is passed to the nested Read as the merge target. Two field-1
                    // occurrences in one stream therefore fill a single LobbyDto instead of the
                    // second replacing the first.
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto dtoB = Read(dtoA, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    var body = dtoB;
                    if (body != null) {
                        obj4.Body = body;
                    }
                    break;
                }
                default: {
                    if (obj == null) {
                        Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto> created;
                        ProtoBuf.ProtoReader.NoteObject(created = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>)), source);
                        obj = created;
                    }
                    source.SkipField();
                    break;
                }
            }
        // An empty envelope still yields a Message instance, with Body null because
        // GetUninitializedObject runs no constructor.
        if (obj == null) {
            Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto> created;
            ProtoBuf.ProtoReader.NoteObject(created = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>)), source);
            obj = created;
        }
        return obj;
    }

    /// <summary>
    /// Serializes one LobbyMemberDto as fields 1 through 11 in ascending order. References are
    /// written only when non-null, and ContentTargetingIndex only when it has a value. JoinedAt,
    /// Role, Status and ShowRole are always emitted, even at their default values.
    /// </summary>
    private static void Write(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto), obj.GetType());
        string id = obj.Id;
        if (id != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(id, writer);
        }
        System.DateTime joinedAt = obj.JoinedAt;
        // JoinedAt goes out through BclHelpers.WriteDateTime as a length-delimited sub-message
        // rather than a plain number. The Read below uses ReadDateTime for field 2, and the two
        // sides must agree on this encoding.
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
        ProtoBuf.BclHelpers.WriteDateTime(joinedAt, writer);
        FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberRole role = obj.Role;
        // Role is written as its int value in a varint. As with any negative int32 in protobuf, a
        // negative value would take ten bytes on the wire.
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32((int) role, writer);
        string platformId = obj.PlatformId;
        if (platformId != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(platformId, writer);
        }
        string platformAccountId = obj.PlatformAccountId;
        if (platformAccountId != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(platformAccountId, writer);
        }
        string externalAccountName = obj.ExternalAccountName;
        if (externalAccountName != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(externalAccountName, writer);
        }
        FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberStatus status = obj.Status;
        ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32((int) status, writer);
        FallGuys.Lobby.Protocol.Common.Lobbies.CosmeticLoadoutDto loadout = obj.Loadout;
        if (loadout != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
            // Loadout and InternalAccountName are nested messages written by their own Write
            // overloads. The paired StartSubItem and EndSubItem calls around each one supply its
            // length prefix.
            var token = ProtoBuf.ProtoWriter.StartSubItem(loadout, writer);
            Write(loadout, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        FallGuys.Lobby.Protocol.Common.LobbyMemberNameDto internalAccountName = obj.InternalAccountName;
        if (internalAccountName != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
            var token = ProtoBuf.ProtoWriter.StartSubItem(internalAccountName, writer);
            Write(internalAccountName, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // The pattern match succeeds only when the nullable has a value. A null is therefore
        // encoded as an absent field 10, while 0 is written explicitly. On reading, an absent
        // field 10 leaves ContentTargetingIndex as the target already holds it, which is null for
        // a new instance.
        if (obj.ContentTargetingIndex is int contentTargetingIndex)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(contentTargetingIndex, writer);
        }
        // ShowRole is written last and always, even when it is the enum's zero value.
        FallGuys.Lobby.Protocol.Client.Lobbies.ShowRole showRole = obj.ShowRole;
        ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32((int) showRole, writer);
    }

    /// <summary>
    /// Deserializes one LobbyMemberDto. The LobbyDto Read calls it once per Members element with
    /// obj null, though a non-null obj is merged into the same way. Dispatch, lazy creation and the
    /// final non-null guarantee work as in the LobbyDto Read.
    /// </summary>
    private static FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto Read(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        switch (field)
        {
            case 1:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj3 = obj;
                // As in LobbyDto, a string field replaces the current value only when the read
                // yields non-null.
                string id = source.ReadString();
                if (id != null)
                {
                    obj3.Id = id;
                }
                break;
            case 2:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj5 = obj;
                // ReadDateTime consumes the length-delimited form that WriteDateTime produces for
                // field 2.
                System.DateTime joinedAt = ProtoBuf.BclHelpers.ReadDateTime(source);
                obj5.JoinedAt = joinedAt;
                break;
            case 3:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj7 = obj;
                // Role, Status (field 7) and ShowRole (field 11) are cast from the varint without
                // validation, so unknown numbers are kept as undefined enum values.
                LobbyMemberRole role = (LobbyMemberRole) source.ReadInt32();
                obj7.Role = role;
                break;
            case 4:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj9 = obj;
                string platformId = source.ReadString();
                if (platformId != null)
                {
                    obj9.PlatformId = platformId;
                }
                break;
            case 5:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj11 = obj;
                string platformAccountId = source.ReadString();
                if (platformAccountId != null)
                {
                    obj11.PlatformAccountId = platformAccountId;
                }
                break;
            case 6:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj13 = obj;
                string externalAccountName = source.ReadString();
                if (externalAccountName != null)
                {
                    obj13.ExternalAccountName = externalAccountName;
                }
                break;
            case 7:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj15 = obj;
                LobbyMemberStatus status = (LobbyMemberStatus) source.ReadInt32();
                obj15.Status = status;
                break;
            case 8:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj17 = obj;
                // The current Loadout is passed as the merge target, so a second field-8
                // occurrence adds to the same CosmeticLoadoutDto instead of replacing it.
                FallGuys.Lobby.Protocol.Common.Lobbies.CosmeticLoadoutDto dtoA = obj17.Loadout;
                var token2 = ProtoBuf.ProtoReader.StartSubItem(source);
                FallGuys.Lobby.Protocol.Common.Lobbies.CosmeticLoadoutDto dtoB = Read(dtoA, source);
                ProtoBuf.ProtoReader.EndSubItem(token2, source);
                var loadout = dtoB;
                if (loadout != null)
                {
                    obj17.Loadout = loadout;
                }
                break;
            case 9:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj19 = obj;
                // InternalAccountName merges the same way as Loadout, and the result is assigned
                // only when the nested Read returns non-null.
                FallGuys.Lobby.Protocol.Common.LobbyMemberNameDto dtoA2 = obj19.InternalAccountName;
                var token3 = ProtoBuf.ProtoReader.StartSubItem(source);
                FallGuys.Lobby.Protocol.Common.LobbyMemberNameDto dtoB2 = Read(dtoA2, source);
                ProtoBuf.ProtoReader.EndSubItem(token3, source);
                var internalAccountName = dtoB2;
                if (internalAccountName != null)
                {
                    obj19.InternalAccountName = internalAccountName;
                }
                break;
            case 10:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj21 = obj;
                // Any field-10 occurrence produces a value, including 0, so HasValue is true after
                // this case. For example, a wire value of 0 gives ContentTargetingIndex == 0, not
                // null.
                int? contentTargetingIndex = source.ReadInt32();
                obj21.ContentTargetingIndex = contentTargetingIndex;
                break;
            case 11:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto obj23 = obj;
                ShowRole showRole = (ShowRole) source.ReadInt32();
                obj23.ShowRole = showRole;
                break;
            // A member written with extra field numbers still parses, and the extras are skipped
            // and dropped.
            default:
                if (obj == null)
                {
                    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
                    ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
                    obj = created;
                }
                source.SkipField();
                break;
        }
        // This covers an element sent as a zero-length sub-message. It still becomes an
        // uninitialized LobbyMemberDto in the Members list rather than a null entry.
        if (obj == null) {
            FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto created;
            ProtoBuf.ProtoReader.NoteObject(created = (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)), source);
            obj = created;
        }
        return obj;
    }
}
