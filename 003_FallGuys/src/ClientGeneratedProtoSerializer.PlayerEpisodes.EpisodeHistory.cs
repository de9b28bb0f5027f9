/*
 * Converts a round-result record, a streak-history record, two query records with no fields, and
 * their Message<T> envelopes to and from the protobuf wire format with ProtoReader and
 * ProtoWriter. Each Read loops over field headers, maps each known field number to one property,
 * skips the rest, creates its target only when needed, and never returns null. Each envelope Write
 * rejects subtypes and writes the body as a length-delimited field 1 between StartSubItem and
 * EndSubItem. The matching envelope Read calls the body's Read between the same pair of calls.
 * Reads merge into an instance passed in, so properties whose fields are absent keep their values.
 */
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Episodes;
using ProtoBuf;
using ProtoBuf.Meta;
using System;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
  /// <summary>
  /// Field numbers map to properties as follows: 1 RoundIndex, 2 TeamScore, 3 Position, 4
  /// Qualified, 5 BonusKudos, 6 FameEarned, 7 KudosEarned, 8 TeamPosition, 9 BonusFameEarned, 10
  /// FinishedInPositionBracket, 11 BadgeId, 12 BonusTierIndex, 13 LevelId. The nested inequality
  /// tests act as a dispatch chain on that number, and any other number falls through to the
  /// innermost branch. When obj is supplied, fields are written into it instead of into a new
  /// object.
  /// </summary>
  private static CompletedRoundDto Read(CompletedRoundDto obj, ProtoReader reader)
  {
    int fieldNumber1;
    // ReadFieldHeader returns zero at the end of the current message or sub-item, and that ends
    // the loop. A repeated scalar field is simply assigned again, so its last occurrence wins.
    while ((fieldNumber1 = reader.ReadFieldHeader()) > 0)
    {
      int readRoundIndex;
      if (fieldNumber1 != 1)
      {
        int? nullable;
        if (fieldNumber1 != 2)
        {
          if (fieldNumber1 != 3)
          {
            bool qualified;
            if (fieldNumber1 != 4)
            {
              SubItemToken token2;
              if (fieldNumber1 != 5)
              {
                if (fieldNumber1 != 6)
                {
                  if (fieldNumber1 != 7)
                  {
                    if (fieldNumber1 != 8)
                    {
                      if (fieldNumber1 != 9)
                      {
                        if (fieldNumber1 != 10)
                        {
                          if (fieldNumber1 != 11)
                          {
                            if (fieldNumber1 != 12)
                            {
                              if (fieldNumber1 != 13)
                              {
                                // An unrecognised field number still forces the object to exist,
                                // so a payload holding only unknown fields yields an instance. Its
                                // payload is skipped according to its wire type, which keeps the
                                // reader aligned on the next header.
                                if (obj == null)
                                {
                                  // GetUninitializedObject allocates without running any
                                  // constructor, so constructor logic and field initialisers do
                                  // not apply. Every property not read from the stream stays zero,
                                  // false or null.
                                  CompletedRoundDto instance16 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
                                  // Registers the new instance with the reader before any of its
                                  // fields are read into it.
                                  ProtoReader.NoteObject(instance16, reader);
                                  obj = instance16;
                                }
                                reader.SkipField();
                                continue;
                              }
                              if (obj == null)
                              {
                                CompletedRoundDto instance15 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
                                ProtoReader.NoteObject(instance15, reader);
                                obj = instance15;
                              }
                              string levelId = reader.ReadString();
                              // A null string leaves any existing LevelId as it is instead of
                              // clearing it.
                              if (levelId != null)
                              {
                                obj.LevelId = levelId;
                                continue;
                              }
                              continue;
                            }
                            if (obj == null)
                            {
                              CompletedRoundDto instance14 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
                              ProtoReader.NoteObject(instance14, reader);
                              obj = instance14;
                            }
                            // The wire carries no null marker, so a present field 12 always
                            // produces a value. Only an absent field leaves BonusTierIndex
                            // unchanged, which is null on a new object.
                            int? nullable1 = new int?(reader.ReadInt32());
                            obj.BonusTierIndex = nullable1;
                            continue;
                          }
                          if (obj == null)
                          {
                            CompletedRoundDto instance13 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
                            ProtoReader.NoteObject(instance13, reader);
                            obj = instance13;
                          }
                          string badgeId = reader.ReadString();
                          // As with LevelId, a null result keeps the current BadgeId.
                          if (badgeId != null)
                          {
                            obj.BadgeId = badgeId;
                            continue;
                          }
                          continue;
                        }
                        if (obj == null)
                        {
                          CompletedRoundDto instance12 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
                          ProtoReader.NoteObject(instance12, reader);
                          obj = instance12;
                        }
                        int? nullable2 = new int?(reader.ReadInt32());
                        obj.FinishedInPositionBracket = nullable2;
                        continue;
                      }
                      if (obj == null)
                      {
                        CompletedRoundDto instance11 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
                        ProtoReader.NoteObject(instance11, reader);
                        obj = instance11;
                      }
                      // The current BonusFameEarned is handed to the nested Read so it can merge
                      // into it. If field 9 appears twice, the second occurrence therefore updates
                      // the same object rather than replacing it.
                      ItemAddedDto bonusFameEarned = obj.BonusFameEarned;
                      // StartSubItem limits reading to the length prefix of the nested message, so
                      // the nested loop stops at its end. EndSubItem must follow to restore the
                      // outer limit before the next outer header is read.
                      SubItemToken token1 = ProtoReader.StartSubItem(reader);
                      ItemAddedDto itemAddedDto2 = Read(bonusFameEarned, reader);
                      ProtoReader.EndSubItem(token1, reader);
                      ItemAddedDto instance = itemAddedDto2;
                      // Only a non-null result is stored, so an existing value is never
                      // overwritten with null.
                      if (instance != null)
                      {
                        obj.BonusFameEarned = instance;
                        continue;
                      }
                      continue;
                    }
                    if (obj == null)
                    {
                      CompletedRoundDto instance10 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
                      ProtoReader.NoteObject(instance10, reader);
                      obj = instance10;
                    }
                    int? nullable3 = new int?(reader.ReadInt32());
                    obj.TeamPosition = nullable3;
                    continue;
                  }
                  if (obj == null)
                  {
                    CompletedRoundDto instance9 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
                    ProtoReader.NoteObject(instance9, reader);
                    obj = instance9;
                  }
                  // Field 7 uses the same merge-into-existing pattern as field 9.
                  ItemAddedDto kudosEarned = obj.KudosEarned;
                  SubItemToken token3 = ProtoReader.StartSubItem(reader);
                  ItemAddedDto itemAddedDto3 = Read(kudosEarned, reader);
                  ProtoReader.EndSubItem(token3, reader);
                  ItemAddedDto instance1 = itemAddedDto3;
                  if (instance1 != null)
                  {
                    obj.KudosEarned = instance1;
                    continue;
                  }
                  continue;
                }
                if (obj == null)
                {
                  CompletedRoundDto instance8 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
                  ProtoReader.NoteObject(instance8, reader);
                  obj = instance8;
                }
                // Field 6 likewise passes the current FameEarned in for merging.
                ItemAddedDto fameEarned = obj.FameEarned;
                SubItemToken token4 = ProtoReader.StartSubItem(reader);
                ItemAddedDto itemAddedDto4 = Read(fameEarned, reader);
                ProtoReader.EndSubItem(token4, reader);
                ItemAddedDto instance2 = itemAddedDto4;
                if (instance2 != null)
                {
                  obj.FameEarned = instance2;
                  continue;
                }
                continue;
              }
              if (obj == null)
              {
                CompletedRoundDto instance7 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
                ProtoReader.NoteObject(instance7, reader);
                obj = instance7;
              }
              // Field 5 merges into the current BonusKudos. Its token is declared in the outer
              // scope but is used the same way as the others.
              ItemAddedDto bonusKudos = obj.BonusKudos;
              token2 = ProtoReader.StartSubItem(reader);
              ItemAddedDto itemAddedDto5 = Read(bonusKudos, reader);
              ProtoReader.EndSubItem(token2, reader);
              ItemAddedDto instance3 = itemAddedDto5;
              if (instance3 != null)
              {
                obj.BonusKudos = instance3;
                continue;
              }
              continue;
            }
            if (obj == null)
            {
              CompletedRoundDto instance6 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
              ProtoReader.NoteObject(instance6, reader);
              obj = instance6;
            }
            qualified = reader.ReadBoolean();
            obj.Qualified = qualified;
            continue;
          }
          if (obj == null)
          {
            CompletedRoundDto instance5 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
            ProtoReader.NoteObject(instance5, reader);
            obj = instance5;
          }
          // Position follows the nullable rule of BonusTierIndex: present means set, absent means
          // unchanged.
          nullable = new int?(reader.ReadInt32());
          obj.Position = nullable;
          continue;
        }
        if (obj == null)
        {
          CompletedRoundDto instance4 = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
          ProtoReader.NoteObject(instance4, reader);
          obj = instance4;
        }
        // This branch has no continue, but it reaches the end of the loop body directly, so it
        // behaves like the branches that do.
        nullable = new int?(reader.ReadInt32());
        obj.TeamScore = nullable;
      }
      else
      {
        if (obj == null)
        {
          CompletedRoundDto instance = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
          ProtoReader.NoteObject(instance, reader);
          obj = instance;
        }
        // For example, the bytes 08 05 decode as header 8, which is field 1 with varint type,
        // followed by the value 5, so RoundIndex becomes 5.
        readRoundIndex = reader.ReadInt32();
        obj.RoundIndex = readRoundIndex;
      }
    }
    // An empty payload never enters the loop. The method still returns a new record with all
    // properties at their defaults instead of null.
    if (obj == null)
    {
      CompletedRoundDto instance = (CompletedRoundDto) BclHelpers.GetUninitializedObject(typeof (CompletedRoundDto));
      ProtoReader.NoteObject(instance, reader);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// Writes the envelope holding a round record.
  /// </summary>
  private static void Write(Message<CompletedRoundDto> message, ProtoWriter writer)
  {
    // The exact type comparison throws for any subclass, so only Message<CompletedRoundDto> itself
    // is accepted.
    if (message.GetType() != typeof (Message<CompletedRoundDto>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<CompletedRoundDto>), message.GetType());
    CompletedRoundDto body = message.Body;
    // A null body writes nothing, so the envelope is encoded as an empty message. Reading it back
    // gives an envelope whose Body is left unset.
    if (body == null)
      return;
    // The body goes out as field 1 with length-delimited wire type. Its length prefix is settled
    // when EndSubItem closes the sub-item that StartSubItem opened.
    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
    SubItemToken token = ProtoWriter.StartSubItem(body, writer);
    Write(body, writer);
    ProtoWriter.EndSubItem(token, writer);
  }

  /// <summary>
  /// Reverses the envelope Write above: field 1 is decoded as a nested round record, and every
  /// other field is skipped.
  /// </summary>
  private static Message<CompletedRoundDto> Read(
    Message<CompletedRoundDto> message,
    ProtoReader reader)
  {
    int fieldNumber;
    while ((fieldNumber = reader.ReadFieldHeader()) > 0)
    {
      if (fieldNumber == 1)
      {
        if (message == null)
        {
          Message<CompletedRoundDto> instance = (Message<CompletedRoundDto>) BclHelpers.GetUninitializedObject(typeof (Message<CompletedRoundDto>));
          ProtoReader.NoteObject(instance, reader);
          message = instance;
        }
        // The existing body is passed in, so a second field 1 merges into the same record.
        CompletedRoundDto body = message.Body;
        SubItemToken token = ProtoReader.StartSubItem(reader);
        CompletedRoundDto completedRoundDto = Read(body, reader);
        ProtoReader.EndSubItem(token, reader);
        CompletedRoundDto instance1 = completedRoundDto;
        if (instance1 != null)
          message.Body = instance1;
      }
      else
      {
        if (message == null)
        {
          Message<CompletedRoundDto> instance = (Message<CompletedRoundDto>) BclHelpers.GetUninitializedObject(typeof (Message<CompletedRoundDto>));
          ProtoReader.NoteObject(instance, reader);
          message = instance;
        }
        reader.SkipField();
      }
    }
    // With no fields at all, an empty envelope is still returned, and its Body is not set by this
    // method.
    if (message == null)
    {
      Message<CompletedRoundDto> instance = (Message<CompletedRoundDto>) BclHelpers.GetUninitializedObject(typeof (Message<CompletedRoundDto>));
      ProtoReader.NoteObject(instance, reader);
      message = instance;
    }
    return message;
  }

  /// <summary>
  /// Writes the streak record as two varint fields.
  /// </summary>
  private static void Write(EpisodeHistoryDto message, ProtoWriter writer)
  {
    if (message.GetType() != typeof (EpisodeHistoryDto))
      TypeModel.ThrowUnexpectedSubtype(typeof (EpisodeHistoryDto), message.GetType());
    // Both values are always written, even when they are zero. For example, CurrentStreak 3 and
    // HighestStreak 7 encode as 08 03 10 07, where each header byte is the field number shifted
    // left three bits with wire type 0.
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    ProtoWriter.WriteInt32(message.CurrentStreak, writer);
    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
    ProtoWriter.WriteInt32(message.HighestStreak, writer);
  }

  /// <summary>
  /// Field 1 fills CurrentStreak and field 2 fills HighestStreak. Any other field is skipped, and a
  /// repeated field keeps its last value.
  /// </summary>
  private static EpisodeHistoryDto Read(EpisodeHistoryDto obj, ProtoReader reader)
  {
    // intValue is shared by both branches and is assigned just before each use.
    int intValue;
    int fieldNumber;
    while ((fieldNumber = reader.ReadFieldHeader()) > 0)
    {
      if (fieldNumber != 1)
      {
        if (fieldNumber != 2)
        {
          // Unknown fields still cause the instance to be created before they are skipped.
          if (obj == null)
          {
            EpisodeHistoryDto instance = (EpisodeHistoryDto) BclHelpers.GetUninitializedObject(typeof (EpisodeHistoryDto));
            ProtoReader.NoteObject(instance, reader);
            obj = instance;
          }
          reader.SkipField();
        }
        else
        {
          if (obj == null)
          {
            EpisodeHistoryDto instance = (EpisodeHistoryDto) BclHelpers.GetUninitializedObject(typeof (EpisodeHistoryDto));
            ProtoReader.NoteObject(instance, reader);
            obj = instance;
          }
          intValue = reader.ReadInt32();
          obj.HighestStreak = intValue;
        }
      }
      else
      {
        if (obj == null)
        {
          EpisodeHistoryDto instance = (EpisodeHistoryDto) BclHelpers.GetUninitializedObject(typeof (EpisodeHistoryDto));
          ProtoReader.NoteObject(instance, reader);
          obj = instance;
        }
        intValue = reader.ReadInt32();
        obj.CurrentStreak = intValue;
      }
    }
    // An empty sub-item yields a record with both streaks at zero.
    if (obj == null)
    {
      EpisodeHistoryDto instance = (EpisodeHistoryDto) BclHelpers.GetUninitializedObject(typeof (EpisodeHistoryDto));
      ProtoReader.NoteObject(instance, reader);
      obj = instance;
    }
    return obj;
  }

  /// <summary>
  /// Same envelope layout as the round record: nothing for a null body, otherwise field 1
  /// length-delimited.
  /// </summary>
  private static void Write(Message<EpisodeHistoryDto> message, ProtoWriter writer)
  {
    if (message.GetType() != typeof (Message<EpisodeHistoryDto>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<EpisodeHistoryDto>), message.GetType());
    EpisodeHistoryDto body = message.Body;
    if (body == null)
      return;
    // The streak record is nested as a sub-item, so its two varints sit inside the length prefix
    // of this field.
    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
    SubItemToken token = ProtoWriter.StartSubItem(body, writer);
    Write(body, writer);
    ProtoWriter.EndSubItem(token, writer);
  }

  /// <summary>
  /// Decodes field 1 through the streak-record Read and skips everything else.
  /// </summary>
  private static Message<EpisodeHistoryDto> Read(
    Message<EpisodeHistoryDto> message,
    ProtoReader reader)
  {
    int fieldNumber;
    while ((fieldNumber = reader.ReadFieldHeader()) > 0)
    {
      if (fieldNumber == 1)
      {
        if (message == null)
        {
          Message<EpisodeHistoryDto> instance = (Message<EpisodeHistoryDto>) BclHelpers.GetUninitializedObject(typeof (Message<EpisodeHistoryDto>));
          ProtoReader.NoteObject(instance, reader);
          message = instance;
        }
        // Passing the current body merges repeated field 1 occurrences into one record.
        EpisodeHistoryDto body = message.Body;
        SubItemToken token = ProtoReader.StartSubItem(reader);
        EpisodeHistoryDto episodeHistoryDto = Read(body, reader);
        ProtoReader.EndSubItem(token, reader);
        EpisodeHistoryDto instance1 = episodeHistoryDto;
        if (instance1 != null)
          message.Body = instance1;
      }
      else
      {
        if (message == null)
        {
          Message<EpisodeHistoryDto> instance = (Message<EpisodeHistoryDto>) BclHelpers.GetUninitializedObject(typeof (Message<EpisodeHistoryDto>));
          ProtoReader.NoteObject(instance, reader);
          message = instance;
        }
        reader.SkipField();
      }
    }
    // Ensures a non-null envelope even when the stream holds no fields.
    if (message == null)
    {
      Message<EpisodeHistoryDto> instance = (Message<EpisodeHistoryDto>) BclHelpers.GetUninitializedObject(typeof (Message<EpisodeHistoryDto>));
      ProtoReader.NoteObject(instance, reader);
      message = instance;
    }
    return message;
  }

  /// <summary>
  /// The query carries no serialized members, so after the type check nothing is written and its
  /// nested payload has zero length.
  /// </summary>
  private static void Write(GetEpisodeHistoryQuery message, ProtoWriter writer)
  {
    if (message.GetType() != typeof (GetEpisodeHistoryQuery))
      TypeModel.ThrowUnexpectedSubtype(typeof (GetEpisodeHistoryQuery), message.GetType());
  }

  /// <summary>
  /// The query has no recognised fields, so every field is skipped and only the instance itself
  /// comes out.
  /// </summary>
  private static GetEpisodeHistoryQuery Read(GetEpisodeHistoryQuery message, ProtoReader reader)
  {
    int fieldNumber;
    while ((fieldNumber = reader.ReadFieldHeader()) > 0)
    {
      // The instance is created on the first header and then reused for any later ones.
      if (message == null)
      {
        GetEpisodeHistoryQuery instance = (GetEpisodeHistoryQuery) BclHelpers.GetUninitializedObject(typeof (GetEpisodeHistoryQuery));
        ProtoReader.NoteObject(instance, reader);
        message = instance;
      }
      reader.SkipField();
    }
    // Covers an empty payload, which is the usual case because Write emits no fields.
    if (message == null)
    {
      GetEpisodeHistoryQuery instance = (GetEpisodeHistoryQuery) BclHelpers.GetUninitializedObject(typeof (GetEpisodeHistoryQuery));
      ProtoReader.NoteObject(instance, reader);
      message = instance;
    }
    return message;
  }

  /// <summary>
  /// With a non-null body this writes the two bytes 0A 00: header 10, meaning field 1 with wire
  /// type 2, followed by a zero length.
  /// </summary>
  private static void Write(Message<GetEpisodeHistoryQuery> message, ProtoWriter writer)
  {
    if (message.GetType() != typeof (Message<GetEpisodeHistoryQuery>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<GetEpisodeHistoryQuery>), message.GetType());
    GetEpisodeHistoryQuery body = message.Body;
    if (body == null)
      return;
    // Field 1 is written only when the body exists. Omitting the body therefore makes it
    // indistinguishable from an envelope that never had one.
    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
    SubItemToken token = ProtoWriter.StartSubItem(body, writer);
    Write(body, writer);
    ProtoWriter.EndSubItem(token, writer);
  }

  /// <summary>
  /// Decodes the query envelope. The query itself carries no data, so the body read here only
  /// restores the Body reference.
  /// </summary>
  private static Message<GetEpisodeHistoryQuery> Read(
    Message<GetEpisodeHistoryQuery> message,
    ProtoReader reader)
  {
    int fieldNumber;
    while ((fieldNumber = reader.ReadFieldHeader()) > 0)
    {
      if (fieldNumber == 1)
      {
        if (message == null)
        {
          Message<GetEpisodeHistoryQuery> instance = (Message<GetEpisodeHistoryQuery>) BclHelpers.GetUninitializedObject(typeof (Message<GetEpisodeHistoryQuery>));
          ProtoReader.NoteObject(instance, reader);
          message = instance;
        }
        GetEpisodeHistoryQuery body = message.Body;
        SubItemToken token = ProtoReader.StartSubItem(reader);
        GetEpisodeHistoryQuery episodeHistoryQuery = Read(body, reader);
        ProtoReader.EndSubItem(token, reader);
        // A non-null result is always returned by the query Read, so Body is set whenever field 1
        // appears.
        GetEpisodeHistoryQuery instance1 = episodeHistoryQuery;
        if (instance1 != null)
          message.Body = instance1;
      }
      else
      {
        if (message == null)
        {
          Message<GetEpisodeHistoryQuery> instance = (Message<GetEpisodeHistoryQuery>) BclHelpers.GetUninitializedObject(typeof (Message<GetEpisodeHistoryQuery>));
          ProtoReader.NoteObject(instance, reader);
          message = instance;
        }
        reader.SkipField();
      }
    }
    // Ensures a non-null envelope even when the stream holds no fields.
    if (message == null)
    {
      Message<GetEpisodeHistoryQuery> instance = (Message<GetEpisodeHistoryQuery>) BclHelpers.GetUninitializedObject(typeof (Message<GetEpisodeHistoryQuery>));
      ProtoReader.NoteObject(instance, reader);
      message = instance;
    }
    return message;
  }

  /// <summary>
  /// Like the other query, this writes nothing beyond the exact type check.
  /// </summary>
  private static void Write(GetPlayedUgcLevelsQuery message, ProtoWriter writer)
  {
    if (message.GetType() != typeof (GetPlayedUgcLevelsQuery))
      TypeModel.ThrowUnexpectedSubtype(typeof (GetPlayedUgcLevelsQuery), message.GetType());
  }

  /// <summary>
  /// Every field is skipped. A new uninitialised query is returned when none is supplied.
  /// </summary>
  private static GetPlayedUgcLevelsQuery Read(GetPlayedUgcLevelsQuery message, ProtoReader reader)
  {
    int fieldNumber;
    while ((fieldNumber = reader.ReadFieldHeader()) > 0)
    {
      if (message == null)
      {
        GetPlayedUgcLevelsQuery instance = (GetPlayedUgcLevelsQuery) BclHelpers.GetUninitializedObject(typeof (GetPlayedUgcLevelsQuery));
        ProtoReader.NoteObject(instance, reader);
        message = instance;
      }
      // Skipping by wire type keeps the reader aligned even when the sender includes fields this
      // type does not define.
      reader.SkipField();
    }
    if (message == null)
    {
      GetPlayedUgcLevelsQuery instance = (GetPlayedUgcLevelsQuery) BclHelpers.GetUninitializedObject(typeof (GetPlayedUgcLevelsQuery));
      ProtoReader.NoteObject(instance, reader);
      message = instance;
    }
    return message;
  }

  /// <summary>
  /// The envelope for this query follows the same rule: no body means no bytes, otherwise 0A 00.
  /// </summary>
  private static void Write(Message<GetPlayedUgcLevelsQuery> message, ProtoWriter writer)
  {
    if (message.GetType() != typeof (Message<GetPlayedUgcLevelsQuery>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<GetPlayedUgcLevelsQuery>), message.GetType());
    GetPlayedUgcLevelsQuery body = message.Body;
    if (body == null)
      return;
    // Field 1 with length-delimited wire type, as in every envelope here.
    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
    SubItemToken token = ProtoWriter.StartSubItem(body, writer);
    Write(body, writer);
    ProtoWriter.EndSubItem(token, writer);
  }
}
