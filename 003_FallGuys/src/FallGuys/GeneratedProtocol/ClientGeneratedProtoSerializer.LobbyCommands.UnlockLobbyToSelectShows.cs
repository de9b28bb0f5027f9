/*
 * Converts three lobby commands and one lobby notification to and from the protobuf wire format,
 * along with a Message envelope for each that carries the body as field 1. Every Write overload
 * checks the exact runtime type, then emits a header and a value for each field that has something
 * to send. Each envelope Write nests its body's Write between StartSubItem and EndSubItem so the
 * body gets a length prefix. Every Read overload loops over field headers until the reader reports
 * 0, dispatches on the field number, merges into the object passed in or creates one on demand,
 * and skips unknown fields. Overloads reach each other by the static type of the argument, and no
 * state is shared between calls apart from the writer or reader that is passed through.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using ProtoBuf;
using ProtoBuf.Serializers;
    public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Emits at most one field: LobbyId as field 1, length-delimited. For LobbyId "ab" the
        /// output is the header byte (1 &lt;&lt; 3) | 2 = 0x0A, the length byte 2, then the two
        /// UTF-8 bytes, for 4 bytes in total. The envelope Write below relies on this output for
        /// its length prefix.
        /// </summary>
        private static void Write(global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand value, ProtoBuf.ProtoWriter writer)
        {
            // Only the exact type is accepted. A subclass would carry fields this writer never
            // emits, so it throws rather than silently dropping them.
            if(object.ReferenceEquals(value.GetType(), typeof(global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand)) == false) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand), value.GetType());
            {
                // The property is read once into a local, so the null test and the write see the
                // same value even if the getter computes it.
                string lobbyId = value.LobbyId;
                // A null LobbyId writes no field at all. On read the property is then left as it
                // was, so null and "absent" are the same on the wire.
                if(lobbyId != null)
                {
                    // The header has to come before the value. WireType.String means
                    // length-delimited, the same wire type protobuf uses for nested messages, so a
                    // reader tells them apart only by the field number.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    // The string goes out as a varint byte count followed by its UTF-8 bytes, so
                    // the prefix counts bytes rather than characters. A two-byte character such as
                    // "é" gives a prefix of 2.
                    ProtoBuf.ProtoWriter.WriteString(lobbyId, writer);
                }
            }
        }
        /// <summary>
        /// Merges into the given value when it is not null, so fields missing from the input keep
        /// their existing values. When it is null, an object is created only once a field arrives,
        /// or at the end.
        /// </summary>
        private static global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand Read(global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand value, ProtoBuf.ProtoReader reader)
        {
            // Holds the field number of the header just read. It is declared outside the loop
            // because the while condition both assigns and tests it.
            int field;
            // ReadFieldHeader returns 0 at the end of the input, or at the end of the current
            // sub-item when this runs nested inside an envelope, and that ends the loop.
            while((field = reader.ReadFieldHeader()) > 0)
            {
                // Dispatch uses only the field number. Field 1 is the only one this type reads,
                // and every other number falls to the default branch.
                switch(field)
                {
                    // Field 1 is LobbyId. If it appears more than once in the input, each read
                    // overwrites the last, so the final occurrence wins.
                    case 1:
                    // GetUninitializedObject skips the constructor, so field initializers and
                    // constructor defaults are not applied to objects created here. Properties
                    // that are absent from the input stay at their zero or null defaults.
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand created = (global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand));
                        // The new object is registered with the reader before its fields are
                        // filled, which keeps the reader's object tracking consistent for nested
                        // reads.
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // ReadString consumes the length prefix and exactly that many bytes, which
                    // leaves the reader at the next header.
                    string lobbyId = reader.ReadString();
                    // The guard means LobbyId changes only when a non-null string comes back, so a
                    // merge target keeps its value otherwise.
                    if(lobbyId != null)
                    {
                        value.LobbyId = lobbyId;
                    }
                    break;
                    // Unknown field numbers are consumed and ignored. This lets newer senders add
                    // fields without breaking this reader, and the object is still created so the
                    // caller never gets null back.
                    default:
                    // The object is created even when only unknown fields arrive, so the result of
                    // reading such input is a real object and not a null.
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand created = (global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // SkipField uses the wire type from the header just read to decide how many
                    // bytes to step over, whether that is a varint, a fixed width or a length
                    // prefix.
                    reader.SkipField();
                    break;
                }
            }
            // Empty input, where the first header read returns 0, still yields a fresh,
            // uninitialized object rather than null.
            if(value == null)
            {
                global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand created = (global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            // This is the caller's own instance when one was passed in, and otherwise the object
            // created above. In both cases the result is not null.
            return value;
        }
        /// <summary>
        /// The envelope wraps the command as field 1, length-prefixed. A null Body writes an empty
        /// envelope, which reads back with Body left unset.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand> value, ProtoBuf.ProtoWriter writer)
        {
            // Message<UnlockLobbyCommand> is a closed generic type with a single Type object, so
            // the reference comparison matches only that exact envelope type and rejects anything
            // derived from it.
            if(object.ReferenceEquals(value.GetType(), typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>)) == false) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>), value.GetType());
            {
                // Body is read once so the null check and the nested write use the same instance.
                global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand body = value.Body;
                if(body != null)
                {
                    // The envelope has no field besides Body, so a null Body produces zero bytes
                    // for the whole envelope.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    // StartSubItem and EndSubItem must stay paired around the nested write,
                    // because the length prefix is settled at EndSubItem.
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                    // Overload resolution picks the UnlockLobbyCommand Write from the static type
                    // of body. For a body with LobbyId "ab" the sub-item is 4 bytes, so the
                    // envelope is 0x0A, the length 4, then those 4 bytes, for 6 bytes in total.
                    Write(body, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        /// <summary>
        /// Reads an envelope by delegating field 1 to the UnlockLobbyCommand Read. It follows the
        /// same merge-or-create rules as that method, one level up.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand> value, ProtoBuf.ProtoReader reader)
        {
            int field;
            while((field = reader.ReadFieldHeader()) > 0)
            {
                switch(field)
                {
                    // Field 1 holds the length-prefixed body. A repeated field 1 is merged into
                    // the same Body rather than replacing it, because each pass hands the current
                    // Body down.
                    case 1:
                    if(value == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand> created = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Any existing Body is passed down so the nested read merges into it instead
                    // of replacing it.
                    global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand existingBody = value.Body;
                    // The reader is limited to the sub-item's length until EndSubItem, so the
                    // nested loop stops at the end of the body and not at the end of the whole
                    // stream.
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Calls the UnlockLobbyCommand Read, which stops at the sub-item's end because
                    // ReadFieldHeader returns 0 there.
                    global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand readBody = Read(existingBody, reader);
                    // EndSubItem has to pair with the StartSubItem above. It restores the outer
                    // read limit so the envelope loop can continue past the body.
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand body = readBody;
                    // The nested Read never returns null, so this assigns the merged or newly
                    // created body.
                    if(body != null)
                    {
                        value.Body = body;
                    }
                    break;
                    default:
                    if(value == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand> created = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Unknown envelope fields are stepped over the same way as in the body reader,
                    // so extra fields in the envelope do not disturb Body.
                    reader.SkipField();
                    break;
                }
            }
            if(value == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand> created = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            // Returns the merged envelope, or a newly created one whose Body stays unset if field
            // 1 never arrived.
            return value;
        }
        /// <summary>
        /// Writes up to five fields in the order 1 to 5: LobbyId and ShowId as strings, the debug
        /// config as nested field 3, LobbyType as a varint in field 4, and the private config as
        /// nested field 5. The Read below accepts these fields in any order.
        /// </summary>
        private static void Write(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand value, ProtoBuf.ProtoWriter writer)
        {
            if(object.ReferenceEquals(value.GetType(), typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand)) == false) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand), value.GetType());
            {
                // LobbyId is handled exactly as in the other commands: it is omitted when null.
                string lobbyId = value.LobbyId;
                if(lobbyId != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(lobbyId, writer);
                }
            }
            {
                // ShowId uses field 2 and follows the same null rule as LobbyId. Its header byte
                // is (2 << 3) | 2 = 0x12.
                string showId = value.ShowId;
                if(showId != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(showId, writer);
                }
            }
            {
                // Optional debug config goes in field 3 as a nested message and is omitted when
                // null.
                global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug.DebugLobbyConfigDto debugConfig = value.DebugLobbyConfig;
                // When the config is present, its bytes are framed as a length-prefixed sub-item
                // so the reader can find where the nested message ends.
                if(debugConfig != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(debugConfig, writer);
                    // Resolves to the DebugLobbyConfigDto Write overload, based on the declared
                    // type of debugConfig.
                    Write(debugConfig, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
            {
                // LobbyType is written even when it is 0, unlike the reference-typed fields, so
                // the receiver always sees an explicit value.
                global::FallGuys.Lobby.Protocol.Client.LobbyType lobbyType = value.LobbyType;
                // The enum travels as its int value. A negative value is encoded as a 10-byte
                // varint by the protobuf rules for int32.
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
                // For an enum whose int value is 2, this writes the header byte (4 << 3) | 0 =
                // 0x20 and then 0x02, which is 2 bytes.
                ProtoBuf.ProtoWriter.WriteInt32((int)lobbyType, writer);
            }
            {
                // Optional private config goes in field 5 as a nested message and is omitted when
                // null.
                global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto privateConfig = value.PrivateLobbyConfig;
                if(privateConfig != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(privateConfig, writer);
                    // Resolves to the PrivateLobbyConfigDto Write overload. The StartSubItem and
                    // EndSubItem around it keep the same pairing rule as for field 3.
                    Write(privateConfig, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        /// <summary>
        /// Reads a SelectNextShowCommand field by field in whatever order the input uses, merging
        /// into value. Fields 3 and 5 are read through the config DTOs' own Read overloads, each
        /// limited to its sub-item.
        /// </summary>
        private static global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand Read(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand value, ProtoBuf.ProtoReader reader)
        {
            int field;
            while((field = reader.ReadFieldHeader()) > 0)
            {
                switch(field)
                {
                    case 1:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand created = (global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // stringValue is shared by cases 1 and 2, since all switch sections share one
                    // scope. It is declared here and reassigned in case 2.
                    string stringValue = reader.ReadString();
                    if(stringValue != null)
                    {
                        // As with the other string fields, a later duplicate of field 1 overwrites
                        // the earlier one.
                        value.LobbyId = stringValue;
                    }
                    break;
                    case 2:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand created = (global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Reuses the local from case 1 for ShowId. Case 1 may not have run, but that
                    // is fine because the variable is assigned right here before it is used.
                    stringValue = reader.ReadString();
                    if(stringValue != null)
                    {
                        // ShowId is updated only when a non-null string was read, so on a merge an
                        // existing ShowId survives input that lacks field 2.
                        value.ShowId = stringValue;
                    }
                    break;
                    case 3:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand created = (global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The current debug config is handed to the nested Read, so a second field 3,
                    // or a merge into an existing command, adds to the existing object instead of
                    // discarding it.
                    global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug.DebugLobbyConfigDto existingDebugConfig = value.DebugLobbyConfig;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Resolves to the DebugLobbyConfigDto Read. The sub-item limit set just above
                    // keeps it from reading into fields 4 or 5.
                    global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug.DebugLobbyConfigDto readDebugConfig = Read(existingDebugConfig, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug.DebugLobbyConfigDto debugConfig = readDebugConfig;
                    if(debugConfig != null)
                    {
                        // DebugLobbyConfig is set to the object returned by the nested Read, which
                        // is the same instance when one already existed.
                        value.DebugLobbyConfig = debugConfig;
                    }
                    break;
                    case 4:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand created = (global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The int is cast without a range check, so a number the enum does not define
                    // is stored as is.
                    global::FallGuys.Lobby.Protocol.Client.LobbyType lobbyType = (global::FallGuys.Lobby.Protocol.Client.LobbyType)reader.ReadInt32();
                    // When field 4 is absent, LobbyType keeps its prior value on a merge, or the
                    // enum's zero value on a newly created object. A later duplicate of field 4
                    // overwrites an earlier one.
                    value.LobbyType = lobbyType;
                    break;
                    case 5:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand created = (global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto existingPrivateConfig = value.PrivateLobbyConfig;
                    // This reuses the token variable declared in case 3, since all switch sections
                    // share one scope. Declaring it again here would not compile.
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Resolves to the PrivateLobbyConfigDto Read and merges into the existing
                    // private config, if there is one, in the same way as the debug config in case
                    // 3.
                    global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto readPrivateConfig = Read(existingPrivateConfig, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto privateConfig = readPrivateConfig;
                    if(privateConfig != null)
                    {
                        // The private config is set from the nested result under the same guard as
                        // the other nested fields.
                        value.PrivateLobbyConfig = privateConfig;
                    }
                    break;
                    default:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand created = (global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Any field number other than 1 to 5 is consumed here, so the next loop pass
                    // starts on a fresh header.
                    reader.SkipField();
                    break;
                }
            }
            if(value == null)
            {
                global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand created = (global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            // The returned command is not null, even for empty input.
            return value;
        }
        /// <summary>
        /// The envelope Write for SelectNextShowCommand: the body goes in field 1, length-prefixed,
        /// and the field is omitted when Body is null.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand> value, ProtoBuf.ProtoWriter writer)
        {
            if(object.ReferenceEquals(value.GetType(), typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>)) == false) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>), value.GetType());
            {
                global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand body = value.Body;
                if(body != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                    // Resolves to the SelectNextShowCommand Write, so the body's five fields,
                    // including any nested configs, end up inside this single length prefix.
                    Write(body, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        /// <summary>
        /// Reads the SelectNextShowCommand envelope with the same merge-or-create pattern,
        /// delegating field 1 to the command's Read inside a sub-item.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand> value, ProtoBuf.ProtoReader reader)
        {
            int field;
            while((field = reader.ReadFieldHeader()) > 0)
            {
                switch(field)
                {
                    case 1:
                    if(value == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand> created = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand existingBody = value.Body;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The existing Body is merged into, so config objects already attached to it
                    // are passed down to their own nested reads as well.
                    global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand readBody = Read(existingBody, reader);
                    // Restores the envelope's read limit after the body. Any envelope fields that
                    // follow are then read by the outer loop.
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand body = readBody;
                    if(body != null)
                    {
                        value.Body = body;
                    }
                    break;
                    default:
                    if(value == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand> created = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Unknown envelope fields are consumed and dropped.
                    reader.SkipField();
                    break;
                }
            }
            if(value == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand> created = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            // Returns a non-null envelope. Body is set only if field 1 was present in the input.
            return value;
        }
        /// <summary>
        /// Writes LobbyId as field 1 and each entry of ShowIds as its own field 2. For ShowIds
        /// ["x", "y"] the list part is 0x12, 1, 'x', 0x12, 1, 'y', which is 6 bytes.
        /// </summary>
        private static void Write(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand value, ProtoBuf.ProtoWriter writer)
        {
            if(object.ReferenceEquals(value.GetType(), typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand)) == false) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand), value.GetType());
            {
                // A null LobbyId is left out, as in the other commands.
                string lobbyId = value.LobbyId;
                if(lobbyId != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(lobbyId, writer);
                }
            }
            {
                // ShowIds is written as repeated field 2, one header per item, and is not packed.
                // A null or empty list writes nothing, so the reader cannot tell the two apart.
                List<string> showIds = value.ShowIds;
                if(showIds != null)
                {
                    // Items go out in list order, and the reader appends them in the same order.
                    foreach(string showId in showIds)
                    {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                        // Each entry gets its own header, which is why the reader can collect
                        // entries one header at a time and why duplicates survive a round trip.
                        ProtoBuf.ProtoWriter.WriteString(showId, writer);
                    }
                }
            }
        }
        /// <summary>
        /// Reads a SelectShowsCommand, appending field 2 strings to ShowIds in the order they
        /// arrive. Field 1 follows the usual last-one-wins rule.
        /// </summary>
        private static global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand Read(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand value, ProtoBuf.ProtoReader reader)
        {
            int field;
            while((field = reader.ReadFieldHeader()) > 0)
            {
                switch(field)
                {
                    case 1:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand created = (global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The local name lobbyId is scoped to the whole switch block, and case 2 does
                    // not reuse it.
                    string lobbyId = reader.ReadString();
                    if(lobbyId != null)
                    {
                        // A non-null string read from field 1 replaces any existing LobbyId.
                        value.LobbyId = lobbyId;
                    }
                    break;
                    case 2:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand created = (global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Read items are appended to any list already on the object, not swapped in
                    // for it. Reading the same bytes into an existing command therefore
                    // accumulates entries, so [a] merged with input [b, c] gives [a, b, c].
                    List<string> showIds = value.ShowIds;
                    // Keeps the original list reference so that, after the loop, the code can tell
                    // whether a new list was made here.
                    List<string> newShowIds = showIds;
                    if(showIds == null)
                    {
                        // A list is created only when the property was null, which is the case for
                        // objects newly made by GetUninitializedObject.
                        showIds = new List<string>();
                    }
                    // Consecutive entries with the same field number are read in one pass.
                    // TryReadFieldHeader consumes the next header only when it matches, and
                    // otherwise leaves it for the outer loop.
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        // Entries are added without checking for duplicates, so ["a", "a"] on the
                        // wire stays ["a", "a"].
                        showIds.Add(reader.ReadString());
                    } while(reader.TryReadFieldHeader(fieldNumber));
                    // The property is assigned only when a new list had to be created. An existing
                    // list was already changed in place.
                    newShowIds = ReferenceEquals(newShowIds, showIds) ? null : showIds;
                    if(newShowIds != null)
                    {
                        // Assigns the newly created list. When the list already existed, the same
                        // reference was changed in place and needs no assignment.
                        value.ShowIds = newShowIds;
                    }
                    break;
                    default:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand created = (global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Unknown fields are skipped. A field 2 that comes after an unknown field is
                    // still appended, through another pass of case 2.
                    reader.SkipField();
                    break;
                }
            }
            if(value == null)
            {
                global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand created = (global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            // Returns the command. ShowIds stays null if field 2 never appeared and the object
            // started with a null list.
            return value;
        }
        /// <summary>
        /// The envelope Write for SelectShowsCommand, with the same field 1 layout as the other
        /// envelopes.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand> value, ProtoBuf.ProtoWriter writer)
        {
            if(object.ReferenceEquals(value.GetType(), typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>)) == false) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>), value.GetType());
            {
                global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand body = value.Body;
                if(body != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                    // Resolves to the SelectShowsCommand Write. Every field 2 entry it writes
                    // falls inside this envelope's single length prefix.
                    Write(body, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        /// <summary>
        /// Reads the SelectShowsCommand envelope and delegates field 1 to the command's Read within
        /// a sub-item.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand> value, ProtoBuf.ProtoReader reader)
        {
            int field;
            while((field = reader.ReadFieldHeader()) > 0)
            {
                switch(field)
                {
                    case 1:
                    if(value == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand> created = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand existingBody = value.Body;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Because the existing Body is passed down, its ShowIds list is appended to
                    // rather than rebuilt, so a merge grows the list.
                    global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand readBody = Read(existingBody, reader);
                    // Restores the outer limit once the body has been read.
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand body = readBody;
                    if(body != null)
                    {
                        value.Body = body;
                    }
                    break;
                    default:
                    if(value == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand> created = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Unknown envelope fields are skipped.
                    reader.SkipField();
                    break;
                }
            }
            if(value == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand> created = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            // The result is not null. Body is set only if field 1 arrived.
            return value;
        }
        /// <summary>
        /// Writes LobbyId as field 1 when it is not null, and NotificationId as field 2 every time.
        /// </summary>
        private static void Write(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto value, ProtoBuf.ProtoWriter writer)
        {
            if(object.ReferenceEquals(value.GetType(), typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto)) == false) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto), value.GetType());
            {
                // LobbyId follows the same omit-when-null rule as the commands.
                string lobbyId = value.LobbyId;
                if(lobbyId != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(lobbyId, writer);
                }
            }
            {
                // NotificationId is always written, including 0. With a value of 5 it takes 2
                // bytes: one header byte for field 2 as a varint, and one value byte.
                int notificationId = value.NotificationId;
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
                // WriteInt32 sign-extends negative values, so an id of -1 takes 10 value bytes
                // plus 1 header byte, 11 bytes in total.
                ProtoBuf.ProtoWriter.WriteInt32(notificationId, writer);
            }
        }
        /// <summary>
        /// Reads the notification. Field 1 is set only from a non-null string, field 2 from each
        /// occurrence, and anything else is skipped.
        /// </summary>
        private static global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto Read(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto value, ProtoBuf.ProtoReader reader)
        {
            int field;
            while((field = reader.ReadFieldHeader()) > 0)
            {
                switch(field)
                {
                    case 1:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto created = (global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // ReadString consumes the whole length-delimited value before the guard
                    // decides whether to assign it.
                    string lobbyId = reader.ReadString();
                    if(lobbyId != null)
                    {
                        value.LobbyId = lobbyId;
                    }
                    break;
                    case 2:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto created = (global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The field is assigned unconditionally, so a later duplicate of field 2 in
                    // the same input wins.
                    int notificationId = reader.ReadInt32();
                    // If field 2 never arrives, NotificationId stays at its prior value on a
                    // merge, or 0 on a newly created object.
                    value.NotificationId = notificationId;
                    break;
                    default:
                    if(value == null)
                    {
                        global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto created = (global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Unknown fields are skipped so the loop can go on to the next header.
                    reader.SkipField();
                    break;
                }
            }
            if(value == null)
            {
                global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto created = (global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            // Returns a non-null notification, including when the input was empty.
            return value;
        }
        /// <summary>
        /// The envelope for the cleared-lobby notice follows the same layout as the other
        /// envelopes, with the body in field 1, length-prefixed, and omitted when null.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto> value, ProtoBuf.ProtoWriter writer)
        {
            // Only the exact closed generic envelope type passes. A type derived from it throws
            // before any bytes are written.
            if(object.ReferenceEquals(value.GetType(), typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>)) == false) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>), value.GetType());
            {
                global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto body = value.Body;
                if(body != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                    // Resolves to the LobbyClearedNotificationDto Write. Because NotificationId is
                    // written every time, a non-null body produces at least 2 bytes inside the
                    // prefix.
                    Write(body, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
    }
