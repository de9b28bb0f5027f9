/*
 * Serializes and deserializes ranked-score payloads and a profile query for protobuf-net, as
 * static Write and Read overloads on this TypeModel subclass. Each DTO has a Write that emits its
 * fields under fixed field numbers and a Read that loops over incoming field headers. Each
 * Message<T> wrapper nests its Body as length-delimited field 1 and hands it to the DTO overload
 * of the same name. RankedScoresDto in turn nests repeated RankedScoreDto entries, so a full score
 * list goes Message, then RankedScoresDto, then one RankedScoreDto sub-item per entry. Every Read
 * shown creates its target lazily without running constructors, registers it with the reader, and
 * never returns null.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using Anonymous = Catapult.Protocol;
using Anonymous2 = Catapult.Modules.Items.Protocol;
using Anonymous3 = Catapult.Services.Gateway.Protocol.Client;
using Anonymous4 = Catapult.Services.Login.Protocol.Client;
using Anonymous5 = FallGuys.Common.Targeting.Protocol.Client;
using Anonymous6 = FallGuys.Gateway.Protocol.Client;
using Anonymous7 = FallGuys.Lobby.Protocol.Client;
using Anonymous9 = FallGuys.Match.Protocol.Client;
using Anonymous10 = FallGuys.Player.Protocol.Client;
using Anonymous11 = FallGuys.Store.Protocol.Client;


public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{

    /// <summary>
    /// Reads a wrapper whose only known field is 1, the query body. Any other field number is
    /// skipped, so extra fields do not stop parsing. ReadFieldHeader returns 0 at the end of the
    /// current sub-item or stream, and that ends the loop.
    /// </summary>
    static Anonymous.Message<Anonymous10.RankedMode.GetRankedScoresQuery> Read(Anonymous.Message<Anonymous10.RankedMode.GetRankedScoresQuery> instance, ProtoReader reader) {
        int fieldNo;
        while((fieldNo = reader.ReadFieldHeader()) > 0) switch((fieldNo)) {
            case 1: {
                // The object is created only when the first field arrives, or after the loop if
                // none does, so an instance passed in by the caller is merged into rather than
                // replaced. GetUninitializedObject runs no constructor and leaves fields at zero
                // or null. NoteObject follows right away so the reader can track the new object
                // before any nested read.
                if(instance == null) {
                    Anonymous.Message<Anonymous10.RankedMode.GetRankedScoresQuery> sub = (Anonymous.Message<Anonymous10.RankedMode.GetRankedScoresQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.GetRankedScoresQuery>));
                    ProtoReader.NoteObject(sub, reader);
                    instance = sub;
                }
                // The existing Body is passed to the nested Read, so a repeated field 1 merges
                // into the same body instead of starting a new one.
                Anonymous10.RankedMode.GetRankedScoresQuery subItem__ = instance.Body;
                // StartSubItem confines the reader to the length-prefixed body. EndSubItem must
                // pair with it so that reading resumes after the body's bytes.
                SubItemToken token__ = ProtoReader.StartSubItem(reader);
                Anonymous10.RankedMode.GetRankedScoresQuery sub__ = Read(subItem__, reader);
                ProtoReader.EndSubItem(token__, reader);
                Anonymous10.RankedMode.GetRankedScoresQuery prop__ = sub__;
                if(!object.ReferenceEquals(prop__, null)) {
                    instance.Body = prop__;
                }
                break;
            }
            default: {
                if(instance == null) {
                    Anonymous.Message<Anonymous10.RankedMode.GetRankedScoresQuery> sub = (Anonymous.Message<Anonymous10.RankedMode.GetRankedScoresQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.GetRankedScoresQuery>));
                    ProtoReader.NoteObject(sub, reader);
                    instance = sub;
                }
                // Fields with unknown numbers are skipped according to their wire type and are not
                // kept on the object.
                reader.SkipField();
                break;
            }
        }
        // An empty payload with no field headers at all still yields a fresh object rather than
        // null.
        if(instance == null) {
            Anonymous.Message<Anonymous10.RankedMode.GetRankedScoresQuery> sub = (Anonymous.Message<Anonymous10.RankedMode.GetRankedScoresQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.GetRankedScoresQuery>));
            ProtoReader.NoteObject(sub, reader);
            instance = sub;
        }
        return instance;
    }
    /// <summary>
    /// Writes the four fields in field-number order. The exact-type check rejects subclasses,
    /// because only this type's own fields are encoded here.
    /// </summary>
    static void Write(Anonymous10.RankedMode.RankedScoreChangesDto instance, ProtoWriter writer) {
        if(instance.GetType() != typeof(Anonymous10.RankedMode.RankedScoreChangesDto)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Anonymous10.RankedMode.RankedScoreChangesDto), instance.GetType());
        }
        // OriginalScore and Progress are written even when zero, so a zero is sent explicitly
        // rather than left out. As protobuf int32 varints, a value such as 5 takes one byte, but
        // any negative value takes ten.
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(instance.OriginalScore, writer);
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt32(instance.Progress, writer);
        // Chainkey is left out when null. An empty string is still written as a zero-length field,
        // so null and empty stay distinct on the wire.
        string prop3 = instance.Chainkey;
        if(!object.ReferenceEquals(prop3, null)) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(prop3, writer);
        }
        // StartedAt is nullable here. Without a value, field 4 is left out entirely. With a value,
        // BclHelpers encodes it as a nested length-delimited block.
        DateTime? prop = instance.StartedAt;
        if(prop != null) {
            DateTime dateValue = (DateTime)prop;
            ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            ProtoBuf.BclHelpers.WriteDateTime(dateValue, writer);
        }
    }

    /// <summary>
    /// Fields may arrive in any order and may repeat. A repeated scalar field overwrites the
    /// earlier value, so the last one wins.
    /// </summary>
    static Anonymous10.RankedMode.RankedScoreChangesDto Read(Anonymous10.RankedMode.RankedScoreChangesDto instance, ProtoReader reader) {
        int fieldNo;
        while((fieldNo = reader.ReadFieldHeader()) > 0) switch((fieldNo)) {
            case 1: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreChangesDto obj = (Anonymous10.RankedMode.RankedScoreChangesDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreChangesDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                // The decoded int is assigned directly with no range check.
                int val__ = reader.ReadInt32();
                instance.OriginalScore = val__;
                break;
            }
            case 2: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreChangesDto obj = (Anonymous10.RankedMode.RankedScoreChangesDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreChangesDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                int val__ = reader.ReadInt32();
                instance.Progress = val__;
                break;
            }
            case 3: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreChangesDto obj = (Anonymous10.RankedMode.RankedScoreChangesDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreChangesDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                string prop__;
                // Only a non-null string replaces Chainkey, so reading field 3 never clears an
                // existing value to null.
                if(!object.ReferenceEquals(prop__ = reader.ReadString(), null)) {
                    instance.Chainkey = prop__;
                }
                break;
            }
            case 4: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreChangesDto obj = (Anonymous10.RankedMode.RankedScoreChangesDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreChangesDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                // A present field 4 always gives StartedAt a value. If field 4 is absent, a
                // freshly created object keeps StartedAt null, which matches how Write leaves null
                // out.
                DateTime? prop__ = new DateTime?(ProtoBuf.BclHelpers.ReadDateTime(reader));
                instance.StartedAt = prop__;
                break;
            }
            default: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreChangesDto obj = (Anonymous10.RankedMode.RankedScoreChangesDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreChangesDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                reader.SkipField();
                break;
            }
        }
        // An empty sub-item still returns a DTO, with both scores at 0 and both reference fields
        // null.
        if(instance == null) {
            Anonymous10.RankedMode.RankedScoreChangesDto obj = (Anonymous10.RankedMode.RankedScoreChangesDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreChangesDto));
            ProtoReader.NoteObject(obj, reader);
            instance = obj;
        }
        return instance;
    }
    /// <summary>
    /// Writes the body as length-delimited field 1. A null Body writes nothing, giving an empty
    /// message that reads back as a wrapper with Body left unset.
    /// </summary>
    static void Write(Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto> instance, ProtoWriter writer) {
        if(instance.GetType() != typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto>)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto>), instance.GetType());
        }
        Anonymous10.RankedMode.RankedScoreChangesDto obj = instance.Body;
        if(object.ReferenceEquals(obj, null)) {
            return;
        }
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        // EndSubItem completes the length-prefixed block that StartSubItem opened. The nested
        // Write must run between the two calls so that its bytes land inside the block.
        SubItemToken token__ = ProtoWriter.StartSubItem(obj, writer);
        Write(obj, writer);
        ProtoWriter.EndSubItem(token__, writer);
    }

    static Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto> Read(Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto> instance, ProtoReader reader) {
        int fieldNo;
        while((fieldNo = reader.ReadFieldHeader()) > 0) switch((fieldNo)) {
            case 1: {
                if(instance == null) {
                    Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto> obj = (Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto>));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                Anonymous10.RankedMode.RankedScoreChangesDto subItem__ = instance.Body;
                SubItemToken token__ = ProtoReader.StartSubItem(reader);
                // Passing the current Body lets a second field 1 merge into the first. For
                // example, a first block carrying OriginalScore 10 and a second carrying only
                // Progress 3 leave one body holding both values.
                Anonymous10.RankedMode.RankedScoreChangesDto sub__ = Read(subItem__, reader);
                ProtoReader.EndSubItem(token__, reader);
                Anonymous10.RankedMode.RankedScoreChangesDto prop__ = sub__;
                // The nested Read above never returns null, so Body is set on every field 1.
                if(!object.ReferenceEquals(prop__, null)) {
                    instance.Body = prop__;
                }
                break;
            }
            default: {
                if(instance == null) {
                    Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto> obj = (Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto>));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                reader.SkipField();
                break;
            }
        }
        if(instance == null) {
            Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto> obj = (Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoreChangesDto>));
            ProtoReader.NoteObject(obj, reader);
            instance = obj;
        }
        return instance;
    }
    /// <summary>
    /// StartedAt here is a plain DateTime and, like both scores and IsClaimable, is always written.
    /// Only Chainkey and RewardsClaimedAt are optional.
    /// </summary>
    static void Write(Anonymous10.RankedMode.RankedScoreDto instance, ProtoWriter writer) {
        if(instance.GetType() != typeof(Anonymous10.RankedMode.RankedScoreDto)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Anonymous10.RankedMode.RankedScoreDto), instance.GetType());
        }
        string prop = instance.Chainkey;
        if(!object.ReferenceEquals(prop, null)) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(prop, writer);
        }
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt32(instance.HighScore, writer);
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
        ProtoWriter.WriteInt32(instance.CurrentScore, writer);
        DateTime startedAt = instance.StartedAt;
        ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
        ProtoBuf.BclHelpers.WriteDateTime(startedAt, writer);
        // RewardsClaimedAt is written only when it has a value, so a missing claim time travels as
        // an absent field 5.
        DateTime? prop2 = instance.RewardsClaimedAt;
        if(prop2 != null) {
            DateTime dateValue = (DateTime)prop2;
            ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
            ProtoBuf.BclHelpers.WriteDateTime(dateValue, writer);
        }
        // IsClaimable is written as a one-byte varint even when false.
        ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
        ProtoWriter.WriteBoolean(instance.IsClaimable, writer);
    }

    /// <summary>
    /// Follows the same merge-and-lazy-create pattern as the other DTO readers, over six known
    /// fields.
    /// </summary>
    static Anonymous10.RankedMode.RankedScoreDto Read(Anonymous10.RankedMode.RankedScoreDto instance, ProtoReader reader) {
        int fieldNo;
        while((fieldNo = reader.ReadFieldHeader()) > 0) switch((fieldNo)) {
            case 1: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreDto obj = (Anonymous10.RankedMode.RankedScoreDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                string prop__;
                if(!object.ReferenceEquals(prop__ = reader.ReadString(), null)) {
                    instance.Chainkey = prop__;
                }
                break;
            }
            case 2: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreDto obj = (Anonymous10.RankedMode.RankedScoreDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                int val__ = reader.ReadInt32();
                instance.HighScore = val__;
                break;
            }
            case 3: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreDto obj = (Anonymous10.RankedMode.RankedScoreDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                int val__ = reader.ReadInt32();
                instance.CurrentScore = val__;
                break;
            }
            case 4: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreDto obj = (Anonymous10.RankedMode.RankedScoreDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                // Field 4 maps to the non-nullable StartedAt. If it is absent, a freshly created
                // object keeps default(DateTime), since no constructor ran.
                DateTime val__ = ProtoBuf.BclHelpers.ReadDateTime(reader);
                instance.StartedAt = val__;
                break;
            }
            case 5: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreDto obj = (Anonymous10.RankedMode.RankedScoreDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                // Field 5 is wrapped as nullable, so RewardsClaimedAt becomes non-null only when
                // the field is present.
                DateTime? prop__ = new DateTime?(ProtoBuf.BclHelpers.ReadDateTime(reader));
                instance.RewardsClaimedAt = prop__;
                break;
            }
            case 6: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreDto obj = (Anonymous10.RankedMode.RankedScoreDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                bool val__ = reader.ReadBoolean();
                instance.IsClaimable = val__;
                break;
            }
            default: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoreDto obj = (Anonymous10.RankedMode.RankedScoreDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                reader.SkipField();
                break;
            }
        }
        // An object with no fields decodes to null Chainkey, zero scores, default StartedAt, null
        // RewardsClaimedAt and IsClaimable false.
        if(instance == null) {
            Anonymous10.RankedMode.RankedScoreDto obj = (Anonymous10.RankedMode.RankedScoreDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoreDto));
            ProtoReader.NoteObject(obj, reader);
            instance = obj;
        }
        return instance;
    }
    /// <summary>
    /// Uses the same wrapper layout as the other Message writers: the body goes in field 1, and
    /// nothing is written when Body is null.
    /// </summary>
    static void Write(Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto> instance, ProtoWriter writer) {
        if(instance.GetType() != typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto>)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto>), instance.GetType());
        }
        Anonymous10.RankedMode.RankedScoreDto obj = instance.Body;
        if(object.ReferenceEquals(obj, null)) {
            return;
        }
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token__ = ProtoWriter.StartSubItem(obj, writer);
        Write(obj, writer);
        ProtoWriter.EndSubItem(token__, writer);
    }

    /// <summary>
    /// Mirrors the other wrapper readers and merges field 1 into any existing Body.
    /// </summary>
    static Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto> Read(Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto> instance, ProtoReader reader) {
        int fieldNo;
        while((fieldNo = reader.ReadFieldHeader()) > 0) switch((fieldNo)) {
            case 1: {
                if(instance == null) {
                    Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto> obj = (Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto>));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                Anonymous10.RankedMode.RankedScoreDto subItem__ = instance.Body;
                SubItemToken token__ = ProtoReader.StartSubItem(reader);
                Anonymous10.RankedMode.RankedScoreDto sub__ = Read(subItem__, reader);
                ProtoReader.EndSubItem(token__, reader);
                Anonymous10.RankedMode.RankedScoreDto prop__ = sub__;
                if(!object.ReferenceEquals(prop__, null)) {
                    instance.Body = prop__;
                }
                break;
            }
            default: {
                if(instance == null) {
                    Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto> obj = (Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto>));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                reader.SkipField();
                break;
            }
        }
        if(instance == null) {
            Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto> obj = (Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoreDto>));
            ProtoReader.NoteObject(obj, reader);
            instance = obj;
        }
        return instance;
    }
    /// <summary>
    /// Writes the list as repeated, unpacked field 1, with one length-delimited RankedScoreDto per
    /// element, in list order. A null list and an empty list both produce no bytes, so a reader
    /// cannot tell them apart.
    /// </summary>
    static void Write(Anonymous10.RankedMode.RankedScoresDto instance, ProtoWriter writer) {
        if(instance.GetType() != typeof(Anonymous10.RankedMode.RankedScoresDto)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Anonymous10.RankedMode.RankedScoresDto), instance.GetType());
        }
        List<Anonymous10.RankedMode.RankedScoreDto> list = instance.RankedScores;
        if(object.ReferenceEquals(list, null)) {
            return;
        }
        List<Anonymous10.RankedMode.RankedScoreDto>.Enumerator en = list.GetEnumerator();
        while(en.MoveNext()) {
            // Each element must be non-null, since the nested Write calls GetType on it.
            Anonymous10.RankedMode.RankedScoreDto item = en.Current;
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token__ = ProtoWriter.StartSubItem(item, writer);
            Write(item, writer);
            ProtoWriter.EndSubItem(token__, writer);
        }
    }

    /// <summary>
    /// Reads the score list. The list gains elements from every field-1 entry, and other fields are
    /// skipped.
    /// </summary>
    static Anonymous10.RankedMode.RankedScoresDto Read(Anonymous10.RankedMode.RankedScoresDto instance, ProtoReader reader) {
        int fieldNo;
        while((fieldNo = reader.ReadFieldHeader()) > 0) switch((fieldNo)) {
            // If field-1 entries are split by other fields, each run re-enters this case and
            // appends to the list left by the previous run.
            case 1: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoresDto obj = (Anonymous10.RankedMode.RankedScoresDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoresDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                // Elements are appended to any list the instance already holds. A new list is
                // allocated only when there is none.
                List<Anonymous10.RankedMode.RankedScoreDto> prop__ = instance.RankedScores;
                List<Anonymous10.RankedMode.RankedScoreDto> oldRankedScores = prop__;
                if(prop__ == null) {
                    prop__ = new List<Anonymous10.RankedMode.RankedScoreDto>();
                }
                // The do-while consumes a run of consecutive field-1 headers in one pass.
                // TryReadFieldHeader advances only when the next header has the same number, so a
                // different field ends the run and falls back to the outer loop.
                int readFieldNum__ = reader.FieldNumber;
                do {
                    SubItemToken token__1 = ProtoReader.StartSubItem(reader);
                    // Each element is read into a fresh object (null instance) and is never merged
                    // with an existing element.
                    Anonymous10.RankedMode.RankedScoreDto item__1 = Read((Anonymous10.RankedMode.RankedScoreDto)null, reader);
                    ProtoReader.EndSubItem(token__1, reader);
                    prop__.Add(item__1);
                } while(reader.TryReadFieldHeader(readFieldNum__));
                // When the elements went into the list the instance already held, the setter call
                // is skipped, and only a newly allocated list is assigned. For example, with
                // RankedScores null, three field-1 entries give a new three-item list that is
                // assigned. With an existing two-item list, the same entries grow it to five items
                // in place.
                prop__ = ((object)oldRankedScores == (object)prop__ ? null : prop__);
                if(prop__ != null) {
                    instance.RankedScores = prop__;
                }
                break;
            }
            default: {
                if(instance == null) {
                    Anonymous10.RankedMode.RankedScoresDto obj = (Anonymous10.RankedMode.RankedScoresDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoresDto));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                reader.SkipField();
                break;
            }
        }
        // With no field-1 entries, RankedScores stays null on a fresh object rather than becoming
        // an empty list.
        if(instance == null) {
            Anonymous10.RankedMode.RankedScoresDto obj = (Anonymous10.RankedMode.RankedScoresDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.RankedMode.RankedScoresDto));
            ProtoReader.NoteObject(obj, reader);
            instance = obj;
        }
        return instance;
    }
    /// <summary>
    /// An empty RankedScoresDto body still produces a field-1 header with zero length. A null Body
    /// writes nothing, so the two cases differ on the wire.
    /// </summary>
    static void Write(Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto> instance, ProtoWriter writer) {
        if(instance.GetType() != typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto>)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto>), instance.GetType());
        }
        Anonymous10.RankedMode.RankedScoresDto obj = instance.Body;
        if(object.ReferenceEquals(obj, null)) {
            return;
        }
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token__ = ProtoWriter.StartSubItem(obj, writer);
        Write(obj, writer);
        ProtoWriter.EndSubItem(token__, writer);
    }

    /// <summary>
    /// Because the existing Body is passed down, entries from several field-1 blocks collect in one
    /// RankedScores list.
    /// </summary>
    static Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto> Read(Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto> instance, ProtoReader reader) {
        int fieldNo;
        while((fieldNo = reader.ReadFieldHeader()) > 0) switch((fieldNo)) {
            case 1: {
                if(instance == null) {
                    Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto> obj = (Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto>));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                Anonymous10.RankedMode.RankedScoresDto subItem__ = instance.Body;
                SubItemToken token__ = ProtoReader.StartSubItem(reader);
                Anonymous10.RankedMode.RankedScoresDto sub__ = Read(subItem__, reader);
                ProtoReader.EndSubItem(token__, reader);
                Anonymous10.RankedMode.RankedScoresDto prop__ = sub__;
                if(!object.ReferenceEquals(prop__, null)) {
                    instance.Body = prop__;
                }
                break;
            }
            default: {
                if(instance == null) {
                    Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto> obj = (Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto>));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                reader.SkipField();
                break;
            }
        }
        if(instance == null) {
            Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto> obj = (Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous.Message<Anonymous10.RankedMode.RankedScoresDto>));
            ProtoReader.NoteObject(obj, reader);
            instance = obj;
        }
        return instance;
    }
    /// <summary>
    /// The profile query has no serialized fields, so writing it only enforces the exact-type check
    /// and emits no bytes.
    /// </summary>
    static void Write(Anonymous10.Profile.GetProfileQuery instance, ProtoWriter writer) {
        if(instance.GetType() != typeof(Anonymous10.Profile.GetProfileQuery)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Anonymous10.Profile.GetProfileQuery), instance.GetType());
        }
    }

    /// <summary>
    /// With no known fields, every header is skipped. The result is the instance passed in, or else
    /// a new object whose fields stay as GetUninitializedObject left them.
    /// </summary>
    static Anonymous10.Profile.GetProfileQuery Read(Anonymous10.Profile.GetProfileQuery instance, ProtoReader reader) {
        int fieldNo;
        while((fieldNo = reader.ReadFieldHeader()) > 0) switch((fieldNo)) {
            default: {
                if(instance == null) {
                    Anonymous10.Profile.GetProfileQuery obj = (Anonymous10.Profile.GetProfileQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.Profile.GetProfileQuery));
                    ProtoReader.NoteObject(obj, reader);
                    instance = obj;
                }
                reader.SkipField();
                break;
            }
        }
        if(instance == null) {
            Anonymous10.Profile.GetProfileQuery obj = (Anonymous10.Profile.GetProfileQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Anonymous10.Profile.GetProfileQuery));
            ProtoReader.NoteObject(obj, reader);
            instance = obj;
        }
        return instance;
    }
}
