/*
 * Encodes and decodes four lobby-mode configuration DTOs, and the Catapult.Protocol.Message
 * envelopes that carry them, in protobuf wire format through protobuf-net's ProtoReader and
 * ProtoWriter. Each envelope puts its Body at field 1 as a length-prefixed sub-message and passes
 * the inner bytes to the DTO overload that matches the argument's static type. Readers loop over
 * field headers until the reader reports zero. They create the target only when needed and without
 * running its constructor, merge into any instance passed in, and skip unknown fields. Writers
 * reject subclasses and leave out null fields, so an absent value and a null value decode the
 * same.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    #region FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto
    /// <summary>
    /// Decodes a PlaylistShowConfigDto from the current message or sub-item of b, merging into a
    /// when it is non-null. Field 1 is the only known field and is itself a nested message, whose
    /// bytes go to the Read overload for the type of PlaylistJson.
    /// </summary>
    private static global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto Read(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto a, ProtoBuf.ProtoReader b)
    {
        int c;
        // ReadFieldHeader returns the next field number and returns 0 once the current message or
        // sub-item is exhausted. The loop therefore ends exactly at the boundary set by the
        // caller's StartSubItem, or at the end of the stream for a top-level read.
        while((c = b.ReadFieldHeader()) > 0)
        {
            switch(c)
            {
                case 1:
                {
                // The instance is made only when the first field arrives. GetUninitializedObject
                // skips every constructor and field initializer, so any default a constructor
                // would set is absent on decoded objects. NoteObject registers the new instance
                // with the reader before any of its fields are read.
                if(object.ReferenceEquals(a, null))
                {
                    a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    // The current value is passed down so that a repeated field 1, or a
                    // caller-supplied object, is merged into rather than replaced, following
                    // protobuf's rule that repeated embedded messages merge.
                    var d = a.PlaylistJson;
                    // StartSubItem reads the length prefix and limits the reader to that many
                    // bytes. EndSubItem must follow the nested Read so the reader checks that the
                    // whole payload was consumed and restores the outer limit. Without this pair,
                    // the nested loop would run past the field into the parent's bytes.
                    var e = ProtoBuf.ProtoReader.StartSubItem(b);
                    var f = Read(d, b);
                    ProtoBuf.ProtoReader.EndSubItem(e, b);
                    var g = f;
                    // A null result leaves the existing PlaylistJson in place.
                    if(g != null)
                    {
                        a.PlaylistJson = g;
                    }
                }
                break;

                // Unknown field numbers still create the instance. SkipField then consumes the
                // value according to its wire type, so messages carrying extra fields still
                // decode.
                default:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    b.SkipField();
                }
                break;

            }
        }
        // Reached when the input held no fields at all, for example a zero-length sub-item. The
        // method never returns null, so callers always get an object, with nothing assigned beyond
        // what a already held.
        if(object.ReferenceEquals(a, null))
        {
            a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto));
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }
    /// <summary>
    /// Encodes the envelope as a single field 1 holding the body, using the Write overload for the
    /// body's type. For a body of 5 encoded bytes, the output is key 0x0A (field 1 shifted left
    /// three bits, ORed with wire type 2), a length byte 0x05, then those 5 bytes.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto> a, ProtoBuf.ProtoWriter b)
    {
        // The exact-type check throws for any subclass, because the encoding below covers only the
        // declared members. A null a fails earlier, at GetType, with a NullReferenceException.
        if(a.GetType() != typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>), a.GetType());
        }
        var h = a.Body;
        // A null Body writes nothing, giving a zero-length envelope. Reading that back yields a
        // Message whose Body was never assigned.
        if(h == null)
        {
            return;
        }
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
        // StartSubItem opens a length-prefixed block for h, and EndSubItem closes it with the
        // length of whatever the nested Write produced. The two calls must bracket the nested
        // write.
        var i = ProtoBuf.ProtoWriter.StartSubItem(h, b);
        Write(h, b);
        ProtoBuf.ProtoWriter.EndSubItem(i, b);
    }
    /// <summary>
    /// Mirrors the envelope Write. Field 1 is decoded through the PlaylistShowConfigDto Read above,
    /// and the current Body is passed in so that repeated field 1 entries merge into one body.
    /// </summary>
    private static Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto> Read(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto> a, ProtoBuf.ProtoReader b)
    {
        int c;
        while((c = b.ReadFieldHeader()) > 0)
        {
            switch(c)
            {
                case 1:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    var d = a.Body;
                    var e = ProtoBuf.ProtoReader.StartSubItem(b);
                    // The PlaylistShowConfigDto Read never returns null, so Body is assigned
                    // whenever field 1 is present, even when its payload is empty.
                    var f = Read(d, b);
                    ProtoBuf.ProtoReader.EndSubItem(e, b);
                    var g = f;
                    if(g != null)
                    {
                        a.Body = g;
                    }
                }
                break;

                default:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    b.SkipField();
                }
                break;

            }
        }
        // With no fields in the input, the envelope is still created, but its Body stays unset.
        if(object.ReferenceEquals(a, null))
        {
            a = (Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>));
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }
    #endregion
    #region FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto
    /// <summary>
    /// Writes ShowContentId as field 1 with wire type 2: a length prefix followed by the UTF-8
    /// bytes. For example, "abc" encodes as 0x0A 0x03 followed by the three character bytes.
    /// </summary>
    private static void Write(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto a, ProtoBuf.ProtoWriter b)
    {
        if(a.GetType() != typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto), a.GetType());
        }
        var h = a.ShowContentId;
        // A null id ends the method with nothing written. The object then encodes as zero bytes
        // and decodes with ShowContentId unset.
        if(h == null)
        {
            return;
        }
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
        ProtoBuf.ProtoWriter.WriteString(h, b);
    }
    /// <summary>
    /// Decodes ShowContentId from field 1. A second occurrence of field 1 overwrites the first,
    /// following protobuf's last-one-wins rule for scalar fields.
    /// </summary>
    private static global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto Read(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto a, ProtoBuf.ProtoReader b)
    {
        int c;
        while((c = b.ReadFieldHeader()) > 0)
        {
            switch(c)
            {
                case 1:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    var d = b.ReadString();
                    // Only a non-null string replaces the property, so a value already on a
                    // caller-supplied instance survives a null read.
                    if(d != null)
                    {
                        a.ShowContentId = d;
                    }
                }
                break;

                default:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    b.SkipField();
                }
                break;

            }
        }
        if(object.ReferenceEquals(a, null))
        {
            a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto));
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }
    /// <summary>
    /// Uses the same envelope layout as the playlist one, with the body's bytes coming from the
    /// CmsShowConfigDto Write above. An envelope whose body has a null ShowContentId is therefore
    /// 0x0A 0x00: a body that is present but empty.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto> a, ProtoBuf.ProtoWriter b)
    {
        if(a.GetType() != typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>), a.GetType());
        }
        var h = a.Body;
        if(h == null)
        {
            return;
        }
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
        var i = ProtoBuf.ProtoWriter.StartSubItem(h, b);
        Write(h, b);
        ProtoBuf.ProtoWriter.EndSubItem(i, b);
    }
    /// <summary>
    /// Decodes the envelope. A field 1 with a zero-length payload still produces a non-null Body
    /// with ShowContentId unset. If field 1 is absent, Body is never assigned.
    /// </summary>
    private static Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto> Read(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto> a, ProtoBuf.ProtoReader b)
    {
        int c;
        while((c = b.ReadFieldHeader()) > 0)
        {
            switch(c)
            {
                case 1:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    var d = a.Body;
                    var e = ProtoBuf.ProtoReader.StartSubItem(b);
                    var f = Read(d, b);
                    ProtoBuf.ProtoReader.EndSubItem(e, b);
                    var g = f;
                    if(g != null)
                    {
                        a.Body = g;
                    }
                }
                break;

                default:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    b.SkipField();
                }
                break;

            }
        }
        if(object.ReferenceEquals(a, null))
        {
            a = (Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>));
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }
    #endregion
    #region FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto
    /// <summary>
    /// Writes LevelMetaDataJson as a nested length-prefixed message at field 1, with the contents
    /// produced by the Write overload for that property's type. The null return is the only way the
    /// field is left out.
    /// </summary>
    private static void Write(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto a, ProtoBuf.ProtoWriter b)
    {
        if(a.GetType() != typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto), a.GetType());
        }
        var h = a.LevelMetaDataJson;
        if(h == null)
        {
            return;
        }
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
        var i = ProtoBuf.ProtoWriter.StartSubItem(h, b);
        Write(h, b);
        ProtoBuf.ProtoWriter.EndSubItem(i, b);
    }
    /// <summary>
    /// Has the same shape as the playlist reader. Field 1 is a nested message merged into the
    /// current LevelMetaDataJson, unknown fields are skipped, and an empty input still returns an
    /// instance.
    /// </summary>
    private static global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto Read(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto a, ProtoBuf.ProtoReader b)
    {
        int c;
        while((c = b.ReadFieldHeader()) > 0)
        {
            switch(c)
            {
                case 1:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    var d = a.LevelMetaDataJson;
                    // The length prefix read here bounds the nested Read, which stops when its own
                    // ReadFieldHeader returns 0 at that boundary.
                    var e = ProtoBuf.ProtoReader.StartSubItem(b);
                    var f = Read(d, b);
                    ProtoBuf.ProtoReader.EndSubItem(e, b);
                    var g = f;
                    if(g != null)
                    {
                        a.LevelMetaDataJson = g;
                    }
                }
                break;

                default:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    b.SkipField();
                }
                break;

            }
        }
        if(object.ReferenceEquals(a, null))
        {
            a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto));
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }
    /// <summary>
    /// Wraps the preview config as field 1. Because the inner Write leaves out a null
    /// LevelMetaDataJson, the envelope around such a config is the two bytes 0x0A 0x00.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto> a, ProtoBuf.ProtoWriter b)
    {
        if(a.GetType() != typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>), a.GetType());
        }
        var h = a.Body;
        if(h == null)
        {
            return;
        }
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
        var i = ProtoBuf.ProtoWriter.StartSubItem(h, b);
        Write(h, b);
        ProtoBuf.ProtoWriter.EndSubItem(i, b);
    }
    /// <summary>
    /// Decodes a preview envelope. When the stream repeats field 1, both payloads merge into the
    /// same body, because the current Body is passed to Read.
    /// </summary>
    private static Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto> Read(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto> a, ProtoBuf.ProtoReader b)
    {
        int c;
        while((c = b.ReadFieldHeader()) > 0)
        {
            switch(c)
            {
                case 1:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    var d = a.Body;
                    var e = ProtoBuf.ProtoReader.StartSubItem(b);
                    var f = Read(d, b);
                    ProtoBuf.ProtoReader.EndSubItem(e, b);
                    var g = f;
                    if(g != null)
                    {
                        a.Body = g;
                    }
                }
                break;

                default:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    b.SkipField();
                }
                break;

            }
        }
        if(object.ReferenceEquals(a, null))
        {
            a = (Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>));
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }
    #endregion
    #region FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto
    /// <summary>
    /// Writes up to four fields in ascending order: the two player-count limits only when they have
    /// a value, BotCount always, and ShowContentId only when it is non-null. For MinPlayerCount 2,
    /// MaxPlayerCount unset, BotCount 0 and ShowContentId null, the output is 0x08 0x02 0x18 0x00.
    /// </summary>
    private static void Write(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto a, ProtoBuf.ProtoWriter b)
    {
        if(a.GetType() != typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto), a.GetType());
        }
        var h = a.MinPlayerCount;
        // A null limit is left out entirely, which lets the reader tell unset apart from zero. A
        // limit set to 0 is still written.
        if(h != null)
        {
            var i = h.GetValueOrDefault();
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
            // WriteInt32 with wire type Variant sign-extends negative values, so a value such as
            // -1 takes ten bytes on the wire rather than one.
            ProtoBuf.ProtoWriter.WriteInt32(i, b);
        }
        // h is reused for the second nullable field, so both limits go through one Nullable<int>
        // local.
        h = a.MaxPlayerCount;
        if(h != null)
        {
            var j = h.GetValueOrDefault();
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteInt32(j, b);
        }
        // BotCount has no null check and is written on every call, so a decoded object always gets
        // it back, including a value of 0.
        var k = a.BotCount;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt32(k, b);
        var l = a.ShowContentId;
        // Because this return ends the method, any field written after this point would be skipped
        // whenever ShowContentId is null.
        if(l == null)
        {
            return;
        }
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, b);
        ProtoBuf.ProtoWriter.WriteString(l, b);
    }
    /// <summary>
    /// Decodes the four debug fields by number, in whatever order they arrive. A field that never
    /// appears leaves its property at the value already on a, or at the uninitialized state of a
    /// new instance.
    /// </summary>
    private static global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto Read(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto a, ProtoBuf.ProtoReader b)
    {
        int c;
        while((c = b.ReadFieldHeader()) > 0)
        {
            // d is shared by cases 1 and 2 and receives a read value before each use, so each
            // limit comes back as a set value whenever its field is present.
            global::System.Nullable<int> d;
            switch(c)
            {
                case 1:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    d = b.ReadInt32();
                    a.MinPlayerCount = d;
                }
                break;

                case 2:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    d = b.ReadInt32();
                    a.MaxPlayerCount = d;
                }
                break;

                case 3:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    var e = b.ReadInt32();
                    // If BotCount is repeated in the stream, each occurrence overwrites the
                    // earlier one and the last value read is kept.
                    a.BotCount = e;
                }
                break;

                case 4:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    var f = b.ReadString();
                    // As in the other string readers, only a non-null string is assigned.
                    if(f != null)
                    {
                        a.ShowContentId = f;
                    }
                }
                break;

                default:
                {
                if(object.ReferenceEquals(a, null))
                {
                    a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto));
                    ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                    b.SkipField();
                }
                break;

            }
        }
        // When no field was present, a new instance is returned with no constructor run, so none
        // of its properties has been assigned here.
        if(object.ReferenceEquals(a, null))
        {
            a = (global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto));
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }
    /// <summary>
    /// Wraps the debug config as field 1. With the example config above, the envelope is 0x0A 0x04
    /// 0x08 0x02 0x18 0x00, where 0x04 is the length of the four inner bytes.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto> a, ProtoBuf.ProtoWriter b)
    {
        if(a.GetType() != typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>), a.GetType());
        }
        var h = a.Body;
        if(h == null)
        {
            return;
        }
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
        var i = ProtoBuf.ProtoWriter.StartSubItem(h, b);
        Write(h, b);
        ProtoBuf.ProtoWriter.EndSubItem(i, b);
    }
    #endregion
}
