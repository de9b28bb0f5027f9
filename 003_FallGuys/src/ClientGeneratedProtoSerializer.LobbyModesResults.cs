/*
 * Converts result envelopes to and from the protobuf wire format with protobuf-net's ProtoReader
 * and ProtoWriter. Each envelope wraps one payload type: a private lobby config, a playlist show
 * config, a CMS show config, a preview lobby config, a debug lobby config or a leave-lobby
 * command. Every Write emits the Body as field 1 and the Error as field 2, each as a
 * length-delimited sub-message, and leaves out whichever is null. Every Read walks field headers
 * until the current message ends, builds the envelope lazily and hands nested payloads to the
 * matching Read overload. It always returns a non-null envelope, and at most one of Body or Error
 * is typically set by a well-formed message.
 */
using System;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist;
using FallGuys.Lobby.Protocol.Client.LeaveLobby;
using ProtoBuf;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
	
    /// <summary>
    /// Deserializes a Result envelope around a private lobby config by merging wire fields into the
    /// given instance, or into a fresh one if the caller passes null. Field 1 fills Body and field
    /// 2 fills Error; any other field is skipped. The return value is the object that holds the
    /// data, which differs from the argument when the argument was null, so callers must use the
    /// returned reference.
    /// </summary>
    static global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto> instance, ProtoReader source)
    {
        int fieldNumber;
        // ReadFieldHeader yields 0 once the current message or sub-item is exhausted, so the loop
        // stops at the end of this envelope without reading into the parent message's bytes.
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                // Field 1 carries the payload. Its wire tag is (1 << 3) | 2 = 10, the
                // length-delimited form that matches what the Write overloads emit.
                case 1:
                    // The envelope is created only when the first field arrives. This keeps a
                    // caller-supplied instance in place so repeated reads merge into it rather
                    // than replace it.
                    if(instance == null)
                    {
                        // GetUninitializedObject builds the object without running any constructor
                        // or field initializer, so Body and Error start as null until a field sets
                        // them.
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>));
                        // The new object is registered with the reader before any nested payload
                        // is read, so the reader's object tracking already holds it while its
                        // children are being deserialized.
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    // The current Body is passed into the nested Read so a second field-1
                    // occurrence merges into the existing payload, as protobuf merge rules
                    // require, instead of discarding earlier data.
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto tmpInstance = instance.Body;
                    // StartSubItem reads the length prefix and limits the reader to that many
                    // bytes, so the nested Read sees its own end-of-message when the sub-message
                    // is done.
                    SubItemToken token55 = ProtoReader.StartSubItem(source);
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto tmpValue55 = Read(tmpInstance, source);
                    // EndSubItem must pair with the token from StartSubItem. It checks the reader
                    // ended exactly at the sub-message boundary and restores the outer limit so
                    // this loop can read the next field.
                    ProtoReader.EndSubItem(token55, source);
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto value55 = tmpValue55;
                    // A null result leaves Body as it was rather than clearing it.
                    if(value55 != null)
                    {
                        instance.Body = value55;
                    }
                    break;
                // Field 2 carries the error description with tag (2 << 3) | 2 = 18, handled the
                // same way as the body through the ErrorDescription Read overload.
                case 2:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    // The existing Error is merged into, so a repeated field 2 accumulates into
                    // one ErrorDescription.
                    global::Catapult.Protocol.Internal.ErrorDescription tmpError = instance.Error;
                    SubItemToken token56 = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Internal.ErrorDescription tmpValue56 = Read(tmpError, source);
                    ProtoReader.EndSubItem(token56, source);
                    global::Catapult.Protocol.Internal.ErrorDescription value56 = tmpValue56;
                    if(value56 != null)
                    {
                        instance.Error = value56;
                    }
                    break;
                // Unknown field numbers still cause the envelope to be created, so a message that
                // holds only unrecognised fields yields an empty envelope and not null.
                default:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    // SkipField uses the wire type from the last header to step over the value,
                    // which lets newer senders add fields without breaking this reader.
                    source.SkipField();
                    break;
            }
        }
        // An empty message (zero bytes, or no fields before the end) never enters the loop body,
        // so the envelope is created here. This guarantees the method never returns null.
        if(instance == null)
        {
            global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>));
            ProtoReader.NoteObject(newInstance, source);
            instance = newInstance;
        }
        // The returned envelope may have both Body and Error null if the message carried neither
        // field.
        return instance;
    }
	
    /// <summary>
    /// Serializes a Result envelope around a playlist show config. The instance must be non-null
    /// because Body is read from it without a check. Fields are written in ascending order, Body
    /// then Error, and a null member is left out entirely rather than written as an empty
    /// sub-message.
    /// </summary>
    static void Write(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto> instance, ProtoWriter dest)
    {
        // Body is read once into a local, so the same reference is tested, passed to StartSubItem
        // and serialized.
        global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto body = instance.Body;
        if(body != null)
        {
            // The header is written before StartSubItem. A Body that encodes to 3 bytes appears on
            // the wire as tag byte 10, a length of 3, and then those 3 bytes.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            // StartSubItem receives the body object so the writer can track it while nested
            // writing happens. The returned token must be handed back to EndSubItem.
            SubItemToken token55 = global::ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            // EndSubItem completes the length-delimited block by recording the final byte length
            // of what the nested Write produced.
            global::ProtoBuf.ProtoWriter.EndSubItem(token55, dest);
        }
        // Error is written even when Body was also written. The envelope itself does not force the
        // two to be exclusive.
        global::Catapult.Protocol.Internal.ErrorDescription error = instance.Error;
        if(error != null)
        {
            // Tag 18 marks the error block. A reader that meets both tags 10 and 18 fills both
            // members.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            SubItemToken token56 = global::ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token56, dest);
        }
    }
	
    /// <summary>
    /// Reads the playlist show envelope with the same lazy-creation and merge rules as the private
    /// lobby reader. The returned reference, not the argument, holds the result when null was
    /// passed in.
    /// </summary>
    static global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto> instance, ProtoReader source)
    {
        int fieldNumber;
        // The loop ends when ReadFieldHeader returns 0 at the end of the enclosing length limit,
        // so fields may arrive in any order and still land in the right member.
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    // Merging into the existing Body means a caller-supplied envelope with a
                    // populated payload gets updated field by field and not replaced.
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto tmpInstance = instance.Body;
                    SubItemToken token55 = ProtoReader.StartSubItem(source);
                    // The call resolves to the PlaylistShowConfigDto Read overload by the argument
                    // type. It runs inside the sub-item limit set just above.
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto tmpValue55 = Read(tmpInstance, source);
                    ProtoReader.EndSubItem(token55, source);
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto value55 = tmpValue55;
                    if(value55 != null)
                    {
                        instance.Body = value55;
                    }
                    break;
                case 2:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription tmpError = instance.Error;
                    SubItemToken token56 = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Internal.ErrorDescription tmpValue56 = Read(tmpError, source);
                    ProtoReader.EndSubItem(token56, source);
                    global::Catapult.Protocol.Internal.ErrorDescription value56 = tmpValue56;
                    if(value56 != null)
                    {
                        instance.Error = value56;
                    }
                    break;
                // Unrecognised fields are consumed by SkipField, so their bytes never reach Body
                // or Error.
                default:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    source.SkipField();
                    break;
            }
        }
        // This fallback covers a zero-length envelope, for example one written by Write when both
        // Body and Error were null.
        if(instance == null)
        {
            global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>));
            ProtoReader.NoteObject(newInstance, source);
            instance = newInstance;
        }
        return instance;
    }
	
    /// <summary>
    /// Serializes a Result envelope around a CMS show config: Body as field 1, then Error as field
    /// 2, each length-prefixed and each left out when null. A null instance is not handled and
    /// fails on the first member access.
    /// </summary>
    static void Write(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto> instance, ProtoWriter dest)
    {
        global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto body = instance.Body;
        if(body != null)
        {
            // The length-delimited wire type is needed because the payload is a nested message
            // whose size is only known once it has been written.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            SubItemToken token55 = global::ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token55, dest);
        }
        global::Catapult.Protocol.Internal.ErrorDescription error = instance.Error;
        // A null Error adds no bytes, so a successful result costs only the body block on the
        // wire.
        if(error != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            SubItemToken token56 = global::ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token56, dest);
        }
    }
	
    /// <summary>
    /// Reads a CMS show envelope field by field. It creates the envelope through
    /// GetUninitializedObject on first need, so no constructor logic runs, and never returns null.
    /// </summary>
    static global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto> instance, ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    // An existing Body is reused as the merge target. If it is null, the nested
                    // Read creates a new payload itself.
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto tmpInstance = instance.Body;
                    SubItemToken token55 = ProtoReader.StartSubItem(source);
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto tmpValue55 = Read(tmpInstance, source);
                    ProtoReader.EndSubItem(token55, source);
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto value55 = tmpValue55;
                    if(value55 != null)
                    {
                        instance.Body = value55;
                    }
                    break;
                // Error handling mirrors the body case: the nested ErrorDescription is bounded by
                // its own sub-item token and is only assigned when non-null.
                case 2:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription tmpError = instance.Error;
                    SubItemToken token56 = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Internal.ErrorDescription tmpValue56 = Read(tmpError, source);
                    ProtoReader.EndSubItem(token56, source);
                    global::Catapult.Protocol.Internal.ErrorDescription value56 = tmpValue56;
                    if(value56 != null)
                    {
                        instance.Error = value56;
                    }
                    break;
                default:
                    // Creating the envelope before skipping keeps the rule that any field read,
                    // known or not, produces a non-null result.
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    source.SkipField();
                    break;
            }
        }
        // Reached with a null instance only when no field header was seen at all.
        if(instance == null)
        {
            global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>));
            ProtoReader.NoteObject(newInstance, source);
            instance = newInstance;
        }
        return instance;
    }
	
    /// <summary>
    /// Serializes a Result envelope around a preview lobby config using the same two-field layout
    /// as the other Write overloads, so any of the Read overloads of matching payload type can
    /// round-trip it.
    /// </summary>
    static void Write(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto> instance, ProtoWriter dest)
    {
        global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto body = instance.Body;
        // Skipping a null Body leaves field 1 absent, which the reader treats as no payload and
        // leaves its Body as it was.
        if(body != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            SubItemToken token55 = global::ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token55, dest);
        }
        global::Catapult.Protocol.Internal.ErrorDescription error = instance.Error;
        // The error block follows the body block, and tokens are never interleaved: each
        // StartSubItem is closed before the next begins.
        if(error != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            SubItemToken token56 = global::ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token56, dest);
        }
    }
	
    /// <summary>
    /// Reads a preview lobby envelope. Body merges into any existing payload, Error merges into any
    /// existing description, and all other fields are skipped.
    /// </summary>
    static global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto> instance, ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    // Reading the old Body first lets the nested Read update it in place when the
                    // caller supplied a pre-filled envelope.
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto tmpInstance = instance.Body;
                    SubItemToken token55 = ProtoReader.StartSubItem(source);
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto tmpValue55 = Read(tmpInstance, source);
                    ProtoReader.EndSubItem(token55, source);
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto value55 = tmpValue55;
                    if(value55 != null)
                    {
                        instance.Body = value55;
                    }
                    break;
                case 2:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription tmpError = instance.Error;
                    SubItemToken token56 = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Internal.ErrorDescription tmpValue56 = Read(tmpError, source);
                    ProtoReader.EndSubItem(token56, source);
                    global::Catapult.Protocol.Internal.ErrorDescription value56 = tmpValue56;
                    // A nested Read that yields null, which the shown reads never do for non-empty
                    // input, would leave the previous Error untouched.
                    if(value56 != null)
                    {
                        instance.Error = value56;
                    }
                    break;
                default:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    source.SkipField();
                    break;
            }
        }
        // The envelope is always materialised before returning, so downstream code can test Body
        // and Error without first checking the envelope for null.
        if(instance == null)
        {
            global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>));
            ProtoReader.NoteObject(newInstance, source);
            instance = newInstance;
        }
        return instance;
    }
	
    /// <summary>
    /// Serializes a Result envelope around a debug lobby config. Members are written as field 1 and
    /// field 2 in that order, and each is omitted when null.
    /// </summary>
    static void Write(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto> instance, ProtoWriter dest)
    {
        global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto body = instance.Body;
        if(body != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            SubItemToken token55 = global::ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            // Dispatches to the DebugLobbyConfigDto Write overload by static type. Its output
            // becomes the contents of the length-delimited block opened above.
            Write(body, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token55, dest);
        }
        global::Catapult.Protocol.Internal.ErrorDescription error = instance.Error;
        if(error != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            SubItemToken token56 = global::ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token56, dest);
        }
    }
	
    /// <summary>
    /// Reads a debug lobby envelope from the current message or sub-item, merging into the passed
    /// instance when one is given and creating one otherwise.
    /// </summary>
    static global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto> instance, ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto tmpInstance = instance.Body;
                    SubItemToken token55 = ProtoReader.StartSubItem(source);
                    // The nested read is bounded by the token from StartSubItem, so a truncated or
                    // overlong payload is caught at EndSubItem rather than spilling into the next
                    // field.
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto tmpValue55 = Read(tmpInstance, source);
                    ProtoReader.EndSubItem(token55, source);
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto value55 = tmpValue55;
                    if(value55 != null)
                    {
                        instance.Body = value55;
                    }
                    break;
                case 2:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription tmpError = instance.Error;
                    SubItemToken token56 = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Internal.ErrorDescription tmpValue56 = Read(tmpError, source);
                    ProtoReader.EndSubItem(token56, source);
                    global::Catapult.Protocol.Internal.ErrorDescription value56 = tmpValue56;
                    if(value56 != null)
                    {
                        instance.Error = value56;
                    }
                    break;
                // Field numbers other than 1 and 2 are tolerated and discarded, so the envelope
                // reads the same whatever extra fields the sender adds.
                default:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    source.SkipField();
                    break;
            }
        }
        // Ensures a non-null return for an envelope with no fields.
        if(instance == null)
        {
            global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>));
            ProtoReader.NoteObject(newInstance, source);
            instance = newInstance;
        }
        return instance;
    }
	
    /// <summary>
    /// Serializes a Result envelope around a leave-lobby command with the same field-1 body and
    /// field-2 error layout. The instance must not be null.
    /// </summary>
    static void Write(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand> instance, ProtoWriter dest)
    {
        global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand body = instance.Body;
        if(body != null)
        {
            // Even a command whose own serialization is zero bytes is still emitted as tag 10
            // followed by length 0, so the reader can tell a present-but-empty body from an absent
            // one.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            SubItemToken token55 = global::ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token55, dest);
        }
        global::Catapult.Protocol.Internal.ErrorDescription error = instance.Error;
        // Error is independent of Body here too. Both, one or neither may be written.
        if(error != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            SubItemToken token56 = global::ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token56, dest);
        }
    }
	
    /// <summary>
    /// Reads a leave-lobby envelope, lazily creating it, merging Body and Error from fields 1 and
    /// 2, skipping the rest and always returning a non-null object.
    /// </summary>
    static global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand> instance, ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch(fieldNumber)
            {
                case 1:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand tmpInstance = instance.Body;
                    SubItemToken token55 = ProtoReader.StartSubItem(source);
                    // The LeaveLobbyCommand Read overload receives the current Body, if any, as
                    // its merge target and reads only up to the sub-item boundary.
                    global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand tmpValue55 = Read(tmpInstance, source);
                    ProtoReader.EndSubItem(token55, source);
                    global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand value55 = tmpValue55;
                    if(value55 != null)
                    {
                        instance.Body = value55;
                    }
                    break;
                case 2:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription tmpError = instance.Error;
                    SubItemToken token56 = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Internal.ErrorDescription tmpValue56 = Read(tmpError, source);
                    ProtoReader.EndSubItem(token56, source);
                    global::Catapult.Protocol.Internal.ErrorDescription value56 = tmpValue56;
                    if(value56 != null)
                    {
                        instance.Error = value56;
                    }
                    break;
                // The envelope is created here as well, so an input holding only unknown fields
                // still returns a usable, empty envelope.
                default:
                    if(instance == null)
                    {
                        global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>));
                        ProtoReader.NoteObject(newInstance, source);
                        instance = newInstance;
                    }
                    source.SkipField();
                    break;
            }
        }
        // Empty input falls through the loop untouched and is turned into an uninitialised
        // envelope here.
        if(instance == null)
        {
            global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand> newInstance = (global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>));
            ProtoReader.NoteObject(newInstance, source);
            instance = newInstance;
        }
        // Callers receive either the instance they passed in, now updated, or a newly created one.
        // Both Body and Error may be null if neither field was present.
        return instance;
    }
}
