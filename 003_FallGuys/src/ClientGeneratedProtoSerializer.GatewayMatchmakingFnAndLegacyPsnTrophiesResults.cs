/*
 * Reads and writes protobuf `Result` wrappers for matchmaking and PSN trophy messages, with one
 * `Read` and/or `Write` overload per wrapped type. Every wrapper has two fields: field 1 is the
 * body and field 2 is an `ErrorDescription`. The body is a nested length-delimited message, except
 * for the `SessionStartResult` enum, which travels as a varint. `Read` overloads loop over field
 * headers, create the wrapper lazily without running a constructor, and pass nested messages to
 * the matching `Read` overload between `StartSubItem` and `EndSubItem`; unknown fields are
 * skipped. `Write` overloads emit field 1 before field 2 and leave out a null nested body or a
 * null error, picking the nested `Write` overload by the argument's static type.
 */
using System;
using FallGuys.Gateway.Protocol.Client.Matchmaking.Fn;

using ProtoBuf.Meta;

using ProtoReader = ProtoBuf.ProtoReader;
using ProtoWriter = ProtoBuf.ProtoWriter;
using WireType = ProtoBuf.WireType;

#pragma warning disable
using Catapult.Protocol;
#pragma warning restore
    public sealed partial class ClientGeneratedProtoSerializer: TypeModel {
        #region Scala.ProtoBufIO
        #region private static Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> Read(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> obj, ProtoReader reader)
        /// <summary>
        /// Fills `obj`, or a new wrapper when `obj` is null, from the message the reader is
        /// currently inside. The caller must already have entered that message, because the loop
        /// stops when `ReadFieldHeader` reports the end of it.
        /// </summary>
        private static Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> Read(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> obj, ProtoReader reader) {
            int field;
            // `ReadFieldHeader` returns the next field number, or 0 at the end of the current
            // message or sub-item. An empty message skips the loop entirely and reaches the
            // creation step at the bottom.
            while ((field = reader.ReadFieldHeader()) > 0) {
                switch (field) {
                    // The wrapper is created on the first field seen. `GetUninitializedObject`
                    // runs no constructor, so `Body` and `Error` start at their type defaults, and
                    // `NoteObject` registers the instance with the reader before any nested data
                    // is read.
                    case 1: {
                        // BodyField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)), reader);
                        // The current `Body`, null on a fresh wrapper, is handed to the
                        // `PartyMemberDto` `Read` overload as its `obj`. A second field 1 in the
                        // same message therefore gets the instance built by the first.
                        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto temp1 = (FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto) obj.Body;
                        // `StartSubItem` reads the length prefix and confines the reader to the
                        // nested message. `EndSubItem` must pair with it; otherwise the loop here
                        // would treat the inner message's bytes as fields of the wrapper.
                        ProtoBuf.SubItemToken subItemToken1 = ProtoReader.StartSubItem(reader);
                        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto body1 = Read(temp1, reader);
                        ProtoReader.EndSubItem(subItemToken1, reader);
                        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto newObj1 = body1;
                        // A null result from the nested read leaves whatever `Body` already held.
                        if (newObj1 != null)
                            obj.Body = newObj1;
                        continue;
                    }
                    // Same sequence as field 1, but it fills `Error` through the
                    // `ErrorDescription` `Read` overload. `Body` and `Error` can both be set if
                    // the data carries both fields.
                    case 2: {
                        // ErrorField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)), reader);
                        Catapult.Protocol.Internal.ErrorDescription temp2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
                        ProtoBuf.SubItemToken subItemToken2 = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription body2 = Read(temp2, reader);
                        ProtoReader.EndSubItem(subItemToken2, reader);
                        Catapult.Protocol.Internal.ErrorDescription newObj2 = body2;
                        if (newObj2 != null)
                            obj.Error = newObj2;
                           continue;
                    }
                    // Unknown field numbers are not rejected. `SkipField` steps over them using
                    // the wire type from the header, and they still cause the wrapper to be
                    // created.
                    default: {
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)), reader);
                        reader.SkipField();
                        continue;
                    }
                }
            }
            // Reached with `obj` still null only when no field at all was read and the caller
            // passed null. The method then returns an empty wrapper rather than null.
            if(obj == null)
                ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)), reader);
            return obj;
        }
        #endregion
        #endregion        
        #region Scala.ProtoBufIO
        #region private static Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> Read(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> obj, ProtoReader reader)
        /// <summary>
        /// Same field layout as the `PartyMemberDto` reader, with `PlayerMatchmakingTokenDto` as
        /// the body type; `obj` is updated in place when the caller supplies one.
        /// </summary>
        private static Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> Read(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> obj, ProtoReader reader) {
            int field;
            // The loop ends at field number 0, which marks the end of this wrapper's bytes, so
            // trailing data from an enclosing message is never consumed here.
            while ((field = reader.ReadFieldHeader()) > 0) {
                switch (field) {
                    // Lazy creation here means a wrapper passed in by the caller is reused, and
                    // only a null argument produces a new uninitialized instance.
                    case 1: {
                        // BodyField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)), reader);
                        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto temp1 = (FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto) obj.Body;
                        ProtoBuf.SubItemToken subItemToken1 = ProtoReader.StartSubItem(reader);
                        // Resolves to the `PlayerMatchmakingTokenDto` `Read` overload; `temp1`
                        // lets a repeated field 1 continue on the existing token object.
                        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto body1 = Read(temp1, reader);
                        // Closes the sub-item opened just above; reading past or short of its
                        // length would misalign the next header.
                        ProtoReader.EndSubItem(subItemToken1, reader);
                        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto newObj1 = body1;
                        if (newObj1 != null)
                            obj.Body = newObj1;
                        continue;
                    }
                    // Field 2 carries the `ErrorDescription`, read as a nested message in the same
                    // way as the body.
                    case 2: {
                        // ErrorField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)), reader);
                        Catapult.Protocol.Internal.ErrorDescription temp2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
                        ProtoBuf.SubItemToken subItemToken2 = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription body2 = Read(temp2, reader);
                        ProtoReader.EndSubItem(subItemToken2, reader);
                        Catapult.Protocol.Internal.ErrorDescription newObj2 = body2;
                        if (newObj2 != null)
                            obj.Error = newObj2;
                           continue;
                    }
                    // Any other field number is skipped, so data written with extra fields still
                    // reads.
                    default: {
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)), reader);
                        reader.SkipField();
                        continue;
                    }
                }
            }
            // Covers an empty message with a null `obj`; the returned wrapper then has no `Body`
            // and no `Error`.
            if(obj == null)
                ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)), reader);
            return obj;
        }
        #endregion
        #region private static void Write(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> obj, ProtoWriter writer)
        /// <summary>
        /// Emits field 1 then field 2, so the output is in field-number order. `obj` itself must
        /// not be null, since `Body` is read from it unchecked.
        /// </summary>
        private static void Write(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto> obj, ProtoWriter writer) {
            // Body
            FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto body1 = (FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto) obj.Body;
            // A null `Body` writes nothing for field 1; reading such bytes back leaves `Body` null
            // on a fresh wrapper.
            if(body1 != null)
            {
                //field.WriteHeader
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // The header just written uses `WireType.String` (length-delimited), giving tag
                // byte (1 << 3) | 2 = 0x0A. `StartSubItem` and `EndSubItem` bracket `Write(body1)`
                // so the token message goes out behind its length prefix.
                ProtoBuf.SubItemToken subItemToken1 = ProtoWriter.StartSubItem(body1, writer);
                Write(body1, writer);
                ProtoWriter.EndSubItem(subItemToken1, writer);
            }
            // Error
            Catapult.Protocol.Internal.ErrorDescription body2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
            // The early return is only correct because field 2 is the last field. Any field placed
            // after this block would also be skipped whenever `Error` is null.
            if(body2 == null)
                return;  // optional, no need to serialize
            {
                //field.WriteHeader
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                // Field 2 length-delimited gives tag byte (2 << 3) | 2 = 0x12, followed by the
                // length prefix and the `ErrorDescription` bytes from its `Write` overload.
                ProtoBuf.SubItemToken subItemToken2 = ProtoWriter.StartSubItem(body2, writer);
                Write(body2, writer);
                ProtoWriter.EndSubItem(subItemToken2, writer);
            }
        }
        #endregion
        #endregion        
        #region Scala.ProtoBufIO
        #region private static Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> Read(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> obj, ProtoReader reader)
        /// <summary>
        /// Same layout again, with `ReportMatchmakingExperienceCommand` as the body type; the
        /// returned wrapper is `obj` when it was non-null.
        /// </summary>
        private static Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> Read(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> obj, ProtoReader reader) {
            int field;
            // A zero header ends the loop; a wrapper with neither field yields an empty result
            // from the check after it.
            while ((field = reader.ReadFieldHeader()) > 0) {
                switch (field) {
                    // Creates the wrapper if this is the first field, then reads the command as a
                    // nested message.
                    case 1: {
                        // BodyField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)), reader);
                        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand temp1 = (FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand) obj.Body;
                        ProtoBuf.SubItemToken subItemToken1 = ProtoReader.StartSubItem(reader);
                        // The existing `Body` is passed in so the command's `Read` overload can
                        // fill it rather than start over.
                        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand body1 = Read(temp1, reader);
                        ProtoReader.EndSubItem(subItemToken1, reader);
                        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand newObj1 = body1;
                        // Only a non-null command replaces `Body`.
                        if (newObj1 != null)
                            obj.Body = newObj1;
                        continue;
                    }
                    // The error branch reads `ErrorDescription` as a sub-item in the same
                    // bracketed way.
                    case 2: {
                        // ErrorField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)), reader);
                        Catapult.Protocol.Internal.ErrorDescription temp2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
                        ProtoBuf.SubItemToken subItemToken2 = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription body2 = Read(temp2, reader);
                        ProtoReader.EndSubItem(subItemToken2, reader);
                        Catapult.Protocol.Internal.ErrorDescription newObj2 = body2;
                        if (newObj2 != null)
                            obj.Error = newObj2;
                           continue;
                    }
                    // Unrecognized fields are stepped over by wire type.
                    default: {
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)), reader);
                        reader.SkipField();
                        continue;
                    }
                }
            }
            // Ensures a non-null wrapper even for an empty message.
            if(obj == null)
                ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)), reader);
            return obj;
        }
        #endregion
        #region private static void Write(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> obj, ProtoWriter writer)
        /// <summary>
        /// Writes the command as field 1, then the error as field 2; a wrapper holding only an
        /// error produces just the field 2 bytes.
        /// </summary>
        private static void Write(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand> obj, ProtoWriter writer) {
            // Body
            FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand body1 = (FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand) obj.Body;
            // `Body` is optional on the wire; a null command means the reader sees only field 2,
            // or nothing.
            if(body1 != null)
            {
                //field.WriteHeader
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // Length-prefixed nested message: the bytes from `Write(body1)` are enclosed by
                // this `StartSubItem`/`EndSubItem` pair.
                ProtoBuf.SubItemToken subItemToken1 = ProtoWriter.StartSubItem(body1, writer);
                Write(body1, writer);
                ProtoWriter.EndSubItem(subItemToken1, writer);
            }
            // Error
            Catapult.Protocol.Internal.ErrorDescription body2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
            // Field 2 is last, so returning early here skips nothing else.
            if(body2 == null)
                return;  // optional, no need to serialize
            {
                //field.WriteHeader
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                // Writes the error as a length-delimited sub-message under tag 0x12.
                ProtoBuf.SubItemToken subItemToken2 = ProtoWriter.StartSubItem(body2, writer);
                Write(body2, writer);
                ProtoWriter.EndSubItem(subItemToken2, writer);
            }
        }
        #endregion
        #endregion        
        #region Scala.ProtoBufIO
        #region private static Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> Read(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> obj, ProtoReader reader)
        /// <summary>
        /// Differs from the other readers in field 1: `SessionStartResult` is an enum carried as a
        /// varint, not a nested message.
        /// </summary>
        private static Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> Read(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> obj, ProtoReader reader) {
            int field;
            // Stops at the end of the current message, as in the other readers.
            while ((field = reader.ReadFieldHeader()) > 0) {
                switch (field) {
                    case 1: {
                        // BodyField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)), reader);
                        // No sub-item is needed; the varint is read as an int and cast without
                        // checking that it names a defined member, so unknown numbers still land
                        // in `Body`. Example: bytes 08 03 give field 1, value 3, so `Body` =
                        // (`SessionStartResult`)3. A repeated field 1 overwrites the earlier
                        // value.
                        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult body1 = (FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult)reader.ReadInt32();
                        obj.Body = body1;
                           continue;
                    }
                    // The error is still a nested message, read between `StartSubItem` and
                    // `EndSubItem`.
                    case 2: {
                        // ErrorField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)), reader);
                        Catapult.Protocol.Internal.ErrorDescription temp2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
                        ProtoBuf.SubItemToken subItemToken2 = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription body2 = Read(temp2, reader);
                        ProtoReader.EndSubItem(subItemToken2, reader);
                        Catapult.Protocol.Internal.ErrorDescription newObj2 = body2;
                        if (newObj2 != null)
                            obj.Error = newObj2;
                           continue;
                    }
                    // Unknown fields are skipped; the wrapper still gets created.
                    default: {
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)), reader);
                        reader.SkipField();
                        continue;
                    }
                }
            }
            // For an empty message, `Body` keeps its default (0 cast to the enum) from the
            // uninitialized object, and `Error` stays null.
            if(obj == null)
                ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)), reader);
            return obj;
        }
        #endregion
        #region private static void Write(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> obj, ProtoWriter writer)
        /// <summary>
        /// Field 1 is written even when `Body` holds 0, so the enum value always appears in the
        /// output.
        /// </summary>
        private static void Write(Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult> obj, ProtoWriter writer) {
            // Body
            FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult body1 = (FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult) obj.Body;
            //field.WriteHeader
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            // `WriteInt32` encodes the enum as a varint under tag 0x08. Example: `Body` 2 with no
            // `Error` produces bytes 08 02 and nothing more; a negative value is sign-extended to
            // ten varint bytes.
            ProtoWriter.WriteInt32((int)body1, writer);
            // Error
            Catapult.Protocol.Internal.ErrorDescription body2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
            // Field 2 is written only when an error is present; this is the last step.
            if(body2 == null)
                return;  // optional, no need to serialize
            {
                //field.WriteHeader
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                // The error sub-message is wrapped by `StartSubItem`/`EndSubItem` so its length
                // precedes it.
                ProtoBuf.SubItemToken subItemToken2 = ProtoWriter.StartSubItem(body2, writer);
                Write(body2, writer);
                ProtoWriter.EndSubItem(subItemToken2, writer);
            }
        }
        #endregion
        #endregion        
        #region Scala.ProtoBufIO
        #region private static Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery> Read(Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery> obj, ProtoReader reader)
        /// <summary>
        /// Reads a wrapper whose body is `GetLegacyPsnTrophiesQuery`, with the same two-field
        /// layout and lazy creation as the matchmaking readers.
        /// </summary>
        private static Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery> Read(Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery> obj, ProtoReader reader) {
            int field;
            // Reads headers until the end of this message; field numbers beyond 2 fall to the
            // default branch.
            while ((field = reader.ReadFieldHeader()) > 0) {
                switch (field) {
                    // First field seen creates the wrapper; later fields reuse it.
                    case 1: {
                        // BodyField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)), reader);
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery temp1 = (FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery) obj.Body;
                        ProtoBuf.SubItemToken subItemToken1 = ProtoReader.StartSubItem(reader);
                        // The query's `Read` overload receives the existing `Body`, null on first
                        // read, as the object to fill.
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery body1 = Read(temp1, reader);
                        // Pairs with the `StartSubItem` above, so the next header is read from the
                        // wrapper and not from inside the query.
                        ProtoReader.EndSubItem(subItemToken1, reader);
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery newObj1 = body1;
                        // Keeps the previous `Body` if the nested read returned null.
                        if (newObj1 != null)
                            obj.Body = newObj1;
                        continue;
                    }
                    // The `ErrorDescription` is read into `Error` the same way.
                    case 2: {
                        // ErrorField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)), reader);
                        Catapult.Protocol.Internal.ErrorDescription temp2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
                        ProtoBuf.SubItemToken subItemToken2 = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription body2 = Read(temp2, reader);
                        ProtoReader.EndSubItem(subItemToken2, reader);
                        Catapult.Protocol.Internal.ErrorDescription newObj2 = body2;
                        if (newObj2 != null)
                            obj.Error = newObj2;
                           continue;
                    }
                    // Unrecognized fields are consumed and ignored.
                    default: {
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)), reader);
                        reader.SkipField();
                        continue;
                    }
                }
            }
            // Guarantees a wrapper is returned when no fields were present.
            if(obj == null)
                ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)), reader);
            return obj;
        }
        #endregion
        #region private static void Write(Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery> obj, ProtoWriter writer)
        /// <summary>
        /// Serializes the query wrapper: field 1 if a query is present, then field 2 if an error is
        /// present.
        /// </summary>
        private static void Write(Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery> obj, ProtoWriter writer) {
            // Body
            FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery body1 = (FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery) obj.Body;
            // A null query writes no field 1 bytes at all.
            if(body1 != null)
            {
                //field.WriteHeader
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // The query is written as a length-prefixed sub-message after tag 0x0A.
                ProtoBuf.SubItemToken subItemToken1 = ProtoWriter.StartSubItem(body1, writer);
                Write(body1, writer);
                ProtoWriter.EndSubItem(subItemToken1, writer);
            }
            // Error
            Catapult.Protocol.Internal.ErrorDescription body2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
            // Ends the method when there is no error; field 2 is the final field.
            if(body2 == null)
                return;  // optional, no need to serialize
            {
                //field.WriteHeader
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                // Writes the error sub-message after tag 0x12.
                ProtoBuf.SubItemToken subItemToken2 = ProtoWriter.StartSubItem(body2, writer);
                Write(body2, writer);
                ProtoWriter.EndSubItem(subItemToken2, writer);
            }
        }
        #endregion
        #endregion        
        #region Scala.ProtoBufIO
        #region private static Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse> Read(Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse> obj, ProtoReader reader)
        /// <summary>
        /// Reads a wrapper whose body is `GetLegacyPsnTrophiesResponse`; behaviour on empty,
        /// repeated and unknown fields matches the query reader.
        /// </summary>
        private static Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse> Read(Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse> obj, ProtoReader reader) {
            int field;
            // A zero header means the wrapper's bytes are used up.
            while ((field = reader.ReadFieldHeader()) > 0) {
                switch (field) {
                    // The wrapper is created before any nested data is read, so it can be
                    // registered with the reader first.
                    case 1: {
                        // BodyField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)), reader);
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse temp1 = (FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse) obj.Body;
                        ProtoBuf.SubItemToken subItemToken1 = ProtoReader.StartSubItem(reader);
                        // The response's `Read` overload fills the existing `Body` when one is
                        // present.
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse body1 = Read(temp1, reader);
                        ProtoReader.EndSubItem(subItemToken1, reader);
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse newObj1 = body1;
                        // A null nested result does not clear an earlier `Body`.
                        if (newObj1 != null)
                            obj.Body = newObj1;
                        continue;
                    }
                    // Field 2 fills `Error` from a nested `ErrorDescription` message.
                    case 2: {
                        // ErrorField
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)), reader);
                        Catapult.Protocol.Internal.ErrorDescription temp2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
                        ProtoBuf.SubItemToken subItemToken2 = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription body2 = Read(temp2, reader);
                        ProtoReader.EndSubItem(subItemToken2, reader);
                        Catapult.Protocol.Internal.ErrorDescription newObj2 = body2;
                        if (newObj2 != null)
                            obj.Error = newObj2;
                           continue;
                    }
                    // Other field numbers are skipped.
                    default: {
                        if(obj == null)
                            ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)), reader);
                        reader.SkipField();
                        continue;
                    }
                }
            }
            // An empty message still yields a wrapper, with `Body` and `Error` null.
            if(obj == null)
                ProtoReader.NoteObject(obj = (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)), reader);
            return obj;
        }
        #endregion
        #region private static void Write(Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse> obj, ProtoWriter writer)
        /// <summary>
        /// Writes the response wrapper with field 1 before field 2, each only when non-null.
        /// </summary>
        private static void Write(Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse> obj, ProtoWriter writer) {
            // Body
            FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse body1 = (FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse) obj.Body;
            // Omits field 1 entirely when there is no response body.
            if(body1 != null)
            {
                //field.WriteHeader
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // `StartSubItem`/`EndSubItem` put the response out as one length-delimited block
                // after tag 0x0A.
                ProtoBuf.SubItemToken subItemToken1 = ProtoWriter.StartSubItem(body1, writer);
                Write(body1, writer);
                ProtoWriter.EndSubItem(subItemToken1, writer);
            }
            // Error
            Catapult.Protocol.Internal.ErrorDescription body2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
            // No error means nothing more to write.
            if(body2 == null)
                return;  // optional, no need to serialize
            {
                //field.WriteHeader
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                // The error follows as a length-delimited block after tag 0x12.
                ProtoBuf.SubItemToken subItemToken2 = ProtoWriter.StartSubItem(body2, writer);
                Write(body2, writer);
                ProtoWriter.EndSubItem(subItemToken2, writer);
            }
        }
        #endregion
        #endregion        
        #region Scala.ProtoBufIO
        #region private static void Write(Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> obj, ProtoWriter writer)
        /// <summary>
        /// Writes a wrapper around `LegacyPsnTrophyDto` using the same two-field layout: the trophy
        /// as field 1, then the error as field 2, each left out when null.
        /// </summary>
        private static void Write(Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> obj, ProtoWriter writer) {
            // Body
            FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto body1 = (FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto) obj.Body;
            // Skips field 1 when there is no trophy.
            if(body1 != null)
            {
                //field.WriteHeader
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // The trophy is written by its own `Write` overload inside a length-prefixed
                // sub-item.
                ProtoBuf.SubItemToken subItemToken1 = ProtoWriter.StartSubItem(body1, writer);
                Write(body1, writer);
                ProtoWriter.EndSubItem(subItemToken1, writer);
            }
            // Error
            Catapult.Protocol.Internal.ErrorDescription body2 = (Catapult.Protocol.Internal.ErrorDescription) obj.Error;
            // Field 2 is optional and last, so returning here ends the wrapper.
            if(body2 == null)
                return;  // optional, no need to serialize
            {
                //field.WriteHeader
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                // Writes the error as a nested, length-prefixed `ErrorDescription` message.
                ProtoBuf.SubItemToken subItemToken2 = ProtoWriter.StartSubItem(body2, writer);
                Write(body2, writer);
                ProtoWriter.EndSubItem(subItemToken2, writer);
            }
        }
        #endregion
        #endregion        
    }
