/*
 * Converts Result wrappers between objects and protobuf wire format through protobuf-net's
 * ProtoReader and ProtoWriter. Each wrapper carries at most two nested messages: Body as field 1
 * and an ErrorDescription as field 2, both length-delimited. Writers emit each field only when it
 * is non-null and delegate its contents to the overload of Write for the nested type. Readers loop
 * over field headers, create the wrapper on first need, and merge each nested message into
 * whatever the wrapper already holds. Every nested Read or Write is bracketed by a
 * StartSubItem/EndSubItem pair, so the nested call sees only its own bytes.
 */
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.EpicEntitlements;
using ProtoBuf;
using ProtoBuf.Meta;

    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        /// <summary>
        /// Returns the wrapper passed in, filled or merged from the stream, or a new one if a is
        /// null. The result is never null, even when the current message holds no fields at all.
        /// </summary>
        private static Result<UgcLevel> Read(Result<UgcLevel> a, ProtoReader b)
        {
            // ReadFieldHeader yields the next field number and returns 0 when the current message
            // or sub-item ends. The loop therefore stops at the end of this wrapper's bytes, not
            // at the end of the whole stream.
            for (int field = b.ReadFieldHeader(); field > 0; field = b.ReadFieldHeader())
            {
                switch (field)
                {
                    case 1:
                        {
                            // The wrapper is created only when a is still null, so a caller that
                            // passes an existing instance has the stream merged into it instead of
                            // replaced.
                            if (a == null)
                            {
                                // GetUninitializedObject makes the instance without running a
                                // constructor, so its fields start as the runtime defaults (null
                                // for Body and Error) and not as any values a constructor might
                                // set.
                                a = (Result<UgcLevel>)BclHelpers.GetUninitializedObject(typeof(Result <UgcLevel>));
                                // The new instance is registered with the reader right after it is
                                // made, before its fields are read, so the reader knows of it
                                // while nested data is still being decoded.
                                ProtoReader.NoteObject(a, b);
                            }

                            // The current Body, possibly null, is handed to the nested Read. If
                            // field 1 appears twice, the second occurrence merges into the message
                            // built from the first, which is protobuf's rule for repeated embedded
                            // messages.
                            UgcLevel body = a.Body;
                            // StartSubItem reads the length prefix and limits the reader to that
                            // many bytes, so the nested Read's own header loop stops at the end of
                            // this sub-message. EndSubItem must follow it to restore the outer
                            // limit.
                            var subItemToken = ProtoReader.StartSubItem(b);
                            UgcLevel r4 = Read(body, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            UgcLevel r5 = r4;
                            // Body is assigned only when the nested Read returns non-null, so a
                            // null result leaves any existing Body in place.
                            if (r5 != null)
                            {
                                a.Body = r5;
                            }
                            break;
                        }
                    case 2:
                        {
                            if (a == null)
                            {
                                a = (Result<UgcLevel>)BclHelpers.GetUninitializedObject(typeof(Result<UgcLevel>));
                                ProtoReader.NoteObject(a, b);
                            }

                            // The Error branch mirrors the Body branch: the existing
                            // ErrorDescription is passed down for merging and replaced only by a
                            // non-null result.
                            ErrorDescription error = a.Error;
                            var subItemToken = ProtoReader.StartSubItem(b);
                            ErrorDescription r7 = Read(error, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            ErrorDescription r8 = r7;
                            if (r8 != null)
                            {
                                a.Error = r8;
                            }
                            break;
                        }
                    // Any field number other than 1 or 2 still creates the wrapper. The field is
                    // then skipped, so data with extra fields decodes without error and without
                    // those values.
                    default:
                        {
                            if (a == null)
                            {
                                a = (Result<UgcLevel>)BclHelpers.GetUninitializedObject(typeof(Result<UgcLevel>));
                                ProtoReader.NoteObject(a, b);
                            }

                            // SkipField uses the wire type from the header just read to step over
                            // exactly that field's payload, keeping the reader aligned on the next
                            // header.
                            b.SkipField();
                            break;
                        }
                }
            }

            // Reached with a still null only when the caller passed null and the message had no
            // fields. An empty message, zero bytes long, therefore still decodes to a wrapper
            // whose Body and Error are both null.
            if (a == null)
            {
                a = (Result<UgcLevel>)BclHelpers.GetUninitializedObject(typeof(Result<UgcLevel>));
                ProtoReader.NoteObject(a, b);
            }

            return a;
        }

        /// <summary>
        /// a must be non-null, since Body is read from it straight away. Fields go out in order 1
        /// then 2, and a wrapper with both values null writes no bytes at all.
        /// </summary>
        private static void Write(Result<UnclaimedFameTierRewardDto> a, ProtoWriter b)
        {
            UnclaimedFameTierRewardDto body = a.Body;
            // A null Body writes no header, so on reading, field 1 never appears and Body stays at
            // its default.
            if (body != null)
            {
                // Field 1 with wire type String (length-delimited, value 2) forms the key (1 << 3)
                // | 2 = 10, written as the single byte 0x0A.
                ProtoWriter.WriteFieldHeader(1, WireType.String, b);
                // StartSubItem opens a length-delimited block for body, and EndSubItem closes it
                // and settles the length prefix. The two calls must be paired around the nested
                // Write, or the length would not match the bytes written.
                SubItemToken subItemToken = ProtoWriter.StartSubItem(body, b);
                // Overload resolution picks the Write for UnclaimedFameTierRewardDto, which writes
                // that message's own fields inside the block.
                Write(body, b);
                ProtoWriter.EndSubItem(subItemToken, b);
            }

            ErrorDescription error = a.Error;
            if (error != null)
            {
                // Field 2 with wire type String gives the key (2 << 3) | 2 = 18, the byte 0x12.
                // Both fields may be written when Body and Error are both set, and the Read
                // methods accept that and fill both.
                ProtoWriter.WriteFieldHeader(2, WireType.String, b);
                SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, b);
                Write(error, b);
                ProtoWriter.EndSubItem(subItemToken2, b);
            }
        }

        /// <summary>
        /// Same decoding pattern as the Result&lt;UgcLevel&gt; reader, with
        /// UnclaimedFameTierRewardDto as the Body type. Field 1 merges into Body, field 2 merges
        /// into Error, and other fields are skipped.
        /// </summary>
        private static Result<UnclaimedFameTierRewardDto> Read(Result<UnclaimedFameTierRewardDto> a, ProtoReader b)
        {
            for (int field = b.ReadFieldHeader(); field > 0; field = b.ReadFieldHeader())
            {
                switch (field)
                {
                    case 1:
                        {
                            if (a == null)
                            {
                                a = (Result<UnclaimedFameTierRewardDto>)BclHelpers.GetUninitializedObject(typeof(Result <UnclaimedFameTierRewardDto>));
                                ProtoReader.NoteObject(a, b);
                            }

                            UnclaimedFameTierRewardDto body = a.Body;
                            var subItemToken = ProtoReader.StartSubItem(b);
                            // Resolves to the Read overload for UnclaimedFameTierRewardDto, which
                            // gets the current Body (or null) and returns the merged or new
                            // message.
                            UnclaimedFameTierRewardDto r4 = Read(body, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            UnclaimedFameTierRewardDto r5 = r4;
                            if (r5 != null)
                            {
                                a.Body = r5;
                            }
                            break;
                        }
                    case 2:
                        {
                            if (a == null)
                            {
                                a = (Result<UnclaimedFameTierRewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<UnclaimedFameTierRewardDto>));
                                ProtoReader.NoteObject(a, b);
                            }

                            ErrorDescription error = a.Error;
                            var subItemToken = ProtoReader.StartSubItem(b);
                            ErrorDescription r7 = Read(error, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            ErrorDescription r8 = r7;
                            if (r8 != null)
                            {
                                a.Error = r8;
                            }
                            break;
                        }
                    default:
                        {
                            if (a == null)
                            {
                                a = (Result<UnclaimedFameTierRewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<UnclaimedFameTierRewardDto>));
                                ProtoReader.NoteObject(a, b);
                            }

                            b.SkipField();
                            break;
                        }
                }
            }

            // Guarantees a non-null return when the caller passed null and no field header was
            // found before the end of the message.
            if (a == null)
            {
                a = (Result<UnclaimedFameTierRewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<UnclaimedFameTierRewardDto>));
                ProtoReader.NoteObject(a, b);
            }

            return a;
        }

        /// <summary>
        /// Writes Body as field 1 and Error as field 2 for the ProcessPendingEgsDlcPurchasesCommand
        /// wrapper. Each field is skipped when null, and a must not be null.
        /// </summary>
        private static void Write(Result<ProcessPendingEgsDlcPurchasesCommand> a, ProtoWriter b)
        {
            ProcessPendingEgsDlcPurchasesCommand body = a.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, b);
                SubItemToken subItemToken = ProtoWriter.StartSubItem(body, b);
                // Delegates to the Write overload for ProcessPendingEgsDlcPurchasesCommand between
                // the sub-item calls that frame its length prefix.
                Write(body, b);
                ProtoWriter.EndSubItem(subItemToken, b);
            }

            ErrorDescription error = a.Error;
            if (error != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, b);
                SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, b);
                Write(error, b);
                ProtoWriter.EndSubItem(subItemToken2, b);
            }
        }

        /// <summary>
        /// Reads the ProcessPendingEgsDlcPurchasesCommand wrapper. Fields 1 and 2 merge into Body
        /// and Error, other field numbers are skipped, and a non-null wrapper is always returned.
        /// </summary>
        private static Result<ProcessPendingEgsDlcPurchasesCommand> Read(Result<ProcessPendingEgsDlcPurchasesCommand> a, ProtoReader b)
        {
            for (int field = b.ReadFieldHeader(); field > 0; field = b.ReadFieldHeader())
            {
                switch (field)
                {
                    case 1:
                        {
                            if (a == null)
                            {
                                a = (Result<ProcessPendingEgsDlcPurchasesCommand>)BclHelpers.GetUninitializedObject(typeof(Result <ProcessPendingEgsDlcPurchasesCommand>));
                                ProtoReader.NoteObject(a, b);
                            }

                            ProcessPendingEgsDlcPurchasesCommand body = a.Body;
                            var subItemToken = ProtoReader.StartSubItem(b);
                            // The nested Read stops when its sub-item's byte limit is reached, so
                            // the outer loop resumes at the header that follows this sub-message.
                            ProcessPendingEgsDlcPurchasesCommand r4 = Read(body, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            ProcessPendingEgsDlcPurchasesCommand r5 = r4;
                            if (r5 != null)
                            {
                                a.Body = r5;
                            }
                            break;
                        }
                    case 2:
                        {
                            if (a == null)
                            {
                                a = (Result<ProcessPendingEgsDlcPurchasesCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ProcessPendingEgsDlcPurchasesCommand>));
                                ProtoReader.NoteObject(a, b);
                            }

                            ErrorDescription error = a.Error;
                            var subItemToken = ProtoReader.StartSubItem(b);
                            ErrorDescription r7 = Read(error, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            ErrorDescription r8 = r7;
                            if (r8 != null)
                            {
                                a.Error = r8;
                            }
                            break;
                        }
                    default:
                        {
                            if (a == null)
                            {
                                a = (Result<ProcessPendingEgsDlcPurchasesCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ProcessPendingEgsDlcPurchasesCommand>));
                                ProtoReader.NoteObject(a, b);
                            }

                            // Unknown fields are dropped here, so writing the result back out
                            // produces only fields 1 and 2.
                            b.SkipField();
                            break;
                        }
                }
            }

            if (a == null)
            {
                a = (Result<ProcessPendingEgsDlcPurchasesCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ProcessPendingEgsDlcPurchasesCommand>));
                ProtoReader.NoteObject(a, b);
            }

            return a;
        }

        /// <summary>
        /// Writes the ColourSchemeDto wrapper. Body and Error are written independently, each only
        /// if non-null, in field order 1 then 2.
        /// </summary>
        private static void Write(Result<ColourSchemeDto> a, ProtoWriter b)
        {
            ColourSchemeDto body = a.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, b);
                SubItemToken subItemToken = ProtoWriter.StartSubItem(body, b);
                Write(body, b);
                ProtoWriter.EndSubItem(subItemToken, b);
            }

            ErrorDescription error = a.Error;
            if (error != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, b);
                SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, b);
                Write(error, b);
                // Closing the sub-item here finishes field 2. Nothing else is written for this
                // wrapper, so the caller's own EndSubItem or stream end follows.
                ProtoWriter.EndSubItem(subItemToken2, b);
            }
        }

        /// <summary>
        /// Reads the ColourSchemeDto wrapper with the same merge rules. For example, a buffer 0x12
        /// 0x00 (field 2, length 0) yields a wrapper whose Error comes from an empty
        /// ErrorDescription message and whose Body is untouched.
        /// </summary>
        private static Result<ColourSchemeDto> Read(Result<ColourSchemeDto> a, ProtoReader b)
        {
            for (int field = b.ReadFieldHeader(); field > 0; field = b.ReadFieldHeader())
            {
                switch (field)
                {
                    case 1:
                        {
                            if (a == null)
                            {
                                a = (Result<ColourSchemeDto>)BclHelpers.GetUninitializedObject(typeof(Result <ColourSchemeDto>));
                                ProtoReader.NoteObject(a, b);
                            }

                            ColourSchemeDto body = a.Body;
                            var subItemToken = ProtoReader.StartSubItem(b);
                            // An empty sub-message (length 0) still calls the nested Read, whose
                            // loop ends at once. What it returns then decides whether Body is set.
                            ColourSchemeDto r4 = Read(body, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            ColourSchemeDto r5 = r4;
                            if (r5 != null)
                            {
                                a.Body = r5;
                            }
                            break;
                        }
                    case 2:
                        {
                            if (a == null)
                            {
                                a = (Result<ColourSchemeDto>)BclHelpers.GetUninitializedObject(typeof(Result<ColourSchemeDto>));
                                ProtoReader.NoteObject(a, b);
                            }

                            ErrorDescription error = a.Error;
                            var subItemToken = ProtoReader.StartSubItem(b);
                            ErrorDescription r7 = Read(error, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            ErrorDescription r8 = r7;
                            if (r8 != null)
                            {
                                a.Error = r8;
                            }
                            break;
                        }
                    default:
                        {
                            if (a == null)
                            {
                                a = (Result<ColourSchemeDto>)BclHelpers.GetUninitializedObject(typeof(Result<ColourSchemeDto>));
                                ProtoReader.NoteObject(a, b);
                            }

                            b.SkipField();
                            break;
                        }
                }
            }

            // Covers the case where a was null and the message had no fields, so callers never
            // have to check for null.
            if (a == null)
            {
                a = (Result<ColourSchemeDto>)BclHelpers.GetUninitializedObject(typeof(Result<ColourSchemeDto>));
                ProtoReader.NoteObject(a, b);
            }

            return a;
        }

        /// <summary>
        /// Writes the ConfigureEmotesCommand wrapper. The key bytes are 0x0A for Body and 0x12 for
        /// Error, each followed by the length and bytes of the nested message.
        /// </summary>
        private static void Write(Result<ConfigureEmotesCommand> a, ProtoWriter b)
        {
            ConfigureEmotesCommand body = a.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, b);
                SubItemToken subItemToken = ProtoWriter.StartSubItem(body, b);
                // Resolves to the ConfigureEmotesCommand overload of Write, which writes inside
                // the length-delimited block opened just above.
                Write(body, b);
                ProtoWriter.EndSubItem(subItemToken, b);
            }

            ErrorDescription error = a.Error;
            if (error != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, b);
                SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, b);
                Write(error, b);
                ProtoWriter.EndSubItem(subItemToken2, b);
            }
        }

        /// <summary>
        /// Reads the ConfigureEmotesCommand wrapper. Creation is deferred until the first header or
        /// the end of the loop, so a non-null a passed in is reused and not replaced.
        /// </summary>
        private static Result<ConfigureEmotesCommand> Read(Result<ConfigureEmotesCommand> a, ProtoReader b)
        {
            for (int field = b.ReadFieldHeader(); field > 0; field = b.ReadFieldHeader())
            {
                switch (field)
                {
                    case 1:
                        {
                            if (a == null)
                            {
                                a = (Result<ConfigureEmotesCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ConfigureEmotesCommand>));
                                ProtoReader.NoteObject(a, b);
                            }

                            ConfigureEmotesCommand body = a.Body;
                            var subItemToken = ProtoReader.StartSubItem(b);
                            ConfigureEmotesCommand r4 = Read(body, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            ConfigureEmotesCommand r5 = r4;
                            if (r5 != null)
                            {
                                // Replaces the reference only with the non-null result of the
                                // nested Read, which may be the same instance that was passed
                                // down.
                                a.Body = r5;
                            }
                            break;
                        }
                    case 2:
                        {
                            if (a == null)
                            {
                                a = (Result<ConfigureEmotesCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ConfigureEmotesCommand>));
                                ProtoReader.NoteObject(a, b);
                            }

                            ErrorDescription error = a.Error;
                            var subItemToken = ProtoReader.StartSubItem(b);
                            ErrorDescription r7 = Read(error, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            ErrorDescription r8 = r7;
                            if (r8 != null)
                            {
                                a.Error = r8;
                            }
                            break;
                        }
                    default:
                        {
                            if (a == null)
                            {
                                a = (Result<ConfigureEmotesCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ConfigureEmotesCommand>));
                                ProtoReader.NoteObject(a, b);
                            }

                            // SkipField also consumes length-delimited and group payloads, so an
                            // unknown nested message is stepped over in one call.
                            b.SkipField();
                            break;
                        }
                }
            }

            if (a == null)
            {
                a = (Result<ConfigureEmotesCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ConfigureEmotesCommand>));
                ProtoReader.NoteObject(a, b);
            }

            return a;
        }

        /// <summary>
        /// Writes the ConfigureLoadoutCommand wrapper using the same two-field layout. Error is
        /// written even when Body is also present, since neither field rules out the other.
        /// </summary>
        private static void Write(Result<ConfigureLoadoutCommand> a, ProtoWriter b)
        {
            ConfigureLoadoutCommand body = a.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, b);
                SubItemToken subItemToken = ProtoWriter.StartSubItem(body, b);
                Write(body, b);
                ProtoWriter.EndSubItem(subItemToken, b);
            }

            ErrorDescription error = a.Error;
            if (error != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, b);
                SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, b);
                Write(error, b);
                ProtoWriter.EndSubItem(subItemToken2, b);
            }
        }

        /// <summary>
        /// Reads the ConfigureLoadoutCommand wrapper. Field numbers are matched by value, not by
        /// position, so Error before Body in the stream decodes the same as Body before Error.
        /// </summary>
        private static Result<ConfigureLoadoutCommand> Read(Result<ConfigureLoadoutCommand> a, ProtoReader b)
        {
            for (int field = b.ReadFieldHeader(); field > 0; field = b.ReadFieldHeader())
            {
                switch (field)
                {
                    case 1:
                        {
                            if (a == null)
                            {
                                a = (Result<ConfigureLoadoutCommand>)BclHelpers.GetUninitializedObject(typeof(Result <ConfigureLoadoutCommand>));
                                ProtoReader.NoteObject(a, b);
                            }

                            ConfigureLoadoutCommand body = a.Body;
                            var subItemToken = ProtoReader.StartSubItem(b);
                            // The sub-item limit set just above keeps this nested Read from
                            // consuming any bytes that belong to the wrapper's later fields.
                            ConfigureLoadoutCommand r4 = Read(body, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            ConfigureLoadoutCommand r5 = r4;
                            if (r5 != null)
                            {
                                a.Body = r5;
                            }
                            break;
                        }
                    case 2:
                        {
                            if (a == null)
                            {
                                a = (Result<ConfigureLoadoutCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ConfigureLoadoutCommand>));
                                ProtoReader.NoteObject(a, b);
                            }

                            ErrorDescription error = a.Error;
                            var subItemToken = ProtoReader.StartSubItem(b);
                            ErrorDescription r7 = Read(error, b);
                            ProtoReader.EndSubItem(subItemToken, b);
                            ErrorDescription r8 = r7;
                            if (r8 != null)
                            {
                                a.Error = r8;
                            }
                            break;
                        }
                    default:
                        {
                            if (a == null)
                            {
                                a = (Result<ConfigureLoadoutCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ConfigureLoadoutCommand>));
                                ProtoReader.NoteObject(a, b);
                            }

                            b.SkipField();
                            break;
                        }
                }
            }

            // Ensures an empty or field-less message still produces a ConfigureLoadoutCommand
            // wrapper with both fields left at their defaults.
            if (a == null)
            {
                a = (Result<ConfigureLoadoutCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ConfigureLoadoutCommand>));
                ProtoReader.NoteObject(a, b);
            }

            return a;
        }

        /// <summary>
        /// Writes the CosmeticsCollectionDto wrapper. a must be non-null, and each null field is
        /// left out of the output entirely.
        /// </summary>
        private static void Write(Result<CosmeticsCollectionDto> a, ProtoWriter b)
        {
            CosmeticsCollectionDto body = a.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, b);
                SubItemToken subItemToken = ProtoWriter.StartSubItem(body, b);
                // Delegates the collection's own fields to the CosmeticsCollectionDto overload of
                // Write, inside the block framed by the sub-item token.
                Write(body, b);
                ProtoWriter.EndSubItem(subItemToken, b);
            }

            ErrorDescription error = a.Error;
            if (error != null)
            {
                // Key byte 0x12 marks the error sub-message. A reader matching this layout will
                // put it into Error and will not touch Body.
                ProtoWriter.WriteFieldHeader(2, WireType.String, b);
                SubItemToken subItemToken2 = ProtoWriter.StartSubItem(error, b);
                Write(error, b);
                // The error block is closed last, which completes the wrapper's output because no
                // further fields follow.
                ProtoWriter.EndSubItem(subItemToken2, b);
            }
        }
    }
