/*
 * Converts a loadout command, its message envelope and a cosmetics collection to and from the
 * protobuf wire format, using protobuf-net's low-level ProtoWriter and ProtoReader. The command's
 * eleven optional string properties map to field numbers 1 to 11. The envelope holds the command
 * as a nested, length-prefixed sub-message in field 1, and its Write and Read call the command's
 * Write and Read between StartSubItem and EndSubItem. The collection writer emits each list
 * element as a repeated nested message through the Write overload for its element type. Every
 * writer rejects subclasses of its exact type, and every reader creates its object without a
 * constructor when the first field or the end of input arrives.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;

public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Writes the command's fields in ascending number order. A null property is left out entirely,
    /// while an empty string is still written as a header followed by a zero length. For example,
    /// UpperPieceId "ab" becomes the bytes 0x0A 0x02 'a' 'b', where 0x0A is field 1 shifted left
    /// three bits and combined with wire type 2.
    /// </summary>
    private static void Write(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand obj, global::ProtoBuf.ProtoWriter writer)
    {
        // The check compares exact runtime types, so a derived instance fails here. This writer
        // only knows the eleven base properties, and serializing a subclass through it would drop
        // anything the subclass adds without any error.
        if (!global::System.Object.ReferenceEquals(obj.GetType(), typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand), obj.GetType());
            }
        {
            // Each block reads the property once into a local, so the null test and the write see
            // the same value.
            string value = obj.UpperPieceId;
            if (value != null)
                {
                    // WireType.String is protobuf's length-delimited wire type 2. WriteString
                    // follows the header with a varint byte length and the UTF-8 bytes.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(value, writer);
                }
        }
        {
            // Fields 2 to 11 repeat the same pattern with the next field number. The reader
            // matches on that number, not on where the property sits in the class, so renumbering
            // a block changes the wire format.
            string value = obj.LowerPieceId;
            if (value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(value, writer);
                }
        }
        {
            string value = obj.FaceplateId;
            if (value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(value, writer);
                }
        }
        {
            string value = obj.ColourSchemeId;
            if (value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(value, writer);
                }
        }
        {
            string value = obj.PatternId;
            if (value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(value, writer);
                }
        }
        {
            string value = obj.PunchlineId;
            if (value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(value, writer);
                }
        }
        {
            string value = obj.MonolithicCostumeId;
            if (value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(value, writer);
                }
        }
        {
            string value = obj.NameplateId;
            if (value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(value, writer);
                }
        }
        {
            string value = obj.NicknameId;
            if (value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(value, writer);
                }
        }
        {
            string value = obj.PlinthId;
            if (value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(value, writer);
                }
        }
        {
            // Field 11 encodes its header as (11 << 3) | 2 = 90, which still fits in one byte
            // because it is below 128. Field numbers from 16 upward would need two header bytes.
            string value = obj.ScreenId;
            if (value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.ProtoWriter.WriteString(value, writer);
                }
        }
    }
    /// <summary>
    /// Reads fields until ReadFieldHeader returns 0, which marks the end of the current message or
    /// of the enclosing sub-item. Fields may arrive in any order, and a repeated number overwrites
    /// the earlier value, so the last occurrence wins. When obj is passed in non-null, the incoming
    /// fields are merged onto it, and properties absent from the input keep their values.
    /// </summary>
    private static global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand Read(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand obj, global::ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        // The header value both ends the loop at 0 and selects the case, so there is exactly one
        // header read per field.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 1:
                    // The instance is created only when a field is actually seen, via
                    // GetUninitializedObject, so no constructor or field initializer runs.
                    // NoteObject then registers the new instance with the reader as the object
                    // being built.
                    if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = reader.ReadString();
                        // The null guard lets a property keep its existing value if the reader
                        // yields no string.
                        if (value != null)
                                                obj.UpperPieceId = value;
                                        }
                    break;
                case 2:
                    if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = reader.ReadString();
                        if (value != null)
                                                obj.LowerPieceId = value;
                                        }
                    break;
                case 3:
                    if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = reader.ReadString();
                        if (value != null)
                                                obj.FaceplateId = value;
                                        }
                    break;
                case 4:
                    if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = reader.ReadString();
                        if (value != null)
                                                obj.ColourSchemeId = value;
                                        }
                    break;
                case 5:
                    if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = reader.ReadString();
                        if (value != null)
                                                obj.PatternId = value;
                                        }
                    break;
                case 6:
                    if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = reader.ReadString();
                        if (value != null)
                                                obj.PunchlineId = value;
                                        }
                    break;
                case 7:
                    if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = reader.ReadString();
                        if (value != null)
                                                obj.MonolithicCostumeId = value;
                                        }
                    break;
                case 8:
                    if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = reader.ReadString();
                        if (value != null)
                                                obj.NameplateId = value;
                                        }
                    break;
                case 9:
                    if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = reader.ReadString();
                        if (value != null)
                                                obj.NicknameId = value;
                                        }
                    break;
                case 10:
                    if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = reader.ReadString();
                        if (value != null)
                                                obj.PlinthId = value;
                                        }
                    break;
                case 11:
                    if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = reader.ReadString();
                        if (value != null)
                                                obj.ScreenId = value;
                                        }
                    break;
                // Any number outside 1 to 11 is consumed by SkipField according to its wire type.
                // Unrecognised data therefore neither fails the read nor lands in a property, and
                // the object is still created first so the result is non-null.
                default:
                    if(obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    reader.SkipField();
                    break;
            }
        // With zero-length input the loop never runs, and obj stays null if none was passed in.
        // Creating it here guarantees a non-null command whose properties hold the defaults of an
        // uninitialized object.
        if (obj == null) { obj = ((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
        return obj;
    }
    
    
    /// <summary>
    /// Wraps the command as field 1 of the envelope. StartSubItem opens a length-delimited scope
    /// and EndSubItem closes it, writing the nested message's byte length. The two calls must stay
    /// paired around exactly one nested write, or the length prefix and every field after it would
    /// be wrong. A null Body writes nothing and produces an empty envelope.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand> obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (!global::System.Object.ReferenceEquals(obj.GetType(), typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>)))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>), obj.GetType());
            }
        {
            global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand value = obj.Body;
            if (value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                    var token = global::ProtoBuf.ProtoWriter.StartSubItem(value, writer);
                    // Calls the command overload above, which is chosen by the static type of
                    // value.
                    Write(value, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
        }
    }
    /// <summary>
    /// Reads the envelope, which only knows field 1; any other field is skipped. Passing the
    /// existing obj.Body into the command reader means a second field 1 merges into the same body
    /// rather than replacing it, which matches protobuf's rule for repeated embedded messages.
    /// </summary>
    private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand> obj, global::ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 1:
                    // The envelope must exist before the next line reads obj.Body, which would
                    // throw on a null obj.
                    if (obj == null) { obj = ((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    {
                                            var value = obj.Body;
                        // StartSubItem reads the length prefix and limits the nested
                        // ReadFieldHeader calls to those bytes. The command reader's loop
                        // therefore stops at the sub-message boundary instead of consuming the
                        // rest of the envelope, and EndSubItem restores the outer limit.
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand body = Read(value, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // The command reader above never returns null, because its final step
                        // creates an instance. Body is therefore set here even for an empty
                        // sub-message.
                        if (body != null)
                                                        obj.Body = body;
                    }
                    break;
                default:
                    // Unknown envelope fields still force creation of the envelope, so the result
                    // is non-null even if field 1 never appears.
                    if(obj == null) { obj = ((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
                    reader.SkipField();
                    break;
            }
        // Guarantees a non-null envelope for empty input, with Body left at its uninitialized
        // default.
        if (obj == null) { obj = ((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>))); global::ProtoBuf.ProtoReader.NoteObject(obj, reader); }
        return obj;
    }
    
    /// <summary>
    /// Writes each cosmetic list as a repeated nested message. Every element gets its own header
    /// and length prefix under the list's field number, so a list of three faceplates produces
    /// three field-3 entries in order. Null and empty lists both write nothing, so a reader cannot
    /// tell them apart.
    /// </summary>
    private static void Write(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto obj, global::ProtoBuf.ProtoWriter writer)
    {
        // The same exact-type rule as the command writer: a subclass instance throws instead of
        // being written with only the base lists.
        if (!global::System.Object.ReferenceEquals(obj.GetType(), typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto), obj.GetType());
            }
        {
            // Field numbers here differ from the command's. Lower pieces are 1 and upper pieces
            // are 2, the reverse of the command, and emotes take 6, which pushes punchlines to 7
            // and every later list up by one. Copying numbers between the two messages would send
            // data to the wrong field.
            var value = obj.LowerCostumePieces;
            if (value != null)
                {
                    // Elements go out in enumeration order, which is the order a protobuf reader
                    // will rebuild them in.
                    foreach (var item in value)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                            // Each element opens its own scope, so its length prefix covers only
                            // that element and never includes its neighbours.
                            var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                            // The nested call resolves to the Write overload for the element's
                            // static type.
                            Write(item, writer);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                }
        }
        {
            var value = obj.UpperCostumePieces;
            if (value != null)
                {
                    foreach (var item in value)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                            var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                            Write(item, writer);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                }
        }
        {
            var value = obj.Faceplates;
            if (value != null)
                {
                    foreach (var item in value)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
                            var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                            Write(item, writer);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                }
        }
        {
            var value = obj.ColourSchemes;
            if (value != null)
                {
                    foreach (var item in value)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
                            var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                            Write(item, writer);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                }
        }
        {
            var value = obj.Patterns;
            if (value != null)
                {
                    foreach (var item in value)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
                            var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                            Write(item, writer);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                }
        }
        {
            // Emotes have no matching property in the command, so this field has no counterpart
            // there.
            var value = obj.Emotes;
            if (value != null)
                {
                    foreach (var item in value)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
                            var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                            Write(item, writer);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                }
        }
        {
            var value = obj.Punchlines;
            if (value != null)
                {
                    foreach (var item in value)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
                            var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                            Write(item, writer);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                }
        }
        {
            var value = obj.MonolithicCostumes;
            if (value != null)
                {
                    foreach (var item in value)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, writer);
                            var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                            Write(item, writer);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                }
        }
        {
            var value = obj.Nameplates;
            if (value != null)
                {
                    foreach (var item in value)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, writer);
                            var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                            Write(item, writer);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                }
        }
        {
            var value = obj.Nicknames;
            if (value != null)
                {
                    foreach (var item in value)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
                            var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                            Write(item, writer);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                }
        }
        {
            // Plinths is the last list and uses field 11, which in the command carries ScreenId;
            // the collection has no screen list.
            var value = obj.Plinths;
            if (value != null)
                {
                    foreach (var item in value)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, writer);
                            var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                            Write(item, writer);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                }
        }
    }
    
}
