/*
 * Pairs of static Write and Read overloads encode and decode lobby messages in protobuf wire
 * format through protobuf-net's ProtoWriter and ProtoReader, one pair per type. Enums such as
 * LobbyMemberRole, LobbyMemberStatus, LobbyState and ShowRole are written as a varint in field 1.
 * Each Message<T> wrapper puts its Body in field 1, either as that varint or, for class bodies, as
 * a length-prefixed sub-message produced by the body's own Write overload. Readers loop over field
 * headers until none are left, create the target lazily without running constructors, skip unknown
 * field numbers, and merge nested sub-messages into any instance already present. Overload
 * resolution on the static parameter type links a wrapper's Write or Read to the body's, and every
 * nested call is bracketed by StartSubItem and EndSubItem so the length prefixes match the bytes
 * between them.
 */
using Catapult.Modules.Items.Protocol;
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.Services.Login.Protocol.Client;
using FallGuys.Gateway.Protocol.Client;
using FallGuys.Match.Protocol.Client;
using FallGuys.Player.Protocol.Client;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist;
using FallGuys.Lobby.Protocol.Common;
using FallGuys.Lobby.Protocol.Common.Lobbies;
using FallGuys.Store.Protocol.Client;
using ProtoBuf;
using ProtoBuf.Meta;
using System;

