/*
 * Converts `Result<T>` wrappers to and from protobuf wire format with protobuf-net's low-level
 * `ProtoReader` and `ProtoWriter`, one `Read` or `Write` overload per concrete payload type. Each
 * wrapper has two optional nested messages, `Body` as field 1 and `Error` as field 2. `Write`
 * emits each non-null member as a length-delimited sub-message. `Read` loops over field headers,
 * creating the wrapper on first need and merging each nested message into whatever the member
 * already holds. Both directions hand the nested payload to the overload of `Read` or `Write` that
 * matches its static type, so the wrappers nest inside the rest of the serializer without any
 * reflection.
 */
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Player.Protocol.Client.Achievements;
using FallGuys.Player.Protocol.Client.AmazonEntitlements;
using FallGuys.Player.Protocol.Client.Challenges;
using ProtoBuf;
using ProtoBuf.Meta;
using System;

    public sealed partial class ClientGeneratedProtoSerializer : TypeModel {
        /// <summary>
        /// Fills `instance`, or a new object when it is null, from the current message and returns
        /// it; the result is never null, even for an empty message. The caller must pass the reader
        /// positioned at the first field of this wrapper's message or sub-item.
        /// </summary>
        private static Result<TryRefreshChallengesCommand> Read(Result<TryRefreshChallengesCommand> instance, ProtoReader source) {
            int field;
            // `ReadFieldHeader` returns 0 once the current message or enclosing sub-item is
            // exhausted, which ends the loop; each positive value is the field number with the
            // wire type stripped.
            while ((field = source.ReadFieldHeader()) > 0) {
                switch (field) {
                    case 1:
                        // The wrapper is created lazily and only once, the first time any field
                        // appears, so a caller-supplied instance is merged into rather than
                        // replaced.
                        if (instance == null) {
                            // `GetUninitializedObject` builds the object without running any
                            // constructor or field initializer, so every member starts at its
                            // default until a field sets it.
                            instance = (Result<TryRefreshChallengesCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshChallengesCommand>));
                            // The new object is registered with the reader right after creation,
                            // so later reference lookups made during this read can resolve to it.
                            ProtoReader.NoteObject(instance, source);
                        }
                        // The current `Body` is passed down so a repeated field 1 merges into the
                        // object already read, following protobuf's rule that repeated embedded
                        // messages combine rather than overwrite.
                        var __Body = instance.Body;
                        // `StartSubItem` reads the length prefix and limits the reader to that
                        // many bytes, so the nested `Read` stops at the end of the body instead of
                        // consuming the wrapper's remaining fields.
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // Overload resolution on the static type of `__Body` picks the matching
                        // payload reader; it receives the existing value, which may be null, and
                        // returns the filled object.
                        var _Body =  Read(__Body, source);
                        // `EndSubItem` checks that the nested read ended exactly at the sub-item
                        // boundary and restores the outer limit; skipping it would leave the
                        // reader confined to the body's bytes.
                        ProtoReader.EndSubItem(token, source);
                        // Assigning only a non-null result keeps a previously read body intact if
                        // the nested reader yields nothing.
                        if (_Body != null) {
                            instance.Body = _Body;
                        }
                        break;
                    case 2:
                        if (instance == null) {
                            instance = (Result<TryRefreshChallengesCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshChallengesCommand>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // `Error` follows the same merge pattern as `Body`: an earlier value is
                        // passed in and kept unless the nested read returns a non-null
                        // replacement.
                        var __Error = instance.Error;
                        // The `token` declared in case 1 is reused here, since both cases share
                        // the switch's scope.
                        token = ProtoReader.StartSubItem(source);
                        var _Error =  Read(__Error, source);
                        ProtoReader.EndSubItem(token, source);
                        if (_Error != null) {
                            instance.Error = _Error;
                        }
                        break;
                    // Unknown field numbers still trigger creation of the wrapper, then
                    // `SkipField` discards their payload by wire type, so data from a newer schema
                    // is tolerated and dropped.
                    default:
                        if (instance == null) {
                            instance = (Result<TryRefreshChallengesCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshChallengesCommand>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        source.SkipField();
                        break;
                }
            }
            // Reached when the message had no fields at all, for example a zero-length sub-item;
            // creating the object here means callers get an empty wrapper rather than null.
            if (instance == null) {
                instance = (Result<TryRefreshChallengesCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshChallengesCommand>));
                ProtoReader.NoteObject(instance, source);
            }
            return instance;
        }

        /// <summary>
        /// Writes `Body` and `Error` independently, each as a length-delimited field only when
        /// non-null. A wrapper with both members null produces zero bytes, and one with both set
        /// writes both. `instance` itself must be non-null, as it is dereferenced immediately.
        /// </summary>
        private static void Write(Result<CheckAmazonEntitlementsCommand> instance, ProtoWriter dest) {
            var member_Body = instance.Body;
            SubItemToken token;
            // Null members are omitted entirely rather than written as empty messages, which
            // `Read` turns back into a member left at its default.
            if (member_Body != null) {
                // Field 1 with wire type `String` (length-delimited) forms the tag byte `(1 << 3)
                // | 2 = 0x0A`; field 2 below gives `(2 << 3) | 2 = 0x12`.
                ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                // `StartSubItem` and `EndSubItem` bracket the nested write, so its bytes are
                // framed as one length-prefixed value; a 3-byte body is written as `0A 03`
                // followed by those 3 bytes.
                token = ProtoWriter.StartSubItem(member_Body, dest);
                // Dispatches on the static type of `member_Body` to that payload's own writer,
                // which writes only the inner fields; the framing comes from this method.
                Write(member_Body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
            // The `Error` field is written after `Body`, giving field order 1 then 2; `Read` does
            // not rely on this order because it switches on each header as it arrives.
            var member_Error = instance.Error;
            if (member_Error != null) {
                ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
                token = ProtoWriter.StartSubItem(member_Error, dest);
                Write(member_Error, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }

        /// <summary>
        /// Mirrors the reader above for `CheckAmazonEntitlementsCommand` payloads, with the same
        /// lazy creation, merge of existing members, skipping of unknown fields and non-null
        /// result.
        /// </summary>
        private static Result<CheckAmazonEntitlementsCommand> Read(Result<CheckAmazonEntitlementsCommand> instance, ProtoReader source) {
            int field;
            while ((field = source.ReadFieldHeader()) > 0) {
                switch (field) {
                    case 1:
                        if (instance == null) {
                            instance = (Result<CheckAmazonEntitlementsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CheckAmazonEntitlementsCommand>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // Any body already present, from a caller-supplied instance or an earlier
                        // field 1 in the same stream, is handed to the nested reader to be merged
                        // into.
                        var __Body = instance.Body;
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        var _Body =  Read(__Body, source);
                        ProtoReader.EndSubItem(token, source);
                        // A null result from the nested reader leaves the previous `Body`
                        // untouched instead of clearing it.
                        if (_Body != null) {
                            instance.Body = _Body;
                        }
                        break;
                    case 2:
                        if (instance == null) {
                            instance = (Result<CheckAmazonEntitlementsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CheckAmazonEntitlementsCommand>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        var __Error = instance.Error;
                        token = ProtoReader.StartSubItem(source);
                        var _Error =  Read(__Error, source);
                        ProtoReader.EndSubItem(token, source);
                        if (_Error != null) {
                            instance.Error = _Error;
                        }
                        break;
                    default:
                        // An unrecognised field still causes the wrapper to be allocated before
                        // being skipped, so a message containing only unknown fields yields an
                        // empty wrapper.
                        if (instance == null) {
                            instance = (Result<CheckAmazonEntitlementsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CheckAmazonEntitlementsCommand>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        source.SkipField();
                        break;
                }
            }
            // Covers the zero-field case so the method never returns null.
            if (instance == null) {
                instance = (Result<CheckAmazonEntitlementsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CheckAmazonEntitlementsCommand>));
                ProtoReader.NoteObject(instance, source);
            }
            return instance;
        }

        /// <summary>
        /// Frames an `AchievementDto` result as up to two length-delimited fields, 1 for `Body` and
        /// 2 for `Error`, skipping whichever is null.
        /// </summary>
        private static void Write(Result<AchievementDto> instance, ProtoWriter dest) {
            var member_Body = instance.Body;
            SubItemToken token;
            // A missing body writes nothing, so a reader sees no field 1 and leaves `Body` at its
            // default.
            if (member_Body != null) {
                ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                token = ProtoWriter.StartSubItem(member_Body, dest);
                Write(member_Body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
            // `Error` is encoded independently of `Body`; nothing here prevents both from being
            // written.
            var member_Error = instance.Error;
            if (member_Error != null) {
                ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
                token = ProtoWriter.StartSubItem(member_Error, dest);
                Write(member_Error, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }

        /// <summary>
        /// Reads an `AchievementDto` result, merging repeated `Body` or `Error` fields into the
        /// values already held and returning a non-null wrapper.
        /// </summary>
        private static Result<AchievementDto> Read(Result<AchievementDto> instance, ProtoReader source) {
            int field;
            while ((field = source.ReadFieldHeader()) > 0) {
                switch (field) {
                    case 1:
                        if (instance == null) {
                            instance = (Result<AchievementDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // Passing the current `Body` lets two occurrences of field 1 combine into
                        // one object, with later scalar values overwriting earlier ones inside the
                        // nested reader.
                        var __Body = instance.Body;
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        var _Body =  Read(__Body, source);
                        ProtoReader.EndSubItem(token, source);
                        if (_Body != null) {
                            instance.Body = _Body;
                        }
                        break;
                    case 2:
                        if (instance == null) {
                            instance = (Result<AchievementDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        var __Error = instance.Error;
                        token = ProtoReader.StartSubItem(source);
                        var _Error =  Read(__Error, source);
                        ProtoReader.EndSubItem(token, source);
                        if (_Error != null) {
                            instance.Error = _Error;
                        }
                        break;
                    // Fields other than 1 and 2 are consumed by `SkipField` according to their
                    // wire type, keeping the reader aligned on the next header.
                    default:
                        if (instance == null) {
                            instance = (Result<AchievementDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        source.SkipField();
                        break;
                }
            }
            // An empty message still produces an uninitialized wrapper whose `Body` and `Error`
            // stay at their defaults.
            if (instance == null) {
                instance = (Result<AchievementDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementDto>));
                ProtoReader.NoteObject(instance, source);
            }
            return instance;
        }

        /// <summary>
        /// Writes an `AchievementProgressDto` result with `Body` as field 1 and `Error` as field 2,
        /// both length-delimited and each omitted when null.
        /// </summary>
        private static void Write(Result<AchievementProgressDto> instance, ProtoWriter dest) {
            var member_Body = instance.Body;
            SubItemToken token;
            if (member_Body != null) {
                ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                token = ProtoWriter.StartSubItem(member_Body, dest);
                Write(member_Body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
            var member_Error = instance.Error;
            // The same `token` variable is reused for the second sub-item; each `StartSubItem` is
            // closed by its `EndSubItem` before the next one opens.
            if (member_Error != null) {
                ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
                token = ProtoWriter.StartSubItem(member_Error, dest);
                Write(member_Error, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }

        /// <summary>
        /// Reads an `AchievementProgressDto` result into `instance`, or into a new object if it is
        /// null, until the enclosing message or sub-item ends.
        /// </summary>
        private static Result<AchievementProgressDto> Read(Result<AchievementProgressDto> instance, ProtoReader source) {
            int field;
            while ((field = source.ReadFieldHeader()) > 0) {
                switch (field) {
                    case 1:
                        if (instance == null) {
                            instance = (Result<AchievementProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementProgressDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // The existing body is the merge target for the nested reader; it may be
                        // null when this is the first field 1 seen.
                        var __Body = instance.Body;
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        var _Body =  Read(__Body, source);
                        ProtoReader.EndSubItem(token, source);
                        if (_Body != null) {
                            instance.Body = _Body;
                        }
                        break;
                    case 2:
                        if (instance == null) {
                            instance = (Result<AchievementProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementProgressDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        var __Error = instance.Error;
                        token = ProtoReader.StartSubItem(source);
                        var _Error =  Read(__Error, source);
                        ProtoReader.EndSubItem(token, source);
                        if (_Error != null) {
                            instance.Error = _Error;
                        }
                        break;
                    default:
                        if (instance == null) {
                            instance = (Result<AchievementProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementProgressDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        source.SkipField();
                        break;
                }
            }
            // Guarantees a non-null return when no field header was read.
            if (instance == null) {
                instance = (Result<AchievementProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementProgressDto>));
                ProtoReader.NoteObject(instance, source);
            }
            return instance;
        }

        /// <summary>
        /// Serializes an `AchievementsCompletedNotificationDto` result; a null `Body` or `Error`
        /// contributes no bytes.
        /// </summary>
        private static void Write(Result<AchievementsCompletedNotificationDto> instance, ProtoWriter dest) {
            var member_Body = instance.Body;
            SubItemToken token;
            // Only a present body is framed with tag `0x0A` and a length prefix; the nested writer
            // supplies the contents.
            if (member_Body != null) {
                ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                token = ProtoWriter.StartSubItem(member_Body, dest);
                Write(member_Body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
            var member_Error = instance.Error;
            if (member_Error != null) {
                ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
                token = ProtoWriter.StartSubItem(member_Error, dest);
                Write(member_Error, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }

        /// <summary>
        /// Reads an `AchievementsCompletedNotificationDto` result with the same per-field merge and
        /// unknown-field skipping as the other wrapper readers.
        /// </summary>
        private static Result<AchievementsCompletedNotificationDto> Read(Result<AchievementsCompletedNotificationDto> instance, ProtoReader source) {
            int field;
            while ((field = source.ReadFieldHeader()) > 0) {
                switch (field) {
                    case 1:
                        if (instance == null) {
                            instance = (Result<AchievementsCompletedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementsCompletedNotificationDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        var __Body = instance.Body;
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        var _Body =  Read(__Body, source);
                        ProtoReader.EndSubItem(token, source);
                        if (_Body != null) {
                            instance.Body = _Body;
                        }
                        break;
                    case 2:
                        if (instance == null) {
                            instance = (Result<AchievementsCompletedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementsCompletedNotificationDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // An earlier `Error` value, if any, is passed down so repeated field 2
                        // entries merge rather than replace.
                        var __Error = instance.Error;
                        token = ProtoReader.StartSubItem(source);
                        var _Error =  Read(__Error, source);
                        ProtoReader.EndSubItem(token, source);
                        if (_Error != null) {
                            instance.Error = _Error;
                        }
                        break;
                    default:
                        if (instance == null) {
                            instance = (Result<AchievementsCompletedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementsCompletedNotificationDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        source.SkipField();
                        break;
                }
            }
            // Creates the wrapper when the stream held no fields, so the caller always receives an
            // object.
            if (instance == null) {
                instance = (Result<AchievementsCompletedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementsCompletedNotificationDto>));
                ProtoReader.NoteObject(instance, source);
            }
            return instance;
        }

        /// <summary>
        /// Writes an `AchievementsDto` result as nested messages under field numbers 1 and 2,
        /// omitting null members.
        /// </summary>
        private static void Write(Result<AchievementsDto> instance, ProtoWriter dest) {
            var member_Body = instance.Body;
            SubItemToken token;
            if (member_Body != null) {
                ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                token = ProtoWriter.StartSubItem(member_Body, dest);
                Write(member_Body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
            // `Error` is checked separately, so a result carrying only an error writes just the
            // `0x12`-tagged sub-message.
            var member_Error = instance.Error;
            if (member_Error != null) {
                ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
                token = ProtoWriter.StartSubItem(member_Error, dest);
                Write(member_Error, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }

        /// <summary>
        /// Reads an `AchievementsDto` result; the returned reference is the caller's instance when
        /// one was passed in, otherwise a new uninitialized object.
        /// </summary>
        private static Result<AchievementsDto> Read(Result<AchievementsDto> instance, ProtoReader source) {
            int field;
            while ((field = source.ReadFieldHeader()) > 0) {
                switch (field) {
                    case 1:
                        if (instance == null) {
                            instance = (Result<AchievementsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementsDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        var __Body = instance.Body;
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        var _Body =  Read(__Body, source);
                        ProtoReader.EndSubItem(token, source);
                        // Keeps the prior `Body` when the nested reader returns null.
                        if (_Body != null) {
                            instance.Body = _Body;
                        }
                        break;
                    case 2:
                        if (instance == null) {
                            instance = (Result<AchievementsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementsDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        var __Error = instance.Error;
                        token = ProtoReader.StartSubItem(source);
                        var _Error =  Read(__Error, source);
                        ProtoReader.EndSubItem(token, source);
                        if (_Error != null) {
                            instance.Error = _Error;
                        }
                        break;
                    default:
                        if (instance == null) {
                            instance = (Result<AchievementsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementsDto>));
                            ProtoReader.NoteObject(instance, source);
                        }
                        source.SkipField();
                        break;
                }
            }
            // Zero-field input still yields a wrapper, so callers need no null check on the
            // result.
            if (instance == null) {
                instance = (Result<AchievementsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<AchievementsDto>));
                ProtoReader.NoteObject(instance, source);
            }
            return instance;
        }

        /// <summary>
        /// Writes a `GetAchievementsQuery` result with the same layout as the other writers: field
        /// 1 for `Body` and field 2 for `Error`, each length-delimited and each omitted when null.
        /// </summary>
        private static void Write(Result<GetAchievementsQuery> instance, ProtoWriter dest) {
            var member_Body = instance.Body;
            SubItemToken token;
            if (member_Body != null) {
                ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                token = ProtoWriter.StartSubItem(member_Body, dest);
                Write(member_Body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
            var member_Error = instance.Error;
            // As in every writer here, a null `Error` writes no field 2, and a reader leaves
            // `Error` at its default.
            if (member_Error != null) {
                ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
                token = ProtoWriter.StartSubItem(member_Error, dest);
                Write(member_Error, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }
