/*
 * Encodes and decodes a match record and its nested parties, players and player options in
 * protobuf wire format, using protobuf-net's ProtoReader and ProtoWriter. Each Read loops over
 * field headers and dispatches on the field number. It creates its target lazily with
 * GetUninitializedObject and registers it through NoteObject, and it skips unknown fields. Each
 * Write emits fields in ascending number and mostly omits null or valueless ones. Nesting runs
 * Message<T> body (field 1), then MatchDto parties (field 4), then PartyDto players (field 2),
 * then PlayerDto name (field 6) and options (field 8). Every nested value is framed by a
 * StartSubItem/EndSubItem token pair that must be closed in the order it was opened.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;
using FallGuys.Match.Protocol.Client.Matches;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
  /// <summary>
  /// Reads MatchDto fields until ReadFieldHeader returns 0, which marks the end of the current
  /// message or sub-item. A non-null obj passed in is filled in place, so its existing values
  /// survive unless overwritten. Field 6 has no case and falls to the skip branch like any other
  /// unknown number.
  /// </summary>
  private static MatchDto Read(MatchDto obj, ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
          // The instance is made on the first field seen. GetUninitializedObject runs no
          // constructor and no field initializers, so untouched properties keep their type
          // defaults. NoteObject registers the new object with the reader.
          if (obj == null)
            ProtoReader.NoteObject((obj = (MatchDto)BclHelpers.GetUninitializedObject(typeof (MatchDto))), source);
          string bucketId;
          // A null read result leaves BucketId as it was rather than clearing it.
          if ((bucketId = source.ReadString()) != null)
          {
            obj.BucketId = bucketId;
            continue;
          }
          continue;
        case 2:
          if (obj == null)
            ProtoReader.NoteObject((obj = (MatchDto)BclHelpers.GetUninitializedObject(typeof (MatchDto))), source);
          string subRegionId;
          if ((subRegionId = source.ReadString()) != null)
          {
            obj.SubRegionId = subRegionId;
            continue;
          }
          continue;
        case 3:
          if (obj == null)
            ProtoReader.NoteObject((obj = (MatchDto)BclHelpers.GetUninitializedObject(typeof (MatchDto))), source);
          // Wrapping in int? marks the score as present. A wire value of 0 gives HasValue true
          // with value 0, unlike a message that never sent field 3, which leaves it null.
          int readMedianAbilityScore = source.ReadInt32();
          obj.MedianAbilityScore = new int?(readMedianAbilityScore);
          continue;
        case 4:
          if (obj == null)
            ProtoReader.NoteObject((obj = (MatchDto)BclHelpers.GetUninitializedObject(typeof (MatchDto))), source);
          List<PartyDto> parties;
          // partyDtoList1 keeps the original list reference, so that after the loop the code can
          // tell whether a new list was allocated.
          List<PartyDto> partyDtoList1 = parties = obj.Parties;
          if (parties == null)
            parties = new List<PartyDto>();
          // Remembers the current tag (4) so the loop below consumes only consecutive entries
          // carrying that same tag.
          int fieldNumber1 = source.FieldNumber;
          do
          {
            List<PartyDto> partyDtoList2 = parties;
            SubItemToken token = ProtoReader.StartSubItem(source);
            // Each party is read into a fresh object. StartSubItem limits the reader to that
            // party's length-prefixed bytes, and EndSubItem checks they were all consumed before
            // moving on.
            PartyDto instance = ClientGeneratedProtoSerializer.Read((PartyDto) null, source);
            ProtoReader.EndSubItem(token, source);
            partyDtoList2.Add(instance);
          }
          while (source.TryReadFieldHeader(fieldNumber1));
          // Assigns the list only if it was newly created. An existing list was already appended
          // to in place, so separate runs of field 4 accumulate in one list.
          List<PartyDto> partyDtoList3 = partyDtoList1 == parties ? (List<PartyDto>) null : parties;
          if (partyDtoList3 != null)
          {
            obj.Parties = partyDtoList3;
            continue;
          }
          continue;
        case 5:
          if (obj == null)
            ProtoReader.NoteObject((obj = (MatchDto)BclHelpers.GetUninitializedObject(typeof (MatchDto))), source);
          int numBots = source.ReadInt32();
          obj.NumBots = numBots;
          continue;
        case 7:
          if (obj == null)
            ProtoReader.NoteObject((obj = (MatchDto)BclHelpers.GetUninitializedObject(typeof (MatchDto))), source);
          string fortniteMatchId;
          if ((fortniteMatchId = source.ReadString()) != null)
          {
            obj.FortniteMatchId = fortniteMatchId;
            continue;
          }
          continue;
        // Unrecognised fields are skipped so that messages carrying extra fields still parse.
        default:
          if (obj == null)
            ProtoReader.NoteObject((obj = (MatchDto)BclHelpers.GetUninitializedObject(typeof (MatchDto))), source);
          source.SkipField();
          continue;
      }
    }
    // An empty message still yields an instance, so this method never returns null.
    if (obj == null)
      ProtoReader.NoteObject((obj = (MatchDto)BclHelpers.GetUninitializedObject(typeof (MatchDto))), source);
    return obj;
  }
  
  /// <summary>
  /// Writes the envelope as a single field 1 holding the body as a length-delimited sub-message. A
  /// null body writes nothing at all. The exact-type check throws for subclasses of
  /// Message&lt;MatchDto&gt;.
  /// </summary>
  private static void Write(Message<MatchDto> obj, ProtoWriter dest)
  {
    if (obj.GetType() != typeof (Message<MatchDto>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<MatchDto>), obj.GetType());
    MatchDto body = obj.Body;
    if (body == null)
      return;
    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
    // The token returned here must go back to EndSubItem, which completes the length prefix for
    // the bytes written in between.
    SubItemToken token = ProtoWriter.StartSubItem(body, dest);
    ClientGeneratedProtoSerializer.Write(body, dest);
    ProtoWriter.EndSubItem(token, dest);
  }
  
  /// <summary>
  /// Reads the envelope, ignoring every field except 1. The current Body is passed into the inner
  /// read, so a repeated field 1 merges into the same body rather than replacing it.
  /// </summary>
  private static Message<MatchDto> Read(Message<MatchDto> obj, ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      if (fieldNumber == 1)
      {
        if (obj == null)
          ProtoReader.NoteObject((obj = (Message<MatchDto>) BclHelpers.GetUninitializedObject(typeof (Message<MatchDto>))), source);
        MatchDto body = obj.Body;
        SubItemToken token = ProtoReader.StartSubItem(source);
        MatchDto matchDto = ClientGeneratedProtoSerializer.Read(body, source);
        ProtoReader.EndSubItem(token, source);
        MatchDto matchDto1 = matchDto;
        if (matchDto1 != null)
          obj.Body = matchDto1;
      }
      else
      {
        if (obj == null)
          ProtoReader.NoteObject((obj = (Message<MatchDto>) BclHelpers.GetUninitializedObject(typeof (Message<MatchDto>))), source);
        source.SkipField();
      }
    }
    if (obj == null)
      ProtoReader.NoteObject((obj = (Message<MatchDto>) BclHelpers.GetUninitializedObject(typeof (Message<MatchDto>))), source);
    return obj;
  }
  
  /// <summary>
  /// GroupId is written only when it has a value. Each player becomes its own field 2 sub-message,
  /// so a list of three gives three field 2 entries. A null list writes no players, and so does an
  /// empty one.
  /// </summary>
  private static void Write(PartyDto obj, ProtoWriter dest)
  {
    if (obj.GetType() != typeof (PartyDto))
      TypeModel.ThrowUnexpectedSubtype(typeof (PartyDto), obj.GetType());
    int? groupId = obj.GroupId;
    if (groupId.HasValue)
    {
      int groupIdValue = groupId.GetValueOrDefault();
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
      ProtoWriter.WriteInt32(groupIdValue, dest);
    }
    List<PlayerDto> players = obj.Players;
    if (players == null)
      return;
    // Each element must be non-null, because the nested Write calls GetType on it.
    foreach (PlayerDto playerDto in players)
    {
      ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
      SubItemToken token = ProtoWriter.StartSubItem(playerDto, dest);
      ClientGeneratedProtoSerializer.Write(playerDto, dest);
      ProtoWriter.EndSubItem(token, dest);
    }
  }
  
  /// <summary>
  /// Reads a party with the same lazy creation, repeated-field and skip handling as the match
  /// reader. Here field 1 is the group id and field 2 a player.
  /// </summary>
  private static PartyDto Read(PartyDto obj, ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PartyDto) BclHelpers.GetUninitializedObject(typeof (PartyDto))), source);
          // A present field 1 always sets GroupId, including the value 0.
          int readGroupId = source.ReadInt32();
          obj.GroupId = new int?(readGroupId);
          continue;
        case 2:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PartyDto) BclHelpers.GetUninitializedObject(typeof (PartyDto))), source);
          List<PlayerDto> players1;
          // The original reference is kept so that only a newly allocated players list is assigned
          // back below.
          List<PlayerDto> playerDtoList1 = players1 = obj.Players;
          if (players1 == null)
            players1 = new List<PlayerDto>();
          int fieldNumber1 = source.FieldNumber;
          do
          {
            List<PlayerDto> playerDtoList2 = players1;
            SubItemToken token = ProtoReader.StartSubItem(source);
            // Each player is decoded into a new object within its own sub-item bounds.
            PlayerDto instance = ClientGeneratedProtoSerializer.Read((PlayerDto) null, source);
            ProtoReader.EndSubItem(token, source);
            playerDtoList2.Add(instance);
          }
          while (source.TryReadFieldHeader(fieldNumber1));
          List<PlayerDto> playerDtoList3 = playerDtoList1 == players1 ? (List<PlayerDto>) null : players1;
          if (playerDtoList3 != null)
          {
            obj.Players = playerDtoList3;
            continue;
          }
          continue;
        default:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PartyDto) BclHelpers.GetUninitializedObject(typeof (PartyDto))), source);
          source.SkipField();
          continue;
      }
    }
    if (obj == null)
      ProtoReader.NoteObject((obj = (PartyDto) BclHelpers.GetUninitializedObject(typeof (PartyDto))), source);
    return obj;
  }
  
  /// <summary>
  /// Same envelope shape as the match envelope: nothing is written for a null body, otherwise the
  /// body goes in field 1.
  /// </summary>
  private static void Write(Message<PartyDto> obj, ProtoWriter dest)
  {
    if (obj.GetType() != typeof (Message<PartyDto>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<PartyDto>), obj.GetType());
    PartyDto body = obj.Body;
    if (body == null)
      return;
    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
    SubItemToken token = ProtoWriter.StartSubItem(body, dest);
    ClientGeneratedProtoSerializer.Write(body, dest);
    ProtoWriter.EndSubItem(token, dest);
  }
  
  /// <summary>
  /// Reads a party envelope, passing the existing Body in so repeated field 1 data merges into it.
  /// </summary>
  private static Message<PartyDto> Read(Message<PartyDto> obj, ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      if (fieldNumber == 1)
      {
        if (obj == null)
          ProtoReader.NoteObject((obj = (Message<PartyDto>) BclHelpers.GetUninitializedObject(typeof (Message<PartyDto>))), source);
        PartyDto body = obj.Body;
        SubItemToken token = ProtoReader.StartSubItem(source);
        PartyDto partyDto = ClientGeneratedProtoSerializer.Read(body, source);
        ProtoReader.EndSubItem(token, source);
        PartyDto partyDto1 = partyDto;
        if (partyDto1 != null)
          obj.Body = partyDto1;
      }
      else
      {
        if (obj == null)
          ProtoReader.NoteObject((obj = (Message<PartyDto>) BclHelpers.GetUninitializedObject(typeof (Message<PartyDto>))), source);
        source.SkipField();
      }
    }
    if (obj == null)
      ProtoReader.NoteObject((obj = (Message<PartyDto>) BclHelpers.GetUninitializedObject(typeof (Message<PartyDto>))), source);
    return obj;
  }
  
  /// <summary>
  /// Strings 1–4 are written only when non-null. Field 5 is a plain int and is written on every
  /// call, even when 0. Field 7 depends on HasValue, and the nested values 6 and 8 become
  /// sub-messages only when non-null.
  /// </summary>
  private static void Write(PlayerDto obj, ProtoWriter dest)
  {
    if (obj.GetType() != typeof (PlayerDto))
      TypeModel.ThrowUnexpectedSubtype(typeof (PlayerDto), obj.GetType());
    string accountId = obj.AccountId;
    if (accountId != null)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      ProtoWriter.WriteString(accountId, dest);
    }
    string platformId = obj.PlatformId;
    if (platformId != null)
    {
      ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
      ProtoWriter.WriteString(platformId, dest);
    }
    string platformAccountId = obj.PlatformAccountId;
    if (platformAccountId != null)
    {
      ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
      ProtoWriter.WriteString(platformAccountId, dest);
    }
    string platformAccountName = obj.PlatformAccountName;
    if (platformAccountName != null)
    {
      ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
      ProtoWriter.WriteString(platformAccountName, dest);
    }
    ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
    // The index always goes out as a varint. Under standard protobuf int32 encoding a negative
    // value takes ten bytes, while 0 takes one.
    ProtoWriter.WriteInt32(obj.ContentTargetingIndex, dest);
    InternalAccountNameDto internalAccountName = obj.InternalAccountName;
    if (internalAccountName != null)
    {
      ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
      SubItemToken token = ProtoWriter.StartSubItem(internalAccountName, dest);
      ClientGeneratedProtoSerializer.Write(internalAccountName, dest);
      ProtoWriter.EndSubItem(token, dest);
    }
    // A null SkillScore omits field 7 entirely, so a reader leaves it null rather than 0.
    int? skillScore = obj.SkillScore;
    if (skillScore.HasValue)
    {
      int skillScoreValue = skillScore.GetValueOrDefault();
      ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
      ProtoWriter.WriteInt32(skillScoreValue, dest);
    }
    // Being last, a null options value simply ends the method.
    PlayerOptionsDto playerOptionsDto = obj.PlayerOptionsDto;
    if (playerOptionsDto == null)
      return;
    ProtoWriter.WriteFieldHeader(8, WireType.String, dest);
    SubItemToken token1 = ProtoWriter.StartSubItem(playerOptionsDto, dest);
    ClientGeneratedProtoSerializer.Write(playerOptionsDto, dest);
    ProtoWriter.EndSubItem(token1, dest);
  }
  
  /// <summary>
  /// Reads a player record. Strings and ints overwrite the current values, while nested fields 6
  /// and 8 are read into the objects already present.
  /// </summary>
  private static PlayerDto Read(PlayerDto obj, ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PlayerDto) BclHelpers.GetUninitializedObject(typeof (PlayerDto))), source);
          string accountId;
          if ((accountId = source.ReadString()) != null)
          {
            obj.AccountId = accountId;
            continue;
          }
          continue;
        case 2:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PlayerDto) BclHelpers.GetUninitializedObject(typeof (PlayerDto))), source);
          string platformId;
          if ((platformId = source.ReadString()) != null)
          {
            obj.PlatformId = platformId;
            continue;
          }
          continue;
        case 3:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PlayerDto) BclHelpers.GetUninitializedObject(typeof (PlayerDto))), source);
          string platformAccountId;
          if ((platformAccountId = source.ReadString()) != null)
          {
            obj.PlatformAccountId = platformAccountId;
            continue;
          }
          continue;
        case 4:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PlayerDto) BclHelpers.GetUninitializedObject(typeof (PlayerDto))), source);
          string platformAccountName;
          if ((platformAccountName = source.ReadString()) != null)
          {
            obj.PlatformAccountName = platformAccountName;
            continue;
          }
          continue;
        case 5:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PlayerDto) BclHelpers.GetUninitializedObject(typeof (PlayerDto))), source);
          // ContentTargetingIndex is a plain int, so if field 5 is absent it stays at the default
          // of the uninitialized object or whatever the passed-in object held.
          int readContentTargetingIndex = source.ReadInt32();
          obj.ContentTargetingIndex = readContentTargetingIndex;
          continue;
        case 6:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PlayerDto) BclHelpers.GetUninitializedObject(typeof (PlayerDto))), source);
          SubItemToken token1 = ProtoReader.StartSubItem(source);
          // Passing the current InternalAccountName lets a repeated field 6 merge into the same
          // object. Null is passed on the first occurrence.
          InternalAccountNameDto accountNameDto1 = ClientGeneratedProtoSerializer.Read(obj.InternalAccountName, source);
          ProtoReader.EndSubItem(token1, source);
          InternalAccountNameDto accountNameDto2 = accountNameDto1;
          if (accountNameDto2 != null)
          {
            obj.InternalAccountName = accountNameDto2;
            continue;
          }
          continue;
        case 7:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PlayerDto) BclHelpers.GetUninitializedObject(typeof (PlayerDto))), source);
          int readSkillScore = source.ReadInt32();
          // As with the other optional ints, presence alone sets HasValue, whatever the value.
          obj.SkillScore = new int?(readSkillScore);
          continue;
        case 8:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PlayerDto) BclHelpers.GetUninitializedObject(typeof (PlayerDto))), source);
          SubItemToken token2 = ProtoReader.StartSubItem(source);
          // Options merge the same way as the account name. The sub-item token brackets exactly
          // one options message.
          PlayerOptionsDto playerOptionsDto1 = ClientGeneratedProtoSerializer.Read(obj.PlayerOptionsDto, source);
          ProtoReader.EndSubItem(token2, source);
          PlayerOptionsDto playerOptionsDto2 = playerOptionsDto1;
          if (playerOptionsDto2 != null)
          {
            obj.PlayerOptionsDto = playerOptionsDto2;
            continue;
          }
          continue;
        default:
          if (obj == null)
            ProtoReader.NoteObject((obj = (PlayerDto) BclHelpers.GetUninitializedObject(typeof (PlayerDto))), source);
          source.SkipField();
          continue;
      }
    }
    if (obj == null)
      ProtoReader.NoteObject((obj = (PlayerDto) BclHelpers.GetUninitializedObject(typeof (PlayerDto))), source);
    return obj;
  }
  
  /// <summary>
  /// Player envelope writer: it returns early for a null body and otherwise writes the body as
  /// field 1.
  /// </summary>
  private static void Write(Message<PlayerDto> obj, ProtoWriter dest)
  {
    if (obj.GetType() != typeof (Message<PlayerDto>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<PlayerDto>), obj.GetType());
    PlayerDto body = obj.Body;
    if (body == null)
      return;
    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
    SubItemToken token = ProtoWriter.StartSubItem(body, dest);
    ClientGeneratedProtoSerializer.Write(body, dest);
    ProtoWriter.EndSubItem(token, dest);
  }
  
  /// <summary>
  /// Reads a player envelope. Fields other than 1 are skipped, and an instance is returned even for
  /// empty input.
  /// </summary>
  private static Message<PlayerDto> Read(Message<PlayerDto> obj, ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      if (fieldNumber == 1)
      {
        if (obj == null)
          ProtoReader.NoteObject((obj = (Message<PlayerDto>) BclHelpers.GetUninitializedObject(typeof (Message<PlayerDto>))), source);
        PlayerDto body = obj.Body;
        SubItemToken token = ProtoReader.StartSubItem(source);
        PlayerDto playerDto = ClientGeneratedProtoSerializer.Read(body, source);
        ProtoReader.EndSubItem(token, source);
        PlayerDto playerDto1 = playerDto;
        if (playerDto1 != null)
          obj.Body = playerDto1;
      }
      else
      {
        if (obj == null)
          ProtoReader.NoteObject((obj = (Message<PlayerDto>) BclHelpers.GetUninitializedObject(typeof (Message<PlayerDto>))), source);
        source.SkipField();
      }
    }
    if (obj == null)
      ProtoReader.NoteObject((obj = (Message<PlayerDto>) BclHelpers.GetUninitializedObject(typeof (Message<PlayerDto>))), source);
    return obj;
  }
  
  /// <summary>
  /// Writes four optional ints as fields 1–4 in order, each only when it has a value. Absence and
  /// zero stay distinguishable: null writes nothing, while 0 writes a header and a one-byte varint.
  /// </summary>
  private static void Write(PlayerOptionsDto obj, ProtoWriter dest)
  {
    if (obj.GetType() != typeof (PlayerOptionsDto))
      TypeModel.ThrowUnexpectedSubtype(typeof (PlayerOptionsDto), obj.GetType());
    int? winBuff = obj.WinBuff;
    if (winBuff.HasValue)
    {
      int winBuffValue = winBuff.GetValueOrDefault();
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
      ProtoWriter.WriteInt32(winBuffValue, dest);
    }
    int? firstGameOfTheDayDebuff = obj.FirstGameOfTheDayDebuff;
    if (firstGameOfTheDayDebuff.HasValue)
    {
      int firstGameOfTheDayDebuffValue = firstGameOfTheDayDebuff.GetValueOrDefault();
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
      ProtoWriter.WriteInt32(firstGameOfTheDayDebuffValue, dest);
    }
    int? lossStreakDebuff = obj.LossStreakDebuff;
    if (lossStreakDebuff.HasValue)
    {
      int lossStreakDebuffValue = lossStreakDebuff.GetValueOrDefault();
      ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
      ProtoWriter.WriteInt32(lossStreakDebuffValue, dest);
    }
    int? inactivityDebuff = obj.InactivityDebuff;
    // The early return skips only field 4, because every earlier field has already been handled.
    if (!inactivityDebuff.HasValue)
      return;
    int inactivityDebuffValue = inactivityDebuff.GetValueOrDefault();
    ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
    ProtoWriter.WriteInt32(inactivityDebuffValue, dest);
  }
}
