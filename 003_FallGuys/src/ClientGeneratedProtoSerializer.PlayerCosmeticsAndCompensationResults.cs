    /*
     * Reads and writes protobuf-net wire data for Result wrappers around cosmetics and
     * compensation payloads. Each wrapper carries an optional body in field 1 and an optional
     * error description in field 2, both as length-delimited nested messages. The Write methods
     * emit each present part between StartSubItem and EndSubItem and hand the nested content to
     * the Write overload for the body or error type. The Read methods loop over field headers,
     * create the wrapper lazily without running a constructor, register it with the reader, pass
     * each nested part to the matching Read overload and skip unknown fields, always returning an
     * instance. No state is shared beyond the reader or writer passed in, and every sub-item start
     * must be paired with its end on that same object.
     */
    using System;
    using ProtoBuf;
    
    
    public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
        
        /// <summary>
        /// Rebuilds a Result of PatternDto from the current message range of source, merging into
        /// value when the caller passes an existing instance. Field 1 holds the body and field 2
        /// the error, each a nested message, and any other field number is skipped. The result is
        /// never null: if no instance existed and nothing was read, an empty one is created at the
        /// end.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> value, ProtoBuf.ProtoReader source) {
            int field;
            // ReadFieldHeader returns the next field number, or 0 once the current message or
            // sub-item range is used up, which ends the loop. A body tag on the wire is the byte
            // (1 << 3) | 2 = 10 and an error tag is (2 << 3) | 2 = 18, wire type 2 being
            // length-delimited.
            while ((field = source.ReadFieldHeader()) > 0) {
                ProtoBuf.SubItemToken token;
                switch (field) {
                    case 1:
                        // The wrapper is created only once a field actually arrives, so an
                        // instance supplied by the caller is filled in place rather than replaced.
                        if ((value == null)) {
                            // GetUninitializedObject allocates the wrapper without running any
                            // constructor, so every field starts at its default: Body and Error
                            // stay null until a field sets them.
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>))));
                            // NoteObject registers the new instance with the reader as soon as it
                            // exists, before its nested content is read, so the reader knows about
                            // the wrapper ahead of its children.
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        FallGuys.Player.Protocol.Client.Cosmetics.PatternDto body;
                        FallGuys.Player.Protocol.Client.Cosmetics.PatternDto readBody;
                        // The existing Body is passed down so that a repeated field 1 merges into
                        // the body already read instead of discarding it. On the first occurrence
                        // Body is null and the nested Read receives null.
                        body = value.Body;
                        // StartSubItem reads the length prefix and limits the reader to that many
                        // bytes, so the nested Read's own header loop stops at the end of the body
                        // instead of running on into field 2 of this wrapper.
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        readBody = Read(body, source);
                        // EndSubItem must get the token from the matching StartSubItem. It closes
                        // the nested range and restores the outer limit, so the loop here resumes
                        // with the next field of the wrapper.
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        // A null result leaves the previous Body untouched. A non-null result is
                        // stored, and during a merge that is normally the same instance that was
                        // passed in.
                        if ((readBody != null)) {
                            value.Body = readBody;
                        }
                        continue;
                    case 2:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        Catapult.Protocol.Internal.ErrorDescription error;
                        Catapult.Protocol.Internal.ErrorDescription readError;
                        // Uses the same merge pattern as the body: the existing ErrorDescription
                        // is handed to its Read overload, so repeated error fields build up one
                        // object.
                        error = value.Error;
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        readError = Read(error, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if ((readError != null)) {
                            value.Error = readError;
                        }
                        continue;
                    // Unknown field numbers still force the wrapper to exist, so a message
                    // containing only unrecognised fields yields an empty Result rather than null.
                    default:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        // SkipField uses the wire type from the header just read to step over the
                        // value, which keeps the stream aligned for the next header.
                        source.SkipField();
                        continue;
                }
            }
            // Reached when the input had no fields at all, for example a zero-length sub-message
            // with a null value passed in. The wrapper is created here so callers always get an
            // instance, with Body and Error both null.
            if ((value == null)) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>))));
                ProtoBuf.ProtoReader.NoteObject(newRef, source);
                value = newRef;
            }
            return value;
        }
        
        /// <summary>
        /// Writes a Result of PlinthDto as up to two length-delimited fields. value must be
        /// non-null, since its Body is read without a check. With both parts set the output is
        /// field 1 then field 2; with neither, nothing is written and the enclosing sub-item stays
        /// empty.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> value, ProtoBuf.ProtoWriter dest) {
            FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto body;
            ProtoBuf.SubItemToken token;
            body = value.Body;
            // A null body emits no bytes at all, and Read on the other side then leaves Body null,
            // so the absence of a body survives the round trip.
            if ((body != null)) {
                // The header goes out first. StartSubItem then opens a length-prefixed range whose
                // length EndSubItem records once the nested bytes are known. Swapping or dropping
                // these calls would produce a malformed field.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
                // Resolves to the Write overload for PlinthDto, which writes the body's own fields
                // inside the bracketed range.
                Write(body, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            Catapult.Protocol.Internal.ErrorDescription error;
            error = value.Error;
            // The early return skips field 2 entirely when there is no error, so a success result
            // carries only field 1. Both fields are written when both are set; nothing here limits
            // a result to one of them.
            if ((error == null)) {
                return;
            }
            // Field 2 uses the same length-delimited framing as the body, matching case 2 of the
            // Read overload for this wrapper type.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        
        /// <summary>
        /// Reads a Result of PlinthDto with the same lazy-create, merge and skip rules as the
        /// PatternDto reader: field 1 goes to Body, field 2 to Error, other fields are skipped, and
        /// a non-null wrapper is always returned. It pairs with the Write overload above, so a
        /// value written there reads back with the same Body and Error presence.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> value, ProtoBuf.ProtoReader source) {
            int field;
            // For example, the input bytes 0A 00 give a header for field 1 with a zero-length
            // body. The wrapper is created and the nested Read gets an empty range, then
            // ReadFieldHeader returns 0 and the loop exits.
            while ((field = source.ReadFieldHeader()) > 0) {
                ProtoBuf.SubItemToken token;
                switch (field) {
                    case 1:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto body;
                        FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto readBody;
                        body = value.Body;
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        // The body overload runs with the reader limited to the body's bytes.
                        // Whatever it returns replaces Body only when it is non-null.
                        readBody = Read(body, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if ((readBody != null)) {
                            value.Body = readBody;
                        }
                        continue;
                    case 2:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        Catapult.Protocol.Internal.ErrorDescription error;
                        Catapult.Protocol.Internal.ErrorDescription readError;
                        error = value.Error;
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        readError = Read(error, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if ((readError != null)) {
                            value.Error = readError;
                        }
                        continue;
                    // Any field number other than 1 or 2, such as 3, is stepped over here, so
                    // payloads that carry extra fields still read.
                    default:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        source.SkipField();
                        continue;
                }
            }
            // Covers an empty message read with a null value passed in; without this guard the
            // caller would receive null.
            if ((value == null)) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>))));
                ProtoBuf.ProtoReader.NoteObject(newRef, source);
                value = newRef;
            }
            return value;
        }
        
        /// <summary>
        /// Writes a Result of PunchlineDto: field 1 for a non-null body and field 2 for a non-null
        /// error, each framed as a nested message. The body-then-error order follows the field
        /// numbers. value itself must not be null, since Body is read directly.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> value, ProtoBuf.ProtoWriter dest) {
            FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto body;
            ProtoBuf.SubItemToken token;
            body = value.Body;
            // An absent field 1 leaves Body null on the reading side, whereas an empty field 1
            // would still make the reader run the body overload.
            if ((body != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            Catapult.Protocol.Internal.ErrorDescription error;
            error = value.Error;
            // When Error is null the method ends here. EndSubItem for the body has already run by
            // this point, so no range is left open.
            if ((error == null)) {
                return;
            }
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        
        /// <summary>
        /// Reads a Result of PunchlineDto field by field until the reader's current range ends. The
        /// value passed in may be null or an existing instance to merge into. Callers must use the
        /// returned instance, because a new wrapper is created when value is null.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> value, ProtoBuf.ProtoReader source) {
            int field;
            while ((field = source.ReadFieldHeader()) > 0) {
                ProtoBuf.SubItemToken token;
                switch (field) {
                    case 1:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto body;
                        FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto readBody;
                        // Reading the current Body before recursing is what gives merge behaviour
                        // across repeated field 1 entries within one message.
                        body = value.Body;
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        readBody = Read(body, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        // The null check keeps an already-set Body from being cleared when the
                        // nested Read returns null.
                        if ((readBody != null)) {
                            value.Body = readBody;
                        }
                        continue;
                    case 2:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        Catapult.Protocol.Internal.ErrorDescription error;
                        Catapult.Protocol.Internal.ErrorDescription readError;
                        error = value.Error;
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        readError = Read(error, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if ((readError != null)) {
                            value.Error = readError;
                        }
                        continue;
                    // The wrapper is created even on this path, so every path that sees a field
                    // registers the instance with NoteObject before anything else happens to it.
                    default:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        source.SkipField();
                        continue;
                }
            }
            // This final guard keeps the return value non-null for input with no fields.
            if ((value == null)) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>))));
                ProtoBuf.ProtoReader.NoteObject(newRef, source);
                value = newRef;
            }
            return value;
        }
        
        /// <summary>
        /// Writes a Result of UpdateFavouriteCosmeticsCommand with the same two-field layout as the
        /// other writers here. The nested command is written by its own Write overload inside the
        /// range opened by StartSubItem.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand> value, ProtoBuf.ProtoWriter dest) {
            FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand body;
            ProtoBuf.SubItemToken token;
            body = value.Body;
            if ((body != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            Catapult.Protocol.Internal.ErrorDescription error;
            error = value.Error;
            // A success result with no error produces only field 1. An error-only result produces
            // only field 2, because the body block above was skipped.
            if ((error == null)) {
                return;
            }
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        
        /// <summary>
        /// Reads a Result of UpdateFavouriteCosmeticsCommand. Field 1 maps to Body, field 2 maps to
        /// Error and anything else is skipped, and an instance is always returned.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand> value, ProtoBuf.ProtoReader source) {
            int field;
            while ((field = source.ReadFieldHeader()) > 0) {
                ProtoBuf.SubItemToken token;
                switch (field) {
                    case 1:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand body;
                        FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand readBody;
                        body = value.Body;
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        readBody = Read(body, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if ((readBody != null)) {
                            value.Body = readBody;
                        }
                        continue;
                    case 2:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        Catapult.Protocol.Internal.ErrorDescription error;
                        Catapult.Protocol.Internal.ErrorDescription readError;
                        error = value.Error;
                        // Uses the same framing as the body: the error's bytes are bounded by
                        // StartSubItem, so the ErrorDescription reader stops at its own end.
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        readError = Read(error, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if ((readError != null)) {
                            value.Error = readError;
                        }
                        continue;
                    default:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        source.SkipField();
                        continue;
                }
            }
            if ((value == null)) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>))));
                ProtoBuf.ProtoReader.NoteObject(newRef, source);
                value = newRef;
            }
            return value;
        }
        
        /// <summary>
        /// Writes a Result of UpperCostumePieceDto: the body as field 1, then the error as field 2,
        /// each skipped when null.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> value, ProtoBuf.ProtoWriter dest) {
            FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto body;
            ProtoBuf.SubItemToken token;
            body = value.Body;
            if ((body != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            Catapult.Protocol.Internal.ErrorDescription error;
            error = value.Error;
            if ((error == null)) {
                return;
            }
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        
        /// <summary>
        /// Reads a Result of UpperCostumePieceDto. If the input contains field 2 twice, both are
        /// merged into one ErrorDescription, because the second read receives the first result as
        /// its starting value.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> value, ProtoBuf.ProtoReader source) {
            int field;
            while ((field = source.ReadFieldHeader()) > 0) {
                ProtoBuf.SubItemToken token;
                switch (field) {
                    case 1:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto body;
                        FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto readBody;
                        body = value.Body;
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        readBody = Read(body, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if ((readBody != null)) {
                            value.Body = readBody;
                        }
                        continue;
                    case 2:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        Catapult.Protocol.Internal.ErrorDescription error;
                        Catapult.Protocol.Internal.ErrorDescription readError;
                        error = value.Error;
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        readError = Read(error, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if ((readError != null)) {
                            value.Error = readError;
                        }
                        continue;
                    default:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        // SkipField handles any wire type, including varints and fixed-width
                        // values, so unknown fields that are not nested messages are tolerated
                        // too.
                        source.SkipField();
                        continue;
                }
            }
            if ((value == null)) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>))));
                ProtoBuf.ProtoReader.NoteObject(newRef, source);
                value = newRef;
            }
            return value;
        }
        
        /// <summary>
        /// Writes a Result of AdminPlayerCompensationDto from the compensation namespace with the
        /// same layout: an optional body in field 1 and an optional error in field 2.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> value, ProtoBuf.ProtoWriter dest) {
            FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto body;
            ProtoBuf.SubItemToken token;
            body = value.Body;
            if ((body != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            Catapult.Protocol.Internal.ErrorDescription error;
            error = value.Error;
            if ((error == null)) {
                return;
            }
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        
        /// <summary>
        /// Reads a Result of AdminPlayerCompensationDto and returns the merged or newly created
        /// wrapper. The reader must already be positioned inside the wrapper's own range, for
        /// instance after the caller's StartSubItem.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> value, ProtoBuf.ProtoReader source) {
            int field;
            while ((field = source.ReadFieldHeader()) > 0) {
                ProtoBuf.SubItemToken token;
                switch (field) {
                    case 1:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto body;
                        FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto readBody;
                        body = value.Body;
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        readBody = Read(body, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if ((readBody != null)) {
                            value.Body = readBody;
                        }
                        continue;
                    case 2:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        Catapult.Protocol.Internal.ErrorDescription error;
                        Catapult.Protocol.Internal.ErrorDescription readError;
                        error = value.Error;
                        token = ProtoBuf.ProtoReader.StartSubItem(source);
                        readError = Read(error, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if ((readError != null)) {
                            value.Error = readError;
                        }
                        continue;
                    default:
                        if ((value == null)) {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>))));
                            ProtoBuf.ProtoReader.NoteObject(newRef, source);
                            value = newRef;
                        }
                        source.SkipField();
                        continue;
                }
            }
            if ((value == null)) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> newRef = ((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>)(ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>))));
                ProtoBuf.ProtoReader.NoteObject(newRef, source);
                value = newRef;
            }
            return value;
        }
        
        /// <summary>
        /// Writes a Result of PlayerContentHistoryDto. A non-null body becomes field 1 and a
        /// non-null error becomes field 2; a result with neither writes nothing.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto> value, ProtoBuf.ProtoWriter dest) {
            FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto body;
            ProtoBuf.SubItemToken token;
            body = value.Body;
            if ((body != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            Catapult.Protocol.Internal.ErrorDescription error;
            error = value.Error;
            if ((error == null)) {
                return;
            }
            // The two fields are independent. Writing field 2 after field 1 keeps field-number
            // order, though the Read loops above accept the fields in any order.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
