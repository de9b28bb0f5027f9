    public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
        /// <summary>
        /// Writes an envelope whose only payload is Body, as field 1 with the length-delimited wire
        /// type. The exact-type check throws for any subclass of the envelope type before a single
        /// byte is written.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery> obj, ProtoBuf.ProtoWriter dest) {
            if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>), obj.GetType());
            }
            FallGuys.Player.Protocol.Client.Profile.GetProfileQuery field = obj.Body;
            // A null Body emits no bytes at all, so the envelope serializes to an empty payload.
            // Reading that payload back yields an envelope whose Body keeps its default rather
            // than raising an error.
            if (field == null) {
            } else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                // StartSubItem and EndSubItem bracket the nested body so the writer can emit its
                // length prefix. The token must go back to EndSubItem on the same writer, after
                // the nested Write has finished, or the recorded length and the stream position no
                // longer match.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(field, dest);
                // Delegates to the GetProfileQuery overload, which writes the query's own fields
                // inside the sub-item.
                Write(field, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        /// <summary>
        /// Reads an envelope, filling obj when the caller passes one and otherwise creating it on
        /// first need. The loop runs until ReadFieldHeader returns zero, which marks the end of the
        /// current sub-item or stream. Field 1 is decoded as the nested query, and any other field
        /// number is skipped, so unknown fields are tolerated.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery> obj, ProtoBuf.ProtoReader source) {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0) {
                if (fieldNumber != 1) {
                    // The instance is created even for a skipped field, so the result never
                    // depends on which fields were present. GetUninitializedObject builds it
                    // without running a constructor, so field initializers do not run and members
                    // keep their default values until read.
                    if (obj == null) {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>));
                        // NoteObject registers the new instance with the reader right after
                        // creation, before any of its fields or nested items are read.
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    continue;
                }
                if (obj == null) {
                    obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>));
                    ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                // The current Body is handed to the nested Read so that Read can fill it in place.
                // Body is reassigned below only when that Read returns a non-null value.
                FallGuys.Player.Protocol.Client.Profile.GetProfileQuery prop = obj.Body;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                FallGuys.Player.Protocol.Client.Profile.GetProfileQuery field = Read(prop, source);
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                if (field != null) {
                    obj.Body = field;
                }
            }
            // With an empty payload the loop body never runs, so this fallback returns a non-null
            // envelope even for zero bytes of input.
            if (obj == null) {
                obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            return obj;
        }
        /// <summary>
        /// Serializes a random-name request as a single varint field 1 holding the Language enum's
        /// integer value. The field is written unconditionally, so the value zero still costs two
        /// bytes, header 08 and value 00, instead of being omitted.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery obj, ProtoBuf.ProtoWriter dest) {
            if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery), obj.GetType());
            }
            FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage field = obj.Language;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            // The enum goes out as a signed 32-bit varint. Values 0 to 127 fit in one byte, while
            // a negative value is sign-extended and takes ten.
            ProtoBuf.ProtoWriter.WriteInt32((int) field, dest);
        }
        /// <summary>
        /// Reads the Language field and skips any other field number. If field 1 appears more than
        /// once, the last occurrence wins because each read overwrites obj.Language.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery Read(FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery obj, ProtoBuf.ProtoReader source) {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0) {
                if (fieldNumber != 1) {
                    if (obj == null) {
                        obj = (FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    continue;
                }
                if (obj == null) {
                    obj = (FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery));
                    ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                // The cast does not check that the integer names a defined member, so any int32 on
                // the wire, for example 99, is stored as-is in Language.
                FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage field = (FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage) source.ReadInt32();
                obj.Language = field;
            }
            if (obj == null) {
                obj = (FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            return obj;
        }
        /// <summary>
        /// Uses the same envelope layout as the profile query. A non-null body becomes a
        /// length-delimited field 1 written by the GetRandomNameQuery overload above, and a
        /// subclass of the envelope type throws before any bytes are written.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery> obj, ProtoBuf.ProtoWriter dest) {
            if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>), obj.GetType());
            }
            FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery field = obj.Body;
            if (field == null) {
            } else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(field, dest);
                Write(field, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        /// <summary>
        /// Reads the random-name envelope. Field 1 is entered as a sub-item and decoded by the
        /// query Read above, whose loop stops at the sub-item's end. The envelope's own loop then
        /// continues until its own end.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery> obj, ProtoBuf.ProtoReader source) {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0) {
                if (fieldNumber != 1) {
                    if (obj == null) {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    continue;
                }
                if (obj == null) {
                    obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>));
                    ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery prop = obj.Body;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                // The query Read allocates only when given null, so an envelope that already holds
                // a query has its Language overwritten in place. That Read never returns null, so
                // the null check below always assigns.
                FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery field = Read(prop, source);
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                if (field != null) {
                    obj.Body = field;
                }
            }
            if (obj == null) {
                obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            return obj;
        }
        /// <summary>
        /// Writes a player name as three segment indices in fields 1 to 3, the language in field 4
        /// and the display string in field 5. Fields 1 to 4 are always emitted, zero included.
        /// PlayerName is omitted only when null, so an empty string is still written as a header
        /// plus a zero length.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Profile.PlayerNameDto obj, ProtoBuf.ProtoWriter dest) {
            if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Profile.PlayerNameDto)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Profile.PlayerNameDto), obj.GetType());
            }
            // Example: indices 3, 0 and 12, language value 1 and name "ab" produce the twelve
            // bytes 08 03 10 00 18 0C 20 01 2A 02 61 62. Each header is the field number shifted
            // left by three, plus the wire type.
            int field = obj.FirstSegmentIndex;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(field, dest);
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(obj.SecondSegmentIndex, dest);
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(obj.ThirdSegmentIndex, dest);
            FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage field4 = obj.Language;
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32((int) field4, dest);
            string field5 = obj.PlayerName;
            if (field5 == null) {
            } else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(field5, dest);
            }
        }
        /// <summary>
        /// Decodes the five fields through a nested chain of inequality tests, where a field number
        /// falls through each test until one fails. Field 3 passes the checks for 1 and 2 and lands
        /// on ThirdSegmentIndex, while a number such as 9 passes all five and is skipped. Every
        /// matched branch ends with continue, so exactly one field is handled per header.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Profile.PlayerNameDto Read(FallGuys.Player.Protocol.Client.Profile.PlayerNameDto obj, ProtoBuf.ProtoReader source) {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0) {
                if (fieldNumber != 1) {
                    if (fieldNumber != 2) {
                        if (fieldNumber != 3) {
                            if (fieldNumber != 4) {
                                if (fieldNumber != 5) {
                                    if (obj == null) {
                                        obj = (FallGuys.Player.Protocol.Client.Profile.PlayerNameDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.PlayerNameDto));
                                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                                    }
                                    source.SkipField();
                                    continue;
                                }
                                if (obj == null) {
                                    obj = (FallGuys.Player.Protocol.Client.Profile.PlayerNameDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.PlayerNameDto));
                                    ProtoBuf.ProtoReader.NoteObject(obj, source);
                                }
                                // If the reader returns null, any existing PlayerName stays
                                // untouched, so filling an existing dto keeps its old name.
                                string field = source.ReadString();
                                if (field != null) {
                                    obj.PlayerName = field;
                                }
                                continue;
                            }
                            if (obj == null) {
                                obj = (FallGuys.Player.Protocol.Client.Profile.PlayerNameDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.PlayerNameDto));
                                ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            // Language is taken from the raw int32 with no range check, mirroring
                            // how the writer emits it.
                            FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage field2 = (FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage) source.ReadInt32();
                            obj.Language = field2;
                            continue;
                        }
                        if (obj == null) {
                            obj = (FallGuys.Player.Protocol.Client.Profile.PlayerNameDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.PlayerNameDto));
                            ProtoBuf.ProtoReader.NoteObject(obj, source);
                        }
                        // Segment indices are plain int32 varints, and a value repeated on the
                        // wire overwrites the earlier one.
                        int field3 = source.ReadInt32();
                        obj.ThirdSegmentIndex = field3;
                        continue;
                    }
                    if (obj == null) {
                        obj = (FallGuys.Player.Protocol.Client.Profile.PlayerNameDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.PlayerNameDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    int field4 = source.ReadInt32();
                    obj.SecondSegmentIndex = field4;
                    continue;
                }
                if (obj == null) {
                    obj = (FallGuys.Player.Protocol.Client.Profile.PlayerNameDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.PlayerNameDto));
                    ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                int field5 = source.ReadInt32();
                obj.FirstSegmentIndex = field5;
            }
            // An empty sub-item still yields a dto, with indices and language at zero and
            // PlayerName null.
            if (obj == null) {
                obj = (FallGuys.Player.Protocol.Client.Profile.PlayerNameDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.PlayerNameDto));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            return obj;
        }
        /// <summary>
        /// Wraps a PlayerNameDto as length-delimited field 1, using the dto writer above inside a
        /// length-prefixed sub-item. A null Body produces an empty envelope.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto> obj, ProtoBuf.ProtoWriter dest) {
            if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>), obj.GetType());
            }
            FallGuys.Player.Protocol.Client.Profile.PlayerNameDto field = obj.Body;
            if (field == null) {
            } else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(field, dest);
                Write(field, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto> obj, ProtoBuf.ProtoReader source) {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0) {
                if (fieldNumber != 1) {
                    if (obj == null) {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    continue;
                }
                if (obj == null) {
                    obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>));
                    ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                // The dto Read allocates only when given null, so a dto already held in Body is
                // updated field by field. Fields absent from the incoming bytes keep their old
                // values.
                FallGuys.Player.Protocol.Client.Profile.PlayerNameDto prop = obj.Body;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                FallGuys.Player.Protocol.Client.Profile.PlayerNameDto field = Read(prop, source);
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                if (field != null) {
                    obj.Body = field;
                }
            }
            if (obj == null) {
                obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            return obj;
        }
        /// <summary>
        /// Writes a bare language value as varint field 1. There is no subtype check here, since an
        /// enum value has no subclasses.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage obj, ProtoBuf.ProtoWriter dest) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32((int) obj, dest);
        }
        /// <summary>
        /// Reads only the varint at the reader's current position and ignores obj, so the caller
        /// must already have consumed the field header. It neither loops over fields nor stops at a
        /// sub-item end as the object readers do.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage Read(FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage obj, ProtoBuf.ProtoReader source) {
            return (FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage) source.ReadInt32();
        }
        /// <summary>
        /// Here the body is an enum value rather than a nested message. It is written directly as
        /// varint field 1 with no length prefix and is never omitted, even when zero.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage> obj, ProtoBuf.ProtoWriter dest) {
            if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>), obj.GetType());
            }
            FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage field = obj.Body;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32((int) field, dest);
        }
        /// <summary>
        /// Reads the enum body with ReadInt32 directly instead of entering a sub-item. If field 1
        /// repeats, the last value is kept. An empty payload returns an envelope whose Body stays
        /// at its default.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage> obj, ProtoBuf.ProtoReader source) {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0) {
                if (fieldNumber != 1) {
                    if (obj == null) {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    continue;
                }
                if (obj == null) {
                    obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>));
                    ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage field = (FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage) source.ReadInt32();
                obj.Body = field;
            }
            if (obj == null) {
                obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            return obj;
        }
        /// <summary>
        /// Writes a profile using field numbers 1 and 3 through 7, with no field 2. Strings and the
        /// nested name are omitted when null, but IsBanned is always emitted, so a profile whose
        /// references are all null still produces the two bytes 38 00.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Profile.ProfileDto obj, ProtoBuf.ProtoWriter dest) {
            if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Profile.ProfileDto)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Profile.ProfileDto), obj.GetType());
            }
            string field = obj.Id;
            if (field == null) {
            } else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(field, dest);
            }
            string field2 = obj.PlayerName;
            if (field2 == null) {
            } else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(field2, dest);
            }
            // Tags are written as repeated, unpacked entries, each with its own field-4 header, so
            // ["a","b"] becomes 22 01 61 22 01 62. A null list and an empty list both write
            // nothing, so a reader cannot tell them apart.
            System.Collections.Generic.List<string> field3 = obj.Tags;
            if (field3 == null) {
            } else {
                System.Collections.Generic.List<string> list = field3;
                int index = 0;
                int count = list.Count;
                // Count is captured once before the loop, so the list must not change size while
                // it is being written.
                while (index < count) {
                    string item = list[index];
                    ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
                    ProtoBuf.ProtoWriter.WriteString(item, dest);
                    ++index;
                }
            }
            // The internal account name is nested as a length-prefixed sub-item using the
            // PlayerNameDto writer. Its field numbers 1 to 5 are therefore scoped inside field 5
            // and do not clash with the profile's own numbers.
            FallGuys.Player.Protocol.Client.Profile.PlayerNameDto field4 = obj.InternalAccountName;
            if (field4 == null) {
            } else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(field4, dest);
                Write(field4, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            string field5 = obj.ExternalAccountName;
            if (field5 == null) {
            } else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(field5, dest);
            }
            // IsBanned goes out as a one-byte varint, 1 for true and 0 for false.
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteBoolean(obj.IsBanned, dest);
        }
        /// <summary>
        /// Decodes a profile with the same fall-through chain as the name reader, checking 1, 3, 4,
        /// 5, 6 and 7 in turn; field 2 and any other number reach the innermost branch and are
        /// skipped. Scalar and string fields overwrite on repeat, while tags accumulate as the list
        /// branch shows.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Profile.ProfileDto Read(FallGuys.Player.Protocol.Client.Profile.ProfileDto obj, ProtoBuf.ProtoReader source) {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0) {
                if (fieldNumber != 1) {
                    if (fieldNumber != 3) {
                        if (fieldNumber != 4) {
                            if (fieldNumber != 5) {
                                if (fieldNumber != 6) {
                                    if (fieldNumber != 7) {
                                        if (obj == null) {
                                            obj = (FallGuys.Player.Protocol.Client.Profile.ProfileDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.ProfileDto));
                                            ProtoBuf.ProtoReader.NoteObject(obj, source);
                                        }
                                        source.SkipField();
                                        continue;
                                    }
                                    if (obj == null) {
                                        obj = (FallGuys.Player.Protocol.Client.Profile.ProfileDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.ProfileDto));
                                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                                    }
                                    bool field = source.ReadBoolean();
                                    obj.IsBanned = field;
                                    continue;
                                }
                                if (obj == null) {
                                    obj = (FallGuys.Player.Protocol.Client.Profile.ProfileDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.ProfileDto));
                                    ProtoBuf.ProtoReader.NoteObject(obj, source);
                                }
                                string field2 = source.ReadString();
                                if (field2 != null) {
                                    obj.ExternalAccountName = field2;
                                }
                                continue;
                            }
                            if (obj == null) {
                                obj = (FallGuys.Player.Protocol.Client.Profile.ProfileDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.ProfileDto));
                                ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            // The existing InternalAccountName is passed to the dto reader, which
                            // fills it in place when present and allocates only when it is null.
                            // That reader never returns null, so the null check below always
                            // assigns.
                            FallGuys.Player.Protocol.Client.Profile.PlayerNameDto field3 = obj.InternalAccountName;
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                            FallGuys.Player.Protocol.Client.Profile.PlayerNameDto field4 = Read(field3, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            if (field4 != null) {
                                obj.InternalAccountName = field4;
                            }
                            continue;
                        }
                        if (obj == null) {
                            obj = (FallGuys.Player.Protocol.Client.Profile.ProfileDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.ProfileDto));
                            ProtoBuf.ProtoReader.NoteObject(obj, source);
                        }
                        // The tag branch appends to whatever list the profile already holds and
                        // creates one only when Tags is null. The list variable keeps the original
                        // reference so the code can tell afterwards whether a new list was made.
                        System.Collections.Generic.List<string> oldList = obj.Tags;
                        System.Collections.Generic.List<string> list = oldList;
                        if (oldList == null) {
                            oldList = new System.Collections.Generic.List<string>();
                        }
                        // FieldNumber is the number of the header just read, 4 here.
                        // TryReadFieldHeader moves on only when the next header carries that same
                        // number, so a consecutive run of tags is read in one pass. Any other
                        // field ends the run and is handled by the outer loop.
                        int expectedField = source.FieldNumber;
                        do {
                            oldList.Add(source.ReadString());
                        } while (source.TryReadFieldHeader(expectedField));
                        // The setter is called only when a fresh list was created, since an
                        // existing list was already changed in place. Example: on a profile with
                        // null Tags, the input tags a and b, then field 6, then tag c are handled
                        // in two runs. The first run creates and assigns [a, b], and the second
                        // finds that list and appends c, giving [a, b, c].
                        list = ((object) list == (object) oldList) ? null : oldList;
                        if (list != null) {
                            obj.Tags = list;
                        }
                        continue;
                    }
                    if (obj == null) {
                        obj = (FallGuys.Player.Protocol.Client.Profile.ProfileDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.ProfileDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    string field5 = source.ReadString();
                    if (field5 != null) {
                        obj.PlayerName = field5;
                    }
                    continue;
                }
                if (obj == null) {
                    obj = (FallGuys.Player.Protocol.Client.Profile.ProfileDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.ProfileDto));
                    ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                string field6 = source.ReadString();
                if (field6 != null) {
                    obj.Id = field6;
                }
            }
            // As with the other readers, an empty sub-item still yields a profile. Its strings,
            // Tags and internal name are null and IsBanned is false.
            if (obj == null) {
                obj = (FallGuys.Player.Protocol.Client.Profile.ProfileDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Profile.ProfileDto));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            return obj;
        }
        /// <summary>
        /// Wraps a ProfileDto as length-delimited field 1 via the profile writer above. An envelope
        /// with a null Body writes no bytes, and a subclass of the envelope type throws before
        /// anything is written.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto> obj, ProtoBuf.ProtoWriter dest) {
            if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto>)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto>), obj.GetType());
            }
            FallGuys.Player.Protocol.Client.Profile.ProfileDto field = obj.Body;
            if (field == null) {
            } else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(field, dest);
                Write(field, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
    }
