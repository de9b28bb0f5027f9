/*
 * Converts a set of challenge commands and queries, and the Message<T> envelopes that carry them,
 * to and from protobuf wire format. Each body type has a Write/Read pair. Each envelope's Write
 * emits the body as length-delimited field 1 and calls the body's Write inside a sub-item, while
 * the envelope's Read opens that sub-item and hands the body to the body's Read. Every Read builds
 * its object lazily without running a constructor, registers it with the reader, skips fields it
 * does not know, and merges into any instance passed in. No state is shared beyond the reader or
 * writer passed in.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Challenges;

#pragma warning disable CS1591, CS0612, CS0618, CS0169, IDE1006, SA1204, SA1400
#nullable disable annotations
#nullable disable warnings
    public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Merges the fields of one DebugRefreshChallengeGroupsCommand into obj, or into a new
        /// instance if obj is null, and returns it. The result is never null, even when the stream
        /// holds no fields.
        /// </summary>
        private static DebugRefreshChallengeGroupsCommand Read(DebugRefreshChallengeGroupsCommand obj, ProtoReader reader)
        {
            int fieldNumber;
            // ReadFieldHeader yields 0 at the end of the current message or sub-item, which ends
            // the loop. Within an envelope, that end is the length set by StartSubItem.
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            // GetUninitializedObject skips constructors and field initializers, so
                            // a fresh object starts with every member at its default. NoteObject
                            // then registers the instance with the reader.
                            obj = (DebugRefreshChallengeGroupsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugRefreshChallengeGroupsCommand));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        // Entries are appended to whatever list the object already holds, so
                        // reading into an existing command extends its ids rather than replacing
                        // them.
                        var __val = obj.ChallengeGroupIds;
                        // challengeGroupIds keeps the original reference so the code can later tell whether a
                        // new list was created and must be stored on the object.
                        List<string> challengeGroupIds = __val;
                        if (__val == null)
                        {
                            __val = new List<string>();
                        }
                        // The current field number is kept so the loop below can consume a run of
                        // consecutive field-1 entries in one pass.
                        int field = reader.FieldNumber;
                        // With field 1 holding "a", then "b", then field 2, this loop adds "a" and
                        // "b". TryReadFieldHeader then sees field 2, does not consume it, and the
                        // outer loop skips it. A later field 1 re-enters this case and appends to
                        // the same list, which is now stored on obj.
                        do
                        {
                            // Each entry is a length-delimited UTF-8 string. Repeated strings
                            // cannot be packed, so every element carries its own header.
                            __val.Add(reader.ReadString());
                        } while (reader.TryReadFieldHeader(field));
                        challengeGroupIds = __val == challengeGroupIds ? null : __val;
                        if (challengeGroupIds != null) obj.ChallengeGroupIds = challengeGroupIds;
                        break;
                    }
                    // Unknown field numbers are skipped according to their wire type, so payloads
                    // with extra fields still read, and those fields are dropped.
                    default:
                    {
                        if (obj == null)
                        {
                            obj = (DebugRefreshChallengeGroupsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugRefreshChallengeGroupsCommand));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            // Reached when the stream held no fields at all. An empty object is still created and
            // registered, so callers never get null back.
            if (obj == null)
            {
                obj = (DebugRefreshChallengeGroupsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugRefreshChallengeGroupsCommand));
                ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        /// <summary>
        /// Writes the envelope by emitting its Body as field 1. A null Body writes nothing, and it
        /// reads back as an envelope whose Body is unset.
        /// </summary>
        private static void Write(Message<DebugRefreshChallengeGroupsCommand> obj, ProtoWriter writer)
        {
            // Only the exact envelope type is accepted. A derived instance goes to
            // ThrowUnexpectedSubtype before anything is written.
            if (obj.GetType() != typeof(Message<DebugRefreshChallengeGroupsCommand>)) ThrowUnexpectedSubtype(typeof(Message<DebugRefreshChallengeGroupsCommand>), obj.GetType());
            DebugRefreshChallengeGroupsCommand body = obj.Body;
            if (body != null)
            {
                // The header must come before StartSubItem, and EndSubItem must follow the nested
                // Write. The token ties the pair together so the sub-message length can be
                // recorded. Reordering these steps or dropping EndSubItem leaves the framing
                // unbalanced.
                ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Reads an envelope, creating it if obj is null. Field 1 is the nested body, and every
        /// other field is skipped.
        /// </summary>
        private static Message<DebugRefreshChallengeGroupsCommand> Read(Message<DebugRefreshChallengeGroupsCommand> obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            obj = (Message<DebugRefreshChallengeGroupsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugRefreshChallengeGroupsCommand>));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        // The existing Body is passed on, so a body already present is merged into
                        // rather than replaced. If none exists, the body Read creates one.
                        var __val = obj.Body;
                        // StartSubItem bounds the reader to the body's declared length, so the
                        // nested Read's loop stops at the body's end and not at the end of the
                        // whole stream.
                        global::ProtoBuf.SubItemToken sub = ProtoReader.StartSubItem(reader);
                        // The body Read never returns null, so after a field 1 is read Body is
                        // always set, even for a zero-length body.
                        obj.Body = Read(__val, reader);
                        ProtoReader.EndSubItem(sub, reader);
                        break;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            obj = (Message<DebugRefreshChallengeGroupsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugRefreshChallengeGroupsCommand>));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if (obj == null)
            {
                obj = (Message<DebugRefreshChallengeGroupsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugRefreshChallengeGroupsCommand>));
                ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        /// <summary>
        /// Writes the challenge id as field 1. A null id is omitted entirely, while an empty string
        /// is still written as a zero-length field.
        /// </summary>
        private static void Write(DebugResetChallengeProgressByIdCommand obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(DebugResetChallengeProgressByIdCommand)) ThrowUnexpectedSubtype(typeof(DebugResetChallengeProgressByIdCommand), obj.GetType());
            string challengeId = obj.ChallengeId;
            if (challengeId != null)
            {
                ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                ProtoWriter.WriteString(challengeId, writer);
            }
        }
        /// <summary>
        /// Merges a reset-by-id command. Field 1 sets ChallengeId; if the field repeats, the last
        /// value read wins.
        /// </summary>
        private static DebugResetChallengeProgressByIdCommand Read(DebugResetChallengeProgressByIdCommand obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            obj = (DebugResetChallengeProgressByIdCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugResetChallengeProgressByIdCommand));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        var __val = reader.ReadString();
                        // A null read leaves any existing ChallengeId untouched.
                        if (__val != null) obj.ChallengeId = __val;
                        break;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            obj = (DebugResetChallengeProgressByIdCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugResetChallengeProgressByIdCommand));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if (obj == null)
            {
                obj = (DebugResetChallengeProgressByIdCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugResetChallengeProgressByIdCommand));
                ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        /// <summary>
        /// Envelope writer for the reset-by-id command, using the same field-1 sub-item framing as
        /// the other envelopes here.
        /// </summary>
        private static void Write(Message<DebugResetChallengeProgressByIdCommand> obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(Message<DebugResetChallengeProgressByIdCommand>)) ThrowUnexpectedSubtype(typeof(Message<DebugResetChallengeProgressByIdCommand>), obj.GetType());
            DebugResetChallengeProgressByIdCommand body = obj.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Envelope reader for the reset-by-id command. It passes the current Body into the body
        /// Read so existing content is merged.
        /// </summary>
        private static Message<DebugResetChallengeProgressByIdCommand> Read(Message<DebugResetChallengeProgressByIdCommand> obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            obj = (Message<DebugResetChallengeProgressByIdCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugResetChallengeProgressByIdCommand>));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        var __val = obj.Body;
                        global::ProtoBuf.SubItemToken sub = ProtoReader.StartSubItem(reader);
                        obj.Body = Read(__val, reader);
                        ProtoReader.EndSubItem(sub, reader);
                        break;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            obj = (Message<DebugResetChallengeProgressByIdCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugResetChallengeProgressByIdCommand>));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if (obj == null)
            {
                obj = (Message<DebugResetChallengeProgressByIdCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugResetChallengeProgressByIdCommand>));
                ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        /// <summary>
        /// Writes Slot as field 1 using varint encoding, and it does so unconditionally, so a Slot
        /// of 0 is still written. Under protobuf int32 rules a negative slot such as -1 is
        /// sign-extended to a ten-byte varint.
        /// </summary>
        private static void Write(DebugResetChallengeProgressCommand obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(DebugResetChallengeProgressCommand)) ThrowUnexpectedSubtype(typeof(DebugResetChallengeProgressCommand), obj.GetType());
            int slot = obj.Slot;

            ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            ProtoWriter.WriteInt32(slot, writer);
        }
        private static DebugResetChallengeProgressCommand Read(DebugResetChallengeProgressCommand obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            obj = (DebugResetChallengeProgressCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugResetChallengeProgressCommand));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        // If field 1 appears more than once, each occurrence overwrites Slot and
                        // the last one wins. Without field 1, Slot keeps the default it got at
                        // creation, 0 for a fresh object.
                        var slot = reader.ReadInt32();
                        obj.Slot = slot;
                        break;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            obj = (DebugResetChallengeProgressCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugResetChallengeProgressCommand));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if (obj == null)
            {
                obj = (DebugResetChallengeProgressCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(DebugResetChallengeProgressCommand));
                ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        /// <summary>
        /// Envelope writer for the reset-progress command. The body always contributes its Slot
        /// field, so a non-null body is never an empty sub-message.
        /// </summary>
        private static void Write(Message<DebugResetChallengeProgressCommand> obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(Message<DebugResetChallengeProgressCommand>)) ThrowUnexpectedSubtype(typeof(Message<DebugResetChallengeProgressCommand>), obj.GetType());
            DebugResetChallengeProgressCommand body = obj.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Envelope reader for the reset-progress command, with the same bounded, merging body read
        /// as the other envelopes.
        /// </summary>
        private static Message<DebugResetChallengeProgressCommand> Read(Message<DebugResetChallengeProgressCommand> obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            obj = (Message<DebugResetChallengeProgressCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugResetChallengeProgressCommand>));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        var __val = obj.Body;
                        global::ProtoBuf.SubItemToken sub = ProtoReader.StartSubItem(reader);
                        obj.Body = Read(__val, reader);
                        ProtoReader.EndSubItem(sub, reader);
                        break;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            obj = (Message<DebugResetChallengeProgressCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugResetChallengeProgressCommand>));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if (obj == null)
            {
                obj = (Message<DebugResetChallengeProgressCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<DebugResetChallengeProgressCommand>));
                ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        /// <summary>
        /// The query has no serialized fields, so writing consists only of the exact-type check and
        /// produces zero bytes.
        /// </summary>
        private static void Write(GetChallengesQuery obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(GetChallengesQuery)) ThrowUnexpectedSubtype(typeof(GetChallengesQuery), obj.GetType());

        }
        /// <summary>
        /// Every field is unknown to this type and is skipped, so any payload, including an empty
        /// one, yields an empty query object.
        /// </summary>
        private static GetChallengesQuery Read(GetChallengesQuery obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                // The switch holds only a default branch, so every field header read here is
                // skipped.
                switch (field)
                {
                    default:
                    {
                        if (obj == null)
                        {
                            obj = (GetChallengesQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetChallengesQuery));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if (obj == null)
            {
                obj = (GetChallengesQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetChallengesQuery));
                ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        /// <summary>
        /// Because the body writes no bytes, a non-null body is sent as field 1 with length zero.
        /// That is distinct from a null Body, which omits field 1.
        /// </summary>
        private static void Write(Message<GetChallengesQuery> obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(Message<GetChallengesQuery>)) ThrowUnexpectedSubtype(typeof(Message<GetChallengesQuery>), obj.GetType());
            GetChallengesQuery body = obj.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// A zero-length field 1 still produces a Body through the query Read, so the presence of
        /// the query survives a round trip.
        /// </summary>
        private static Message<GetChallengesQuery> Read(Message<GetChallengesQuery> obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            obj = (Message<GetChallengesQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetChallengesQuery>));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        var __val = obj.Body;
                        global::ProtoBuf.SubItemToken sub = ProtoReader.StartSubItem(reader);
                        obj.Body = Read(__val, reader);
                        ProtoReader.EndSubItem(sub, reader);
                        break;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            obj = (Message<GetChallengesQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetChallengesQuery>));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if (obj == null)
            {
                obj = (Message<GetChallengesQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetChallengesQuery>));
                ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        /// <summary>
        /// Writes EpisodeId as field 1 only when it is non-null. The empty-string and null cases
        /// behave as in the reset-by-id command.
        /// </summary>
        private static void Write(GetPlayerChallengeGroupsQuery obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(GetPlayerChallengeGroupsQuery)) ThrowUnexpectedSubtype(typeof(GetPlayerChallengeGroupsQuery), obj.GetType());
            string episodeId = obj.EpisodeId;
            if (episodeId != null)
            {
                ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                ProtoWriter.WriteString(episodeId, writer);
            }
        }
        /// <summary>
        /// Merges an episode query. The last field-1 value wins, and a missing field leaves
        /// EpisodeId as it was, or at its default for a new object.
        /// </summary>
        private static GetPlayerChallengeGroupsQuery Read(GetPlayerChallengeGroupsQuery obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            obj = (GetPlayerChallengeGroupsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetPlayerChallengeGroupsQuery));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        var __val = reader.ReadString();
                        // A null read keeps the existing EpisodeId rather than clearing it.
                        if (__val != null) obj.EpisodeId = __val;
                        break;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            obj = (GetPlayerChallengeGroupsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetPlayerChallengeGroupsQuery));
                            ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if (obj == null)
            {
                obj = (GetPlayerChallengeGroupsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetPlayerChallengeGroupsQuery));
                ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }
        /// <summary>
        /// Envelope writer for the episode query, framing the body as a length-delimited field 1.
        /// </summary>
        private static void Write(Message<GetPlayerChallengeGroupsQuery> obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(Message<GetPlayerChallengeGroupsQuery>)) ThrowUnexpectedSubtype(typeof(Message<GetPlayerChallengeGroupsQuery>), obj.GetType());
            GetPlayerChallengeGroupsQuery body = obj.Body;
            // A null body skips the header and sub-item, so no field 1 is written.
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }

#pragma warning restore CS1591, CS0612, CS0618, CS0169, IDE1006, SA1204, SA1400
