/*
 * Encodes and decodes protobuf-net messages for an operation-type enum and an item-change record,
 * writing fields through ProtoWriter and reading them through ProtoReader. Each Write emits
 * numbered fields in order. Each Read loops over field headers, creating the instance on the first
 * field and registering it with NoteObject before filling it. The item-change record carries an
 * item record as a length-delimited sub-item and hands it to that type's own Write and Read
 * overloads. A static type-to-key table answers the model's key lookups.
 */
#pragma warning disable CS0162
#pragma warning disable CS1591
#pragma warning disable CS1574
public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// Maps each supported type to its model key; GetKeyImpl returns -1 for any type missing from
    /// it.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<System.Type, int> knownTypes;
    /// <summary>
    /// The enum goes out as field 1, a varint holding its underlying int value.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Headers.OperationType inst, ProtoBuf.ProtoWriter writer) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32((int)inst, writer);
    }
    private static global::Catapult.Protocol.Headers.OperationType Read(global::Catapult.Protocol.Headers.OperationType instance, ProtoBuf.ProtoReader reader) {
        global::Catapult.Protocol.Headers.OperationType __result = global::Catapult.Protocol.Headers.OperationType.Request;
        // No field header is read here, and the passed instance is ignored. The Request default is
        // always overwritten by the int read from the current position.
        __result = (global::Catapult.Protocol.Headers.OperationType)reader.ReadInt32();
        return __result;
    }
    private static void Write(global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto inst, ProtoBuf.ProtoWriter writer) {
        #pragma warning restore CS0162
        #pragma warning restore CS1591
        // Only the exact type is accepted, because only its own four fields would be written and a
        // subtype's extra data would be lost silently.
        if (inst.GetType() != typeof(global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto)) { ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto), inst.GetType()); }
        global::Catapult.Modules.Items.Protocol.Dtos.ItemDto __ref__Item;
        __ref__Item = (global::Catapult.Modules.Items.Protocol.Dtos.ItemDto)inst.Item;
        // A null Item is left out of the stream entirely, so a reader keeps whatever Item its
        // instance already held.
        if (__ref__Item != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken __token_Item;
            // The token must reach EndSubItem after the nested write so the length prefix of field
            // 1 matches the bytes written; leaving it out corrupts the stream.
            __token_Item = ProtoBuf.ProtoWriter.StartSubItem(__ref__Item, writer);
            Write((global::Catapult.Modules.Items.Protocol.Dtos.ItemDto)__ref__Item, writer);
            ProtoBuf.ProtoWriter.EndSubItem(__token_Item, writer);
        }
        // Quantities are written even when zero. Under protobuf varint encoding a negative int32
        // takes ten bytes.
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32((int)inst.DesiredQty, writer);
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32((int)inst.GivenQty, writer);
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32((int)inst.QtyAfterChange, writer);
    }
    private static global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto Read(global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto instance, ProtoBuf.ProtoReader reader) {
        int field;
        // ReadFieldHeader returns 0 at the end of the message or sub-item, which ends the loop.
        while ((field = reader.ReadFieldHeader()) > 0) {
            switch (field) {
                case 1:
                {
                    // The instance is created only when it is first needed and registered at once
                    // so the reader can track it.
                    if (instance == null) {
                        instance = new global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto();
                        ProtoBuf.ProtoReader.NoteObject(instance, reader);
                    }
                    // The current Item is passed in so the nested Read can merge into it instead
                    // of replacing it.
                    global::Catapult.Modules.Items.Protocol.Dtos.ItemDto __val = instance.Item;
                    ProtoBuf.SubItemToken __tag = ProtoBuf.ProtoReader.StartSubItem(reader);
                    global::Catapult.Modules.Items.Protocol.Dtos.ItemDto __ret = Read(__val, reader);
                    ProtoBuf.ProtoReader.EndSubItem(__tag, reader);
                    global::Catapult.Modules.Items.Protocol.Dtos.ItemDto __value = __ret;
                    // If the nested read yields null, the existing Item is kept.
                    if (__value != null) {
                        instance.Item = __value;
                    }
                    break;
                }
                case 2:
                {
                    if (instance == null) {
                        instance = new global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto();
                        ProtoBuf.ProtoReader.NoteObject(instance, reader);
                    }
                    int __value = reader.ReadInt32();
                    instance.DesiredQty = __value;
                    break;
                }
                case 3:
                {
                    if (instance == null) {
                        instance = new global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto();
                        ProtoBuf.ProtoReader.NoteObject(instance, reader);
                    }
                    int __value = reader.ReadInt32();
                    instance.GivenQty = __value;
                    break;
                }
                case 4:
                {
                    if (instance == null) {
                        instance = new global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto();
                        ProtoBuf.ProtoReader.NoteObject(instance, reader);
                    }
                    int __value = reader.ReadInt32();
                    instance.QtyAfterChange = __value;
                    break;
                }
                // Unknown field numbers are consumed and discarded, so messages with extra fields
                // still decode.
                default:
                    if (instance == null) {
                        instance = new global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto();
                        ProtoBuf.ProtoReader.NoteObject(instance, reader);
                    }
                    reader.SkipField();
                    break;
            }
        }
        // An empty message still produces a fresh instance with default values, so this method
        // never returns null.
        if (instance == null) {
            instance = new global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto();
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }
    protected override int GetKeyImpl(System.Type type) {
        int key;
        // -1 tells the model that it does not handle this type.
        if (knownTypes.TryGetValue(type, out key)) return key;
        return -1;
    }
    /// <summary>
    /// Returning false means the Kind of DateTime values is not written.
    /// </summary>
    protected override bool SerializeDateTimeKind() {
        return false;
    }
}
