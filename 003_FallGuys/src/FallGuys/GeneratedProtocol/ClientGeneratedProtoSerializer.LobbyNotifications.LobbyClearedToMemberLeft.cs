/*
 * Converts lobby notification bodies and their Message envelopes to and from the protobuf wire
 * format through ProtoWriter and ProtoReader. Each Write emits a body's fields in ascending
 * field-number order and omits null reference fields, while NotificationId is always written. An
 * envelope Write nests its Body as a length-delimited sub-item by calling the matching body Write
 * between StartSubItem and EndSubItem. Each Read loops over field headers until the reader reports
 * zero. It creates its target lazily without running a constructor, merges nested bodies into any
 * existing instance, skips unknown fields, and returns a non-null object even for empty input.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        /// <summary>
        /// Rebuilds a lobby-cleared Message envelope from the reader's current item, filling obj
        /// when the caller supplies one and creating it otherwise, so the result is never null.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto> Read(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto> obj, ProtoReader reader)
        {
            int fieldNumber;
            // ReadFieldHeader returns the next field number and returns zero at the end of the
            // current item, so the loop stops at the bound set by a caller's StartSubItem, or at
            // the end of the stream for a top-level read; for example a key byte of 0x0A decodes
            // as field 1 with the length-delimited wire type.
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                case 1:
                    // Creation waits until the first field arrives; GetUninitializedObject runs no
                    // constructor, so every member starts at its type's default, and NoteObject
                    // registers the new instance with the reader before any nested read begins.
                    if (obj is null)
                    {
                        obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    // The current Body is handed to the nested Read so that its fields merge into
                    // an existing instance; if field 1 appears twice, the second occurrence
                    // updates the first body instead of replacing it.
                    var body = obj.Body;
                    // StartSubItem confines the reader to the body's length prefix, and the
                    // returned token must go back to EndSubItem after the nested read so that
                    // reading resumes in the envelope after the body bytes.
                    var token = ProtoReader.StartSubItem(reader);
                    body = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // A null result leaves the current Body in place rather than clearing it.
                    if (!(body is null))
                    {
                        obj.Body = body;
                    }

                    continue;
                default:
                    // An unknown field still forces the envelope to exist, so a payload made only
                    // of unrecognised fields yields an instance whose Body is null.
                    if (obj is null)
                    {
                        obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    // SkipField consumes the unknown field's payload according to its wire type,
                    // which keeps the reader aligned on the next header; without it, the next
                    // ReadFieldHeader would parse payload bytes as a key.
                    reader.SkipField();
                    // The break leaves only the switch, so, like continue in the known-field
                    // branch, it returns control to the loop header.
                    break;
                }
            }

            // obj is still null here only when the caller passed none and the item held no fields,
            // for example when ReadFieldHeader returned zero at once; an empty envelope is
            // returned instead of null.
            if (obj is null)
            {
                obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>)));
                ProtoReader.NoteObject(obj, reader);
            }

            return obj;
        }
        /// <summary>
        /// Writes a lobby-closed body as field 1 (LobbyId) and field 2 (NotificationId); obj must
        /// be non-null because the GetType check dereferences it.
        /// </summary>
        private static void Write(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto obj, ProtoWriter writer)
        {
            // The type must match exactly, so an instance of a derived type throws through
            // ThrowUnexpectedSubtype instead of being written with only this type's fields.
            if (obj.GetType() != typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto), obj.GetType());
            var lobbyId = obj.LobbyId;
            // A null LobbyId is left out entirely and the reader then keeps that property at its
            // default; an empty string is still written as a zero-length value.
            if (!(lobbyId is null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(lobbyId, writer);
            }

            var notificationId = obj.NotificationId;
            // NotificationId is written unconditionally, zero included. Example: a value of 5
            // gives key byte 0x10 ((2 << 3) | varint) followed by 0x05; as in the protobuf
            // standard, a negative Int32 varint takes ten bytes.
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(notificationId, writer);
        }
        /// <summary>
        /// Reads a lobby-closed body by mapping field 1 to LobbyId and field 2 to NotificationId
        /// and skipping any other field; it fills obj if one is given and otherwise creates one.
        /// </summary>
        private static global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto Read(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto obj, ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                case 1:
                    if (obj is null)
                    {
                        obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    // ReadString consumes the length-prefixed value, and a null result keeps
                    // whatever LobbyId the instance already held.
                    var readLobbyId = reader.ReadString();
                    if (!(readLobbyId is null))
                    {
                        obj.LobbyId = readLobbyId;
                    }

                    continue;
                case 2:
                    if (obj is null)
                    {
                        obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    // A repeated field 2 simply overwrites the property, so the last value in the
                    // stream wins.
                    obj.NotificationId = reader.ReadInt32();
                    continue;
                default:
                    if (obj is null)
                    {
                        obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    reader.SkipField();
                    break;
                }
            }

            // An empty body yields an instance with LobbyId null and NotificationId 0, because no
            // constructor ran to set other values.
            if (obj is null)
            {
                obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto)));
                ProtoReader.NoteObject(obj, reader);
            }

            return obj;
        }
        /// <summary>
        /// Writes a lobby-closed envelope, whose only field is the Body at field 1; a null Body
        /// writes nothing, and the empty envelope reads back with a null Body.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto> obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>), obj.GetType());
            var body = obj.Body;
            if (!(body is null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // StartSubItem opens a length-prefixed region for the body, and its token must be
                // passed to EndSubItem after the nested Write so that the prefix matches the bytes
                // the body produced.
                var token = ProtoWriter.StartSubItem(body, writer);
                // Overload resolution sends this call to the lobby-closed body Write, which emits
                // LobbyId and NotificationId inside the region.
                Write(body, writer);
                ProtoWriter.EndSubItem(token, writer);
            }

        }
        /// <summary>
        /// Reads a lobby-closed envelope with the same lazy creation, body merging and skipping of
        /// unknown fields as the lobby-cleared envelope reader.
        /// </summary>
        private static global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto> Read(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto> obj, ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                case 1:
                    if (obj is null)
                    {
                        obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    var body = obj.Body;
                    var token = ProtoReader.StartSubItem(reader);
                    // This call resolves to the lobby-closed body Read, which fills the existing
                    // body or creates one when body is null.
                    body = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (!(body is null))
                    {
                        obj.Body = body;
                    }

                    continue;
                default:
                    if (obj is null)
                    {
                        obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    reader.SkipField();
                    break;
                }
            }

            // An empty envelope comes back as an instance with a null Body.
            if (obj is null)
            {
                obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>)));
                ProtoReader.NoteObject(obj, reader);
            }

            return obj;
        }
        /// <summary>
        /// Writes a member-joined body as field 1 LobbyId, field 2 Member as a nested message, and
        /// field 3 NotificationId, in ascending field order.
        /// </summary>
        private static void Write(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto), obj.GetType());
            var lobbyId = obj.LobbyId;
            if (!(lobbyId is null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(lobbyId, writer);
            }

            var member = obj.Member;
            // A null Member is left out; otherwise Member uses WireType.String, which in protobuf
            // means length-delimited, so it can carry the nested message bytes.
            if (!(member is null))
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(member, writer);
                // Dispatches to the Write overload for Member's type, and that overload writes its
                // fields inside the bounded region.
                Write(member, writer);
                ProtoWriter.EndSubItem(token, writer);
            }

            var notificationId = obj.NotificationId;
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(notificationId, writer);
        }
        /// <summary>
        /// Reads a member-joined body by mapping field 1 to LobbyId, field 2 to a nested Member and
        /// field 3 to NotificationId, skipping other fields and never returning null.
        /// </summary>
        private static global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto Read(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto obj, ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                case 1:
                    if (obj is null)
                    {
                        obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    var readLobbyId = reader.ReadString();
                    if (!(readLobbyId is null))
                    {
                        obj.LobbyId = readLobbyId;
                    }

                    continue;
                case 2:
                    if (obj is null)
                    {
                        obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    // The existing Member is passed into the nested Read, so a repeated field 2
                    // merges into the same member object instead of replacing it.
                    var member = obj.Member;
                    // The token ties this StartSubItem to the EndSubItem after the nested read;
                    // the Member's fields are read only within its own length prefix.
                    var token = ProtoReader.StartSubItem(reader);
                    member = Read(member, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (!(member is null))
                    {
                        obj.Member = member;
                    }

                    continue;
                case 3:
                    if (obj is null)
                    {
                        obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    // As with the other integer fields, the last occurrence of field 3 wins.
                    obj.NotificationId = reader.ReadInt32();
                    continue;
                default:
                    if (obj is null)
                    {
                        obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    reader.SkipField();
                    break;
                }
            }

            // With no fields present, the result has LobbyId and Member null and NotificationId 0.
            if (obj is null)
            {
                obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)));
                ProtoReader.NoteObject(obj, reader);
            }

            return obj;
        }
        /// <summary>
        /// Writes a member-joined envelope, with the body at field 1 nested through the
        /// member-joined body Write; a null Body produces an empty envelope.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto> obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>), obj.GetType());
            var body = obj.Body;
            if (!(body is null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(token, writer);
            }

        }
        /// <summary>
        /// Reads a member-joined envelope and merges field 1 into any existing Body through the
        /// member-joined body Read.
        /// </summary>
        private static global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto> Read(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto> obj, ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                case 1:
                    if (obj is null)
                    {
                        obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    var body = obj.Body;
                    var token = ProtoReader.StartSubItem(reader);
                    // This call resolves to the member-joined body Read, which also merges the
                    // nested Member.
                    body = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (!(body is null))
                    {
                        obj.Body = body;
                    }

                    continue;
                default:
                    if (obj is null)
                    {
                        obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    reader.SkipField();
                    break;
                }
            }

            if (obj is null)
            {
                obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>)));
                ProtoReader.NoteObject(obj, reader);
            }

            return obj;
        }
        /// <summary>
        /// Writes a member-kicked body as field 1 LobbyId and field 2 MemberId, both strings, then
        /// field 3 NotificationId.
        /// </summary>
        private static void Write(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto), obj.GetType());
            var lobbyId = obj.LobbyId;
            if (!(lobbyId is null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(lobbyId, writer);
            }

            var memberId = obj.MemberId;
            // A null MemberId is left out; when present it is keyed 0x12 ((2 << 3) |
            // length-delimited).
            if (!(memberId is null))
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                ProtoWriter.WriteString(memberId, writer);
            }

            var notificationId = obj.NotificationId;
            // Field 3 with a varint wire type encodes as key byte 0x18, followed by the
            // NotificationId varint.
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(notificationId, writer);
        }
        /// <summary>
        /// Reads a member-kicked body by mapping fields 1 to 3 onto LobbyId, MemberId and
        /// NotificationId and skipping anything else.
        /// </summary>
        private static global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto Read(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto obj, ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                case 1:
                    if (obj is null)
                    {
                        obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    var readLobbyId = reader.ReadString();
                    if (!(readLobbyId is null))
                    {
                        obj.LobbyId = readLobbyId;
                    }

                    continue;
                case 2:
                    if (obj is null)
                    {
                        obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    // A null string result keeps any MemberId already on the instance.
                    var readMemberId = reader.ReadString();
                    if (!(readMemberId is null))
                    {
                        obj.MemberId = readMemberId;
                    }

                    continue;
                case 3:
                    if (obj is null)
                    {
                        obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    // A repeated field 3 overwrites NotificationId, so the last value wins.
                    obj.NotificationId = reader.ReadInt32();
                    continue;
                default:
                    if (obj is null)
                    {
                        obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    reader.SkipField();
                    break;
                }
            }

            // An empty body gives both strings null and NotificationId 0.
            if (obj is null)
            {
                obj = ((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)));
                ProtoReader.NoteObject(obj, reader);
            }

            return obj;
        }
        /// <summary>
        /// Writes a member-kicked envelope; the Body goes into a length-delimited field 1 through
        /// the member-kicked body Write.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto> obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>), obj.GetType());
            var body = obj.Body;
            if (!(body is null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(token, writer);
            }

        }
        /// <summary>
        /// Reads a member-kicked envelope, merging field 1 into any existing Body and leaving Body
        /// null when the field is absent.
        /// </summary>
        private static global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto> Read(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto> obj, ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                case 1:
                    if (obj is null)
                    {
                        obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    var body = obj.Body;
                    var token = ProtoReader.StartSubItem(reader);
                    body = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (!(body is null))
                    {
                        obj.Body = body;
                    }

                    continue;
                default:
                    if (obj is null)
                    {
                        obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>)));
                        ProtoReader.NoteObject(obj, reader);
                    }

                    reader.SkipField();
                    break;
                }
            }

            if (obj is null)
            {
                obj = ((global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>)));
                ProtoReader.NoteObject(obj, reader);
            }

            return obj;
        }
        /// <summary>
        /// Writes a member-left body with the same first three fields as the member-kicked body,
        /// followed by HostId at field 4.
        /// </summary>
        private static void Write(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberLeftNotificationDto obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberLeftNotificationDto))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.MemberLeftNotificationDto), obj.GetType());
            var lobbyId = obj.LobbyId;
            if (!(lobbyId is null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(lobbyId, writer);
            }

            var memberId = obj.MemberId;
            if (!(memberId is null))
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                ProtoWriter.WriteString(memberId, writer);
            }

            var notificationId = obj.NotificationId;
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(notificationId, writer);
            // HostId follows NotificationId so that fields stay in ascending order; a null HostId
            // is left out, and a present one is keyed 0x22 ((4 << 3) | length-delimited).
            var hostId = obj.HostId;
            if (!(hostId is null))
            {
                ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                ProtoWriter.WriteString(hostId, writer);
            }

        }
    }
