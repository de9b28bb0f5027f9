    /*
     * Converts lobby configuration DTOs and lobby commands to and from the protobuf wire format
     * through paired static Write and Read overloads on the partial TypeModel. Each command or
     * config is carried inside a Message<T> wrapper whose Body is field 1, written as a
     * length-delimited nested message. Each wrapper Write brackets the body Write with
     * StartSubItem and EndSubItem, and each wrapper Read brackets the body Read the same way.
     * Writers reject subclasses and skip null optional values. Readers loop over field headers,
     * create the target lazily without running a constructor, skip unknown fields, and never
     * return null.
     */
    using global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview;
    using global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug;
    using global::FallGuys.Lobby.Protocol.Client.CloseLobby;
    using global::FallGuys.Lobby.Protocol.Client.ClearLobby;
    using global::FallGuys.Lobby.Protocol.Client.ChangeMemberStatus;

    using global::Catapult.Protocol;
    using global::ProtoBuf;
    using global::ProtoBuf.Meta;
    using System;
    using System.Collections.Generic;

#pragma warning disable CS0612, CS1591, CS3021

    public sealed partial class ClientGeneratedProtoSerializer: TypeModel
    {
        /// <summary>
        /// Reads a Message&lt;PreviewLobbyConfigDto&gt;. Field 1 is handed to the
        /// PreviewLobbyConfigDto overload of Read as a nested message, and every other field number
        /// is skipped. A non-null instance passed in is filled in place, so fields absent from the
        /// input keep their current values.
        /// </summary>
        private static Message<PreviewLobbyConfigDto> Read(Message<PreviewLobbyConfigDto> instance, ProtoReader source)
        {

            int field;
            // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends
            // the loop. Fields can arrive in any order, and a repeated field number simply
            // overwrites the earlier value.
            while ((field = source.ReadFieldHeader()) > 0)
                switch (field)
                {
                    default:
                        // Even an unrecognised field forces the instance to exist. SkipField then
                        // consumes that field's payload so the next header is read at the right
                        // position.
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (Message<PreviewLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<PreviewLobbyConfigDto>)), source);
                        source.SkipField();
                        break;
                    case 1:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (Message<PreviewLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<PreviewLobbyConfigDto>)), source);
                        {
                            // The existing Body is passed down so a repeated field 1 merges into
                            // the same body object instead of replacing it. If Body is null, the
                            // nested Read creates one.
                            var obj = instance.Body;
                            // StartSubItem confines the reader to the length-prefixed payload of
                            // field 1, so the nested loop stops at its end rather than consuming
                            // the outer message. EndSubItem must follow with the same token to
                            // return to the outer level.
                            var token = ProtoReader.StartSubItem(source);
                            var body = Read(obj, source);
                            ProtoReader.EndSubItem(token, source);
                            if (body != null)
                                instance.Body = body;
                        }
                        break;
                }
            // With empty input, no header is read, so this line is what produces a fresh, empty
            // wrapper instead of null.
            if (instance == null) ProtoReader.NoteObject(instance = (Message<PreviewLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<PreviewLobbyConfigDto>)), source); return instance;
        }
        /// <summary>
        /// Writes a DebugLobbyConfigDto as up to four fields, numbered 1 to 4. Nullable and string
        /// members are left off the wire when null, while BotCount is always written.
        /// </summary>
        private static void Write(DebugLobbyConfigDto instance, ProtoWriter dest)
        {
            // Only the exact type is accepted, because these fields are all that would be written
            // and a subclass's extra state would be silently lost.
            if (instance.GetType() != typeof(DebugLobbyConfigDto))
                ThrowUnexpectedSubtype(typeof(DebugLobbyConfigDto), instance.GetType());

            {
                var minPlayerCount = instance.MinPlayerCount;
                // A null MinPlayerCount produces no bytes. Reading that output into a fresh
                // instance leaves the property null, so null survives a round trip.
                if (minPlayerCount != null)
                {
                    int minPlayerCountValue = minPlayerCount.GetValueOrDefault();
                    // Variant means a varint. For example, 5 becomes the single byte 0x05 after
                    // the header byte 0x08, which is (1 << 3) | 0. WriteInt32 of a negative number
                    // takes ten bytes.
                    ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
                    ProtoWriter.WriteInt32(minPlayerCountValue, dest);
                }
            }
            {
                var maxPlayerCount = instance.MaxPlayerCount;
                if (maxPlayerCount != null)
                {
                    int maxPlayerCountValue = maxPlayerCount.GetValueOrDefault();
                    ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                    ProtoWriter.WriteInt32(maxPlayerCountValue, dest);
                }
            }
            {
                // BotCount has no null check and is written even when 0. A zero count becomes the
                // two bytes 0x18 0x00, where 0x18 is (3 << 3) | 0.
                int botCount = instance.BotCount;
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
                ProtoWriter.WriteInt32(botCount, dest);
            }
            {
                var showContentId = instance.ShowContentId;
                // Only null is skipped here. An empty ShowContentId is still written as field 4
                // with a zero length prefix.
                if (showContentId != null)
                {
                    ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
                    ProtoWriter.WriteString(showContentId, dest);
                }
            }
        }
        /// <summary>
        /// Reads a DebugLobbyConfigDto field by field. Field numbers must match the Write overload
        /// above: 1 for min, 2 for max, 3 for bots, and 4 for the show content id.
        /// </summary>
        private static DebugLobbyConfigDto Read(DebugLobbyConfigDto instance, ProtoReader source)
        {

            int field;
            while ((field = source.ReadFieldHeader()) > 0)
                switch (field)
                {
                    default:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (DebugLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(DebugLobbyConfigDto)), source);
                        source.SkipField();
                        break;
                    case 1:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (DebugLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(DebugLobbyConfigDto)), source);
                        // Assigning the read int sets the nullable, so the mere presence of field
                        // 1 on the wire gives MinPlayerCount a value, even when that value is 0.
                        instance.MinPlayerCount = source.ReadInt32();
                        break;
                    case 2:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (DebugLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(DebugLobbyConfigDto)), source);
                        instance.MaxPlayerCount = source.ReadInt32();
                        break;
                    case 3:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (DebugLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(DebugLobbyConfigDto)), source);
                        // If field 3 is absent, BotCount stays at whatever the instance already
                        // held, which is 0 for an instance created here.
                        instance.BotCount = source.ReadInt32();
                        break;
                    case 4:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (DebugLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(DebugLobbyConfigDto)), source);
                        {
                            var showContentId = source.ReadString();
                            // The null guard means a string read from the wire only ever replaces
                            // ShowContentId and never clears it.
                            if (showContentId != null)
                                instance.ShowContentId = showContentId;
                        }
                        break;
                }
            if (instance == null) ProtoReader.NoteObject(instance = (DebugLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(DebugLobbyConfigDto)), source); return instance;
        }
        /// <summary>
        /// Writes a Message&lt;DebugLobbyConfigDto&gt;. A null Body produces no bytes at all, and
        /// reading those back yields a wrapper whose Body stays null.
        /// </summary>
        private static void Write(Message<DebugLobbyConfigDto> instance, ProtoWriter dest)
        {
            if (instance.GetType() != typeof(Message<DebugLobbyConfigDto>))
                ThrowUnexpectedSubtype(typeof(Message<DebugLobbyConfigDto>), instance.GetType());
            var body = instance.Body;
            if (body != null)
            {
                // A nested message uses the length-delimited wire type, so the header byte for
                // field 1 is 0x0A, which is (1 << 3) | 2.
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                // StartSubItem reserves space for the length prefix, and EndSubItem fills it in
                // once the body is written. The token ties each pair together, so every start must
                // be ended in order.
                var token = ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        /// <summary>
        /// Reads a Message&lt;DebugLobbyConfigDto&gt; by handing field 1 to the DebugLobbyConfigDto
        /// Read within a sub-item and skipping all other fields.
        /// </summary>
        private static Message<DebugLobbyConfigDto> Read(Message<DebugLobbyConfigDto> instance, ProtoReader source)
        {

            int field;
            while ((field = source.ReadFieldHeader()) > 0)
                switch (field)
                {
                    default:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (Message<DebugLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<DebugLobbyConfigDto>)), source);
                        source.SkipField();
                        break;
                    case 1:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (Message<DebugLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<DebugLobbyConfigDto>)), source);
                        {
                            var obj = instance.Body;
                            var token = ProtoReader.StartSubItem(source);
                            var body = Read(obj, source);
                            ProtoReader.EndSubItem(token, source);
                            if (body != null)
                                instance.Body = body;
                        }
                        break;
                }
            if (instance == null) ProtoReader.NoteObject(instance = (Message<DebugLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<DebugLobbyConfigDto>)), source); return instance;
        }
        /// <summary>
        /// Writes a CloseLobbyCommand as a single optional string field 1 holding LobbyId. A null
        /// LobbyId produces an empty message.
        /// </summary>
        private static void Write(CloseLobbyCommand instance, ProtoWriter dest)
        {
            if (instance.GetType() != typeof(CloseLobbyCommand))
                ThrowUnexpectedSubtype(typeof(CloseLobbyCommand), instance.GetType());
            {
                var lobbyId = instance.LobbyId;
                if (lobbyId != null)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                    ProtoWriter.WriteString(lobbyId, dest);
                }
            }
        }
        /// <summary>
        /// Reads a CloseLobbyCommand. Only field 1 is used, and it fills LobbyId; anything else is
        /// skipped.
        /// </summary>
        private static CloseLobbyCommand Read(CloseLobbyCommand instance, ProtoReader source)
        {

            int field;
            while ((field = source.ReadFieldHeader()) > 0)
                switch (field)
                {
                    default:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (CloseLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CloseLobbyCommand)), source);
                        source.SkipField();
                        break;
                    case 1:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (CloseLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CloseLobbyCommand)), source);
                        {
                            // The null check means a present field 1 can only set LobbyId, never
                            // reset it.
                            var lobbyId = source.ReadString();
                            if (lobbyId != null)
                                instance.LobbyId = lobbyId;
                        }
                        break;
                }
            if (instance == null) ProtoReader.NoteObject(instance = (CloseLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CloseLobbyCommand)), source); return instance;
        }
        /// <summary>
        /// Wraps a CloseLobbyCommand body as length-delimited field 1 of the message. A null body
        /// writes nothing.
        /// </summary>
        private static void Write(Message<CloseLobbyCommand> instance, ProtoWriter dest)
        {
            if (instance.GetType() != typeof(Message<CloseLobbyCommand>))
                ThrowUnexpectedSubtype(typeof(Message<CloseLobbyCommand>), instance.GetType());
            var body = instance.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var token = ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        /// <summary>
        /// Reads a Message&lt;CloseLobbyCommand&gt;, merging a nested field 1 into the existing
        /// Body when one is present.
        /// </summary>
        private static Message<CloseLobbyCommand> Read(Message<CloseLobbyCommand> instance, ProtoReader source)
        {

            int field;
            while ((field = source.ReadFieldHeader()) > 0)
                switch (field)
                {
                    default:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (Message<CloseLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CloseLobbyCommand>)), source);
                        source.SkipField();
                        break;
                    case 1:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (Message<CloseLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CloseLobbyCommand>)), source);
                        {
                            var obj = instance.Body;
                            var token = ProtoReader.StartSubItem(source);
                            var body = Read(obj, source);
                            ProtoReader.EndSubItem(token, source);
                            if (body != null)
                                instance.Body = body;
                        }
                        break;
                }
            if (instance == null) ProtoReader.NoteObject(instance = (Message<CloseLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CloseLobbyCommand>)), source); return instance;
        }
        /// <summary>
        /// Writes a ClearLobbyCommand. Its layout, a lone string LobbyId in field 1, is
        /// byte-for-byte the same as CloseLobbyCommand's, so the bytes alone cannot tell the two
        /// apart; the Read overload the caller picks decides the type.
        /// </summary>
        private static void Write(ClearLobbyCommand instance, ProtoWriter dest)
        {
            if (instance.GetType() != typeof(ClearLobbyCommand))
                ThrowUnexpectedSubtype(typeof(ClearLobbyCommand), instance.GetType());
            {
                var lobbyId = instance.LobbyId;
                if (lobbyId != null)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                    ProtoWriter.WriteString(lobbyId, dest);
                }
            }
        }
        /// <summary>
        /// Reads a ClearLobbyCommand from field 1. Other fields are skipped, and empty input still
        /// returns an instance whose LobbyId is null.
        /// </summary>
        private static ClearLobbyCommand Read(ClearLobbyCommand instance, ProtoReader source)
        {

            int field;
            while ((field = source.ReadFieldHeader()) > 0)
                switch (field)
                {
                    default:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (ClearLobbyCommand)BclHelpers.GetUninitializedObject(typeof(ClearLobbyCommand)), source);
                        source.SkipField();
                        break;
                    case 1:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (ClearLobbyCommand)BclHelpers.GetUninitializedObject(typeof(ClearLobbyCommand)), source);
                        {
                            var lobbyId = source.ReadString();
                            if (lobbyId != null)
                                instance.LobbyId = lobbyId;
                        }
                        break;
                }
            if (instance == null) ProtoReader.NoteObject(instance = (ClearLobbyCommand)BclHelpers.GetUninitializedObject(typeof(ClearLobbyCommand)), source); return instance;
        }
        /// <summary>
        /// Writes the Message&lt;ClearLobbyCommand&gt; wrapper, nesting the body in field 1 between
        /// StartSubItem and EndSubItem.
        /// </summary>
        private static void Write(Message<ClearLobbyCommand> instance, ProtoWriter dest)
        {
            if (instance.GetType() != typeof(Message<ClearLobbyCommand>))
                ThrowUnexpectedSubtype(typeof(Message<ClearLobbyCommand>), instance.GetType());
            var body = instance.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var token = ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        /// <summary>
        /// Reads the Message&lt;ClearLobbyCommand&gt; wrapper, which has the same shape as the
        /// other wrappers: a nested field 1, and everything else skipped.
        /// </summary>
        private static Message<ClearLobbyCommand> Read(Message<ClearLobbyCommand> instance, ProtoReader source)
        {

            int field;
            while ((field = source.ReadFieldHeader()) > 0)
                switch (field)
                {
                    default:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (Message<ClearLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(Message<ClearLobbyCommand>)), source);
                        source.SkipField();
                        break;
                    case 1:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (Message<ClearLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(Message<ClearLobbyCommand>)), source);
                        {
                            var obj = instance.Body;
                            var token = ProtoReader.StartSubItem(source);
                            var body = Read(obj, source);
                            ProtoReader.EndSubItem(token, source);
                            if (body != null)
                                instance.Body = body;
                        }
                        break;
                }
            if (instance == null) ProtoReader.NoteObject(instance = (Message<ClearLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(Message<ClearLobbyCommand>)), source); return instance;
        }
        /// <summary>
        /// Writes a ChangeMemberStatusCommand with an optional LobbyId string in field 1 and an
        /// always-present NewStatus varint in field 2.
        /// </summary>
        private static void Write(ChangeMemberStatusCommand instance, ProtoWriter dest)
        {
            if (instance.GetType() != typeof(ChangeMemberStatusCommand))
                ThrowUnexpectedSubtype(typeof(ChangeMemberStatusCommand), instance.GetType());
            {
                var lobbyId = instance.LobbyId;
                if (lobbyId != null)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                    ProtoWriter.WriteString(lobbyId, dest);
                }
            }
            {
                var newStatus = instance.NewStatus;
                // NewStatus is written even when its value is 0, so the status field is present on
                // the wire for every command.
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                // The enum is written as its underlying int. For example, a status whose value is
                // 2 is emitted as the bytes 0x10 0x02, where 0x10 is (2 << 3) | 0.
                ProtoWriter.WriteInt32((int)newStatus, dest);
            }
        }
        /// <summary>
        /// Reads a ChangeMemberStatusCommand. Field 1 fills LobbyId, field 2 fills NewStatus, and
        /// any other field is skipped.
        /// </summary>
        private static ChangeMemberStatusCommand Read(ChangeMemberStatusCommand instance, ProtoReader source)
        {

            int field;
            while ((field = source.ReadFieldHeader()) > 0)
                switch (field)
                {
                    default:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (ChangeMemberStatusCommand)BclHelpers.GetUninitializedObject(typeof(ChangeMemberStatusCommand)), source);
                        source.SkipField();
                        break;
                    case 1:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (ChangeMemberStatusCommand)BclHelpers.GetUninitializedObject(typeof(ChangeMemberStatusCommand)), source);
                        {
                            var lobbyId = source.ReadString();
                            if (lobbyId != null)
                                instance.LobbyId = lobbyId;
                        }
                        break;
                    case 2:
                        if (instance == null)
                            ProtoReader.NoteObject(instance = (ChangeMemberStatusCommand)BclHelpers.GetUninitializedObject(typeof(ChangeMemberStatusCommand)), source);
                        // The integer from the wire is cast straight to LobbyMemberStatus, so a
                        // number with no named member is kept as that raw value.
                        instance.NewStatus = (global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberStatus)source.ReadInt32();
                        break;
                }
            if (instance == null) ProtoReader.NoteObject(instance = (ChangeMemberStatusCommand)BclHelpers.GetUninitializedObject(typeof(ChangeMemberStatusCommand)), source); return instance;
        }
        /// <summary>
        /// Writes Message&lt;ChangeMemberStatusCommand&gt; by nesting the command as
        /// length-delimited field 1, and writes nothing when Body is null.
        /// </summary>
        private static void Write(Message<ChangeMemberStatusCommand> instance, ProtoWriter dest)
        {
            if (instance.GetType() != typeof(Message<ChangeMemberStatusCommand>))
                ThrowUnexpectedSubtype(typeof(Message<ChangeMemberStatusCommand>), instance.GetType());
            var body = instance.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var token = ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

#pragma warning restore CS0612, CS1591, CS3021
