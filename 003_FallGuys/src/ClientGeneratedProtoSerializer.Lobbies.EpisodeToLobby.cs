/*
 * Hand-written protobuf-net serialization for the matchmaking and lobby types, added as part of a
 * TypeModel subclass. The StartMatchmakingCommand and EpisodeDto types each get a Write/Read pair.
 * Their Message<T> envelopes also get a Write/Read pair, which stores the body as a
 * length-delimited sub-item under field 1 and delegates to the body's own pair. LobbyDto has only
 * a Write here, which nests member, episode and lobby-config sub-items through further Write
 * overloads. Readers loop over field headers until the current message or sub-item ends, creating
 * the target object lazily and skipping unknown fields.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;


public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
  /// <summary>
  /// Writes the fields in ascending field-number order and omits null references entirely. Because
  /// typedObj.GetType() is called first, a null typedObj throws before anything is written, so
  /// callers must pass a non-null object.
  /// </summary>
  private static void Write(FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand typedObj, ProtoWriter dest)
  {
    // Only the exact runtime type is accepted; a derived instance is sent to
    // ThrowUnexpectedSubtype rather than being written with this layout, which would drop its
    // extra members.
    if (typedObj.GetType() != typeof (FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand))
      ThrowUnexpectedSubtype(typeof (FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand), typedObj.GetType());
    string lobbyId = typedObj.LobbyId;
    if (lobbyId != null)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      ProtoWriter.WriteString(lobbyId, dest);
    }
    // A null list ends the method here with nothing written for field 2, while an empty list also
    // writes nothing, so the two cannot be told apart after a round trip.
    List<string> showIds = typedObj.ShowIds;
    if (showIds == null)
      return;
    // Each entry gets its own field-2 header (unpacked repeated field), so ShowIds ["a","b"]
    // produces two header+string pairs in list order.
    foreach (string showId in showIds)
    {
      ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
      ProtoWriter.WriteString(showId, dest);
    }
  }

  /// <summary>
  /// Merges into obj when one is supplied, otherwise builds a new instance without running its
  /// constructor. Every branch creates the object before touching it, so even a stream with only
  /// unknown fields, or no fields at all, returns a non-null result.
  /// </summary>
  private static FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand Read(
    FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand obj,
    ProtoReader source)
  {
    int fieldNumber;
    // ReadFieldHeader yields 0 at the end of the current message or enclosing sub-item, which is
    // what stops this loop when called from the Message<T> reader.
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      if (fieldNumber != 1)
      {
        if (fieldNumber != 2)
        {
          if (obj == null)
          {
            FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand instance = (FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand));
            // The new instance is registered with the reader immediately, before any of its fields
            // are read.
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          // Unknown field numbers are consumed and discarded so that newer senders with extra
          // fields can still be read.
          source.SkipField();
        }
        else
        {
          if (obj == null)
          {
            FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand instance = (FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          // Appends to the existing list when there is one, so repeated reads or merges accumulate
          // ShowIds instead of replacing them.
          List<string> values = obj.ShowIds;
          List<string> outValues = values;
          if (values == null)
            values = new List<string>();
          int field = source.FieldNumber;
          // The first value's header was already read by the outer loop, hence do/while.
          // TryReadFieldHeader then consumes further headers only while they are also field 2. For
          // wire order 2,2,1,2 the first two land here in one pass; the last comes back through
          // the outer loop and is appended to the same list, because obj.ShowIds is set by then.
          do
          {
            values.Add(source.ReadString());
          }
          while (source.TryReadFieldHeader(field));
          // Reassigns the property only when a new list was created here (the property was null);
          // an existing list was mutated in place and needs no write-back.
          List<string> strList = (object) outValues == (object) values ? (List<string>) null : values;
          if (strList != null)
            obj.ShowIds = strList;
        }
      }
      else
      {
        if (obj == null)
        {
          FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand instance = (FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand));
          ProtoReader.NoteObject(instance, source);
          obj = instance;
        }
        // Field 1 is a single string, so a later occurrence of field 1 overwrites an earlier one.
        string lobbyId = source.ReadString();
        if (lobbyId != null)
          obj.LobbyId = lobbyId;
      }
    }
    if (obj == null)
    {
      FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand instance = (FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// Wraps the command as field 1 of the envelope; a null Body writes an empty envelope, which
  /// reads back with Body left unset.
  /// </summary>
  private static void Write(
    Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand> typedObj,
    ProtoWriter dest)
  {
    if (typedObj.GetType() != typeof (Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>))
      ThrowUnexpectedSubtype(typeof (Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>), typedObj.GetType());
    FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand startMatchmakingCommand = typedObj.Body;
    if (startMatchmakingCommand == null)
      return;
    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
    // StartSubItem/EndSubItem bracket the nested write so the body is emitted with its length
    // prefix, matching the String wire type in the header.
    SubItemToken subItemToken = ProtoWriter.StartSubItem(startMatchmakingCommand, dest);
    ClientGeneratedProtoSerializer.Write(startMatchmakingCommand, dest);
    ProtoWriter.EndSubItem(subItemToken, dest);
  }

  private static Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand> Read(
    Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand> obj,
    ProtoReader source)
  {
    int fieldNumber;
    // Field 1 is the only known field; everything else is skipped but still forces creation of the
    // envelope.
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      if (fieldNumber == 1)
      {
        if (obj == null)
        {
          Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand> instance = (Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>));
          ProtoReader.NoteObject(instance, source);
          obj = instance;
        }
        // The current Body is passed into the body reader, so a second field-1 occurrence merges
        // into the same command rather than starting a new one.
        FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand body1 = obj.Body;
        // StartSubItem limits the nested reader to the body's length prefix, so its
        // ReadFieldHeader returns 0 at the body's end instead of consuming the envelope's
        // remaining fields. EndSubItem must follow, or the outer loop would start from the wrong
        // position.
        SubItemToken subItemToken = ProtoReader.StartSubItem(source);
        FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand body2 = ClientGeneratedProtoSerializer.Read(body1, source);
        ProtoReader.EndSubItem(subItemToken, source);
        // The body reader never returns null, so Body is always set once field 1 has been seen.
        if (body2 != null)
          obj.Body = body2;
      }
      else
      {
        if (obj == null)
        {
          Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand> instance = (Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>));
          ProtoReader.NoteObject(instance, source);
          obj = instance;
        }
        source.SkipField();
      }
    }
    if (obj == null)
    {
      Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand> instance = (Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// StartedAt is a value type and is always written as field 1; the three strings follow only when
  /// non-null. A null ServerEntryToken returns early, which is safe only because it is the last
  /// field.
  /// </summary>
  private static void Write(FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto typedObj, ProtoWriter dest)
  {
    if (typedObj.GetType() != typeof (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto))
      ThrowUnexpectedSubtype(typeof (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto), typedObj.GetType());
    DateTime startedAt = typedObj.StartedAt;
    // The length-delimited header tells WriteDateTime to emit the DateTime as a nested message,
    // and ReadDateTime in the reader expects the same framing.
    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
    BclHelpers.WriteDateTime(startedAt, dest);
    string serverIp = typedObj.ServerIp;
    if (serverIp != null)
    {
      ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
      ProtoWriter.WriteString(serverIp, dest);
    }
    string serverPort = typedObj.ServerPort;
    if (serverPort != null)
    {
      ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
      ProtoWriter.WriteString(serverPort, dest);
    }
    string serverEntryToken = typedObj.ServerEntryToken;
    if (serverEntryToken == null)
      return;
    ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
    ProtoWriter.WriteString(serverEntryToken, dest);
  }

  /// <summary>
  /// Same lazy-create, merge and skip pattern as the command reader, using a switch over field
  /// numbers 1 to 4. Each case ends with continue back to the header loop.
  /// </summary>
  private static FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto Read(
    FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto obj,
    ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
          if (obj == null)
          {
            FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto instance = (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto) BclHelpers.GetUninitializedObject(typeof (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          // StartedAt is overwritten by each field-1 occurrence; when field 1 is absent, the value
          // is whatever GetUninitializedObject left (the type's zero value) or what the supplied
          // obj already held.
          DateTime dateTime = BclHelpers.ReadDateTime(source);
          obj.StartedAt = dateTime;
          continue;
        case 2:
          if (obj == null)
          {
            FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto instance = (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto) BclHelpers.GetUninitializedObject(typeof (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          string serverIp = source.ReadString();
          // The null check only guards the assignment; both paths continue to the next header.
          if (serverIp != null)
          {
            obj.ServerIp = serverIp;
            continue;
          }
          continue;
        case 3:
          if (obj == null)
          {
            FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto instance = (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto) BclHelpers.GetUninitializedObject(typeof (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          string serverPort = source.ReadString();
          if (serverPort != null)
          {
            obj.ServerPort = serverPort;
            continue;
          }
          continue;
        case 4:
          if (obj == null)
          {
            FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto instance = (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto) BclHelpers.GetUninitializedObject(typeof (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          string serverEntryToken = source.ReadString();
          if (serverEntryToken != null)
          {
            obj.ServerEntryToken = serverEntryToken;
            continue;
          }
          continue;
        default:
          if (obj == null)
          {
            FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto instance = (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto) BclHelpers.GetUninitializedObject(typeof (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          source.SkipField();
          continue;
      }
    }
    if (obj == null)
    {
      FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto instance = (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto) BclHelpers.GetUninitializedObject(typeof (FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// Same envelope layout as the command envelope: EpisodeDto nested as a length-prefixed field 1,
  /// with nothing written when Body is null.
  /// </summary>
  private static void Write(Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto> typedObj, ProtoWriter dest)
  {
    if (typedObj.GetType() != typeof (Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>))
      ThrowUnexpectedSubtype(typeof (Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>), typedObj.GetType());
    FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto episodeDto = typedObj.Body;
    if (episodeDto == null)
      return;
    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
    SubItemToken subItemToken = ProtoWriter.StartSubItem(episodeDto, dest);
    ClientGeneratedProtoSerializer.Write(episodeDto, dest);
    ProtoWriter.EndSubItem(subItemToken, dest);
  }

  /// <summary>
  /// Reads the EpisodeDto envelope exactly like the command envelope: field 1 is merged into the
  /// existing Body through a bounded sub-item, and any other field is skipped.
  /// </summary>
  private static Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto> Read(
    Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto> obj,
    ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      if (fieldNumber == 1)
      {
        if (obj == null)
        {
          Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto> instance = (Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>));
          ProtoReader.NoteObject(instance, source);
          obj = instance;
        }
        FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto body1 = obj.Body;
        SubItemToken subItemToken = ProtoReader.StartSubItem(source);
        FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto body2 = ClientGeneratedProtoSerializer.Read(body1, source);
        ProtoReader.EndSubItem(subItemToken, source);
        if (body2 != null)
          obj.Body = body2;
      }
      else
      {
        if (obj == null)
        {
          Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto> instance = (Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>));
          ProtoReader.NoteObject(instance, source);
          obj = instance;
        }
        source.SkipField();
      }
    }
    if (obj == null)
    {
      Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto> instance = (Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// Writes all sixteen LobbyDto fields in ascending order. Value-type fields (state, lobby type,
  /// sizes, cross-play flag, notification id) are always written even when zero or false, while
  /// reference fields are omitted when null. Nested DTOs reuse their own Write overloads inside
  /// sub-items.
  /// </summary>
  private static void Write(FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto typedObj, ProtoWriter dest)
  {
    if (typedObj.GetType() != typeof (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto))
      ThrowUnexpectedSubtype(typeof (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto), typedObj.GetType());
    string id = typedObj.Id;
    if (id != null)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      ProtoWriter.WriteString(id, dest);
    }
    FallGuys.Lobby.Protocol.Client.Lobbies.LobbyState state = typedObj.State;
    ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
    // The enum is written as its underlying Int32 value, so reordering or renumbering LobbyState
    // members changes what is sent.
    ProtoWriter.WriteInt32((int) state, dest);
    List<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto> members = typedObj.Members;
    if (members != null)
    {
      // Each member is a separate length-prefixed sub-item under field 3, in list order; a null
      // Members list writes nothing for the field.
      foreach (FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto lobbyMemberDto in members)
      {
        ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
        SubItemToken subItemToken = ProtoWriter.StartSubItem(lobbyMemberDto, dest);
        ClientGeneratedProtoSerializer.Write(lobbyMemberDto, dest);
        ProtoWriter.EndSubItem(subItemToken, dest);
      }
    }
    FallGuys.Lobby.Protocol.Client.LobbyType lobbyType = typedObj.LobbyType;
    ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
    ProtoWriter.WriteInt32((int) lobbyType, dest);
    List<string> showIds = typedObj.ShowIds;
    if (showIds != null)
    {
      // ShowIds are unpacked repeated strings under field 5, one header per entry, as in the
      // command.
      foreach (string showId in showIds)
      {
        ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
        ProtoWriter.WriteString(showId, dest);
      }
    }
    // MinSizeToStart and MaxSize are plain Int32 varints, so a negative value takes the full
    // ten-byte varint encoding.
    ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
    ProtoWriter.WriteInt32(typedObj.MinSizeToStart, dest);
    ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
    ProtoWriter.WriteInt32(typedObj.MaxSize, dest);
    string regionId = typedObj.RegionId;
    if (regionId != null)
    {
      ProtoWriter.WriteFieldHeader(8, WireType.String, dest);
      ProtoWriter.WriteString(regionId, dest);
    }
    string hostPlatformId = typedObj.HostPlatformId;
    if (hostPlatformId != null)
    {
      ProtoWriter.WriteFieldHeader(9, WireType.String, dest);
      ProtoWriter.WriteString(hostPlatformId, dest);
    }
    bool crossPlayEnabled = typedObj.CrossPlayEnabled;
    ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
    // Booleans go out as a varint 0 or 1.
    ProtoWriter.WriteBoolean(crossPlayEnabled, dest);
    // The episode is nested with the same EpisodeDto writer used by the Message<EpisodeDto>
    // envelope, so both places share one wire layout.
    FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto episode = typedObj.Episode;
    if (episode != null)
    {
      ProtoWriter.WriteFieldHeader(11, WireType.String, dest);
      SubItemToken subItemToken = ProtoWriter.StartSubItem(episode, dest);
      ClientGeneratedProtoSerializer.Write(episode, dest);
      ProtoWriter.EndSubItem(subItemToken, dest);
    }
    int notificationId = typedObj.LatestNotificationId;
    ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);
    ProtoWriter.WriteInt32(notificationId, dest);
    string profileId = typedObj.ProfileId;
    if (profileId != null)
    {
      ProtoWriter.WriteFieldHeader(13, WireType.String, dest);
      ProtoWriter.WriteString(profileId, dest);
    }
    // Fields 14 to 16 each hold an optional mode-specific config as a nested sub-item. Any
    // combination of them may be present; nothing here enforces that only one is set.
    FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto previewLobbyConfig = typedObj.PreviewLobbyConfig;
    if (previewLobbyConfig != null)
    {
      ProtoWriter.WriteFieldHeader(14, WireType.String, dest);
      SubItemToken subItemToken = ProtoWriter.StartSubItem(previewLobbyConfig, dest);
      ClientGeneratedProtoSerializer.Write(previewLobbyConfig, dest);
      ProtoWriter.EndSubItem(subItemToken, dest);
    }
    FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto privateLobbyConfig = typedObj.PrivateLobbyConfig;
    if (privateLobbyConfig != null)
    {
      ProtoWriter.WriteFieldHeader(15, WireType.String, dest);
      SubItemToken subItemToken = ProtoWriter.StartSubItem(privateLobbyConfig, dest);
      ClientGeneratedProtoSerializer.Write(privateLobbyConfig, dest);
      ProtoWriter.EndSubItem(subItemToken, dest);
    }
    FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto debugLobbyConfig = typedObj.DebugLobbyConfig;
    // Returning early when DebugLobbyConfig is null is correct only while field 16 is the last
    // field written; any field added after it would be skipped for lobbies without a debug config.
    if (debugLobbyConfig == null)
      return;
    ProtoWriter.WriteFieldHeader(16, WireType.String, dest);
    SubItemToken subItemToken1 = ProtoWriter.StartSubItem(debugLobbyConfig, dest);
    ClientGeneratedProtoSerializer.Write(debugLobbyConfig, dest);
    ProtoWriter.EndSubItem(subItemToken1, dest);
  }
}