/// <Summary>Class which encapsulates code for serialization of generated types, for AOT support.
/// </Summary>
public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Serializes the wrapper as a single length-delimited field 1 holding the LobbyMemberDto body,
    /// or as no fields at all when the body is null.
    /// </summary>
    private static void Write(Message<LobbyMemberDto> obj, ProtoBuf.ProtoWriter dest)
    {
        // Requires the exact runtime type, so a subclass of the wrapper is rejected rather than
        // silently losing its extra members; a null obj fails earlier, because GetType on a null
        // reference throws.
        if (obj.GetType() != typeof(Message<LobbyMemberDto>))
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<LobbyMemberDto>), obj.GetType());
        LobbyMemberDto msg = obj.Body;
        // With a null body nothing is written, so the wrapper becomes an empty message, and
        // reading it back yields a wrapper whose Body was never assigned.
        if (msg == null)
            return;
        // Field 1 with wire type String gives the header byte (1 << 3) | 2 = 0x0A, announcing a
        // length prefix before the nested bytes.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        // The token returned here must be handed to EndSubItem after the body is written, which is
        // what lets the writer fill in the sub-message length; skipping that call leaves the
        // length prefix wrong.
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(msg, dest);
        Write(msg, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    /// <summary>
    /// Decodes a wrapper, merging into obj when the caller supplies one and otherwise creating a
    /// new instance; the result is never null, because an instance is created at the end even when
    /// the input has no fields.
    /// </summary>
    private static Message<LobbyMemberDto> Read(Message<LobbyMemberDto> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop without consuming bytes that belong to an enclosing message.
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    // The instance is created before skipping so that even a message made only of
                    // unknown fields produces a wrapper and registers it with the reader.
                    if (obj == null)
                    {
                        // GetUninitializedObject creates the instance without running any
                        // constructor, so fields keep their default values until a recognized
                        // field assigns them.
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyMemberDto>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<LobbyMemberDto>)o;
                    }
                    // Unknown field numbers are skipped according to their wire type, which lets
                    // newer senders add fields without breaking this reader.
                    source.SkipField();
                    continue;
                case 1:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyMemberDto>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<LobbyMemberDto>)o;
                    }
                    // The current body is passed down so a repeated field 1 merges into the
                    // existing LobbyMemberDto instead of replacing it, following protobuf merge
                    // rules.
                    LobbyMemberDto body = obj.Body;
                    ProtoBuf.SubItemToken tmp0token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // The LobbyMemberDto overload of Read is chosen by the static type of body,
                    // and it only sees the bytes inside the sub-item opened just above.
                    LobbyMemberDto tmp0result = Read(body, source);
                    ProtoBuf.ProtoReader.EndSubItem(tmp0token, source);
                    LobbyMemberDto tmp0Value = tmp0result;
                    // Body is overwritten only when the nested read returned an instance, so a
                    // null result keeps whatever Body already held.
                    if (tmp0Value != null)
                    {
                        obj.Body = tmp0Value;
                    }
                    continue;
            }
            
        }
        // Covers an input with no fields at all, for example a zero-length sub-message, so the
        // caller still receives a wrapper rather than null.
        if (obj == null)
        {
            object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyMemberDto>));
            ProtoBuf.ProtoReader.NoteObject(o, source);
            obj = (Message<LobbyMemberDto>)o;
        }
        return obj;
    }
    /// <summary>
    /// Writes a bare enum as a one-field message; as an example, a value of 2 becomes the bytes
    /// 0x08 0x02, and a negative value takes the ten-byte varint form that protobuf uses for
    /// negative int32.
    /// </summary>
    private static void Write(LobbyMemberRole obj, ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)obj, dest);
        
    }
    /// <summary>
    /// Ignores obj and reads only the varint value with no loop over field headers, so the reader
    /// must already be positioned after a field header whose wire type allows ReadInt32.
    /// </summary>
    private static LobbyMemberRole Read(LobbyMemberRole obj, ProtoBuf.ProtoReader source)
    {
        return (LobbyMemberRole)source.ReadInt32();
    }
    /// <summary>
    /// Unlike the class-body wrappers, this always emits field 1, even when Body is the enum's zero
    /// value, so such a message is never empty on the wire.
    /// </summary>
    private static void Write(Message<LobbyMemberRole> obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Message<LobbyMemberRole>))
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<LobbyMemberRole>), obj.GetType());
        // The cast to int is written as a varint with header 0x08 (field 1, wire type Variant),
        // matching the bare LobbyMemberRole Write.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)obj.Body, dest);
        
    }
    /// <summary>
    /// Same lazy-creation loop as the other wrappers; a missing field 1 leaves Body at the enum's
    /// zero value, because the instance is created without a constructor.
    /// </summary>
    private static Message<LobbyMemberRole> Read(Message<LobbyMemberRole> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyMemberRole>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<LobbyMemberRole>)o;
                    }
                    source.SkipField();
                    continue;
                case 1:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyMemberRole>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<LobbyMemberRole>)o;
                    }
                    // No range check is made, so any int read here is cast directly, and a value
                    // outside the declared LobbyMemberRole members is stored as is; a repeated
                    // field 1 means the last value wins.
                    LobbyMemberRole body = (LobbyMemberRole)source.ReadInt32();
                    obj.Body = body;
                    continue;
            }
            
        }
        // Ensures an empty input still returns a wrapper instead of null.
        if (obj == null)
        {
            object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyMemberRole>));
            ProtoBuf.ProtoReader.NoteObject(o, source);
            obj = (Message<LobbyMemberRole>)o;
        }
        return obj;
    }
    /// <summary>
    /// Encodes LobbyMemberStatus the same way as LobbyMemberRole: field 1, varint, the enum cast to
    /// int.
    /// </summary>
    private static void Write(LobbyMemberStatus obj, ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)obj, dest);
        
    }
    /// <summary>
    /// Like the LobbyMemberRole reader, it relies on the caller having consumed the field header
    /// and ignores the passed-in value.
    /// </summary>
    private static LobbyMemberStatus Read(LobbyMemberStatus obj, ProtoBuf.ProtoReader source)
    {
        return (LobbyMemberStatus)source.ReadInt32();
    }
    /// <summary>
    /// Always writes field 1, so a zero-valued status still travels explicitly rather than being
    /// omitted.
    /// </summary>
    private static void Write(Message<LobbyMemberStatus> obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Message<LobbyMemberStatus>))
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<LobbyMemberStatus>), obj.GetType());
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)obj.Body, dest);
        
    }
    /// <summary>
    /// Decodes the status wrapper; unknown fields are skipped and the last field 1 seen determines
    /// Body.
    /// </summary>
    private static Message<LobbyMemberStatus> Read(Message<LobbyMemberStatus> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyMemberStatus>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<LobbyMemberStatus>)o;
                    }
                    source.SkipField();
                    continue;
                case 1:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyMemberStatus>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<LobbyMemberStatus>)o;
                    }
                    LobbyMemberStatus body = (LobbyMemberStatus)source.ReadInt32();
                    obj.Body = body;
                    continue;
            }
            
        }
        if (obj == null)
        {
            object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyMemberStatus>));
            ProtoBuf.ProtoReader.NoteObject(o, source);
            obj = (Message<LobbyMemberStatus>)o;
        }
        return obj;
    }
    /// <summary>
    /// LobbyState uses the same single-varint encoding in field 1 as the other enums in this file.
    /// </summary>
    private static void Write(LobbyState obj, ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)obj, dest);
        
    }
    private static LobbyState Read(LobbyState obj, ProtoBuf.ProtoReader source)
    {
        return (LobbyState)source.ReadInt32();
    }
    /// <summary>
    /// Emits LobbyState in field 1 with no null check, since an enum body cannot be null.
    /// </summary>
    private static void Write(Message<LobbyState> obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Message<LobbyState>))
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<LobbyState>), obj.GetType());
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)obj.Body, dest);
        
    }
    /// <summary>
    /// Returns a wrapper even for empty input, with Body defaulting to the zero LobbyState value
    /// when field 1 is absent.
    /// </summary>
    private static Message<LobbyState> Read(Message<LobbyState> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyState>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<LobbyState>)o;
                    }
                    source.SkipField();
                    continue;
                case 1:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyState>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<LobbyState>)o;
                    }
                    LobbyState body = (LobbyState)source.ReadInt32();
                    obj.Body = body;
                    continue;
            }
            
        }
        if (obj == null)
        {
            object o = BclHelpers.GetUninitializedObject(typeof(Message<LobbyState>));
            ProtoBuf.ProtoReader.NoteObject(o, source);
            obj = (Message<LobbyState>)o;
        }
        return obj;
    }
    /// <summary>
    /// ShowRole follows the same field 1 varint encoding as the other enums.
    /// </summary>
    private static void Write(ShowRole obj, ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)obj, dest);
        
    }
    private static ShowRole Read(ShowRole obj, ProtoBuf.ProtoReader source)
    {
        return (ShowRole)source.ReadInt32();
    }
    /// <summary>
    /// Always emits field 1 for the ShowRole body, including its zero value.
    /// </summary>
    private static void Write(Message<ShowRole> obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Message<ShowRole>))
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<ShowRole>), obj.GetType());
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)obj.Body, dest);
        
    }
    /// <summary>
    /// Decodes the ShowRole wrapper with the same lazy creation, skipping and last-value-wins
    /// behaviour as the other enum wrappers.
    /// </summary>
    private static Message<ShowRole> Read(Message<ShowRole> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<ShowRole>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<ShowRole>)o;
                    }
                    source.SkipField();
                    continue;
                case 1:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<ShowRole>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<ShowRole>)o;
                    }
                    ShowRole body = (ShowRole)source.ReadInt32();
                    obj.Body = body;
                    continue;
            }
            
        }
        if (obj == null)
        {
            object o = BclHelpers.GetUninitializedObject(typeof(Message<ShowRole>));
            ProtoBuf.ProtoReader.NoteObject(o, source);
            obj = (Message<ShowRole>)o;
        }
        return obj;
    }
    /// <summary>
    /// Writes up to three fields: the show type as varint field 1, then the CMS and playlist
    /// configurations as optional length-delimited fields 2 and 3.
    /// </summary>
    private static void Write(PrivateLobbyConfigDto obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(PrivateLobbyConfigDto))
            TypeModel.ThrowUnexpectedSubtype(typeof(PrivateLobbyConfigDto), obj.GetType());
        // ShowType is written unconditionally, so field 1 appears even when it holds the enum's
        // zero value.
        FallGuys.Lobby.Protocol.Client.LobbyShowType showType = obj.ShowType;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)showType, dest);
        // A null CmsShowConfig is omitted entirely, so a reader sees no field 2 and leaves that
        // property untouched.
        CmsShowConfigDto cmsShowConfig = obj.CmsShowConfig;
        if (cmsShowConfig != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(cmsShowConfig, dest);
            Write(cmsShowConfig, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        // Both configurations may be present at once, because each property is checked
        // independently of ShowType and of the other.
        PlaylistShowConfigDto playlistShowConfig = obj.PlaylistShowConfig;
        if (playlistShowConfig != null)
        {
            // Field 3 with wire type String gives header byte (3 << 3) | 2 = 0x1A; field 2 above
            // gives 0x12.
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(playlistShowConfig, dest);
            Write(playlistShowConfig, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Fields can arrive in any order; each case creates the instance on demand before touching its
    /// properties.
    /// </summary>
    private static PrivateLobbyConfigDto Read(PrivateLobbyConfigDto obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(PrivateLobbyConfigDto));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (PrivateLobbyConfigDto)o;
                    }
                    source.SkipField();
                    continue;
                case 1:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(PrivateLobbyConfigDto));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (PrivateLobbyConfigDto)o;
                    }
                    // The show type is cast from int without validation, and a later field 1
                    // overwrites an earlier one.
                    FallGuys.Lobby.Protocol.Client.LobbyShowType showType = (FallGuys.Lobby.Protocol.Client.LobbyShowType)source.ReadInt32();
                    obj.ShowType = showType;
                    continue;
                case 2:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(PrivateLobbyConfigDto));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (PrivateLobbyConfigDto)o;
                    }
                    // Passing the existing CmsShowConfig lets a repeated field 2 merge into it
                    // instead of starting a fresh object.
                    CmsShowConfigDto cmsShowConfig = obj.CmsShowConfig;
                    ProtoBuf.SubItemToken tmp1token = ProtoBuf.ProtoReader.StartSubItem(source);
                    CmsShowConfigDto tmp1result = Read(cmsShowConfig, source);
                    ProtoBuf.ProtoReader.EndSubItem(tmp1token, source);
                    CmsShowConfigDto tmp1Value = tmp1result;
                    // A null result from the nested read leaves the previous CmsShowConfig in
                    // place.
                    if (tmp1Value != null)
                    {
                        obj.CmsShowConfig = tmp1Value;
                    }
                    continue;
                case 3:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(PrivateLobbyConfigDto));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (PrivateLobbyConfigDto)o;
                    }
                    // Field 3 follows the same merge pattern as field 2, using the
                    // PlaylistShowConfigDto overload of Read.
                    PlaylistShowConfigDto playlistShowConfig = obj.PlaylistShowConfig;
                    ProtoBuf.SubItemToken tmp2token = ProtoBuf.ProtoReader.StartSubItem(source);
                    PlaylistShowConfigDto tmp2result = Read(playlistShowConfig, source);
                    ProtoBuf.ProtoReader.EndSubItem(tmp2token, source);
                    PlaylistShowConfigDto tmp2Value = tmp2result;
                    if (tmp2Value != null)
                    {
                        obj.PlaylistShowConfig = tmp2Value;
                    }
                    continue;
            }
            
        }
        // Guarantees a non-null PrivateLobbyConfigDto even for an empty sub-message, which the
        // caller's null check then accepts as a value.
        if (obj == null)
        {
            object o = BclHelpers.GetUninitializedObject(typeof(PrivateLobbyConfigDto));
            ProtoBuf.ProtoReader.NoteObject(o, source);
            obj = (PrivateLobbyConfigDto)o;
        }
        return obj;
    }
    /// <summary>
    /// Wraps a PrivateLobbyConfigDto as length-delimited field 1, writing nothing when the body is
    /// null.
    /// </summary>
    private static void Write(Message<PrivateLobbyConfigDto> obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Message<PrivateLobbyConfigDto>))
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<PrivateLobbyConfigDto>), obj.GetType());
        // This null check is the only thing that makes an absent body differ on the wire from an
        // empty one, which still produces 0x0A 0x00.
        PrivateLobbyConfigDto msg = obj.Body;
        if (msg == null)
            return;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(msg, dest);
        Write(msg, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    /// <summary>
    /// Decodes the wrapper and delegates the nested bytes to the PrivateLobbyConfigDto reader,
    /// which never returns null, so any field 1 sets Body.
    /// </summary>
    private static Message<PrivateLobbyConfigDto> Read(Message<PrivateLobbyConfigDto> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<PrivateLobbyConfigDto>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<PrivateLobbyConfigDto>)o;
                    }
                    source.SkipField();
                    continue;
                case 1:
                    if (obj == null)
                    {
                        object o = BclHelpers.GetUninitializedObject(typeof(Message<PrivateLobbyConfigDto>));
                        ProtoBuf.ProtoReader.NoteObject(o, source);
                        obj = (Message<PrivateLobbyConfigDto>)o;
                    }
                    // Existing Body is handed down so repeated field 1 occurrences merge their
                    // show type and configurations into one object.
                    PrivateLobbyConfigDto body = obj.Body;
                    ProtoBuf.SubItemToken tmp0token = ProtoBuf.ProtoReader.StartSubItem(source);
                    PrivateLobbyConfigDto tmp0result = Read(body, source);
                    ProtoBuf.ProtoReader.EndSubItem(tmp0token, source);
                    PrivateLobbyConfigDto tmp0Value = tmp0result;
                    if (tmp0Value != null)
                    {
                        obj.Body = tmp0Value;
                    }
                    continue;
            }
            
        }
        if (obj == null)
        {
            object o = BclHelpers.GetUninitializedObject(typeof(Message<PrivateLobbyConfigDto>));
            ProtoBuf.ProtoReader.NoteObject(o, source);
            obj = (Message<PrivateLobbyConfigDto>)o;
        }
        return obj;
    }
    /// <summary>
    /// Writes the playlist configuration, whose only field is the PlaylistJson sub-message in field
    /// 1.
    /// </summary>
    private static void Write(PlaylistShowConfigDto obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(PlaylistShowConfigDto))
            TypeModel.ThrowUnexpectedSubtype(typeof(PlaylistShowConfigDto), obj.GetType());
        // When PlaylistJson is null nothing is written, so the enclosing field 3 carries a
        // zero-length payload.
        RawJsonDto playlistJson = obj.PlaylistJson;
        if (playlistJson != null)
        {
            // The RawJsonDto overload of Write fills this sub-item, and EndSubItem with the same
            // token closes its length prefix.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(playlistJson, dest);
            Write(playlistJson, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
}
