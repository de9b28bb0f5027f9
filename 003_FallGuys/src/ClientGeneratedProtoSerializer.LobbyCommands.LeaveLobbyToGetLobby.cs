using System;
using System.Collections.Concurrent;
using ProtoBuf;
using BclHelpers = ProtoBuf.BclHelpers;

#if !NO_RUNTIME
#pragma warning disable CS0169, CS3021, IDE1006, RCS1036
#region Designer generated code

/// <summary>
/// Serializer for client binary protocol operations.
/// </summary>
public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
{
    #region Message deserializers

    private static global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto> __result, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto body;
                    var __result_Body = __result.Body;
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    body = Read(__result_Body, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (body != null) __result.Body = body;
                    break;
                }
                default:
                    if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    source.SkipField();
                    break;
            }
        }
        if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
        return __result;
    }

    #endregion
    #region Other serializers and deserializers

    private static void Write(global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand value, global::ProtoBuf.ProtoWriter source)
    {
        if (value.GetType() != typeof(global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand), value.GetType());
        string lobbyId = value.LobbyId;
        if (lobbyId != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1,
                WireType.String, source);
            global::ProtoBuf.ProtoWriter.WriteString(lobbyId, source);
        }
    }
    private static global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand Read(global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand __result, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            string lobbyId;
            switch (field)
            {
                case 1:
                    if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    lobbyId = source.ReadString();
                    if (lobbyId != null) __result.LobbyId = lobbyId;
                    break;
                default:
                    if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    source.SkipField();
                    break;
            }
        }
        if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
        return __result;
    }
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand> value, global::ProtoBuf.ProtoWriter source)
    {
        if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>), value.GetType());
        global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand body = value.Body;
        if (body != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1,
                WireType.String, source);
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, source);
            Write(body, source);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, source);
        }
    }
    private static global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand> __result, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand body;
                    var __result_Body = __result.Body;
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    body = Read(__result_Body, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (body != null) __result.Body = body;
                    break;
                }
                default:
                    if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    source.SkipField();
                    break;
            }
        }
        if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
        return __result;
    }
    private static void Write(global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand value, global::ProtoBuf.ProtoWriter source)
    {
        if (value.GetType() != typeof(global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand), value.GetType());
        string lobbyId = value.LobbyId;
        if (lobbyId != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1,
                WireType.String, source);
            global::ProtoBuf.ProtoWriter.WriteString(lobbyId, source);
        }
        string memberId = value.MemberId;
        if (memberId != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2,
                WireType.String, source);
            global::ProtoBuf.ProtoWriter.WriteString(memberId, source);
        }
    }
    private static global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand Read(global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand __result, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            string lobbyId, memberId;
            switch (field)
            {
                case 1:
                    if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    lobbyId = source.ReadString();
                    if (lobbyId != null) __result.LobbyId = lobbyId;
                    break;
                case 2:
                    if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    memberId = source.ReadString();
                    if (memberId != null) __result.MemberId = memberId;
                    break;
                default:
                    if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    source.SkipField();
                    break;
            }
        }
        if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
        return __result;
    }
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand> value, global::ProtoBuf.ProtoWriter source)
    {
        if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>), value.GetType());
        global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand body = value.Body;
        if (body != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1,
                WireType.String, source);
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, source);
            Write(body, source);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, source);
        }
    }
    private static global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand> __result, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand body;
                    var __result_Body = __result.Body;
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    body = Read(__result_Body, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (body != null) __result.Body = body;
                    break;
                }
                default:
                    if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    source.SkipField();
                    break;
            }
        }
        if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
        return __result;
    }
    private static void Write(global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand value, global::ProtoBuf.ProtoWriter source)
    {
        if (value.GetType() != typeof(global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand), value.GetType());
        string lobbyId = value.LobbyId;
        if (lobbyId != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1,
                WireType.String, source);
            global::ProtoBuf.ProtoWriter.WriteString(lobbyId, source);
        }
        string entryCode = value.EntryCode;
        if (entryCode != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2,
                WireType.String, source);
            global::ProtoBuf.ProtoWriter.WriteString(entryCode, source);
        }
        bool crossPlayEnabled = value.CrossPlayEnabled;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.Variant, source);
        global::ProtoBuf.ProtoWriter.WriteBoolean(crossPlayEnabled, source);
    }
    private static global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand Read(global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand __result, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            string lobbyId, entryCode;
            switch (field)
            {
                case 1:
                    if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    lobbyId = source.ReadString();
                    if (lobbyId != null) __result.LobbyId = lobbyId;
                    break;
                case 2:
                    if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    entryCode = source.ReadString();
                    if (entryCode != null) __result.EntryCode = entryCode;
                    break;
                case 3:
                    if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    __result.CrossPlayEnabled = source.ReadBoolean();
                    break;
                default:
                    if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    source.SkipField();
                    break;
            }
        }
        if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
        return __result;
    }
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand> value, global::ProtoBuf.ProtoWriter source)
    {
        if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>), value.GetType());
        global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand body = value.Body;
        if (body != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1,
                WireType.String, source);
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, source);
            Write(body, source);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, source);
        }
    }
    private static global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand> __result, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand body;
                    var __result_Body = __result.Body;
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    body = Read(__result_Body, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (body != null) __result.Body = body;
                    break;
                }
                default:
                    if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    source.SkipField();
                    break;
            }
        }
        if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
        return __result;
    }
    private static void Write(global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery value, global::ProtoBuf.ProtoWriter source)
    {
        if (value.GetType() != typeof(global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery), value.GetType());
        string lobbyId = value.LobbyId;
        if (lobbyId != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1,
                WireType.String, source);
            global::ProtoBuf.ProtoWriter.WriteString(lobbyId, source);
        }
    }
    private static global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery Read(global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery __result, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            string lobbyId;
            switch (field)
            {
                case 1:
                    if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    lobbyId = source.ReadString();
                    if (lobbyId != null) __result.LobbyId = lobbyId;
                    break;
                default:
                    if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    source.SkipField();
                    break;
            }
        }
        if (__result == null) { __result = (global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
        return __result;
    }
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery> value, global::ProtoBuf.ProtoWriter source)
    {
        if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>), value.GetType());
        global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery body = value.Body;
        if (body != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1,
                WireType.String, source);
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, source);
            Write(body, source);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, source);
        }
    }
    private static global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery> Read(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery> __result, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery body;
                    var __result_Body = __result.Body;
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    body = Read(__result_Body, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (body != null) __result.Body = body;
                    break;
                }
                default:
                    if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
                    source.SkipField();
                    break;
            }
        }
        if (__result == null) { __result = (global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>)); global::ProtoBuf.ProtoReader.NoteObject(__result, source); }
        return __result;
    }

    #endregion
}

#endregion
#pragma warning restore CS0169, CS3021, IDE1006, RCS1036
#endif
