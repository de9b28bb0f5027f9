/*
 * Serializes and deserializes the private- and preview-lobby configuration messages with
 * protobuf-net's reader and writer, using one static Read or Write overload per type, picked by
 * argument type. Each Message<T> wrapper carries its body as a length-prefixed sub-message in
 * field 1. Its Read and Write hand the body to the body type's overload between StartSubItem and
 * EndSubItem. PrivateLobbyConfigDto nests CmsShowConfigDto and PlaylistShowConfigDto the same way
 * in fields 2 and 3, so a read flows from the wrapper to the private config to those show configs.
 * Every Read creates its object lazily without running a constructor, merges into any instance
 * passed in, skips unknown fields and never returns null.
 */
using Catapult.Protocol;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Gateway.Protocol.Client;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Common;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private;
using Catapult.Modules.Items.Protocol;
using FallGuys.Match.Protocol.Client;
using FallGuys.Player.Protocol.Client;
using Catapult.Services.Gateway.Protocol.Client;
using FallGuys.Store.Protocol.Client;

using Catapult.Services.Login.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist;




public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Reads a PrivateLobbyConfigDto from the current message, merging into instance when one is
    /// given. Field 1 sets ShowType, fields 2 and 3 merge the nested show configurations, and any
    /// other field is skipped. With no fields at all, the result is a fresh object whose properties
    /// hold uninitialized defaults.
    /// </summary>
    private static PrivateLobbyConfigDto Read(PrivateLobbyConfigDto instance, ProtoReader source)
    {
        int field;
        // ReadFieldHeader returns the next field number, or 0 once the enclosing sub-item or
        // stream ends, which stops the loop.
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
            case 1:
            {
            // The object is created only when the first field arrives, so a caller-supplied
            // instance is updated in place rather than replaced. GetUninitializedObject skips the
            // constructor, so field initializers in the DTO do not run.
            if (instance == null)
            {
            instance = (PrivateLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(PrivateLobbyConfigDto));
            // NoteObject records the new object with the reader, which protobuf-net uses for
            // reference tracking.
            ProtoReader.NoteObject(instance, source);
            }
            // The varint is cast straight to the enum with no range check, so a value the enum
            // does not declare, such as 7, is stored as (LobbyShowType)7 rather than rejected.
            LobbyShowType lobbyShowType = (LobbyShowType)source.ReadInt32();
            instance.ShowType = lobbyShowType;
            continue;
            }
            case 2:
            {
            if (instance == null)
            {
            instance = (PrivateLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(PrivateLobbyConfigDto));
            ProtoReader.NoteObject(instance, source);
            }
            // The current CmsShowConfig is passed to Read so a repeated field 2 merges into the
            // same object; a later ShowContentId overwrites an earlier one.
            CmsShowConfigDto cmsShowConfigDto = instance.CmsShowConfig;
            // StartSubItem reads the length prefix and limits the reader to that span. The token
            // must go back to EndSubItem after the nested read, which returns the reader to the
            // outer message.
            SubItemToken token = ProtoReader.StartSubItem(source);
            CmsShowConfigDto cmsShowConfigDto2 = Read(cmsShowConfigDto, source);
            ProtoReader.EndSubItem(token, source);
            CmsShowConfigDto cmsShowConfigDto3 = cmsShowConfigDto2;
            // The CmsShowConfigDto overload of Read never returns null, so this check always
            // passes and the property is always assigned.
            if (cmsShowConfigDto3 != null)
            {
                instance.CmsShowConfig = cmsShowConfigDto3;
            }
            continue;
            }
            case 3:
            {
            if (instance == null)
            {
            instance = (PrivateLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(PrivateLobbyConfigDto));
            ProtoReader.NoteObject(instance, source);
            }
            // Same merge pattern as field 2, applied to the playlist configuration.
            PlaylistShowConfigDto playlistShowConfigDto = instance.PlaylistShowConfig;
            SubItemToken token = ProtoReader.StartSubItem(source);
            PlaylistShowConfigDto playlistShowConfigDto2 = Read(playlistShowConfigDto, source);
            ProtoReader.EndSubItem(token, source);
            PlaylistShowConfigDto playlistShowConfigDto3 = playlistShowConfigDto2;
            if (playlistShowConfigDto3 != null)
            {
                instance.PlaylistShowConfig = playlistShowConfigDto3;
            }
            continue;
            }
            }
            // Reached only for field numbers other than 1 to 3, since every case ends in continue.
            // The object is still created, so a payload with only unknown fields yields a non-null
            // result.
            if (instance == null)
            {
                instance = (PrivateLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(PrivateLobbyConfigDto));
                ProtoReader.NoteObject(instance, source);
            }
            // SkipField discards the unknown field's value according to its wire type, so fields
            // this reader does not know do not break parsing.
            source.SkipField();
        }
        // Covers an empty message, where the loop body never ran.
        if (instance == null)
        {
            instance = (PrivateLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(PrivateLobbyConfigDto));
            ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Writes the wrapper with the body as field 1. A null body writes nothing, so reading it back
    /// yields a Message whose Body is left at its default.
    /// </summary>
    private static void Write(Message<PrivateLobbyConfigDto> instance, ProtoWriter dest)
    {
        // Only the exact Message<PrivateLobbyConfigDto> type is accepted; a derived type throws
        // before anything is written.
        if (instance.GetType() != typeof(Message<PrivateLobbyConfigDto>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<PrivateLobbyConfigDto>), instance.GetType());
        }
        PrivateLobbyConfigDto body = instance.Body;
        if (body == null)
        {
            return;
        }
        // WireType.String marks a length-delimited field, which is how protobuf frames nested
        // messages.
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        // StartSubItem and EndSubItem frame the body's bytes with their length prefix, so they
        // must bracket exactly the body write and be paired through the token.
        SubItemToken token = ProtoWriter.StartSubItem(body, dest);
        Write(body, dest);
        ProtoWriter.EndSubItem(token, dest);
    }

    /// <summary>
    /// Reads the wrapper: field 1 is read as a nested PrivateLobbyConfigDto and merged into any
    /// existing Body, and other fields are skipped.
    /// </summary>
    private static Message<PrivateLobbyConfigDto> Read(Message<PrivateLobbyConfigDto> instance, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (instance == null)
                {
                    instance = (Message<PrivateLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<PrivateLobbyConfigDto>));
                    ProtoReader.NoteObject(instance, source);
                }
                source.SkipField();
                continue;
            }
            if (instance == null)
            {
                instance = (Message<PrivateLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<PrivateLobbyConfigDto>));
                ProtoReader.NoteObject(instance, source);
            }
            PrivateLobbyConfigDto body = instance.Body;
            SubItemToken token = ProtoReader.StartSubItem(source);
            // Passing the existing body lets a repeated field 1 accumulate into one object instead
            // of the last occurrence replacing it wholesale.
            PrivateLobbyConfigDto privateLobbyConfigDto = Read(body, source);
            ProtoReader.EndSubItem(token, source);
            PrivateLobbyConfigDto privateLobbyConfigDto2 = privateLobbyConfigDto;
            if (privateLobbyConfigDto2 != null)
            {
                instance.Body = privateLobbyConfigDto2;
            }
        }
        // An empty wrapper still returns an object, with Body never assigned.
        if (instance == null)
        {
            instance = (Message<PrivateLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<PrivateLobbyConfigDto>));
            ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Writes PlaylistToken as field 1, or nothing when it is null. For the token "abc" the output
    /// is tag byte 0x0A (field 1 shifted left three bits, ORed with wire type 2), then length byte
    /// 3, then the three UTF-8 bytes.
    /// </summary>
    private static void Write(PlaylistShowConfigDto instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(PlaylistShowConfigDto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(PlaylistShowConfigDto), instance.GetType());
        }
        string playlistToken = instance.PlaylistToken;
        // A null token and an absent field look the same on the wire. An empty string, by
        // contrast, is written as a zero-length field.
        if (playlistToken == null)
        {
            return;
        }
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoWriter.WriteString(playlistToken, dest);
    }

    /// <summary>
    /// Reads PlaylistShowConfigDto, setting PlaylistToken from field 1 and skipping any other
    /// field. Repeated field 1 values overwrite each other, so the last one wins.
    /// </summary>
    private static PlaylistShowConfigDto Read(PlaylistShowConfigDto instance, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (instance == null)
                {
                    instance = (PlaylistShowConfigDto)BclHelpers.GetUninitializedObject(typeof(PlaylistShowConfigDto));
                    ProtoReader.NoteObject(instance, source);
                }
                source.SkipField();
                continue;
            }
            if (instance == null)
            {
                instance = (PlaylistShowConfigDto)BclHelpers.GetUninitializedObject(typeof(PlaylistShowConfigDto));
                ProtoReader.NoteObject(instance, source);
            }
            string playlistToken = source.ReadString();
            // Only a non-null read replaces the token, so an existing value in a merged instance
            // is otherwise left untouched.
            if (playlistToken != null)
            {
                instance.PlaylistToken = playlistToken;
            }
        }
        if (instance == null)
        {
            instance = (PlaylistShowConfigDto)BclHelpers.GetUninitializedObject(typeof(PlaylistShowConfigDto));
            ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Wraps PlaylistShowConfigDto under field 1 with the same framing as the private-config
    /// wrapper.
    /// </summary>
    private static void Write(Message<PlaylistShowConfigDto> instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(Message<PlaylistShowConfigDto>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<PlaylistShowConfigDto>), instance.GetType());
        }
        PlaylistShowConfigDto body = instance.Body;
        if (body == null)
        {
            return;
        }
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        SubItemToken token = ProtoWriter.StartSubItem(body, dest);
        Write(body, dest);
        ProtoWriter.EndSubItem(token, dest);
    }

    /// <summary>
    /// Mirrors the wrapper read above, merging field 1 into Body through the PlaylistShowConfigDto
    /// overload.
    /// </summary>
    private static Message<PlaylistShowConfigDto> Read(Message<PlaylistShowConfigDto> instance, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (instance == null)
                {
                    instance = (Message<PlaylistShowConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlaylistShowConfigDto>));
                    ProtoReader.NoteObject(instance, source);
                }
                source.SkipField();
                continue;
            }
            if (instance == null)
            {
                instance = (Message<PlaylistShowConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlaylistShowConfigDto>));
                ProtoReader.NoteObject(instance, source);
            }
            PlaylistShowConfigDto body = instance.Body;
            SubItemToken token = ProtoReader.StartSubItem(source);
            PlaylistShowConfigDto playlistShowConfigDto = Read(body, source);
            ProtoReader.EndSubItem(token, source);
            PlaylistShowConfigDto playlistShowConfigDto2 = playlistShowConfigDto;
            if (playlistShowConfigDto2 != null)
            {
                instance.Body = playlistShowConfigDto2;
            }
        }
        if (instance == null)
        {
            instance = (Message<PlaylistShowConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlaylistShowConfigDto>));
            ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Writes ShowContentId as field 1 when it is not null, with the same string encoding as
    /// PlaylistToken.
    /// </summary>
    private static void Write(CmsShowConfigDto instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(CmsShowConfigDto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(CmsShowConfigDto), instance.GetType());
        }
        string showContentId = instance.ShowContentId;
        if (showContentId == null)
        {
            return;
        }
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoWriter.WriteString(showContentId, dest);
    }

    /// <summary>
    /// Reads CmsShowConfigDto. This is the overload the private-config reader calls for field 2,
    /// and the outer sub-item bounds keep it from reading past the nested message.
    /// </summary>
    private static CmsShowConfigDto Read(CmsShowConfigDto instance, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (instance == null)
                {
                    instance = (CmsShowConfigDto)BclHelpers.GetUninitializedObject(typeof(CmsShowConfigDto));
                    ProtoReader.NoteObject(instance, source);
                }
                source.SkipField();
                continue;
            }
            if (instance == null)
            {
                instance = (CmsShowConfigDto)BclHelpers.GetUninitializedObject(typeof(CmsShowConfigDto));
                ProtoReader.NoteObject(instance, source);
            }
            string showContentId = source.ReadString();
            if (showContentId != null)
            {
                instance.ShowContentId = showContentId;
            }
        }
        if (instance == null)
        {
            instance = (CmsShowConfigDto)BclHelpers.GetUninitializedObject(typeof(CmsShowConfigDto));
            ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Same wrapper framing, with CmsShowConfigDto as the body.
    /// </summary>
    private static void Write(Message<CmsShowConfigDto> instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(Message<CmsShowConfigDto>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<CmsShowConfigDto>), instance.GetType());
        }
        CmsShowConfigDto body = instance.Body;
        if (body == null)
        {
            return;
        }
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        SubItemToken token = ProtoWriter.StartSubItem(body, dest);
        Write(body, dest);
        ProtoWriter.EndSubItem(token, dest);
    }

    /// <summary>
    /// Wrapper read for CmsShowConfigDto; an empty payload returns a Message whose Body was never
    /// set.
    /// </summary>
    private static Message<CmsShowConfigDto> Read(Message<CmsShowConfigDto> instance, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (instance == null)
                {
                    instance = (Message<CmsShowConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<CmsShowConfigDto>));
                    ProtoReader.NoteObject(instance, source);
                }
                source.SkipField();
                continue;
            }
            if (instance == null)
            {
                instance = (Message<CmsShowConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<CmsShowConfigDto>));
                ProtoReader.NoteObject(instance, source);
            }
            CmsShowConfigDto body = instance.Body;
            SubItemToken token = ProtoReader.StartSubItem(source);
            CmsShowConfigDto cmsShowConfigDto = Read(body, source);
            ProtoReader.EndSubItem(token, source);
            CmsShowConfigDto cmsShowConfigDto2 = cmsShowConfigDto;
            if (cmsShowConfigDto2 != null)
            {
                instance.Body = cmsShowConfigDto2;
            }
        }
        if (instance == null)
        {
            instance = (Message<CmsShowConfigDto>)BclHelpers.GetUninitializedObject(typeof(Message<CmsShowConfigDto>));
            ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Writes LevelMetaDataToken as field 1, and skips it entirely when it is null.
    /// </summary>
    private static void Write(PreviewLobbyConfigDto instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(PreviewLobbyConfigDto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(PreviewLobbyConfigDto), instance.GetType());
        }
        string levelMetaDataToken = instance.LevelMetaDataToken;
        if (levelMetaDataToken == null)
        {
            return;
        }
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoWriter.WriteString(levelMetaDataToken, dest);
    }

    /// <summary>
    /// Reads PreviewLobbyConfigDto with the same pattern as the other single-string readers: field
    /// 1 sets LevelMetaDataToken and other fields are skipped.
    /// </summary>
    private static PreviewLobbyConfigDto Read(PreviewLobbyConfigDto instance, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (instance == null)
                {
                    instance = (PreviewLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(PreviewLobbyConfigDto));
                    ProtoReader.NoteObject(instance, source);
                }
                source.SkipField();
                continue;
            }
            if (instance == null)
            {
                instance = (PreviewLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(PreviewLobbyConfigDto));
                ProtoReader.NoteObject(instance, source);
            }
            string levelMetaDataToken = source.ReadString();
            if (levelMetaDataToken != null)
            {
                instance.LevelMetaDataToken = levelMetaDataToken;
            }
        }
        if (instance == null)
        {
            instance = (PreviewLobbyConfigDto)BclHelpers.GetUninitializedObject(typeof(PreviewLobbyConfigDto));
            ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Wrapper write for the preview configuration. The subtype check runs before the null-body
    /// check, so a derived wrapper throws even when it has no body.
    /// </summary>
    private static void Write(Message<PreviewLobbyConfigDto> instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(Message<PreviewLobbyConfigDto>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<PreviewLobbyConfigDto>), instance.GetType());
        }
        PreviewLobbyConfigDto body = instance.Body;
        if (body == null)
        {
            return;
        }
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        SubItemToken token = ProtoWriter.StartSubItem(body, dest);
        Write(body, dest);
        ProtoWriter.EndSubItem(token, dest);
    }

}
