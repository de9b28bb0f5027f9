/*
 * Reads and writes protobuf wire data for player statistics, a debug skill-score override command,
 * the active show list and its query, and the Message<T> envelope around each of them, as static
 * overloads on a TypeModel. Each Message<T> writer puts its Body into field 1 as a length-prefixed
 * sub-message and hands it to the body type's own Write overload. Each Message<T> reader does the
 * reverse and merges the input into any Body already present. Every reader follows one pattern: it
 * loops over field headers until the reader reports 0, creates the target lazily without running a
 * constructor, skips unknown fields, and returns a new empty instance when no field arrived.
 * Writers reject any runtime subtype of the declared type before writing.
 */
using System;
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Stats;
using FallGuys.Player.Protocol.Client.SkillScores;
using FallGuys.Player.Protocol.Client.ShowSelector;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
  /// <summary>
  /// Merges a PlayerStatsDto from the current message into obj, or into a new instance when obj is
  /// null. Field 1 is the repeated Stats list, and every other field number is skipped.
  /// </summary>
  private static FallGuys.Player.Protocol.Client.Stats.PlayerStatsDto Read(
    FallGuys.Player.Protocol.Client.Stats.PlayerStatsDto obj,
    ProtoReader source)
  {
    int fieldNumber;
    // ReadFieldHeader returns 0 at the end of the current message or sub-message, which ends the
    // loop. Positive values are field numbers.
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
          if (obj == null)
          {
            // GetUninitializedObject builds the instance without running any constructor, so its
            // fields start at their default values. NoteObject then registers it with the reader
            // before any child is read.
            PlayerStatsDto instance = (PlayerStatsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (PlayerStatsDto));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          // Existing items are kept. New elements are appended to the list already on obj, and a
          // new list is made only when the property is null.
          List<PlayerStatDto> stats = obj.Stats;
          List<PlayerStatDto> other = stats;
          if (stats == null)
            stats = new List<PlayerStatDto>();
          // The remembered field number lets the loop take consecutive field-1 entries in one
          // pass. Each entry is a length-delimited sub-message holding one PlayerStatDto, read
          // into a fresh object.
          int fieldNumber1 = source.FieldNumber;
          do
          {
            List<PlayerStatDto> objList = stats;
            // StartSubItem and EndSubItem bracket the child's bytes so the nested Read stops at
            // the child's end. The token from Start must be passed to the matching End.
            ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
            PlayerStatDto readStat = ClientGeneratedProtoSerializer.Read((PlayerStatDto) null, source);
            ProtoReader.EndSubItem(token, source);
            objList.Add(readStat);
          }
          while (source.TryReadFieldHeader(fieldNumber1));
          // A reference comparison decides whether the setter is needed: a list taken from obj is
          // already attached, so only a newly made list is assigned. For example, with Stats null
          // and three consecutive field-1 entries, a new three-item list is set. With Stats
          // already holding two items, the same input leaves five items in that list and the
          // setter is not called.
          List<PlayerStatDto> list = (object) other == (object) stats ? (List<PlayerStatDto>) null : stats;
          if (list != null)
          {
            obj.Stats = list;
            continue;
          }
          continue;
        default:
          if (obj == null)
          {
            PlayerStatsDto instance = (PlayerStatsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (PlayerStatsDto));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          // An unknown field is skipped, but the object is created first, so a message holding
          // only unknown fields still yields a non-null result.
          source.SkipField();
          continue;
      }
    }
    // Reached when the message had no fields at all, so the caller gets an empty PlayerStatsDto
    // rather than null.
    if (obj == null)
    {
      PlayerStatsDto instance = (PlayerStatsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (PlayerStatsDto));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// Writes the envelope's Body as field 1, a length-prefixed sub-message. A null Body writes no
  /// bytes, and reading that output assigns no Body.
  /// </summary>
  private static void Write(Message<PlayerStatsDto> obj, ProtoWriter dest)
  {
    // An exact type match is required. A subclass instance goes to ThrowUnexpectedSubtype before
    // anything is written.
    if (obj.GetType() != typeof (Message<PlayerStatsDto>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<PlayerStatsDto>), obj.GetType());
    PlayerStatsDto body = obj.Body;
    if (body == null)
      return;
    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
    ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, dest);
    ClientGeneratedProtoSerializer.Write(body, dest);
    ProtoWriter.EndSubItem(token, dest);
  }

  /// <summary>
  /// Field 1 is merged into the current Body by passing that Body to the PlayerStatsDto reader, so
  /// stats already present are appended to rather than replaced.
  /// </summary>
  private static Message<PlayerStatsDto> Read(
    Message<PlayerStatsDto> obj,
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
            Message<PlayerStatsDto> instance = (Message<PlayerStatsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<PlayerStatsDto>));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          PlayerStatsDto body1 = obj.Body;
          ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
          PlayerStatsDto playerStatsDto = ClientGeneratedProtoSerializer.Read(body1, source);
          ProtoReader.EndSubItem(token, source);
          PlayerStatsDto body2 = playerStatsDto;
          // The PlayerStatsDto reader above returns an instance on every path, so this branch is
          // taken whenever field 1 is present.
          if (body2 != null)
          {
            obj.Body = body2;
            continue;
          }
          continue;
        default:
          if (obj == null)
          {
            Message<PlayerStatsDto> instance = (Message<PlayerStatsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<PlayerStatsDto>));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          source.SkipField();
          continue;
      }
    }
    if (obj == null)
    {
      Message<PlayerStatsDto> instance = (Message<PlayerStatsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<PlayerStatsDto>));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// Writes each nullable override only when it has a value: field 1 for ScoreOverride and field 2
  /// for EpisodesCompletedOverride, both as varints. An unset value produces no bytes at all.
  /// </summary>
  private static void Write(
    DebugOverrideSkillScoreCommand obj,
    ProtoWriter dest)
  {
    if (obj.GetType() != typeof (DebugOverrideSkillScoreCommand))
      TypeModel.ThrowUnexpectedSubtype(typeof (DebugOverrideSkillScoreCommand), obj.GetType());
    int? scoreOverride = obj.ScoreOverride;
    if (scoreOverride.HasValue)
    {
      int valueOrDefault = scoreOverride.GetValueOrDefault();
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
      // By the standard int32 varint encoding, 0 takes one byte after the header and a negative
      // value takes ten.
      ProtoWriter.WriteInt32(valueOrDefault, dest);
    }
    scoreOverride = obj.EpisodesCompletedOverride;
    // This early return skips only field 2, because field 1 has already been handled.
    if (!scoreOverride.HasValue)
      return;
    int valueOrDefault1 = scoreOverride.GetValueOrDefault();
    ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
    ProtoWriter.WriteInt32(valueOrDefault1, dest);
  }

  /// <summary>
  /// Any field-1 or field-2 entry sets its property to a value, even 0, so after reading, null
  /// means the field was absent and 0 means it was sent as zero. If a field number repeats, the
  /// later value overwrites the earlier one.
  /// </summary>
  private static DebugOverrideSkillScoreCommand Read(
    DebugOverrideSkillScoreCommand obj,
    ProtoReader source)
  {
    int fieldNumber1;
    while ((fieldNumber1 = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber1)
      {
        case 1:
          if (obj == null)
          {
            DebugOverrideSkillScoreCommand instance = (DebugOverrideSkillScoreCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (DebugOverrideSkillScoreCommand));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          obj.ScoreOverride = new int?(source.ReadInt32());
          continue;
        case 2:
          if (obj == null)
          {
            DebugOverrideSkillScoreCommand instance = (DebugOverrideSkillScoreCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (DebugOverrideSkillScoreCommand));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          obj.EpisodesCompletedOverride = new int?(source.ReadInt32());
          continue;
        default:
          if (obj == null)
          {
            DebugOverrideSkillScoreCommand instance = (DebugOverrideSkillScoreCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (DebugOverrideSkillScoreCommand));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          source.SkipField();
          continue;
      }
    }
    if (obj == null)
    {
      DebugOverrideSkillScoreCommand instance = (DebugOverrideSkillScoreCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (DebugOverrideSkillScoreCommand));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// Uses the same envelope layout as the PlayerStatsDto envelope: Body goes in field 1, and
  /// nothing is written when Body is null.
  /// </summary>
  private static void Write(
    Message<DebugOverrideSkillScoreCommand> obj,
    ProtoWriter dest)
  {
    if (obj.GetType() != typeof (Message<DebugOverrideSkillScoreCommand>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<DebugOverrideSkillScoreCommand>), obj.GetType());
    DebugOverrideSkillScoreCommand body = obj.Body;
    if (body == null)
      return;
    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
    ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, dest);
    ClientGeneratedProtoSerializer.Write(body, dest);
    ProtoWriter.EndSubItem(token, dest);
  }

  /// <summary>
  /// Field 1 is merged into the existing Body through the command reader. An override held in Body
  /// but absent from the input keeps its value.
  /// </summary>
  private static Message<DebugOverrideSkillScoreCommand> Read(
    Message<DebugOverrideSkillScoreCommand> obj,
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
            Message<DebugOverrideSkillScoreCommand> instance = (Message<DebugOverrideSkillScoreCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<DebugOverrideSkillScoreCommand>));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          DebugOverrideSkillScoreCommand body1 = obj.Body;
          ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
          DebugOverrideSkillScoreCommand skillScoreCommand = ClientGeneratedProtoSerializer.Read(body1, source);
          ProtoReader.EndSubItem(token, source);
          DebugOverrideSkillScoreCommand body2 = skillScoreCommand;
          if (body2 != null)
          {
            obj.Body = body2;
            continue;
          }
          continue;
        default:
          if (obj == null)
          {
            Message<DebugOverrideSkillScoreCommand> instance = (Message<DebugOverrideSkillScoreCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<DebugOverrideSkillScoreCommand>));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          source.SkipField();
          continue;
      }
    }
    if (obj == null)
    {
      Message<DebugOverrideSkillScoreCommand> instance = (Message<DebugOverrideSkillScoreCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<DebugOverrideSkillScoreCommand>));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// Writes each ShowDto as its own field-1 sub-message, in list order. A null list and an empty
  /// list both produce no bytes, so the reader then never assigns Shows.
  /// </summary>
  private static void Write(ActiveShowsDto obj, ProtoWriter dest)
  {
    if (obj.GetType() != typeof (ActiveShowsDto))
      TypeModel.ThrowUnexpectedSubtype(typeof (ActiveShowsDto), obj.GetType());
    List<ShowDto> shows = obj.Shows;
    if (shows == null)
      return;
    foreach (ShowDto obj1 in shows)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(obj1, dest);
      ClientGeneratedProtoSerializer.Write(obj1, dest);
      ProtoWriter.EndSubItem(token, dest);
    }
  }

  /// <summary>
  /// Uses the same repeated-field merge as the PlayerStatsDto reader. Consecutive field-1 entries
  /// are each read as a fresh ShowDto and appended, and a list is assigned only when Shows was
  /// null.
  /// </summary>
  private static ActiveShowsDto Read(ActiveShowsDto obj, ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
          if (obj == null)
          {
            ActiveShowsDto instance = (ActiveShowsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (ActiveShowsDto));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          List<ShowDto> shows = obj.Shows;
          List<ShowDto> other = shows;
          if (shows == null)
            shows = new List<ShowDto>();
          int fieldNumber1 = source.FieldNumber;
          do
          {
            List<ShowDto> objList = shows;
            ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
            ShowDto readShow = ClientGeneratedProtoSerializer.Read((ShowDto) null, source);
            ProtoReader.EndSubItem(token, source);
            objList.Add(readShow);
          }
          while (source.TryReadFieldHeader(fieldNumber1));
          List<ShowDto> list = (object) other == (object) shows ? (List<ShowDto>) null : shows;
          if (list != null)
          {
            obj.Shows = list;
            continue;
          }
          continue;
        default:
          if (obj == null)
          {
            ActiveShowsDto instance = (ActiveShowsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (ActiveShowsDto));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          source.SkipField();
          continue;
      }
    }
    if (obj == null)
    {
      ActiveShowsDto instance = (ActiveShowsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (ActiveShowsDto));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// Uses the same envelope layout: the ActiveShowsDto body goes in field 1, and nothing is written
  /// when Body is null.
  /// </summary>
  private static void Write(Message<ActiveShowsDto> obj, ProtoWriter dest)
  {
    if (obj.GetType() != typeof (Message<ActiveShowsDto>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<ActiveShowsDto>), obj.GetType());
    ActiveShowsDto body = obj.Body;
    if (body == null)
      return;
    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
    ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, dest);
    ClientGeneratedProtoSerializer.Write(body, dest);
    ProtoWriter.EndSubItem(token, dest);
  }

  /// <summary>
  /// Field 1 is merged into the existing Body, so shows already in its list are kept and the
  /// decoded shows are added after them.
  /// </summary>
  private static Message<ActiveShowsDto> Read(
    Message<ActiveShowsDto> obj,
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
            Message<ActiveShowsDto> instance = (Message<ActiveShowsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<ActiveShowsDto>));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          ActiveShowsDto body1 = obj.Body;
          ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
          ActiveShowsDto activeShowsDto = ClientGeneratedProtoSerializer.Read(body1, source);
          ProtoReader.EndSubItem(token, source);
          ActiveShowsDto body2 = activeShowsDto;
          if (body2 != null)
          {
            obj.Body = body2;
            continue;
          }
          continue;
        default:
          if (obj == null)
          {
            Message<ActiveShowsDto> instance = (Message<ActiveShowsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<ActiveShowsDto>));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          source.SkipField();
          continue;
      }
    }
    if (obj == null)
    {
      Message<ActiveShowsDto> instance = (Message<ActiveShowsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<ActiveShowsDto>));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// The query has no fields, so after the type check nothing is written.
  /// </summary>
  private static void Write(GetActiveShowsQuery obj, ProtoWriter dest)
  {
    if (obj.GetType() != typeof (GetActiveShowsQuery))
      TypeModel.ThrowUnexpectedSubtype(typeof (GetActiveShowsQuery), obj.GetType());
  }

  /// <summary>
  /// Every field is skipped, so any content is ignored and the result is a bare instance. There is
  /// no switch because no field number has a meaning here.
  /// </summary>
  private static GetActiveShowsQuery Read(
    GetActiveShowsQuery obj,
    ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      if (obj == null)
      {
        GetActiveShowsQuery instance = (GetActiveShowsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (GetActiveShowsQuery));
        ProtoReader.NoteObject(instance, source);
        obj = instance;
      }
      source.SkipField();
    }
    if (obj == null)
    {
      GetActiveShowsQuery instance = (GetActiveShowsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (GetActiveShowsQuery));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  private static void Write(Message<GetActiveShowsQuery> obj, ProtoWriter dest)
  {
    if (obj.GetType() != typeof (Message<GetActiveShowsQuery>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<GetActiveShowsQuery>), obj.GetType());
    GetActiveShowsQuery body = obj.Body;
    if (body == null)
      return;
    // The query writer emits nothing, so a non-null Body encodes as two bytes, 0x0A then 0x00. The
    // first byte is (1 << 3) | 2, which is field 1 with the length-delimited wire type, and the
    // second is a length of zero.
    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
    ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, dest);
    ClientGeneratedProtoSerializer.Write(body, dest);
    ProtoWriter.EndSubItem(token, dest);
  }

  /// <summary>
  /// Field 1 with zero length still makes the query reader return an instance, so Body gets set.
  /// Without field 1, Body is never assigned.
  /// </summary>
  private static Message<GetActiveShowsQuery> Read(
    Message<GetActiveShowsQuery> obj,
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
            Message<GetActiveShowsQuery> instance = (Message<GetActiveShowsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<GetActiveShowsQuery>));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          GetActiveShowsQuery body1 = obj.Body;
          ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
          GetActiveShowsQuery getActiveShowsQuery = ClientGeneratedProtoSerializer.Read(body1, source);
          ProtoReader.EndSubItem(token, source);
          GetActiveShowsQuery body2 = getActiveShowsQuery;
          if (body2 != null)
          {
            obj.Body = body2;
            continue;
          }
          continue;
        default:
          if (obj == null)
          {
            Message<GetActiveShowsQuery> instance = (Message<GetActiveShowsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<GetActiveShowsQuery>));
            ProtoReader.NoteObject(instance, source);
            obj = instance;
          }
          source.SkipField();
          continue;
      }
    }
    if (obj == null)
    {
      Message<GetActiveShowsQuery> instance = (Message<GetActiveShowsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Message<GetActiveShowsQuery>));
      ProtoReader.NoteObject(instance, source);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// Writes fields 1 through 6 in order. ShowId and ClosesAt are written only when present.
  /// OpensAt, IsDefault, MinPlayerCount and MaxPlayerCount are written every time, even when they
  /// are false or 0.
  /// </summary>
  private static void Write(ShowDto obj, ProtoWriter dest)
  {
    if (obj.GetType() != typeof (ShowDto))
      TypeModel.ThrowUnexpectedSubtype(typeof (ShowDto), obj.GetType());
    string showId = obj.ShowId;
    if (showId != null)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      ProtoWriter.WriteString(showId, dest);
    }
    System.DateTime opensAt = obj.OpensAt;
    // The header uses the length-delimited wire type, so BclHelpers encodes the DateTime as a
    // nested message and not as a bare number.
    ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
    ProtoBuf.BclHelpers.WriteDateTime(opensAt, dest);
    // A null ClosesAt writes nothing, so on the wire, the absence of field 3 is the only sign of a
    // null value.
    System.DateTime? closesAt = obj.ClosesAt;
    if (closesAt.HasValue)
    {
      System.DateTime valueOrDefault = closesAt.GetValueOrDefault();
      ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
      ProtoBuf.BclHelpers.WriteDateTime(valueOrDefault, dest);
    }
    bool isDefault = obj.IsDefault;
    // The bool is sent as a one-byte varint: 1 for true, 0 for false.
    ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
    ProtoWriter.WriteBoolean(isDefault, dest);
    // Both player counts are written as int32 varints. A count of 0 still emits a header and a
    // one-byte value, so fields 5 and 6 appear in every encoded ShowDto.
    int minPlayerCount = obj.MinPlayerCount;
    ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
    ProtoWriter.WriteInt32(minPlayerCount, dest);
    ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
    ProtoWriter.WriteInt32(obj.MaxPlayerCount, dest);
  }
}
