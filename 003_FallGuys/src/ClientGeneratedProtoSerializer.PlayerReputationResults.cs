/*
 * Converts Result wrapper objects to and from protobuf-net's low-level reader and writer, for a
 * set of reward, reputation and receipt payload types; each wrapper holds an optional payload Body
 * and an optional ErrorDescription. Each Read walks the field headers. It sends field 1 to the
 * payload's own Read overload and field 2 to the ErrorDescription overload, each inside a sub-item
 * bracket, and skips any other field. Each Write emits the same two fields as length-delimited
 * sub-messages. Nested calls share one ProtoReader or ProtoWriter, so every StartSubItem must be
 * paired with its EndSubItem in order to keep the stream position correct.
 */
using System;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
  /// <summary>
  /// Merges one Result message from source into obj. obj is created only once a field is seen or
  /// the message ends, so a caller may pass null or an existing instance to update. A non-null
  /// object is returned even for an empty message, because zero fields lead to the final branch
  /// below.
  /// </summary>
  private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto> obj,ProtoReader source)
  {
    int field;
    // ReadFieldHeader yields the next field number, and a value of zero or less ends the loop at
    // the end of the current message or sub-item. For example, tag byte 0x0A decodes to field 1
    // with wire type 2 (1 << 3 | 2 = 10), and 0x12 decodes to field 2.
    while ((field = source.ReadFieldHeader()) > 0)
    {
      switch (field)
      {
        case 1:
        {
          if (obj == null)
          {
            // GetUninitializedObject builds the instance without running any constructor, so
            // initializers in Result do not apply and its fields hold their default values.
            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>));
            // NoteObject hands the fresh instance to the reader for its object tracking before any
            // nested content is read.
            ProtoReader.NoteObject(obj, source);
          }
          // The current Body is passed into the nested Read so an existing payload is merged into
          // rather than replaced. If field 1 appears twice, the second occurrence updates the
          // object built by the first.
          FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto body = obj.Body;
          // StartSubItem reads the length prefix and limits the reader to that many bytes, so the
          // nested Read's header loop stops at the end of the sub-message. EndSubItem then
          // restores the outer limit. Dropping either call would let the nested loop run into the
          // outer message's fields.
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto obj2 = ClientGeneratedProtoSerializer.Read(body,source);
          ProtoReader.EndSubItem(subItemToken,source);
          FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto p1 = obj2;
          // A null result from the nested reader leaves the existing Body untouched and moves on
          // to the next header.
          if (p1 == null)
            continue;
          obj.Body = p1;
          continue;
        }
        case 2:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>));
            ProtoReader.NoteObject(obj, source);
          }
          // Field 2 follows the same pattern as field 1, merging into the existing Error through
          // the shared ErrorDescription overload.
          Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          Catapult.Protocol.Internal.ErrorDescription obj4 = ClientGeneratedProtoSerializer.Read(error,source);
          ProtoReader.EndSubItem(subItemToken,source);
          Catapult.Protocol.Internal.ErrorDescription p2 = obj4;
          if (p2 == null)
            continue;
          obj.Error = p2;
          continue;
        }
        // Unknown field numbers are not errors. obj is still created here so that the method
        // returns a non-null object even when only unknown fields arrive.
        default:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>));
            ProtoReader.NoteObject(obj, source);
          }
          // SkipField reads past the value using the wire type from the header just read, so the
          // next header starts at the right byte.
          source.SkipField();
          continue;
        }
      }
    }
    // Reached with a null obj only when the message had no fields at all. An empty Result is
    // created so the caller gets an object with neither Body nor Error set.
    if (obj == null)
    {
      obj = (Result<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>));
      ProtoReader.NoteObject(obj, source);
    }
    return obj;
  }

  /// <summary>
  /// Reads a GetReputationQuery Result with the same merge rules as the reader above: field 1 is
  /// the body, field 2 is the error, and other fields are skipped.
  /// </summary>
  private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery> obj,ProtoReader source)
  {
    int field;
    while ((field = source.ReadFieldHeader()) > 0)
    {
      switch (field)
      {
        case 1:
        {
          if (obj == null)
          {
            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>));
            ProtoReader.NoteObject(obj, source);
          }
          FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery body = obj.Body;
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          // Overload resolution on the static type of body selects the GetReputationQuery reader,
          // so that type's own layout is handled there and not here.
          FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery obj2 = ClientGeneratedProtoSerializer.Read(body,source);
          ProtoReader.EndSubItem(subItemToken,source);
          FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery p1 = obj2;
          if (p1 == null)
            continue;
          obj.Body = p1;
          continue;
        }
        case 2:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>));
            ProtoReader.NoteObject(obj, source);
          }
          Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          Catapult.Protocol.Internal.ErrorDescription obj4 = ClientGeneratedProtoSerializer.Read(error,source);
          ProtoReader.EndSubItem(subItemToken,source);
          Catapult.Protocol.Internal.ErrorDescription p2 = obj4;
          if (p2 == null)
            continue;
          obj.Error = p2;
          continue;
        }
        default:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>));
            ProtoReader.NoteObject(obj, source);
          }
          source.SkipField();
          continue;
        }
      }
    }
    if (obj == null)
    {
      obj = (Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>));
      ProtoReader.NoteObject(obj, source);
    }
    return obj;
  }

  /// <summary>
  /// Writes Body as field 1 and then Error as field 2, omitting whichever is null. A Result with
  /// both set to null produces no bytes, and the matching Read turns that back into an empty
  /// Result.
  /// </summary>
  private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery> obj,ProtoWriter dest)
  {
    // obj must be non-null here: Body is read without a check, unlike the reader, which accepts
    // null.
    FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery reputationQuery = obj.Body;
    if (reputationQuery != null)
    {
      // WireType.String is protobuf wire type 2 (length-delimited), which is what the reader's
      // StartSubItem expects; the header byte for field 1 is 0x0A.
      ProtoWriter.WriteFieldHeader(1,WireType.String,dest);
      // StartSubItem opens a length-delimited bracket whose length is settled by EndSubItem, so
      // the nested Write must run strictly between the two calls.
      SubItemToken subItemToken = ProtoWriter.StartSubItem(reputationQuery, dest);
      ClientGeneratedProtoSerializer.Write(reputationQuery,dest);
      ProtoWriter.EndSubItem(subItemToken, dest);
    }
    Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
    // Early return when Error is null; any field added after Error must be written before this
    // return, or it would be skipped whenever Error is null.
    if (error == null)
      return;
    // The header byte for field 2 is 0x12 (2 << 3 | 2 = 18).
    ProtoWriter.WriteFieldHeader(2,WireType.String,dest);
    SubItemToken subItemToken1 = ProtoWriter.StartSubItem(error, dest);
    ClientGeneratedProtoSerializer.Write(error,dest);
    ProtoWriter.EndSubItem(subItemToken1,dest);
  }

  /// <summary>
  /// Reads a Result holding an InfractionsSummaryDto. It differs from the other readers only in the
  /// payload overload called for field 1.
  /// </summary>
  private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto> obj,ProtoReader source)
  {
    int field;
    while ((field = source.ReadFieldHeader()) > 0)
    {
      switch (field)
      {
        case 1:
        {
          if (obj == null)
          {
            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>));
            ProtoReader.NoteObject(obj, source);
          }
          FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto body = obj.Body;
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          // The existing body is handed over so that repeated field 1 occurrences accumulate into
          // one InfractionsSummaryDto.
          FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto obj2 = ClientGeneratedProtoSerializer.Read(body,source);
          ProtoReader.EndSubItem(subItemToken,source);
          FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto p1 = obj2;
          if (p1 == null)
            continue;
          obj.Body = p1;
          continue;
        }
        case 2:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>));
            ProtoReader.NoteObject(obj, source);
          }
          Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          Catapult.Protocol.Internal.ErrorDescription obj4 = ClientGeneratedProtoSerializer.Read(error,source);
          ProtoReader.EndSubItem(subItemToken,source);
          Catapult.Protocol.Internal.ErrorDescription p2 = obj4;
          // A null error from the nested reader keeps any Error merged earlier, including one
          // already set on a passed-in obj.
          if (p2 == null)
            continue;
          obj.Error = p2;
          continue;
        }
        default:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>));
            ProtoReader.NoteObject(obj, source);
          }
          source.SkipField();
          continue;
        }
      }
    }
    if (obj == null)
    {
      obj = (Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>));
      ProtoReader.NoteObject(obj, source);
    }
    return obj;
  }

  /// <summary>
  /// Writer counterpart of the InfractionsSummaryDto reader. Because that reader's loop accepts
  /// fields in any order, decoding does not depend on field 1 being written before field 2.
  /// </summary>
  private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto> obj,ProtoWriter dest)
  {
    FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto summaryDto = obj.Body;
    if (summaryDto != null)
    {
      ProtoWriter.WriteFieldHeader(1,WireType.String,dest);
      SubItemToken subItemToken = ProtoWriter.StartSubItem(summaryDto, dest);
      ClientGeneratedProtoSerializer.Write(summaryDto,dest);
      ProtoWriter.EndSubItem(subItemToken, dest);
    }
    Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
    if (error == null)
      return;
    ProtoWriter.WriteFieldHeader(2,WireType.String,dest);
    SubItemToken subItemToken1 = ProtoWriter.StartSubItem(error, dest);
    ClientGeneratedProtoSerializer.Write(error,dest);
    ProtoWriter.EndSubItem(subItemToken1,dest);
  }

  /// <summary>
  /// Reads a Result holding a ReputationScoreDto. When the stream carries both field 1 and field 2,
  /// the result holds both Body and Error, since neither branch clears the other.
  /// </summary>
  private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto> obj,ProtoReader source)
  {
    int field;
    while ((field = source.ReadFieldHeader()) > 0)
    {
      switch (field)
      {
        case 1:
        {
          if (obj == null)
          {
            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>));
            ProtoReader.NoteObject(obj, source);
          }
          FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto body = obj.Body;
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          // The nested call runs inside the bracket opened above, so it sees only the bytes of
          // this sub-message.
          FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto obj2 = ClientGeneratedProtoSerializer.Read(body,source);
          ProtoReader.EndSubItem(subItemToken,source);
          FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto p1 = obj2;
          if (p1 == null)
            continue;
          obj.Body = p1;
          continue;
        }
        case 2:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>));
            ProtoReader.NoteObject(obj, source);
          }
          Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          Catapult.Protocol.Internal.ErrorDescription obj4 = ClientGeneratedProtoSerializer.Read(error,source);
          ProtoReader.EndSubItem(subItemToken,source);
          Catapult.Protocol.Internal.ErrorDescription p2 = obj4;
          if (p2 == null)
            continue;
          obj.Error = p2;
          continue;
        }
        default:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>));
            ProtoReader.NoteObject(obj, source);
          }
          // Every unhandled field must be skipped; leaving its value unread would make the next
          // ReadFieldHeader parse payload bytes as a header.
          source.SkipField();
          continue;
        }
      }
    }
    if (obj == null)
    {
      // Reached only when the loop saw zero headers, for example a zero-length sub-item holding
      // this Result in an enclosing message.
      obj = (Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>));
      ProtoReader.NoteObject(obj, source);
    }
    return obj;
  }

  /// <summary>
  /// Writes a ReputationScoreDto Result as at most two length-delimited fields, in the order body
  /// and then error.
  /// </summary>
  private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto> obj,ProtoWriter dest)
  {
    FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto reputationScoreDto = obj.Body;
    if (reputationScoreDto != null)
    {
      ProtoWriter.WriteFieldHeader(1,WireType.String,dest);
      SubItemToken subItemToken = ProtoWriter.StartSubItem(reputationScoreDto, dest);
      // The nested Write is picked by the static type of reputationScoreDto and writes only the
      // payload's inner fields; the bracket around it supplies the length.
      ClientGeneratedProtoSerializer.Write(reputationScoreDto,dest);
      ProtoWriter.EndSubItem(subItemToken, dest);
    }
    Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
    if (error == null)
      return;
    ProtoWriter.WriteFieldHeader(2,WireType.String,dest);
    SubItemToken subItemToken1 = ProtoWriter.StartSubItem(error, dest);
    ClientGeneratedProtoSerializer.Write(error,dest);
    ProtoWriter.EndSubItem(subItemToken1,dest);
  }

  /// <summary>
  /// Reads a Result holding an AmazonEntitlementReceiptDto. When the caller passes an instance, obj
  /// remains that instance, and only the Body and Error values present in the stream are changed.
  /// </summary>
  private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto> obj,ProtoReader source)
  {
    int field;
    while ((field = source.ReadFieldHeader()) > 0)
    {
      switch (field)
      {
        case 1:
        {
          if (obj == null)
          {
            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>));
            ProtoReader.NoteObject(obj, source);
          }
          FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto body = obj.Body;
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto obj2 = ClientGeneratedProtoSerializer.Read(body,source);
          ProtoReader.EndSubItem(subItemToken,source);
          FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto p1 = obj2;
          // Null payloads are not stored, so a previously merged Body survives.
          if (p1 == null)
            continue;
          obj.Body = p1;
          continue;
        }
        case 2:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>));
            ProtoReader.NoteObject(obj, source);
          }
          Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          Catapult.Protocol.Internal.ErrorDescription obj4 = ClientGeneratedProtoSerializer.Read(error,source);
          ProtoReader.EndSubItem(subItemToken,source);
          Catapult.Protocol.Internal.ErrorDescription p2 = obj4;
          if (p2 == null)
            continue;
          obj.Error = p2;
          continue;
        }
        default:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>));
            ProtoReader.NoteObject(obj, source);
          }
          source.SkipField();
          continue;
        }
      }
    }
    // An empty message still yields a fresh Result, never null.
    if (obj == null)
    {
      obj = (Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>));
      ProtoReader.NoteObject(obj, source);
    }
    return obj;
  }

  /// <summary>
  /// Uses the same two-field layout as the other writers. The nested receipt Write runs inside the
  /// length-delimited bracket opened for field 1.
  /// </summary>
  private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto> obj,ProtoWriter dest)
  {
    FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto entitlementReceiptDto = obj.Body;
    if (entitlementReceiptDto != null)
    {
      ProtoWriter.WriteFieldHeader(1,WireType.String,dest);
      SubItemToken subItemToken = ProtoWriter.StartSubItem(entitlementReceiptDto, dest);
      ClientGeneratedProtoSerializer.Write(entitlementReceiptDto,dest);
      ProtoWriter.EndSubItem(subItemToken, dest);
    }
    Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
    if (error == null)
      return;
    ProtoWriter.WriteFieldHeader(2,WireType.String,dest);
    SubItemToken subItemToken1 = ProtoWriter.StartSubItem(error, dest);
    ClientGeneratedProtoSerializer.Write(error,dest);
    ProtoWriter.EndSubItem(subItemToken1,dest);
  }

  /// <summary>
  /// Reads a Result holding a PsnReceiptDto using the same header loop, sub-item brackets and lazy
  /// creation as the readers above.
  /// </summary>
  private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto> obj,ProtoReader source)
  {
    int field;
    while ((field = source.ReadFieldHeader()) > 0)
    {
      switch (field)
      {
        case 1:
        {
          if (obj == null)
          {
            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>));
            ProtoReader.NoteObject(obj, source);
          }
          FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto body = obj.Body;
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto obj2 = ClientGeneratedProtoSerializer.Read(body,source);
          ProtoReader.EndSubItem(subItemToken,source);
          FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto p1 = obj2;
          if (p1 == null)
            continue;
          obj.Body = p1;
          continue;
        }
        case 2:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>));
            ProtoReader.NoteObject(obj, source);
          }
          Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
          SubItemToken subItemToken = ProtoReader.StartSubItem(source);
          // This ErrorDescription reader is called by every Read in this file, so a change to the
          // ErrorDescription layout affects all of them at once.
          Catapult.Protocol.Internal.ErrorDescription obj4 = ClientGeneratedProtoSerializer.Read(error,source);
          ProtoReader.EndSubItem(subItemToken,source);
          Catapult.Protocol.Internal.ErrorDescription p2 = obj4;
          if (p2 == null)
            continue;
          obj.Error = p2;
          continue;
        }
        default:
        {
          if (obj == null)
          {
            obj = (Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>));
            ProtoReader.NoteObject(obj, source);
          }
          source.SkipField();
          continue;
        }
      }
    }
    // Same fallback as the other readers: zero fields and a null obj give an empty Result.
    if (obj == null)
    {
      obj = (Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>));
      ProtoReader.NoteObject(obj, source);
    }
    return obj;
  }

  /// <summary>
  /// Writes a PsnReceiptDto Result. Each present member costs one header byte plus a length prefix
  /// plus its payload, so a Result with neither member set writes zero bytes.
  /// </summary>
  private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto> obj,ProtoWriter dest)
  {
    FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto pSnReceiptDto = obj.Body;
    if (pSnReceiptDto != null)
    {
      ProtoWriter.WriteFieldHeader(1,WireType.String,dest);
      SubItemToken subItemToken = ProtoWriter.StartSubItem(pSnReceiptDto, dest);
      ClientGeneratedProtoSerializer.Write(pSnReceiptDto,dest);
      ProtoWriter.EndSubItem(subItemToken, dest);
    }
    Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
    if (error == null)
      return;
    ProtoWriter.WriteFieldHeader(2,WireType.String,dest);
    SubItemToken subItemToken1 = ProtoWriter.StartSubItem(error, dest);
    ClientGeneratedProtoSerializer.Write(error,dest);
    ProtoWriter.EndSubItem(subItemToken1,dest);
  }

  /// <summary>
  /// Writes a ReceiptsDto Result. A Result whose Body and Error are both null writes nothing, and a
  /// reader of this layout would rebuild it as an empty Result.
  /// </summary>
  private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> obj,ProtoWriter dest)
  {
    FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto receiptsDto = obj.Body;
    if (receiptsDto != null)
    {
      ProtoWriter.WriteFieldHeader(1,WireType.String,dest);
      SubItemToken subItemToken = ProtoWriter.StartSubItem(receiptsDto, dest);
      // The nested ReceiptsDto Write must finish before EndSubItem so that the length covers all
      // of its bytes.
      ClientGeneratedProtoSerializer.Write(receiptsDto,dest);
      ProtoWriter.EndSubItem(subItemToken, dest);
    }
    Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
    if (error == null)
      return;
    ProtoWriter.WriteFieldHeader(2,WireType.String,dest);
    SubItemToken subItemToken1 = ProtoWriter.StartSubItem(error, dest);
    // Uses the same shared ErrorDescription writer as every other Write here, keeping field 2's
    // contents identical across all Result types.
    ClientGeneratedProtoSerializer.Write(error,dest);
    ProtoWriter.EndSubItem(subItemToken1,dest);
  }
}
