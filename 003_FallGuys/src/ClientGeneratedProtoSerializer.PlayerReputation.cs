/*
 * Converts the reputation and unclaimed-reward DTOs, and the Message<T> envelopes that carry them,
 * to and from protobuf wire format using protobuf-net's ProtoWriter and ProtoReader. Each Write
 * overload checks that the object is exactly the expected type and then emits its fields. Each
 * Read overload loops over field headers, creates the object without running a constructor when
 * the first header arrives, and skips field numbers it does not know. An envelope holds its body
 * as length-delimited field 1, so Write and Read on a Message<T> call the matching body overload
 * between StartSubItem and EndSubItem. A stream with no fields still yields an empty, non-null
 * object.
 */
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Reputation;
using FallGuys.Player.Protocol.Client.Rewards;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel {
    /// <summary>
    /// Reads a Message&lt;RewardDto&gt; envelope. Value is the instance to merge into, or null to
    /// create one. The body itself is read by the RewardDto overload.
    /// </summary>
    private static Message<RewardDto> Read(Message<RewardDto> value, ProtoReader reader) {
        int field;
        // ReadFieldHeader returns 0 at the end of the stream or of the current sub-item, which
        // ends the loop.
        while ((field = reader.ReadFieldHeader()) > 0) {
            // The object is created only once a field arrives. GetUninitializedObject skips
            // constructors, so members keep their default values. NoteObject registers the new
            // instance with the reader so reference tracking can resolve it.
            if (value == null) {
                value = (Message<RewardDto>)BclHelpers.GetUninitializedObject(typeof(Message<RewardDto>));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
                case 1:
                    // Field 1 is length-delimited. StartSubItem confines the reader to the body's
                    // bytes, and EndSubItem checks that they were all consumed before returning to
                    // the envelope.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Passing the current Body means a second field 1 in the same stream merges
                    // into the body already read instead of replacing it.
                    RewardDto body = Read(value.Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null) {
                        value.Body = body;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        // Reached when the input held no field headers at all; an empty object is still returned
        // so callers do not get null back.
        if (value == null) {
            value = (Message<RewardDto>)BclHelpers.GetUninitializedObject(typeof(Message<RewardDto>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// Writes each reward as its own field 1 entry, as an unpacked repeated message. A null or
    /// empty list writes nothing, and the list then reads back with Rewards left at its default.
    /// </summary>
    private static void Write(UnclaimedRewardsDto value, ProtoWriter writer) {
        // Subclasses are rejected because this method writes only the fields declared for this
        // exact type.
        if (value.GetType() != typeof(UnclaimedRewardsDto)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(UnclaimedRewardsDto), value.GetType());
        }
        List<RewardDto> rewards = value.Rewards;
        if (rewards != null) {
            foreach (RewardDto reward in rewards) {
                // With field number 1 and the String (length-delimited) wire type, the header byte
                // is (1 << 3) | 2 = 10, followed by the sub-item's length.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // EndSubItem writes the length prefix for this reward once its bytes have been
                // produced, so the two calls must stay paired around the nested Write.
                SubItemToken token = ProtoWriter.StartSubItem(reward, writer);
                Write(reward, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    /// <summary>
    /// Reads unclaimed rewards, appending to any list already present on value.
    /// </summary>
    private static UnclaimedRewardsDto Read(UnclaimedRewardsDto value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (UnclaimedRewardsDto)BclHelpers.GetUninitializedObject(typeof(UnclaimedRewardsDto));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
                case 1:
                    // Because the object may come from GetUninitializedObject, Rewards can be null
                    // here, so a list is created on demand. Original records whether the property
                    // must be assigned afterwards.
                    List<RewardDto> rewards = value.Rewards;
                    List<RewardDto> original = rewards;
                    if (rewards == null) {
                        rewards = new List<RewardDto>();
                    }
                    // Keeps the current field number so the do-while can consume adjacent entries
                    // with that number without going back through the outer switch.
                    int fieldNumber = reader.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // Each reward is read starting from null, so every entry becomes a new
                        // RewardDto rather than merging into an earlier one.
                        RewardDto reward = Read((RewardDto)null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        rewards.Add(reward);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    // The setter runs only when a new list was created, because an existing list
                    // was filled in place. If field 1 entries reappear later in the stream, the
                    // outer loop returns here and appends them to the same list.
                    if (original != rewards) {
                        value.Rewards = rewards;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (value == null) {
            value = (UnclaimedRewardsDto)BclHelpers.GetUninitializedObject(typeof(UnclaimedRewardsDto));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// Wraps the UnclaimedRewardsDto body. A null body writes no bytes, so the envelope reads back
    /// with Body at its default.
    /// </summary>
    private static void Write(Message<UnclaimedRewardsDto> value, ProtoWriter writer) {
        if (value.GetType() != typeof(Message<UnclaimedRewardsDto>)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<UnclaimedRewardsDto>), value.GetType());
        }
        UnclaimedRewardsDto body = value.Body;
        if (body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Follows the same envelope pattern as the RewardDto reader, with the body read by the
    /// UnclaimedRewardsDto overload and merged into any existing Body.
    /// </summary>
    private static Message<UnclaimedRewardsDto> Read(Message<UnclaimedRewardsDto> value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (Message<UnclaimedRewardsDto>)BclHelpers.GetUninitializedObject(typeof(Message<UnclaimedRewardsDto>));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
                case 1:
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    UnclaimedRewardsDto body = Read(value.Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null) {
                        value.Body = body;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (value == null) {
            value = (Message<UnclaimedRewardsDto>)BclHelpers.GetUninitializedObject(typeof(Message<UnclaimedRewardsDto>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// GetReputationQuery has no fields, so after the type check nothing is written. Inside an
    /// envelope it appears as header byte 10 followed by length 0.
    /// </summary>
    private static void Write(GetReputationQuery value, ProtoWriter writer) {
        if (value.GetType() != typeof(GetReputationQuery)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(GetReputationQuery), value.GetType());
        }
    }
    private static GetReputationQuery Read(GetReputationQuery value, ProtoReader reader) {
        while (reader.ReadFieldHeader() > 0) {
            if (value == null) {
                value = (GetReputationQuery)BclHelpers.GetUninitializedObject(typeof(GetReputationQuery));
                ProtoReader.NoteObject(value, reader);
            }
            // Every field of a query is unknown here and skipped, so unexpected data is discarded
            // rather than failing the read.
            reader.SkipField();
        }
        if (value == null) {
            value = (GetReputationQuery)BclHelpers.GetUninitializedObject(typeof(GetReputationQuery));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// A non-null query is still written even though it is empty, so the reader can tell a present
    /// body from a missing one.
    /// </summary>
    private static void Write(Message<GetReputationQuery> value, ProtoWriter writer) {
        if (value.GetType() != typeof(Message<GetReputationQuery>)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<GetReputationQuery>), value.GetType());
        }
        GetReputationQuery body = value.Body;
        if (body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads the query envelope. The body adds no data, so its only effect is to create a
    /// GetReputationQuery for Body when field 1 is present.
    /// </summary>
    private static Message<GetReputationQuery> Read(Message<GetReputationQuery> value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (Message<GetReputationQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetReputationQuery>));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
                case 1:
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    GetReputationQuery body = Read(value.Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null) {
                        value.Body = body;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (value == null) {
            value = (Message<GetReputationQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetReputationQuery>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// All four counts are written every time, zeros included, instead of being left out at their
    /// defaults. For example, Terminal = 0 still produces the bytes 8 and 0: header (1 &lt;&lt; 3)
    /// | 0, then the value 0.
    /// </summary>
    private static void Write(InfractionsSummaryDto value, ProtoWriter writer) {
        if (value.GetType() != typeof(InfractionsSummaryDto)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(InfractionsSummaryDto), value.GetType());
        }
        int terminal = value.Terminal;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(terminal, writer);
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value.Major, writer);
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value.Mid, writer);
        ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value.Minor, writer);
    }
    /// <summary>
    /// Fields may arrive in any order. A repeated number overwrites the earlier value. Counts
    /// missing from the stream keep the value they already had, or 0 on a newly created object.
    /// </summary>
    private static InfractionsSummaryDto Read(InfractionsSummaryDto value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (InfractionsSummaryDto)BclHelpers.GetUninitializedObject(typeof(InfractionsSummaryDto));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
                case 1:
                    value.Terminal = reader.ReadInt32();
                    break;
                case 2:
                    value.Major = reader.ReadInt32();
                    break;
                case 3:
                    value.Mid = reader.ReadInt32();
                    break;
                case 4:
                    value.Minor = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (value == null) {
            value = (InfractionsSummaryDto)BclHelpers.GetUninitializedObject(typeof(InfractionsSummaryDto));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// Wraps the infractions summary as field 1; because the summary always writes its four counts,
    /// a non-null body is never an empty sub-item.
    /// </summary>
    private static void Write(Message<InfractionsSummaryDto> value, ProtoWriter writer) {
        if (value.GetType() != typeof(Message<InfractionsSummaryDto>)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<InfractionsSummaryDto>), value.GetType());
        }
        InfractionsSummaryDto body = value.Body;
        if (body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads the infractions envelope, passing the existing Body so that its counts are updated in
    /// place when the caller supplies one.
    /// </summary>
    private static Message<InfractionsSummaryDto> Read(Message<InfractionsSummaryDto> value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (Message<InfractionsSummaryDto>)BclHelpers.GetUninitializedObject(typeof(Message<InfractionsSummaryDto>));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
                case 1:
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    InfractionsSummaryDto body = Read(value.Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null) {
                        value.Body = body;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (value == null) {
            value = (Message<InfractionsSummaryDto>)BclHelpers.GetUninitializedObject(typeof(Message<InfractionsSummaryDto>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// The score and the cheater flag are both always written. The bool is a varint 0 or 1, so
    /// IsPlayerCheater = true gives header 16, which is (2 &lt;&lt; 3) | 0, then the byte 1.
    /// </summary>
    private static void Write(ReputationScoreDto value, ProtoWriter writer) {
        if (value.GetType() != typeof(ReputationScoreDto)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(ReputationScoreDto), value.GetType());
        }
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(value.ReputationScore, writer);
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteBoolean(value.IsPlayerCheater, writer);
    }
    /// <summary>
    /// Reverses the ReputationScoreDto writer. On a newly created object, a missing field 1 leaves
    /// the score at 0 and a missing field 2 leaves IsPlayerCheater false.
    /// </summary>
    private static ReputationScoreDto Read(ReputationScoreDto value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (ReputationScoreDto)BclHelpers.GetUninitializedObject(typeof(ReputationScoreDto));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
                case 1:
                    value.ReputationScore = reader.ReadInt32();
                    break;
                case 2:
                    value.IsPlayerCheater = reader.ReadBoolean();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (value == null) {
            value = (ReputationScoreDto)BclHelpers.GetUninitializedObject(typeof(ReputationScoreDto));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// Writes the score envelope in the same way as the other envelopes; a null body produces no
    /// output.
    /// </summary>
    private static void Write(Message<ReputationScoreDto> value, ProtoWriter writer) {
        if (value.GetType() != typeof(Message<ReputationScoreDto>)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<ReputationScoreDto>), value.GetType());
        }
        ReputationScoreDto body = value.Body;
        if (body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads the score envelope, delegating the body to the ReputationScoreDto reader inside the
    /// length-delimited sub-item.
    /// </summary>
    private static Message<ReputationScoreDto> Read(Message<ReputationScoreDto> value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (Message<ReputationScoreDto>)BclHelpers.GetUninitializedObject(typeof(Message<ReputationScoreDto>));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
                case 1:
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    ReputationScoreDto body = Read(value.Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null) {
                        value.Body = body;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        // An empty envelope stream still returns a Message<ReputationScoreDto>, with its Body left
        // at the default.
        if (value == null) {
            value = (Message<ReputationScoreDto>)BclHelpers.GetUninitializedObject(typeof(Message<ReputationScoreDto>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
}
