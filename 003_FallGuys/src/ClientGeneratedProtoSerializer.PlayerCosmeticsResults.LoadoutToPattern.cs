/*
 * Converts result wrappers around several cosmetic payload types to and from protobuf using
 * protobuf-net's low-level ProtoWriter and ProtoReader. Each wrapper carries a body and an error,
 * encoded as length-delimited sub-messages in fields 1 and 2, and a null member is simply not
 * written. The Write and Read methods call the overload matching the nested value's static type
 * between StartSubItem and EndSubItem, so the overloads of this partial class form one recursive
 * serializer. Reads merge into a wrapper passed in, or create one without running a constructor,
 * and return a non-null wrapper even for an empty message.
 */
using System;

using ProtoBuf;

using Catapult.Protocol;
using Catapult.Protocol.Internal;

using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel {
    /// <summary>
    /// Emits the body as field 1 and then the error as field 2. The instance itself must be
    /// non-null, since Body is read from it directly. A wrapper holding both emits both fields, and
    /// one holding neither emits no bytes. Example: with only a body set, the output begins with
    /// tag byte 0x0A ((1 &lt;&lt; 3) | 2), then the body's length prefix and its bytes.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto> instance, ProtoWriter writer) {
        #region Write Protobuf
        FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto body;
        body = instance.Body;
        // A null body writes no header at all, so a reader merging into an existing wrapper keeps
        // whatever Body it already held.
        if(body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // The header must come first, and the token must go back to EndSubItem so the writer
            // can finish the length prefix of the nested bytes. Overload resolution on body's
            // static type selects the nested Write.
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error;
        error = instance.Error;
        // Checked independently of the body, so a wrapper carrying both a body and an error writes
        // both.
        if(error != null) {
            // With only an error set, the first byte written is 0x12 ((2 << 3) | 2).
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        #endregion
    }
    /// <summary>
    /// Consumes field headers until ReadFieldHeader returns 0, which happens at the end of the
    /// stream or of the enclosing sub-item. Fields are handled in whatever order they arrive. A
    /// non-null instance passed in is updated in place rather than replaced.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto> instance, ProtoReader reader) {
        #region Read ProtoBuf
        while(reader.ReadFieldHeader() > 0) {
            switch(reader.FieldNumber) {
                case 1:{
                    // The wrapper is created only once a field actually arrives.
                    // GetUninitializedObject runs no constructor or field initializers, so every
                    // member starts at its default. NoteObject registers the new object with the
                    // reader before any nested read happens.
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        // Passing the current Body to the nested Read lets it merge into that
                        // object. If field 1 occurs twice, the second occurrence updates the same
                        // body instead of discarding the first.
                        FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto oldValue = instance.Body;
                        // StartSubItem limits the nested Read to this field's length. That makes
                        // the nested loop's ReadFieldHeader return 0 at the sub-message's end, and
                        // EndSubItem then resumes the outer message.
                        var token = ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        // A null result leaves the existing Body unchanged rather than clearing
                        // it.
                        if(newValue != null) {
                            instance.Body = newValue;
                        }
                    }
                    break;
                }
                case 2:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        // Same merge pattern as the body. An error and a body in one message both
                        // end up set, because neither case clears the other.
                        Catapult.Protocol.Internal.ErrorDescription oldValue = instance.Error;
                        var token = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if(newValue != null) {
                            instance.Error = newValue;
                        }
                    }
                    break;
                }
                // Unknown field numbers are not treated as errors. SkipField consumes the payload
                // according to the field's wire type, so the next header is read from the right
                // position. The wrapper is still created here.
                default:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    reader.SkipField();
                    break;
                }
            }
        }
        // Reached only when no field arrived and no instance was supplied, for example a
        // zero-length sub-message. The method therefore never returns null.
        if(instance == null) {
            instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>));
            ProtoReader.NoteObject(instance, reader);
        }
        #endregion
        return instance;
    }

    /// <summary>
    /// Uses the same encoding as the other wrapper writers, with the body as a lower-costume-piece
    /// payload in field 1. The order is body first, error second, and a null instance throws when
    /// Body is read.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto> instance, ProtoWriter writer) {
        #region Write Protobuf
        FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto body;
        body = instance.Body;
        if(body != null) {
            // Field 1 uses wire type String, which protobuf-net uses for length-delimited data
            // such as nested messages.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error;
        error = instance.Error;
        if(error != null) {
            // The error's sub-message goes through the ErrorDescription Write overload, the same
            // one used by every wrapper writer in this class.
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        #endregion
    }
    /// <summary>
    /// Rebuilds a lower-costume-piece result from the current message or sub-item, merging into
    /// instance when one is given.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto> instance, ProtoReader reader) {
        #region Read ProtoBuf
        while(reader.ReadFieldHeader() > 0) {
            switch(reader.FieldNumber) {
                case 1:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        // The nested Read receives the old body and may return it updated. Only a
                        // non-null return replaces Body.
                        FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto oldValue = instance.Body;
                        var token = ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if(newValue != null) {
                            instance.Body = newValue;
                        }
                    }
                    break;
                }
                case 2:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        // A later error field merges into any ErrorDescription already present.
                        Catapult.Protocol.Internal.ErrorDescription oldValue = instance.Error;
                        var token = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if(newValue != null) {
                            instance.Error = newValue;
                        }
                    }
                    break;
                }
                default:{
                    // Skipping still materializes the wrapper, so a message holding only unknown
                    // fields yields an empty, non-null result.
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    reader.SkipField();
                    break;
                }
            }
        }
        // Handles a message with no fields at all.
        if(instance == null) {
            instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>));
            ProtoReader.NoteObject(instance, reader);
        }
        #endregion
        return instance;
    }

    /// <summary>
    /// Writes a monolithic-costume result. Field 1 holds the body sub-message and field 2 the error
    /// sub-message, and either is left out when null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto> instance, ProtoWriter writer) {
        #region Write Protobuf
        FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto body;
        body = instance.Body;
        if(body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // Each StartSubItem here is matched by exactly one EndSubItem with the same token. An
            // unmatched pair would leave the nested length unfinished.
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error;
        error = instance.Error;
        if(error != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        #endregion
    }
    /// <summary>
    /// Reads a monolithic-costume result. Fields may arrive in any order, and an absent field
    /// leaves the corresponding member at its prior or default value.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto> instance, ProtoReader reader) {
        #region Read ProtoBuf
        while(reader.ReadFieldHeader() > 0) {
            switch(reader.FieldNumber) {
                case 1:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        // On a wrapper just created by GetUninitializedObject, Body's backing
                        // state holds its default, so the nested Read starts from an empty value.
                        FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto oldValue = instance.Body;
                        var token = ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        // Assignment happens only for a non-null result, so a nested Read that
                        // yields null keeps the previous body.
                        if(newValue != null) {
                            instance.Body = newValue;
                        }
                    }
                    break;
                }
                case 2:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        Catapult.Protocol.Internal.ErrorDescription oldValue = instance.Error;
                        var token = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if(newValue != null) {
                            instance.Error = newValue;
                        }
                    }
                    break;
                }
                default:{
                    // Tolerates fields added by newer message versions by skipping their bytes.
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    reader.SkipField();
                    break;
                }
            }
        }
        if(instance == null) {
            instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>));
            ProtoReader.NoteObject(instance, reader);
        }
        #endregion
        return instance;
    }

    /// <summary>
    /// Writes a nameplate result. The body header is 0x0A and the error header is 0x12, each
    /// followed by a length prefix and the nested bytes.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto> instance, ProtoWriter writer) {
        #region Write Protobuf
        FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto body;
        body = instance.Body;
        if(body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error;
        error = instance.Error;
        if(error != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        #endregion
    }
    /// <summary>
    /// Reads a nameplate result by merging fields 1 and 2 into the wrapper, creating it only when
    /// needed.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto> instance, ProtoReader reader) {
        #region Read ProtoBuf
        while(reader.ReadFieldHeader() > 0) {
            switch(reader.FieldNumber) {
                case 1:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto oldValue = instance.Body;
                        // The nested Read for the nameplate type is confined to this sub-item's
                        // bytes by the token. It must be closed before the outer loop reads its
                        // next header.
                        var token = ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if(newValue != null) {
                            instance.Body = newValue;
                        }
                    }
                    break;
                }
                case 2:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        // The existing error, possibly null, is handed to the nested reader as the
                        // merge target.
                        Catapult.Protocol.Internal.ErrorDescription oldValue = instance.Error;
                        var token = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if(newValue != null) {
                            instance.Error = newValue;
                        }
                    }
                    break;
                }
                default:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    reader.SkipField();
                    break;
                }
            }
        }
        // Ensures callers get an object even for zero input bytes.
        if(instance == null) {
            instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>));
            ProtoReader.NoteObject(instance, reader);
        }
        #endregion
        return instance;
    }

    /// <summary>
    /// Writes a nickname result. Encoding an empty wrapper produces zero bytes, which the matching
    /// Read turns back into a wrapper whose members are both at their defaults.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto> instance, ProtoWriter writer) {
        #region Write Protobuf
        FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto body;
        body = instance.Body;
        if(body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error;
        error = instance.Error;
        if(error != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        #endregion
    }
    /// <summary>
    /// Reads a nickname result, returning the supplied instance when given or a freshly created one
    /// otherwise.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto> instance, ProtoReader reader) {
        #region Read ProtoBuf
        while(reader.ReadFieldHeader() > 0) {
            switch(reader.FieldNumber) {
                case 1:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto oldValue = instance.Body;
                        var token = ProtoReader.StartSubItem(reader);
                        // The nickname payload is decoded by the overload for its type, which
                        // receives the current body as its merge target.
                        FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if(newValue != null) {
                            instance.Body = newValue;
                        }
                    }
                    break;
                }
                case 2:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        Catapult.Protocol.Internal.ErrorDescription oldValue = instance.Error;
                        var token = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if(newValue != null) {
                            instance.Error = newValue;
                        }
                    }
                    break;
                }
                default:{
                    // Any field other than 1 or 2 is discarded without changing the wrapper's
                    // members.
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    reader.SkipField();
                    break;
                }
            }
        }
        if(instance == null) {
            instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>));
            ProtoReader.NoteObject(instance, reader);
        }
        #endregion
        return instance;
    }

    /// <summary>
    /// Writes a result whose body is a pattern payload, using the same two-field layout. The body
    /// is field 1 and the error field 2.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> instance, ProtoWriter writer) {
        #region Write Protobuf
        FallGuys.Player.Protocol.Client.Cosmetics.PatternDto body;
        body = instance.Body;
        if(body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            // Dispatches on the static type PatternDto to that type's Write overload.
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error;
        error = instance.Error;
        if(error != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        #endregion
    }
    /// <summary>
    /// Reads a result whose body is an items-left-to-grant payload, using the same two-field
    /// layout: the body in field 1, the error in field 2, and unknown fields skipped.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto> instance, ProtoReader reader) {
        #region Read ProtoBuf
        while(reader.ReadFieldHeader() > 0) {
            switch(reader.FieldNumber) {
                case 1:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        // Reads the existing body as the merge target. The nested Read for this
                        // payload type fills it in or creates one.
                        FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto oldValue = instance.Body;
                        var token = ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if(newValue != null) {
                            instance.Body = newValue;
                        }
                    }
                    break;
                }
                case 2:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    {
                        Catapult.Protocol.Internal.ErrorDescription oldValue = instance.Error;
                        var token = ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription newValue = Read(oldValue, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if(newValue != null) {
                            // Only a non-null decoded error overwrites the Error member.
                            instance.Error = newValue;
                        }
                    }
                    break;
                }
                default:{
                    if(instance == null) {
                        instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>));
                        ProtoReader.NoteObject(instance, reader);
                    }
                    reader.SkipField();
                    break;
                }
            }
        }
        // The final guard produces an empty wrapper when the loop saw no fields and no instance
        // was passed in.
        if(instance == null) {
            instance = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>));
            ProtoReader.NoteObject(instance, reader);
        }
        #endregion
        return instance;
    }
}
