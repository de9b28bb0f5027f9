/*
 * Converts Result wrappers around player-name, profile, playtime and player-level payloads to and
 * from the protobuf wire format, using protobuf-net's ProtoWriter and ProtoReader. Every wrapper
 * uses the same layout: field 1 holds the Body and field 2 holds an optional ErrorDescription.
 * Nested messages are framed as length-prefixed sub-items and passed to the Write or Read overload
 * for their own type. Write emits field 1 before field 2 and stops once the error is null. Read
 * accepts fields in any order, creates the wrapper lazily and skips field numbers it does not
 * recognise, so both sides must agree on the numbers and wire types.
 */
using FallGuys.Player.Protocol.Client.PlayerLevel;
using FallGuys.Player.Protocol.Client.Playtime;
using FallGuys.Player.Protocol.Client.Profile;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
    
    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        
        /// <summary>
        /// Unlike the other wrappers here, the body is an enum, not a message, so it is written
        /// inline as a varint rather than as a sub-item.
        /// </summary>
        private static void Write(Result<PlayerNameLanguage> instance, ProtoWriter writer)
        {
            // The enum is value-typed and has no null check, so field 1 is always written, even
            // when the value is zero. For example, a body of 3 becomes the bytes 0x08 0x03: the
            // tag is (1 << 3) | 0 = 8, followed by the varint 3.
            PlayerNameLanguage body = instance.Body;
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(((int)(body)), writer);
            // A missing error ends the message after field 1. Any later field would therefore have
            // to be written before this early return.
            ErrorDescription error = instance.Error;
            if ((error == null))
            {
                return;
            }
            // The String wire type means length-delimited. The tag byte is (2 << 3) | 2 = 0x12,
            // followed by the length of the error's encoded bytes.
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            // StartSubItem and EndSubItem bracket the nested write so the writer can record the
            // sub-message's length prefix. The ErrorDescription overload of Write must run between
            // them, and the token must be closed in that order.
            SubItemToken st = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(st, writer);
        }
        
        /// <summary>
        /// The instance argument may be null or an existing object to merge into. The method
        /// returns the same object it was given when one was supplied; otherwise it returns a new
        /// one.
        /// </summary>
        private static Result<PlayerNameLanguage> Read(Result<PlayerNameLanguage> instance, ProtoReader reader)
        {
            int field;
            // ReadFieldHeader returns zero or less at the end of the current message or sub-item.
            // Inside a sub-item this stops at its length boundary, not at the end of the whole
            // stream.
            for (
            ; ((field = reader.ReadFieldHeader()) > 0); 
            )
            {
                switch (field)
                {
                    case 1:
                        // The wrapper is created only when the first field arrives.
                        // GetUninitializedObject skips constructors, so any defaults set in a
                        // constructor or field initialiser are not applied. NoteObject registers
                        // the new object with the reader for its object tracking.
                        if ((instance == null))
                        {
                            instance = ((Result<PlayerNameLanguage>)(BclHelpers.GetUninitializedObject(typeof(Result<PlayerNameLanguage>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // The int is cast straight to the enum with no range check. A number the
                        // enum does not define is kept as that raw numeric value. If field 1
                        // appears more than once, the last value wins.
                        PlayerNameLanguage body = ((PlayerNameLanguage)(reader.ReadInt32()));
                        instance.Body = body;
                        continue;
                    case 2:
                        if ((instance == null))
                        {
                            instance = ((Result<PlayerNameLanguage>)(BclHelpers.GetUninitializedObject(typeof(Result<PlayerNameLanguage>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // The current error is passed in so a repeated field 2 merges into the
                        // object already read instead of replacing it, following protobuf's merge
                        // rule for nested messages.
                        ErrorDescription existingError = instance.Error;
                        SubItemToken tok = ProtoReader.StartSubItem(reader);
                        ErrorDescription readError = Read(existingError, reader);
                        ProtoReader.EndSubItem(tok, reader);
                        ErrorDescription newError = readError;
                        // The property is assigned only when the nested read produced an object,
                        // so a null result keeps whatever Error was already there.
                        if ((newError != null))
                        {
                            instance.Error = newError;
                        }
                        continue;
                    // Unknown field numbers are still consumed with SkipField, keeping the reader
                    // aligned. The wrapper is created first, so even a message made only of
                    // unknown fields yields an object rather than null.
                    default:
                        if ((instance == null))
                        {
                            instance = ((Result<PlayerNameLanguage>)(BclHelpers.GetUninitializedObject(typeof(Result<PlayerNameLanguage>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        reader.SkipField();
                        continue;
                }
            }
            // An empty message, such as a zero-length sub-item, never enters the loop. This
            // fallback ensures the method never returns null. The returned object's Body and Error
            // keep their uninitialised defaults.
            if ((instance == null))
            {
                instance = ((Result<PlayerNameLanguage>)(BclHelpers.GetUninitializedObject(typeof(Result<PlayerNameLanguage>))));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }
        
        /// <summary>
        /// Both Body and Error are optional here. With a body and no error, the output is tag 0x0A
        /// ((1 &lt;&lt; 3) | 2), then the body's length, then the body's bytes.
        /// </summary>
        private static void Write(Result<ProfileDto> instance, ProtoWriter writer)
        {
            ProfileDto body = instance.Body;
            // One token variable is reused for the body and the error sub-items. Each use is
            // opened and closed before the next begins.
            SubItemToken st;
            // A null body writes nothing for field 1. A reader of that output leaves Body at its
            // uninitialised default instead of receiving an empty ProfileDto.
            if ((body != null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                st = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(st, writer);
            }
            // The error is written after the body, so on the wire field 2 follows field 1. Read
            // does not depend on that order.
            ErrorDescription error = instance.Error;
            if ((error == null))
            {
                return;
            }
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            st = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(st, writer);
        }
        
        /// <summary>
        /// This follows the same pattern as the PlayerNameLanguage reader, except that field 1 is a
        /// nested message read through the ProfileDto overload, not an inline varint.
        /// </summary>
        private static Result<ProfileDto> Read(Result<ProfileDto> instance, ProtoReader reader)
        {
            int field;
            for (
            ; ((field = reader.ReadFieldHeader()) > 0); 
            )
            {
                // The token is declared outside the switch and shared by cases 1 and 2. Each case
                // opens and closes it before continuing, so it never holds two sub-items at once.
                SubItemToken tok3;
                switch (field)
                {
                    case 1:
                        if ((instance == null))
                        {
                            instance = ((Result<ProfileDto>)(BclHelpers.GetUninitializedObject(typeof(Result<ProfileDto>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        // The existing body is passed to the nested Read, so a repeated field 1
                        // merges its fields into the same ProfileDto rather than discarding the
                        // earlier one.
                        ProfileDto existingBody = instance.Body;
                        tok3 = ProtoReader.StartSubItem(reader);
                        ProfileDto readBody = Read(existingBody, reader);
                        ProtoReader.EndSubItem(tok3, reader);
                        ProfileDto newBody = readBody;
                        // A null result leaves any earlier Body in place, so a nested read that
                        // yields nothing cannot erase data already merged.
                        if ((newBody != null))
                        {
                            instance.Body = newBody;
                        }
                        continue;
                    case 2:
                        if ((instance == null))
                        {
                            instance = ((Result<ProfileDto>)(BclHelpers.GetUninitializedObject(typeof(Result<ProfileDto>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        ErrorDescription existingError = instance.Error;
                        tok3 = ProtoReader.StartSubItem(reader);
                        ErrorDescription readError = Read(existingError, reader);
                        ProtoReader.EndSubItem(tok3, reader);
                        ErrorDescription newError = readError;
                        if ((newError != null))
                        {
                            instance.Error = newError;
                        }
                        continue;
                    // Skipped fields are not kept anywhere, so writing this object back out drops
                    // them.
                    default:
                        if ((instance == null))
                        {
                            instance = ((Result<ProfileDto>)(BclHelpers.GetUninitializedObject(typeof(Result<ProfileDto>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        reader.SkipField();
                        continue;
                }
            }
            // With no fields read and no instance supplied, this creates the wrapper, so callers
            // can rely on a non-null return.
            if ((instance == null))
            {
                instance = ((Result<ProfileDto>)(BclHelpers.GetUninitializedObject(typeof(Result<ProfileDto>))));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }
        
        /// <summary>
        /// RandomNameDto bodies use the same layout as the profile wrapper: an optional field 1
        /// message followed by an optional field 2 error.
        /// </summary>
        private static void Write(Result<RandomNameDto> instance, ProtoWriter writer)
        {
            RandomNameDto body = instance.Body;
            SubItemToken st;
            if ((body != null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                st = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(st, writer);
            }
            ErrorDescription error = instance.Error;
            if ((error == null))
            {
                return;
            }
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            st = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(st, writer);
        }
        
        /// <summary>
        /// Reads a RandomNameDto wrapper by merging into any supplied instance. The nested body and
        /// error are each read inside their own length-bounded sub-item.
        /// </summary>
        private static Result<RandomNameDto> Read(Result<RandomNameDto> instance, ProtoReader reader)
        {
            int field;
            for (
            ; ((field = reader.ReadFieldHeader()) > 0); 
            )
            {
                SubItemToken tok3;
                switch (field)
                {
                    case 1:
                        if ((instance == null))
                        {
                            instance = ((Result<RandomNameDto>)(BclHelpers.GetUninitializedObject(typeof(Result<RandomNameDto>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        RandomNameDto existingBody = instance.Body;
                        tok3 = ProtoReader.StartSubItem(reader);
                        RandomNameDto readBody = Read(existingBody, reader);
                        ProtoReader.EndSubItem(tok3, reader);
                        RandomNameDto newBody = readBody;
                        if ((newBody != null))
                        {
                            instance.Body = newBody;
                        }
                        continue;
                    case 2:
                        if ((instance == null))
                        {
                            instance = ((Result<RandomNameDto>)(BclHelpers.GetUninitializedObject(typeof(Result<RandomNameDto>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        ErrorDescription existingError = instance.Error;
                        tok3 = ProtoReader.StartSubItem(reader);
                        ErrorDescription readError = Read(existingError, reader);
                        ProtoReader.EndSubItem(tok3, reader);
                        ErrorDescription newError = readError;
                        if ((newError != null))
                        {
                            instance.Error = newError;
                        }
                        continue;
                    default:
                        if ((instance == null))
                        {
                            instance = ((Result<RandomNameDto>)(BclHelpers.GetUninitializedObject(typeof(Result<RandomNameDto>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        reader.SkipField();
                        continue;
                }
            }
            if ((instance == null))
            {
                instance = ((Result<RandomNameDto>)(BclHelpers.GetUninitializedObject(typeof(Result<RandomNameDto>))));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }
        
        /// <summary>
        /// The command payload is encoded as a nested message in field 1, so a result can hold both
        /// a body and an error at once. Write does not make them exclusive.
        /// </summary>
        private static void Write(Result<UpdatePlayerNameCommand> instance, ProtoWriter writer)
        {
            UpdatePlayerNameCommand body = instance.Body;
            SubItemToken st;
            if ((body != null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                st = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(st, writer);
            }
            ErrorDescription error = instance.Error;
            if ((error == null))
            {
                return;
            }
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            st = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(st, writer);
        }
        
        /// <summary>
        /// A command body and an error can both be present after reading. Nothing here checks which
        /// one the caller should treat as authoritative.
        /// </summary>
        private static Result<UpdatePlayerNameCommand> Read(Result<UpdatePlayerNameCommand> instance, ProtoReader reader)
        {
            int field;
            for (
            ; ((field = reader.ReadFieldHeader()) > 0); 
            )
            {
                SubItemToken tok3;
                switch (field)
                {
                    case 1:
                        if ((instance == null))
                        {
                            instance = ((Result<UpdatePlayerNameCommand>)(BclHelpers.GetUninitializedObject(typeof(Result<UpdatePlayerNameCommand>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        UpdatePlayerNameCommand existingBody = instance.Body;
                        tok3 = ProtoReader.StartSubItem(reader);
                        UpdatePlayerNameCommand readBody = Read(existingBody, reader);
                        ProtoReader.EndSubItem(tok3, reader);
                        UpdatePlayerNameCommand newBody = readBody;
                        if ((newBody != null))
                        {
                            instance.Body = newBody;
                        }
                        continue;
                    case 2:
                        if ((instance == null))
                        {
                            instance = ((Result<UpdatePlayerNameCommand>)(BclHelpers.GetUninitializedObject(typeof(Result<UpdatePlayerNameCommand>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        ErrorDescription existingError = instance.Error;
                        tok3 = ProtoReader.StartSubItem(reader);
                        ErrorDescription readError = Read(existingError, reader);
                        ProtoReader.EndSubItem(tok3, reader);
                        ErrorDescription newError = readError;
                        if ((newError != null))
                        {
                            instance.Error = newError;
                        }
                        continue;
                    default:
                        if ((instance == null))
                        {
                            instance = ((Result<UpdatePlayerNameCommand>)(BclHelpers.GetUninitializedObject(typeof(Result<UpdatePlayerNameCommand>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        reader.SkipField();
                        continue;
                }
            }
            if ((instance == null))
            {
                instance = ((Result<UpdatePlayerNameCommand>)(BclHelpers.GetUninitializedObject(typeof(Result<UpdatePlayerNameCommand>))));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }
        
        /// <summary>
        /// Playtime warnings use the shared layout. A null warning writes only the error, and if
        /// both are null the output is empty.
        /// </summary>
        private static void Write(Result<PlaytimeWarningDto> instance, ProtoWriter writer)
        {
            PlaytimeWarningDto body = instance.Body;
            SubItemToken st;
            if ((body != null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                st = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(st, writer);
            }
            ErrorDescription error = instance.Error;
            if ((error == null))
            {
                return;
            }
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            st = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(st, writer);
        }
        
        /// <summary>
        /// An empty sub-item for this wrapper returns an object whose Body and Error are both at
        /// their uninitialised defaults.
        /// </summary>
        private static Result<PlaytimeWarningDto> Read(Result<PlaytimeWarningDto> instance, ProtoReader reader)
        {
            int field;
            for (
            ; ((field = reader.ReadFieldHeader()) > 0); 
            )
            {
                SubItemToken tok3;
                switch (field)
                {
                    case 1:
                        if ((instance == null))
                        {
                            instance = ((Result<PlaytimeWarningDto>)(BclHelpers.GetUninitializedObject(typeof(Result<PlaytimeWarningDto>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        PlaytimeWarningDto existingBody = instance.Body;
                        tok3 = ProtoReader.StartSubItem(reader);
                        PlaytimeWarningDto readBody = Read(existingBody, reader);
                        ProtoReader.EndSubItem(tok3, reader);
                        PlaytimeWarningDto newBody = readBody;
                        if ((newBody != null))
                        {
                            instance.Body = newBody;
                        }
                        continue;
                    case 2:
                        if ((instance == null))
                        {
                            instance = ((Result<PlaytimeWarningDto>)(BclHelpers.GetUninitializedObject(typeof(Result<PlaytimeWarningDto>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        ErrorDescription existingError = instance.Error;
                        tok3 = ProtoReader.StartSubItem(reader);
                        ErrorDescription readError = Read(existingError, reader);
                        ProtoReader.EndSubItem(tok3, reader);
                        ErrorDescription newError = readError;
                        if ((newError != null))
                        {
                            instance.Error = newError;
                        }
                        continue;
                    default:
                        if ((instance == null))
                        {
                            instance = ((Result<PlaytimeWarningDto>)(BclHelpers.GetUninitializedObject(typeof(Result<PlaytimeWarningDto>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        reader.SkipField();
                        continue;
                }
            }
            if ((instance == null))
            {
                instance = ((Result<PlaytimeWarningDto>)(BclHelpers.GetUninitializedObject(typeof(Result<PlaytimeWarningDto>))));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }
        
        /// <summary>
        /// The level query body goes in field 1 as a length-delimited message and any error follows
        /// in field 2.
        /// </summary>
        private static void Write(Result<GetPlayerLevelQuery> instance, ProtoWriter writer)
        {
            GetPlayerLevelQuery body = instance.Body;
            SubItemToken st;
            if ((body != null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                st = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(st, writer);
            }
            ErrorDescription error = instance.Error;
            if ((error == null))
            {
                return;
            }
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            st = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(st, writer);
        }
        
        /// <summary>
        /// Reads the level-query wrapper. A repeated field 1 or 2 merges into the object already
        /// present, as in the other Read methods.
        /// </summary>
        private static Result<GetPlayerLevelQuery> Read(Result<GetPlayerLevelQuery> instance, ProtoReader reader)
        {
            int field;
            for (
            ; ((field = reader.ReadFieldHeader()) > 0); 
            )
            {
                SubItemToken tok3;
                switch (field)
                {
                    case 1:
                        if ((instance == null))
                        {
                            instance = ((Result<GetPlayerLevelQuery>)(BclHelpers.GetUninitializedObject(typeof(Result<GetPlayerLevelQuery>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        GetPlayerLevelQuery existingBody = instance.Body;
                        tok3 = ProtoReader.StartSubItem(reader);
                        GetPlayerLevelQuery readBody = Read(existingBody, reader);
                        ProtoReader.EndSubItem(tok3, reader);
                        GetPlayerLevelQuery newBody = readBody;
                        if ((newBody != null))
                        {
                            instance.Body = newBody;
                        }
                        continue;
                    case 2:
                        if ((instance == null))
                        {
                            instance = ((Result<GetPlayerLevelQuery>)(BclHelpers.GetUninitializedObject(typeof(Result<GetPlayerLevelQuery>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        ErrorDescription existingError = instance.Error;
                        tok3 = ProtoReader.StartSubItem(reader);
                        ErrorDescription readError = Read(existingError, reader);
                        ProtoReader.EndSubItem(tok3, reader);
                        ErrorDescription newError = readError;
                        if ((newError != null))
                        {
                            instance.Error = newError;
                        }
                        continue;
                    default:
                        if ((instance == null))
                        {
                            instance = ((Result<GetPlayerLevelQuery>)(BclHelpers.GetUninitializedObject(typeof(Result<GetPlayerLevelQuery>))));
                            ProtoReader.NoteObject(instance, reader);
                        }
                        reader.SkipField();
                        continue;
                }
            }
            if ((instance == null))
            {
                instance = ((Result<GetPlayerLevelQuery>)(BclHelpers.GetUninitializedObject(typeof(Result<GetPlayerLevelQuery>))));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }
        
        /// <summary>
        /// The unclaimed-rewards query body is written through its own Write overload inside field
        /// 1's sub-item, with the same early return when the error is null.
        /// </summary>
        private static void Write(Result<GetUnclaimedPlayerLevelRewardsQuery> instance, ProtoWriter writer)
        {
            GetUnclaimedPlayerLevelRewardsQuery body = instance.Body;
            SubItemToken st;
            if ((body != null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                st = ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoWriter.EndSubItem(st, writer);
            }
            ErrorDescription error = instance.Error;
            if ((error == null))
            {
                return;
            }
            // The error is framed the same way as in every other wrapper, so any of the Read
            // methods above can parse field 2 unchanged.
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            st = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(st, writer);
        }
    }
