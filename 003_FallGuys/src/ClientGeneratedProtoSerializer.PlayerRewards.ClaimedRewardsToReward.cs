/*
 * Converts the reward request and response types, and the Catapult Message envelope around each,
 * to protobuf wire data and back, using static Write and Read pairs on the shared TypeModel. Each
 * envelope Write puts its Body at field 1 as a length-prefixed sub-item and passes the body to the
 * Write overload for its type. Each envelope Read opens that sub-item and calls the body Read
 * overload chosen by the static type of Body, so one object graph is read through nested calls on
 * the same ProtoReader. The Read methods here merge into an instance passed in, or create one
 * without running a constructor when given null, and every path returns a non-null object. The
 * Write methods throw for any subtype of the exact declared type before writing anything.
 */
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Rewards;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

using ProtoBuf;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {

    /// <summary>
    /// Reads an envelope whose Body is a ClaimedRewardsDto. Given a non-null _instance, the data
    /// merges into it: fields absent from the stream keep their values, and a repeated field 1
    /// merges again into the same Body. ReadFieldHeader returns 0 at the end of the current
    /// sub-item or stream, which ends the loop.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto> _instance, ProtoBuf.ProtoReader source)
        {while (source.ReadFieldHeader() > 0)
                switch (source.FieldNumber) {
                    case 1:
                        {
                            // The instance is created only when the first field needs it.
                            // GetUninitializedObject skips every constructor and field
                            // initializer, so members start at their type defaults, and NoteObject
                            // registers the new object with the reader before its children are
                            // read.
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)), source);
                            // The current Body, possibly null, is passed down so that a second
                            // field 1 in the stream merges into the body already read rather than
                            // starting a new one.
                            FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto body = _instance.Body;
                            // StartSubItem reads the length prefix and limits the reader to those
                            // bytes. EndSubItem with the same token must follow, or the reader's
                            // position and limit are wrong for every field after this one.
                            var token__FDL = ProtoBuf.ProtoReader.StartSubItem(source);
                            var tmp__FDL = Read(body, source);
                            ProtoBuf.ProtoReader.EndSubItem(token__FDL, source);
                            FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto newVal = tmp__FDL;
                            // Body is set only when the nested Read yields an object; a null
                            // result leaves the existing Body as it was.
                            if (newVal != null) _instance.Body = newVal;
                            break;
                        }
                    // Unknown field numbers are skipped whatever their wire type, so data carrying
                    // extra fields still reads. The instance is still created here, so a message
                    // made only of unknown fields yields an object rather than null.
                    default:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)), source);
                            source.SkipField();
                            break;
                        }
                }
            // Reached once the stream or sub-item ends. Zero bytes of input still produce an
            // envelope, one whose Body was never assigned.
            if (_instance == null)
                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)), source);
            return (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)_instance; }

        /// <summary>
        /// Writes RewardId as field 1 and Choice as field 2, both length-delimited. A null string
        /// writes no field at all, so on read the property keeps whatever value the target instance
        /// already had.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand instance, ProtoBuf.ProtoWriter dest)
        {
            // The code handles only the members of this exact type, so a derived object makes
            // ThrowUnexpectedSubtype throw before any byte is written.
            var runTimeType = instance.GetType();
            if (runTimeType != typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand), runTimeType);
            string rewardId = instance.RewardId;
           if (rewardId != null) {
               ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
               ProtoBuf.ProtoWriter.WriteString(rewardId, dest);
           }
            string choice = instance.Choice;
           if (choice != null) {
               ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
               ProtoBuf.ProtoWriter.WriteString(choice, dest);
           } }

        /// <summary>
        /// Reads fields 1 and 2 into RewardId and Choice. If a field appears twice, the later value
        /// wins: field 1 "a" followed by field 1 "b" leaves RewardId as "b".
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand Read(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand _instance, ProtoBuf.ProtoReader source)
        {while (source.ReadFieldHeader() > 0)
                switch (source.FieldNumber) {
                    case 1:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand)), source);
                            string rewardId = source.ReadString();
                            // The assignment happens only for a non-null string, so a prior
                            // RewardId is never replaced by null.
                            if (rewardId != null) _instance.RewardId = rewardId;
                            break;
                        }
                    case 2:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand)), source);
                            string choice = source.ReadString();
                            if (choice != null) _instance.Choice = choice;
                            break;
                        }
                    // A RewardId or Choice sent under any number other than 1 or 2 lands here and
                    // is dropped, so writer and reader must agree on both numbers.
                    default:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand)), source);
                            source.SkipField();
                            break;
                        }
                }
            // A command with neither field, such as a zero-length sub-item, comes back as an
            // uninitialized instance whose properties were never assigned.
            if (_instance == null)
                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand)), source);
            return (FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand)_instance; }

        /// <summary>
        /// Envelope writer: a field 1 header with WireType.String followed by StartSubItem makes
        /// the body a length-prefixed nested message, and the envelope Read reverses this with its
        /// own StartSubItem/EndSubItem pair.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand> instance, ProtoBuf.ProtoWriter dest)
        {
            var runTimeType = instance.GetType();
            if (runTimeType != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>), runTimeType);
            FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand body = instance.Body;
           // A null Body writes nothing, leaving an empty envelope. Reading that back gives an
           // envelope whose Body is not set, which differs from a body that is present but empty.
           if (body != null) {
               ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
               // The token from StartSubItem must go unchanged to EndSubItem after the nested
               // Write, so that the length prefix covers exactly the bytes the body wrote between
               // the two calls.
               var token__FDL = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
               Write(body, dest);
               ProtoBuf.ProtoWriter.EndSubItem(token__FDL, dest);
           } }

        /// <summary>
        /// Same envelope pattern for ClaimRewardCommand. Read(body, source) here binds at compile
        /// time to the ClaimRewardCommand overload above, chosen from the static type of body.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand> _instance, ProtoBuf.ProtoReader source)
        {while (source.ReadFieldHeader() > 0)
                switch (source.FieldNumber) {
                    case 1:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>)), source);
                            FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand body = _instance.Body;
                            var token__FDL = ProtoBuf.ProtoReader.StartSubItem(source);
                            // Control passes into the command reader. It loops until the sub-item
                            // limit set by StartSubItem makes ReadFieldHeader return 0, then
                            // returns here.
                            var tmp__FDL = Read(body, source);
                            ProtoBuf.ProtoReader.EndSubItem(token__FDL, source);
                            FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand newVal = tmp__FDL;
                            if (newVal != null) _instance.Body = newVal;
                            break;
                        }
                    default:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>)), source);
                            source.SkipField();
                            break;
                        }
                }
            if (_instance == null)
                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>)), source);
            return (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>)_instance; }

        /// <summary>
        /// A repeated string field: every element becomes its own field 1 entry, in list order,
        /// with no count written. A list ["a","b"] produces two field-1 strings. A null list and an
        /// empty list both produce no bytes and read back the same way.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand instance, ProtoBuf.ProtoWriter dest)
        {
            var runTimeType = instance.GetType();
            if (runTimeType != typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand), runTimeType);
            List<string> rewardItemIds = instance.RewardItemIds;
           // Count is read once before the loop, so the list must not change while it is being
           // written.
           if (rewardItemIds != null)
               for (int i = 0, count = rewardItemIds.Count; i < count; i++)
               {
                   ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                   ProtoBuf.ProtoWriter.WriteString(rewardItemIds[i], dest);
               } }

        /// <summary>
        /// Reads repeated field 1 by appending to RewardItemIds. Entries from the stream are added
        /// after any items the target list already holds and never replace them.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand Read(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand _instance, ProtoBuf.ProtoReader source)
        {while (source.ReadFieldHeader() > 0)
                switch (source.FieldNumber) {
                    case 1:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand)), source);
                            // On a fresh uninitialized instance this list is null because no
                            // constructor has run, which is why a new list may be created below.
                            List<string> rewardItemIds = _instance.RewardItemIds;
                            // mTmp keeps the original reference so the code can tell afterwards
                            // whether a new list was built.
                            List<string> mTmp = rewardItemIds;
                            // Field 1 entries separated by other fields re-enter this case.
                            // Because the list was assigned the first time, they keep appending to
                            // it.
                            if (rewardItemIds == null)
                                rewardItemIds = new List<string>();
                            // The do/while drains a run of consecutive field-1 entries in one
                            // pass. TryReadFieldHeader consumes the next header only when it has
                            // this same field number; otherwise it leaves it for the outer loop.
                            int fieldNum = source.FieldNumber;
                            do {
                                rewardItemIds.Add(source.ReadString());
                            } while (source.TryReadFieldHeader(fieldNum));
                            // If the original list was reused, mTmp becomes null and the setter is
                            // not called, since the items were added in place; only a newly built
                            // list is assigned. Example: with RewardItemIds null and entries
                            // "a","b", a new list [a, b] is assigned. An existing [x] with the
                            // same entries becomes [x, a, b] with no setter call.
                            mTmp = (object)mTmp == (object)rewardItemIds ? null : rewardItemIds;
                            if (mTmp != null) _instance.RewardItemIds = mTmp;
                            break;
                        }
                    default:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand)), source);
                            source.SkipField();
                            break;
                        }
                }
            if (_instance == null)
                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand)), source);
            return (FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand)_instance; }

        /// <summary>
        /// Envelope writer for ClaimRewardsCommand. The nested Write emits the list entries inside
        /// the body's sub-item, so a body with an empty list is written as field 1 with zero
        /// length.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand> instance, ProtoBuf.ProtoWriter dest)
        {
            var runTimeType = instance.GetType();
            if (runTimeType != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>), runTimeType);
            FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand body = instance.Body;
           if (body != null) {
               ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
               var token__FDL = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
               Write(body, dest);
               ProtoBuf.ProtoWriter.EndSubItem(token__FDL, dest);
           } }

        /// <summary>
        /// Envelope reader for ClaimRewardsCommand. Because the current Body is passed down, a
        /// second field 1 in the stream appends its RewardItemIds to the list already read.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand> _instance, ProtoBuf.ProtoReader source)
        {while (source.ReadFieldHeader() > 0)
                switch (source.FieldNumber) {
                    case 1:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>)), source);
                            FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand body = _instance.Body;
                            var token__FDL = ProtoBuf.ProtoReader.StartSubItem(source);
                            var tmp__FDL = Read(body, source);
                            ProtoBuf.ProtoReader.EndSubItem(token__FDL, source);
                            FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand newVal = tmp__FDL;
                            if (newVal != null) _instance.Body = newVal;
                            break;
                        }
                    default:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>)), source);
                            source.SkipField();
                            break;
                        }
                }
            if (_instance == null)
                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>)), source);
            return (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>)_instance; }

        /// <summary>
        /// The query carries no fields. After the exact-type check nothing is written, so its
        /// encoded form is zero bytes.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery instance, ProtoBuf.ProtoWriter dest)
        {
            var runTimeType = instance.GetType();
            if (runTimeType != typeof(FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery), runTimeType);
        }

        /// <summary>
        /// With no known fields, the switch has only a default branch. Every field present is
        /// skipped, and the result is the passed instance or a new uninitialized one.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery Read(FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery _instance, ProtoBuf.ProtoReader source)
        {while (source.ReadFieldHeader() > 0)
                switch (source.FieldNumber) {
                    default:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery)), source);
                            source.SkipField();
                            break;
                        }
                }
            if (_instance == null)
                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery)), source);
            return (FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery)_instance; }

        /// <summary>
        /// A non-null query body still writes a field 1 header and an empty sub-item: the two bytes
        /// 0x0A 0x00, where the tag is (1 &lt;&lt; 3) | 2 = 10 and the length is 0. This lets a
        /// reader tell a present query from a null Body.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery> instance, ProtoBuf.ProtoWriter dest)
        {
            var runTimeType = instance.GetType();
            if (runTimeType != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>), runTimeType);
            FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery body = instance.Body;
           if (body != null) {
               ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
               var token__FDL = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
               Write(body, dest);
               ProtoBuf.ProtoWriter.EndSubItem(token__FDL, dest);
           } }

        /// <summary>
        /// Reading the 0x0A 0x00 form enters case 1. The nested Read finds its zero-length sub-item
        /// already ended and returns a new uninitialized query, which becomes the Body.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery> _instance, ProtoBuf.ProtoReader source)
        {while (source.ReadFieldHeader() > 0)
                switch (source.FieldNumber) {
                    case 1:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>)), source);
                            FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery body = _instance.Body;
                            var token__FDL = ProtoBuf.ProtoReader.StartSubItem(source);
                            var tmp__FDL = Read(body, source);
                            ProtoBuf.ProtoReader.EndSubItem(token__FDL, source);
                            FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery newVal = tmp__FDL;
                            if (newVal != null) _instance.Body = newVal;
                            break;
                        }
                    default:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>)), source);
                            source.SkipField();
                            break;
                        }
                }
            if (_instance == null)
                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>)), source);
            return (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>)_instance; }

        /// <summary>
        /// Envelope writer for RewardClaimedDto. It delegates to the Write overload for that body
        /// type, whose output must fit inside the sub-item opened here.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto> instance, ProtoBuf.ProtoWriter dest)
        {
            var runTimeType = instance.GetType();
            if (runTimeType != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>), runTimeType);
            FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto body = instance.Body;
           if (body != null) {
               ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
               var token__FDL = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
               Write(body, dest);
               ProtoBuf.ProtoWriter.EndSubItem(token__FDL, dest);
           } }

        /// <summary>
        /// Envelope reader for RewardClaimedDto, built like the others: field 1 is the body
        /// sub-item and every other field is skipped.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto> _instance, ProtoBuf.ProtoReader source)
        {while (source.ReadFieldHeader() > 0)
                switch (source.FieldNumber) {
                    case 1:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>)), source);
                            FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto body = _instance.Body;
                            var token__FDL = ProtoBuf.ProtoReader.StartSubItem(source);
                            var tmp__FDL = Read(body, source);
                            ProtoBuf.ProtoReader.EndSubItem(token__FDL, source);
                            FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto newVal = tmp__FDL;
                            if (newVal != null) _instance.Body = newVal;
                            break;
                        }
                    default:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>)), source);
                            source.SkipField();
                            break;
                        }
                }
            if (_instance == null)
                ProtoBuf.ProtoReader.NoteObject(_instance = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>)), source);
            return (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>)_instance; }

        /// <summary>
        /// Writes the four RewardDto fields in number order: Id 1, ContentReference 2, EarnedAt 3
        /// and Context 4. The string fields are left out when null, and the numbers must match
        /// those in the Read below.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Rewards.RewardDto instance, ProtoBuf.ProtoWriter dest)
        {
            var runTimeType = instance.GetType();
            if (runTimeType != typeof(FallGuys.Player.Protocol.Client.Rewards.RewardDto))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardDto), runTimeType);
            string id = instance.Id;
           if (id != null) {
               ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
               ProtoBuf.ProtoWriter.WriteString(id, dest);
           }
            string contentReference = instance.ContentReference;
           if (contentReference != null) {
               ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
               ProtoBuf.ProtoWriter.WriteString(contentReference, dest);
           }
            // EarnedAt is a value type, so it has no null check and is written on every call,
            // including default(DateTime).
            System.DateTime earnedAt = instance.EarnedAt;
                // The header declares a length-delimited field, and BclHelpers.WriteDateTime
                // encodes the value as a nested message in protobuf-net's DateTime layout, which
                // BclHelpers.ReadDateTime decodes on read.
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                ProtoBuf.BclHelpers.WriteDateTime(earnedAt, dest);
            string context = instance.Context;
           if (context != null) {
               ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
               ProtoBuf.ProtoWriter.WriteString(context, dest);
           } }

        /// <summary>
        /// Reads the RewardDto fields by number and merges them into _instance. Absent fields keep
        /// their prior values, and a field seen twice takes its last value.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Rewards.RewardDto Read(FallGuys.Player.Protocol.Client.Rewards.RewardDto _instance, ProtoBuf.ProtoReader source)
        {while (source.ReadFieldHeader() > 0)
                switch (source.FieldNumber) {
                    case 1:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.RewardDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardDto)), source);
                            string id = source.ReadString();
                            if (id != null) _instance.Id = id;
                            break;
                        }
                    case 2:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.RewardDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardDto)), source);
                            string contentReference = source.ReadString();
                            if (contentReference != null) _instance.ContentReference = contentReference;
                            break;
                        }
                    case 3:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.RewardDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardDto)), source);
                            // EarnedAt is assigned without a check, unlike the strings, because
                            // ReadDateTime returns a DateTime value. A later field 3 in the stream
                            // overwrites an earlier one.
                            System.DateTime earnedAt = ProtoBuf.BclHelpers.ReadDateTime(source);
                            _instance.EarnedAt = earnedAt;
                            break;
                        }
                    case 4:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.RewardDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardDto)), source);
                            string context = source.ReadString();
                            if (context != null) _instance.Context = context;
                            break;
                        }
                    // Field numbers other than 1 to 4 are skipped, so a RewardDto sent with extra
                    // fields still reads its four known ones.
                    default:
                        {
                            if (_instance == null)
                                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.RewardDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardDto)), source);
                            source.SkipField();
                            break;
                        }
                }
            if (_instance == null)
                ProtoBuf.ProtoReader.NoteObject(_instance = (FallGuys.Player.Protocol.Client.Rewards.RewardDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardDto)), source);
            return (FallGuys.Player.Protocol.Client.Rewards.RewardDto)_instance; }

        /// <summary>
        /// Envelope writer for RewardDto. The body's fields, including the always-written EarnedAt,
        /// go inside one length-prefixed field 1, so any non-null Body gives a non-empty sub-item.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardDto> instance, ProtoBuf.ProtoWriter dest)
        {
            var runTimeType = instance.GetType();
            if (runTimeType != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardDto>))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardDto>), runTimeType);
            FallGuys.Player.Protocol.Client.Rewards.RewardDto body = instance.Body;
           if (body != null) {
               ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
               var token__FDL = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
               Write(body, dest);
               ProtoBuf.ProtoWriter.EndSubItem(token__FDL, dest);
           } }}
