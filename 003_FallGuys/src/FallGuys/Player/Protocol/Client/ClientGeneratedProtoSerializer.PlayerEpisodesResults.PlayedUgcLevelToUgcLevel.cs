/*
 * Converts the result wrappers that carry an episode-related payload to and from the protobuf wire
 * format. Each wrapper holds two optional members: the payload (Body) as field 1 and an
 * ErrorDescription (Error) as field 2, and both are encoded as length-delimited nested messages.
 * Each Write emits only the members that are non-null, in field order, and hands the nested
 * content to the matching Write overload for its type. Each Read loops over field headers, creates
 * the wrapper on first need without running a constructor, and merges nested content into any Body
 * or Error already present. Each Read returns a non-null wrapper, even for empty input.
 */
using System;
using Catapult.Modules.Items.Protocol;
using FallGuys.Player.Protocol.Client.Episodes;
using ProtoBuf;
using ProtoBuf.Meta;

    public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Reads a wrapper whose payload is a PlayedUgcLevelDto, merging into obj when a non-null
        /// instance is passed in. Fields missing from the stream keep the values obj already had.
        /// When obj is null, the wrapper is created lazily on the first field header, or after the
        /// loop if the stream held no fields.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            // ReadFieldHeader yields the next field number and yields zero once the current
            // message or sub-item is used up. The loop therefore stops at the end of whatever span
            // the caller opened. The switch below is the loop's whole body.
            while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                // Unknown field numbers still force the wrapper to exist, so any input with at
                // least one field produces the same instance the known cases would. SkipField then
                // uses the wire type from the header to step over the value, which lets newer
                // senders add fields without breaking this reader.
                default:
                        if(obj == null)
                        {
                            // GetUninitializedObject builds the instance without running any
                            // constructor or field initialiser. Body and Error therefore start
                            // null, and stay null unless their field appears in the stream.
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>));
                            // Registers the new instance with the reader right after creation,
                            // before any nested member is read into it.
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                case 1:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    // The current Body is passed into the nested Read, so repeated occurrences of
                    // field 1, or a caller-supplied wrapper, merge into one payload instead of
                    // replacing it.
                    FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto Body = obj.Body;
                    // StartSubItem reads the length prefix and limits the reader to that many
                    // bytes. Inside the nested Read, ReadFieldHeader returns zero at that boundary
                    // rather than running on into this wrapper's later fields.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto newVal = ClientGeneratedProtoSerializer.Read(Body, reader);
                    // EndSubItem closes the span opened by the token, returning the reader to the
                    // wrapper's level so the loop continues with the next header of this message.
                    ProtoReader.EndSubItem(token, reader);
                    // A null result from the nested read leaves whatever Body was already there.
                    if(newVal != null) obj.Body = newVal;
                    break;
                case 2:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    Catapult.Protocol.Internal.ErrorDescription Error = obj.Error;
                    // token was declared in the case 1 section, but in C# a variable declared in a
                    // switch section is scoped to the whole switch block. Case 2 reuses it and
                    // assigns it here before use, so nothing carries over from field 1.
                    token = ProtoReader.StartSubItem(reader);
                    // The unqualified call resolves by argument type to the ErrorDescription
                    // overload of Read. The existing Error is merged into the same way Body is in
                    // case 1.
                    Catapult.Protocol.Internal.ErrorDescription newError = Read(Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if(newError != null) obj.Error = newError;
                    break;
            }
            // Reached with obj still null only when the caller passed null and the stream had no
            // fields at all. For example, a zero-length sub-item (bytes 0x0A 0x00 at the parent
            // level) still yields an empty wrapper rather than null.
            if(obj == null)
            {
                obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>));
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }

        /// <summary>
        /// Writes a wrapper whose payload is a PlayedUgcLevelsResponse. obj is dereferenced with no
        /// null check, so callers must pass an instance.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse> obj, ProtoBuf.ProtoWriter writer)
        {
            FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse valBody;
            // A null Body writes nothing at all, not even a header, which a Read sees as field 1
            // being absent.
            if((valBody = obj.Body) != null)
            {
                // Field 1 with the length-delimited wire type (2) produces the tag (1 << 3) | 2 =
                // 10, the single byte 0x0A, ahead of the nested bytes.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // StartSubItem receives valBody so the writer knows which object the nested
                // message belongs to while the length prefix for it is still pending.
                SubItemToken token = ProtoWriter.StartSubItem(valBody, writer);
                ClientGeneratedProtoSerializer.Write(valBody, writer);
                // EndSubItem fills in the length of everything written since StartSubItem. If a
                // body writes no fields, the result is 0x0A 0x00, and Read still turns that into a
                // wrapper.
                ProtoWriter.EndSubItem(token, writer);
            }
            Catapult.Protocol.Internal.ErrorDescription valError;
            if((valError = obj.Error) != null)
            {
                // Field 2 length-delimited gives the tag (2 << 3) | 2 = 18 (0x12). When both
                // members are set, Body is written first, but Read accepts them in either order.
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valError, writer);
                Write(valError, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reads a wrapper holding a PlayedUgcLevelsResponse, following the same lazy-creation and
        /// merge steps as the other Read overloads.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse> obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                default:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                case 1:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse Body = obj.Body;
                    // The nested read is bounded to the length prefix that follows the field 1
                    // header.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse newVal = ClientGeneratedProtoSerializer.Read(Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // Assigning only on non-null keeps a Body that was supplied through obj from
                    // being cleared.
                    if(newVal != null) obj.Body = newVal;
                    break;
                case 2:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    Catapult.Protocol.Internal.ErrorDescription Error = obj.Error;
                    token = ProtoReader.StartSubItem(reader);
                    Catapult.Protocol.Internal.ErrorDescription newError = Read(Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // Stores the merged error on the wrapper. A stream that carries both fields
                    // yields a wrapper with both Body and Error set.
                    if(newError != null) obj.Error = newError;
                    break;
            }
            // Covers empty input such as a zero-length nested span, so callers get a wrapper with
            // both members null instead of null itself.
            if(obj == null)
            {
                obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>));
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }

        /// <summary>
        /// Writes a wrapper holding a PlayerLevelProgressDto. Each present member becomes one
        /// length-delimited field, and the nested content is written by the overload that matches
        /// its type.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto> obj, ProtoBuf.ProtoWriter writer)
        {
            FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto valBody;
            // Skipped when Body is null. Only the Error field, if any, then reaches the wire.
            if((valBody = obj.Body) != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valBody, writer);
                ClientGeneratedProtoSerializer.Write(valBody, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            Catapult.Protocol.Internal.ErrorDescription valError;
            // An error that is present is written as field 2 whether or not a Body was written.
            if((valError = obj.Error) != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valError, writer);
                Write(valError, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reads a wrapper holding a PlayerLevelProgressDto. For input 0x12 0x00, the loop sees
        /// field 2, creates the wrapper and reads an Error from the empty span. The next header
        /// reads zero, so the wrapper is returned with Body null.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto> obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                default:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        // The wire type in the header tells SkipField how many bytes to drop, so
                        // unknown fields of any kind are passed over.
                        reader.SkipField();
                        break;
                case 1:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto Body = obj.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto newVal = ClientGeneratedProtoSerializer.Read(Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // Keeps the earlier Body when the nested read gives null.
                    if(newVal != null) obj.Body = newVal;
                    break;
                case 2:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    Catapult.Protocol.Internal.ErrorDescription Error = obj.Error;
                    token = ProtoReader.StartSubItem(reader);
                    Catapult.Protocol.Internal.ErrorDescription newError = Read(Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if(newError != null) obj.Error = newError;
                    break;
            }
            // Fallback creation for a stream with no fields, so the method's result is not null.
            if(obj == null)
            {
                obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>));
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }

        /// <summary>
        /// Writes a wrapper holding a ProcessCompletedRoundCommand. With both members null the
        /// wrapper encodes to zero bytes, and the matching Read turns that back into an empty
        /// wrapper.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand> obj, ProtoBuf.ProtoWriter writer)
        {
            FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand valBody;
            if((valBody = obj.Body) != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valBody, writer);
                // Resolves to the ProcessCompletedRoundCommand overload of Write by the static
                // type of valBody.
                ClientGeneratedProtoSerializer.Write(valBody, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            Catapult.Protocol.Internal.ErrorDescription valError;
            if((valError = obj.Error) != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valError, writer);
                Write(valError, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reads a wrapper holding a ProcessCompletedRoundCommand. A caller-supplied obj is updated
        /// in place and returned, so the returned reference can be the argument itself.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand> obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                default:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                case 1:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand Body = obj.Body;
                    // The length prefix read here bounds the nested command. A nested read that
                    // stops early or runs past the prefix leaves the reader out of step with the
                    // span EndSubItem closes.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand newVal = ClientGeneratedProtoSerializer.Read(Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if(newVal != null) obj.Body = newVal;
                    break;
                case 2:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    Catapult.Protocol.Internal.ErrorDescription Error = obj.Error;
                    token = ProtoReader.StartSubItem(reader);
                    Catapult.Protocol.Internal.ErrorDescription newError = Read(Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // Error is replaced only by a non-null read result.
                    if(newError != null) obj.Error = newError;
                    break;
            }
            if(obj == null)
            {
                obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>));
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }

        /// <summary>
        /// Writes a wrapper holding a RoundReportDto, emitting field 1 for a non-null Body and
        /// field 2 for a non-null Error.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto> obj, ProtoBuf.ProtoWriter writer)
        {
            FallGuys.Player.Protocol.Client.Episodes.RoundReportDto valBody;
            if((valBody = obj.Body) != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valBody, writer);
                ClientGeneratedProtoSerializer.Write(valBody, writer);
                // Completes the length prefix for the report so a reader can bound or skip it as
                // one unit.
                ProtoWriter.EndSubItem(token, writer);
            }
            Catapult.Protocol.Internal.ErrorDescription valError;
            if((valError = obj.Error) != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valError, writer);
                Write(valError, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reads a wrapper holding a RoundReportDto. An unknown field, for example field 3, is
        /// skipped, yet it still causes the wrapper to be created.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto> obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                default:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                case 1:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    FallGuys.Player.Protocol.Client.Episodes.RoundReportDto Body = obj.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Merges into the report already on the wrapper, if any.
                    FallGuys.Player.Protocol.Client.Episodes.RoundReportDto newVal = ClientGeneratedProtoSerializer.Read(Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if(newVal != null) obj.Body = newVal;
                    break;
                case 2:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    Catapult.Protocol.Internal.ErrorDescription Error = obj.Error;
                    token = ProtoReader.StartSubItem(reader);
                    Catapult.Protocol.Internal.ErrorDescription newError = Read(Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if(newError != null) obj.Error = newError;
                    break;
            }
            // Only hit when the caller passed null and no field header was read.
            if(obj == null)
            {
                obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>));
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }

        /// <summary>
        /// Writes a wrapper holding a SeasonProgressDto, in field order: Body, then Error.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto> obj, ProtoBuf.ProtoWriter writer)
        {
            FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto valBody;
            if((valBody = obj.Body) != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valBody, writer);
                ClientGeneratedProtoSerializer.Write(valBody, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            Catapult.Protocol.Internal.ErrorDescription valError;
            // A present Error is written independently of Body, so both can appear in one encoded
            // wrapper.
            if((valError = obj.Error) != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valError, writer);
                Write(valError, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reads a wrapper holding a SeasonProgressDto. Field 1 appearing twice merges both spans
        /// into one Body because the current value is passed back into the nested Read.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto> obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                default:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                        reader.SkipField();
                        break;
                case 1:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto Body = obj.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto newVal = ClientGeneratedProtoSerializer.Read(Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // A null nested result leaves Body as it was.
                    if(newVal != null) obj.Body = newVal;
                    break;
                case 2:
                        if(obj == null)
                        {
                            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>));
                            ProtoBuf.ProtoReader.NoteObject(obj, reader);
                        }
                    Catapult.Protocol.Internal.ErrorDescription Error = obj.Error;
                    token = ProtoReader.StartSubItem(reader);
                    Catapult.Protocol.Internal.ErrorDescription newError = Read(Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if(newError != null) obj.Error = newError;
                    break;
            }
            // Guarantees a non-null return for empty input.
            if(obj == null)
            {
                obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>));
                ProtoBuf.ProtoReader.NoteObject(obj, reader);
            }
            return obj;
        }

        /// <summary>
        /// Writes a wrapper holding a UgcLevel, using the same two-field layout, so the Read
        /// overloads here decode its bytes the same way.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.UgcLevel> obj, ProtoBuf.ProtoWriter writer)
        {
            FallGuys.Player.Protocol.Client.Episodes.UgcLevel valBody;
            if((valBody = obj.Body) != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valBody, writer);
                // Resolves to the UgcLevel overload of Write, which writes the level's own fields
                // inside this length-delimited span.
                ClientGeneratedProtoSerializer.Write(valBody, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            Catapult.Protocol.Internal.ErrorDescription valError;
            // Written after Body when both are set, giving 0x0A ... 0x12 ... on the wire.
            if((valError = obj.Error) != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(valError, writer);
                Write(valError, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
