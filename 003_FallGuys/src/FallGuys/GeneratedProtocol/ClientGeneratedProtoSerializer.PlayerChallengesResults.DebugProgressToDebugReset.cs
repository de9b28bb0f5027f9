/*
 * Serializes and deserializes Catapult.Protocol.Result wrappers around several debug challenge
 * command types in the protobuf wire format, as part of the ClientGeneratedProtoSerializer type
 * model. Each Result carries its Body as field 1 and an ErrorDescription as field 2, both as
 * length-delimited sub-messages. The Write overloads emit whichever of the two is non-null, Body
 * first, and hand each nested object to the Write overload for its own type between StartSubItem
 * and EndSubItem. The Read overloads loop over field headers, create the Result lazily without
 * running a constructor, merge each nested message into any value already present, skip unknown
 * fields, and always return a non-null Result. Overload resolution on the static parameter type
 * decides which nested Read or Write runs.
 */
using FallGuys.Lobby.Protocol.Common;
using FallGuys.Player.Protocol.Client.Challenges;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Linq;

    public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        ///     Read an object of type Result<DebugChallengeProgressByIdCommand> from a protocol instance.
        /// </summary>
        /// <param name="a">The object to read into, or null.</param>
        /// <param name="b">The reader.</param>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> a, global::ProtoBuf.ProtoReader b) {
            // c holds the field number of the current header; ProtoReader.ReadFieldHeader returns
            // 0 once the current message or sub-item has no more fields, which ends the loop.
            int c;
            // An empty payload makes the first ReadFieldHeader return 0, so control goes straight
            // to the fallback creation after the loop.
            while ((c = b.ReadFieldHeader()) > 0) {
                // d is shared by both sub-message cases; each case assigns it from StartSubItem
                // and passes it to the matching EndSubItem before the next field is read.
                ProtoBuf.SubItemToken d;
                switch (c) {
                    // Field 1 carries Body. Its tag byte on the wire is (1 << 3) | 2 = 10: field 1
                    // with wire type 2, length-delimited, which is what the Write overloads emit.
                    case 1:
                        // The Result is only created when a field actually arrives, so an instance
                        // supplied by the caller is filled in place rather than replaced.
                        if (a == null) {
                            // GetUninitializedObject builds the instance without running any
                            // constructor, so constructor logic and field initializers of Result
                            // do not take effect and its fields start at their default values.
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> e = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>));
                            // The new instance is registered with the reader immediately after
                            // creation, before any nested data for it is read.
                            global::ProtoBuf.ProtoReader.NoteObject(e, b);
                            a = e;
                        }
                        // The existing Body, which may be null, goes to the nested Read as the
                        // object to fill, so a repeated field 1 merges into the body read earlier
                        // instead of discarding it.
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand f = (a.Body);
                        // StartSubItem reads the length prefix and limits the reader to that many
                        // bytes, so the nested Read stops at the end of the body instead of
                        // consuming the Error field that may follow.
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand g = Read(f, b);
                        // EndSubItem takes the token from the matching StartSubItem and restores
                        // the outer limit, letting the loop continue with the next field of the
                        // Result.
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        // Body is only overwritten with a non-null result, so a null from the
                        // nested Read leaves any existing Body in place.
                        if (g != null) {
                            a.Body = g;
                        }
                        break;
                    // Field 2 carries Error, tag byte (2 << 3) | 2 = 18. It goes through the same
                    // lazy creation, merge and replace-if-non-null steps as field 1, with
                    // ErrorDescription as the nested type.
                    case 2:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> h = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(h, b);
                            a = h;
                        }
                        // Passing the current Error lets a second occurrence of field 2 merge into
                        // the first one rather than starting from nothing.
                        global::Catapult.Protocol.Internal.ErrorDescription i = (a.Error);
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        global::Catapult.Protocol.Internal.ErrorDescription j = Read(i, b);
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        if (j != null) {
                            a.Error = j;
                        }
                        break;
                    // Any other field number, for example 3, is unknown here; the Result is still
                    // created, so a message holding only unknown fields yields an instance rather
                    // than null.
                    default:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> k = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(k, b);
                            a = k;
                        }
                        // SkipField consumes the value according to the wire type from its header,
                        // keeping the reader aligned on the next header; without it the next
                        // ReadFieldHeader would parse value bytes as a tag.
                        b.SkipField();
                        break;
                }
            }
            // Reached when no field was read and no instance was passed in, such as a zero-length
            // sub-message; this step is why the method never returns null.
            if (a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> l = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(l, b);
                a = l;
            }
            // Whenever a was non-null on entry, the returned reference is that same object with
            // the read fields applied.
            return a;
        }

        /// <summary>
        ///     Write an object of type Result<DebugCompleteChallengeByIdCommand> to the given writer.
        /// </summary>
        /// <param name="a">The object being written.</param>
        /// <param name="b">The writer to use.</param>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> a, global::ProtoBuf.ProtoWriter b) {
            // a must be non-null, because a.Body is read without a check and a null a throws
            // NullReferenceException here. Body goes out first as field 1, then Error as field 2,
            // matching the numbers the Read overloads switch on.
            global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand c = (a.Body);
            // A null Body writes nothing at all, so a reader sees field 1 as absent and leaves its
            // Body untouched.
            if (c != null) {
                // WireType.String marks a length-delimited field; for a nested message that means
                // a length prefix followed by the message bytes.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
                // StartSubItem opens the length-prefixed section for c and returns the token
                // EndSubItem needs to close it and complete the length.
                global::ProtoBuf.SubItemToken d = global::ProtoBuf.ProtoWriter.StartSubItem(c, b);
                // Resolves at compile time to the Write overload for
                // DebugCompleteChallengeByIdCommand, which writes the body's own fields inside the
                // open section.
                Write(c, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(d, b);
            }
            // Error is handled independently of Body: a Result with both set puts both fields on
            // the wire, and one with neither produces zero bytes.
            global::Catapult.Protocol.Internal.ErrorDescription e = (a.Error);
            // The empty branch means a null Error is simply left out of the output.
            if (e == null) {
            } else {
                // Field 2 gives tag byte 18, so Error stays distinguishable from Body even though
                // both use wire type 2.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                // Token j pairs this StartSubItem with the EndSubItem below; each section must be
                // closed with its own token.
                global::ProtoBuf.SubItemToken j = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                // Dispatches to the ErrorDescription Write overload for the error's own fields.
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(j, b);
            }
        }

        /// <summary>
        ///     Read an object of type Result<DebugCompleteChallengeByIdCommand> from a protocol instance.
        /// </summary>
        /// <param name="a">The object to read into, or null.</param>
        /// <param name="b">The reader.</param>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> a, global::ProtoBuf.ProtoReader b) {
            // Same field loop as the other Read overloads, specialised to
            // Result<DebugCompleteChallengeByIdCommand>; the nested Body read goes to the
            // DebugCompleteChallengeByIdCommand overload.
            int c;
            while ((c = b.ReadFieldHeader()) > 0) {
                ProtoBuf.SubItemToken d;
                switch (c) {
                    case 1:
                        // The Result is created here only if a was null and this is the first
                        // field seen; later fields reuse the same instance.
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> e = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(e, b);
                            a = e;
                        }
                        // f is null unless a Body was already set on a or read earlier in this
                        // loop; either way it is handed to the nested Read as the object to fill.
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand f = (a.Body);
                        // Between this StartSubItem and its EndSubItem the reader cannot move past
                        // the body's declared length.
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand g = Read(f, b);
                        // Without this call the reader would stay confined to the finished body,
                        // the next ReadFieldHeader would report 0, and any following Error field
                        // would not be read at this level.
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        // Replacing only on a non-null result keeps Body stable when the nested
                        // Read returns null.
                        if (g != null) {
                            a.Body = g;
                        }
                        break;
                    // Error case: identical to the Body case apart from the field number and the
                    // ErrorDescription type.
                    case 2:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> h = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(h, b);
                            a = h;
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription i = (a.Error);
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        global::Catapult.Protocol.Internal.ErrorDescription j = Read(i, b);
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        if (j != null) {
                            a.Error = j;
                        }
                        break;
                    // Unknown field numbers do not fail the read; their contents are consumed and
                    // discarded, not kept on the Result.
                    default:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> k = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(k, b);
                            a = k;
                        }
                        // After skipping, the loop reads the next header as normal.
                        b.SkipField();
                        break;
                }
            }
            // For empty input a Result with default fields is returned instead of null.
            if (a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> l = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(l, b);
                a = l;
            }
            return a;
        }

        /// <summary>
        ///     Write an object of type Result<DebugCompleteChallengeCommand> to the given writer.
        /// </summary>
        /// <param name="a">The object being written.</param>
        /// <param name="b">The writer to use.</param>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> a, global::ProtoBuf.ProtoWriter b) {
            // Same layout for Result<DebugCompleteChallengeCommand>. Example: with only Body set,
            // the output is tag byte 10, a length prefix, then the body's bytes.
            global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand c = (a.Body);
            if (c != null) {
                // The header goes out before StartSubItem so the tag precedes the length prefix,
                // the order the Read side expects.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
                global::ProtoBuf.SubItemToken d = global::ProtoBuf.ProtoWriter.StartSubItem(c, b);
                // The DebugCompleteChallengeCommand's own fields are written by its overload
                // inside the open section.
                Write(c, b);
                // Closes the body section so that Error, if present, is written at the Result
                // level rather than inside the body.
                global::ProtoBuf.ProtoWriter.EndSubItem(d, b);
            }
            // With Error null, a Result holding only a Body carries field 1 and nothing else.
            global::Catapult.Protocol.Internal.ErrorDescription e = (a.Error);
            if (e == null) {
            } else {
                // Written after Body, so Error always follows Body in the output of this method.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                global::ProtoBuf.SubItemToken j = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(j, b);
            }
        }

        /// <summary>
        ///     Read an object of type Result<DebugCompleteChallengeCommand> from a protocol instance.
        /// </summary>
        /// <param name="a">The object to read into, or null.</param>
        /// <param name="b">The reader.</param>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> a, global::ProtoBuf.ProtoReader b) {
            // a is both input and output: filled in place when given, created lazily when null.
            int c;
            while ((c = b.ReadFieldHeader()) > 0) {
                ProtoBuf.SubItemToken d;
                switch (c) {
                    // Example: bytes 10, 0 give field 1 with length 0; the Result is created, the
                    // nested Read sees an empty section, and whatever it returns is kept only if
                    // non-null.
                    case 1:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> e = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(e, b);
                            a = e;
                        }
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand f = (a.Body);
                        // The length prefix read here bounds the nested
                        // DebugCompleteChallengeCommand read.
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand g = Read(f, b);
                        // Must come after the nested Read so the reader resumes at the byte
                        // following the body.
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        if (g != null) {
                            a.Body = g;
                        }
                        break;
                    // Example: bytes 18, 0 give an Error read from an empty section; Body keeps
                    // whatever value it had.
                    case 2:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> h = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(h, b);
                            a = h;
                        }
                        // The current Error is reused as the merge target, just like Body in case
                        // 1.
                        global::Catapult.Protocol.Internal.ErrorDescription i = (a.Error);
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        global::Catapult.Protocol.Internal.ErrorDescription j = Read(i, b);
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        if (j != null) {
                            a.Error = j;
                        }
                        break;
                    // Unknown fields still trigger creation of the Result, so its presence does
                    // not depend on which fields were sent.
                    default:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> k = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(k, b);
                            a = k;
                        }
                        // The wire type taken from the header tells SkipField how many bytes to
                        // pass over.
                        b.SkipField();
                        break;
                }
            }
            // Covers the case where the loop ran zero times and a was null.
            if (a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> l = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(l, b);
                a = l;
            }
            return a;
        }

        /// <summary>
        ///     Write an object of type Result<DebugProgressChallengeCommand> to the given writer.
        /// </summary>
        /// <param name="a">The object being written.</param>
        /// <param name="b">The writer to use.</param>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> a, global::ProtoBuf.ProtoWriter b) {
            // Writes Result<DebugProgressChallengeCommand>; nothing here checks that Body and
            // Error are mutually exclusive, so both can be written.
            global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand c = (a.Body);
            if (c != null) {
                // Field number 1 here must match case 1 in the Read overload for the same type, or
                // the body would be read as an unknown field and skipped.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
                global::ProtoBuf.SubItemToken d = global::ProtoBuf.ProtoWriter.StartSubItem(c, b);
                // Nested write for DebugProgressChallengeCommand inside the length-prefixed
                // section.
                Write(c, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(d, b);
            }
            // A null Error leaves the output ending after the body section, or empty if Body was
            // null too.
            global::Catapult.Protocol.Internal.ErrorDescription e = (a.Error);
            if (e == null) {
            } else {
                // Field 2 must match case 2 on the Read side for the error to land on Error.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                global::ProtoBuf.SubItemToken j = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(j, b);
            }
        }

        /// <summary>
        ///     Read an object of type Result<DebugProgressChallengeCommand> from a protocol instance.
        /// </summary>
        /// <param name="a">The object to read into, or null.</param>
        /// <param name="b">The reader.</param>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> a, global::ProtoBuf.ProtoReader b) {
            // Fields may arrive in any order: Error before Body decodes the same way, because each
            // case creates the Result if it does not exist yet.
            int c;
            while ((c = b.ReadFieldHeader()) > 0) {
                ProtoBuf.SubItemToken d;
                switch (c) {
                    case 1:
                        // First field of any kind creates the Result; subsequent fields find a
                        // already set and skip this block.
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> e = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(e, b);
                            a = e;
                        }
                        // Using the existing Body as the fill target means repeated body fields
                        // accumulate rather than the later one starting fresh.
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand f = (a.Body);
                        // Reads the body's length prefix and opens a bounded section for it.
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand g = Read(f, b);
                        // Returns the reader to the Result's own fields after the body section.
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        // A null result leaves Body unchanged rather than clearing it.
                        if (g != null) {
                            a.Body = g;
                        }
                        break;
                    case 2:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> h = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(h, b);
                            a = h;
                        }
                        // Error is read into the existing ErrorDescription when one is already
                        // present.
                        global::Catapult.Protocol.Internal.ErrorDescription i = (a.Error);
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        // Nested ErrorDescription read bounded by the section opened just above.
                        global::Catapult.Protocol.Internal.ErrorDescription j = Read(i, b);
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        if (j != null) {
                            a.Error = j;
                        }
                        break;
                    // Fields other than 1 and 2 are skipped, so the Result keeps only Body and
                    // Error.
                    default:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> k = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(k, b);
                            a = k;
                        }
                        b.SkipField();
                        break;
                }
            }
            // Ensures callers get an instance even for an empty message.
            if (a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> l = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(l, b);
                a = l;
            }
            return a;
        }

        /// <summary>
        ///     Write an object of type Result<DebugRefreshAllChallengesCommand> to the given writer.
        /// </summary>
        /// <param name="a">The object being written.</param>
        /// <param name="b">The writer to use.</param>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> a, global::ProtoBuf.ProtoWriter b) {
            // Writes Result<DebugRefreshAllChallengesCommand>; its Body and Error are each written
            // only when non-null.
            global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand c = (a.Body);
            if (c != null) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
                // Opens the length-prefixed section the DebugRefreshAllChallengesCommand body is
                // written into.
                global::ProtoBuf.SubItemToken d = global::ProtoBuf.ProtoWriter.StartSubItem(c, b);
                Write(c, b);
                // The body section must be closed before the Error header is written, otherwise
                // Error would be nested inside it.
                global::ProtoBuf.ProtoWriter.EndSubItem(d, b);
            }
            global::Catapult.Protocol.Internal.ErrorDescription e = (a.Error);
            if (e == null) {
            } else {
                // Error field, wire type 2, tag byte 18.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                global::ProtoBuf.SubItemToken j = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(j, b);
            }
        }

        /// <summary>
        ///     Read an object of type Result<DebugRefreshAllChallengesCommand> from a protocol instance.
        /// </summary>
        /// <param name="a">The object to read into, or null.</param>
        /// <param name="b">The reader.</param>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> a, global::ProtoBuf.ProtoReader b) {
            // Reads Result<DebugRefreshAllChallengesCommand>; each field is assigned from every
            // occurrence's non-null result, with merging handled by the nested Read.
            int c;
            while ((c = b.ReadFieldHeader()) > 0) {
                ProtoBuf.SubItemToken d;
                switch (c) {
                    case 1:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> e = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(e, b);
                            a = e;
                        }
                        // Existing Body, possibly null, is the merge target for this occurrence of
                        // field 1.
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand f = (a.Body);
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        // Dispatches by static type to the DebugRefreshAllChallengesCommand Read
                        // overload.
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand g = Read(f, b);
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        if (g != null) {
                            a.Body = g;
                        }
                        break;
                    case 2:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> h = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(h, b);
                            a = h;
                        }
                        // Existing Error is the merge target for this occurrence of field 2.
                        global::Catapult.Protocol.Internal.ErrorDescription i = (a.Error);
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        global::Catapult.Protocol.Internal.ErrorDescription j = Read(i, b);
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        if (j != null) {
                            a.Error = j;
                        }
                        break;
                    // Default branch: any field number other than 1 or 2.
                    default:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> k = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(k, b);
                            a = k;
                        }
                        b.SkipField();
                        break;
                }
            }
            // Zero fields read and no instance given: an empty Result is built here.
            if (a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> l = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(l, b);
                a = l;
            }
            return a;
        }

        /// <summary>
        ///     Write an object of type Result<DebugRefreshChallengeGroupsCommand> to the given writer.
        /// </summary>
        /// <param name="a">The object being written.</param>
        /// <param name="b">The writer to use.</param>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand> a, global::ProtoBuf.ProtoWriter b) {
            // Writes Result<DebugRefreshChallengeGroupsCommand>; the only state used is the two
            // properties of a and the writer b.
            global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand c = (a.Body);
            if (c != null) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
                // Token d is only valid inside this if-block and is closed before Error is
                // considered.
                global::ProtoBuf.SubItemToken d = global::ProtoBuf.ProtoWriter.StartSubItem(c, b);
                Write(c, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(d, b);
            }
            global::Catapult.Protocol.Internal.ErrorDescription e = (a.Error);
            if (e == null) {
            } else {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                global::ProtoBuf.SubItemToken j = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                // Dispatches to the ErrorDescription writer, the same one used by every Result
                // overload shown here.
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(j, b);
            }
        }

        /// <summary>
        ///     Read an object of type Result<DebugRefreshChallengeGroupsCommand> from a protocol instance.
        /// </summary>
        /// <param name="a">The object to read into, or null.</param>
        /// <param name="b">The reader.</param>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand> a, global::ProtoBuf.ProtoReader b) {
            // Reads Result<DebugRefreshChallengeGroupsCommand> with the same lazy-create, merge,
            // skip and fallback steps as its siblings.
            int c;
            while ((c = b.ReadFieldHeader()) > 0) {
                ProtoBuf.SubItemToken d;
                switch (c) {
                    case 1:
                        if (a == null) {
                            // Created without a constructor, so any defaults a constructor would
                            // set are absent on a Result built here.
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand> e = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>));
                            // Registration with the reader happens before the nested body is read,
                            // so the Result is known to the reader first.
                            global::ProtoBuf.ProtoReader.NoteObject(e, b);
                            a = e;
                        }
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand f = (a.Body);
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        // Nested read for DebugRefreshChallengeGroupsCommand within the bounded
                        // section.
                        global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand g = Read(f, b);
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        if (g != null) {
                            a.Body = g;
                        }
                        break;
                    case 2:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand> h = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(h, b);
                            a = h;
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription i = (a.Error);
                        d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        // Nested read for ErrorDescription within its own bounded section.
                        global::Catapult.Protocol.Internal.ErrorDescription j = Read(i, b);
                        global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                        if (j != null) {
                            a.Error = j;
                        }
                        break;
                    default:
                        if (a == null) {
                            global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand> k = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(k, b);
                            a = k;
                        }
                        // Keeps the stream aligned past fields this Result does not recognise.
                        b.SkipField();
                        break;
                }
            }
            // Final guarantee that a non-null Result is returned.
            if (a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand> l = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(l, b);
                a = l;
            }
            return a;
        }

        /// <summary>
        ///     Write an object of type Result<DebugResetChallengeProgressByIdCommand> to the given writer.
        /// </summary>
        /// <param name="a">The object being written.</param>
        /// <param name="b">The writer to use.</param>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressByIdCommand> a, global::ProtoBuf.ProtoWriter b) {
            // Writes Result<DebugResetChallengeProgressByIdCommand>; a must be non-null, and the
            // output is Body as field 1 then Error as field 2, each omitted when null.
            global::FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressByIdCommand c = (a.Body);
            if (c != null) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
                // Opens the section whose length is completed by EndSubItem with the same token.
                global::ProtoBuf.SubItemToken d = global::ProtoBuf.ProtoWriter.StartSubItem(c, b);
                // Writes the DebugResetChallengeProgressByIdCommand body through its own overload.
                Write(c, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(d, b);
            }
            global::Catapult.Protocol.Internal.ErrorDescription e = (a.Error);
            // When Error is null, nothing more is written for this Result.
            if (e == null) {
            } else {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                global::ProtoBuf.SubItemToken j = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                // Writes the error's fields inside the section opened just above, which EndSubItem
                // then closes.
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(j, b);
            }
        }
    }
