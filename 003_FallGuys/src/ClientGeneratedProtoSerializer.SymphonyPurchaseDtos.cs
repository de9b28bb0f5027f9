/*
 * Encodes and decodes the purchase DTO family and its Catapult.Protocol.Message<T> envelopes with
 * protobuf-net's ProtoReader and ProtoWriter. The PurchaseDto reader handles the base type,
 * reading field 1 as a quantity. It also picks the concrete subtype from the field number of a
 * nested sub-message and then hands that nested payload to the subtype's own reader. Each envelope
 * keeps its body at field 1 as a length-delimited sub-item and sends it through the PurchaseDto
 * reader or writer, so subtype selection happens in one place. Readers create objects only when
 * first needed, without running constructors, and never return null.
 */
using ProtoBuf.Meta;

using global::FallGuys.Common.Targeting.Protocol.Client;

using global::FallGuys.Gateway.Protocol.Client;

using global::FallGuys.Lobby.Protocol;

using global::FallGuys.Lobby.Protocol.Client;

using global::FallGuys.Lobby.Protocol.Common;

using global::FallGuys.Match.Protocol;

using global::FallGuys.Match.Protocol.Client;

using global::FallGuys.Player.Protocol;

using global::FallGuys.Player.Protocol.Client;

using global::FallGuys.Store.Protocol.Client;

using global::FallGuys.Store.Protocol.Client.Dtos;

using global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;















using global::FallGuys.Store.Protocol.Client.Commands.Retrieve;


using global::FallGuys.Store.Protocol.Client.Commands.Purchase;

using global::Catapult.Modules.Items.Protocol;

using global::Catapult.Protocol;

using global::Catapult.Services.Gateway.Protocol.Client;

using global::Catapult.Services.Login.Protocol.Client;

using global::ProtoBuf;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Decodes a PurchaseDto or one of its subtypes, merging into value when one is passed in.
    /// Envelope readers and the nested sub-item paths both call it. For example, a stream holding
    /// field 1 = 3 and then field 99193983 first yields a base PurchaseDto with PurchaseQuantity 3.
    /// That object is then upgraded to an ItemPurchaseDto that keeps the quantity and has its Item
    /// read from the nested bytes.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto Read(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto value, ProtoBuf.ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, so the loop
        // stops at the caller's sub-item boundary and not at the end of the whole stream.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                // Field 1 is the base quantity. It can arrive before a subtype field, so the
                // object built here may be replaced by a subtype instance later in the loop.
                case 1:
                    if (value == null)
                    {
                        // GetUninitializedObject skips constructors and field initializers, so
                        // every member starts at its default until a field sets it. The new
                        // instance is registered with the reader right after creation.
                        FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The value is read as a plain 32-bit integer and wrapped as int?. If field 1
                    // appears several times, the last occurrence wins.
                    int? purchaseQuantity = new int?(reader.ReadInt32());
                    value.PurchaseQuantity = purchaseQuantity;
                    break;
                // This field number marks the IapPurchaseDto subtype. Its payload is a nested
                // sub-message that holds the subtype's own fields.
                case 44846943:
                    // An existing object of another type, such as a base PurchaseDto built by
                    // field 1, cannot hold subtype data, so a replacement is needed. When value is
                    // null, no replacement is made here, and the nested reader receives null and
                    // creates the instance itself.
                    if (value != null && !((object)value is FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto))
                    {
                        FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto iapInstance = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto));
                        ProtoBuf.ProtoReader.NoteObject(iapInstance, reader);
                        // Merge copies the state already read, such as PurchaseQuantity, from the
                        // old object into the new subtype instance, so fields seen before the
                        // subtype marker are kept.
                        value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)ProtoBuf.ProtoReader.Merge(reader, value, iapInstance);
                    }
                    // This cast always succeeds: value is now null, an IapPurchaseDto, or the
                    // merged replacement.
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto protoBase1 = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto)(object)value;
                    // StartSubItem and EndSubItem must wrap the nested read. They bound the reader
                    // to the sub-message's length, so its fields are not taken as fields of the
                    // outer PurchaseDto.
                    SubItemToken token1 = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto iapPurchaseDto = Read(protoBase1, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token1, reader);
                    // The subtype instance becomes the result, so later fields, including a
                    // repeated field 1, land on it.
                    value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)iapPurchaseDto;
                    break;
                // Field number for the NoPaymentDto subtype. The handling matches the
                // IapPurchaseDto case: replace and merge if needed, then read the nested
                // sub-message.
                case 78825893:
                    if (value != null && !((object)value is FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto))
                    {
                        FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto noPaymentInstance = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto));
                        ProtoBuf.ProtoReader.NoteObject(noPaymentInstance, reader);
                        value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)ProtoBuf.ProtoReader.Merge(reader, value, noPaymentInstance);
                    }
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto protoBase2 = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto)(object)value;
                    SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto noPaymentDto = Read(protoBase2, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token2, reader);
                    value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)noPaymentDto;
                    break;
                // Field number for the ItemPurchaseDto subtype. If a second, different subtype
                // field follows, the current subtype object is merged again into the newer type.
                case 99193983:
                    if (value != null && !((object)value is FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto))
                    {
                        FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto itemPurchaseInstance = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto));
                        ProtoBuf.ProtoReader.NoteObject(itemPurchaseInstance, reader);
                        value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)ProtoBuf.ProtoReader.Merge(reader, value, itemPurchaseInstance);
                    }
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto protoBase3 = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto)(object)value;
                    SubItemToken token3 = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto itemPurchaseDto = Read(protoBase3, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token3, reader);
                    value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)itemPurchaseDto;
                    break;
                // Unknown field numbers still force an object to exist, so a payload made only of
                // unrecognised fields decodes to an empty PurchaseDto and not to null.
                default:
                    if (value == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // SkipField consumes the unknown field's payload according to its wire type,
                    // so the next header read starts at the right position.
                    reader.SkipField();
                    continue;
            }
        }
        // Reached when the payload has no fields at all, for example a zero-length sub-item. The
        // caller still gets a fresh base PurchaseDto.
        if (value == null)
        {
            FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Encodes an envelope whose body is an IapPurchaseDto. A null body writes nothing, and the
    /// reader on the other side then returns an envelope with a null Body.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto> value, ProtoBuf.ProtoWriter writer)
    {
        // The match must be exact: an instance of any derived envelope type throws instead of
        // being written with this layout.
        if (value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>), value.GetType());
        FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto body = value.Body;
        if (body == null)
            return;
        // WireType.String marks a length-delimited field here. The sub-item token lets the writer
        // fill in the body's byte length once it has been written.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
        // The body goes through the base PurchaseDto writer overload, mirroring the reader, which
        // decodes the body through the PurchaseDto reader.
        Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)body, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Decodes an envelope whose body is an IapPurchaseDto. The body is decoded through the
    /// PurchaseDto reader, so the nested bytes must carry the IapPurchaseDto subtype field.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto> value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The existing body is passed on so that a repeated field 1 merges into it
                    // instead of starting over.
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto protoBase1 = value.Body;
                    SubItemToken token1 = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // If the nested payload selects a different subtype, or only base fields, this
                    // cast to IapPurchaseDto throws InvalidCastException.
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto iapPurchaseDto = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto)Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)protoBase1, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token1, reader);
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto iapPurchaseDto1 = iapPurchaseDto;
                    // The decoded body replaces the envelope's Body only when the nested reader
                    // produced an object.
                    if (iapPurchaseDto1 != null)
                    {
                        value.Body = iapPurchaseDto1;
                        continue;
                    }
                    continue;
                // Unknown envelope fields are skipped, but the envelope is still created so the
                // result is non-null.
                default:
                    if (value == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                    continue;
            }
        }
        // An empty envelope payload yields an envelope whose Body keeps its default value.
        if (value == null)
        {
            Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Encodes an ItemPurchaseDto's own fields: only Item, at field 1. The base quantity is not
    /// written here.
    /// </summary>
    private static void Write(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto value, ProtoBuf.ProtoWriter writer)
    {
        // The match must be exact, so any type derived from ItemPurchaseDto is rejected instead of
        // losing its extra data.
        if (value.GetType() != typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto), value.GetType());
        FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto itemPaymentLineDto = value.Item;
        // A null Item leaves the sub-message empty. Reading it back gives an ItemPurchaseDto whose
        // Item is unset.
        if (itemPaymentLineDto == null)
            return;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(itemPaymentLineDto, writer);
        // The ItemPaymentLineDto writer overload encodes the line's contents inside the
        // length-delimited frame opened just before it.
        Write(itemPaymentLineDto, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Decodes only the ItemPurchaseDto's own fields. The PurchaseDto reader calls it inside the
    /// subtype's sub-item, after any needed base-to-subtype merge.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto Read(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The current Item is passed in, so several field 1 occurrences merge into one
                    // payment line instead of the last one replacing the earlier ones.
                    FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto itemPaymentLineDto1 = value.Item;
                    SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto itemPaymentLineDto2 = Read(itemPaymentLineDto1, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto itemPaymentLineDto3 = itemPaymentLineDto2;
                    // Item is overwritten only when the nested reader returned an object.
                    if (itemPaymentLineDto3 != null)
                    {
                        value.Item = itemPaymentLineDto3;
                        continue;
                    }
                    continue;
                // Unknown fields inside the subtype sub-message are skipped here, without reaching
                // the base PurchaseDto reader.
                default:
                    if (value == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                    continue;
            }
        }
        // A zero-length subtype payload still yields an ItemPurchaseDto, so the subtype itself is
        // kept even without any fields.
        if (value == null)
        {
            FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Encodes an envelope whose body is an ItemPurchaseDto. It follows the same field-1 framing as
    /// the IapPurchaseDto envelope writer, and a null body writes nothing.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto> value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>), value.GetType());
        FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto body = value.Body;
        if (body == null)
            return;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
        Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)body, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Decodes an envelope whose body is an ItemPurchaseDto, using the same steps as the
    /// IapPurchaseDto envelope reader.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto> value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto protoBase1 = value.Body;
                    SubItemToken token1 = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The cast requires the nested payload to decode as an ItemPurchaseDto. A body
                    // decoded as another subtype, or as a plain PurchaseDto, throws
                    // InvalidCastException.
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto itemPurchaseDto = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto)Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)protoBase1, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token1, reader);
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto itemPurchaseDto1 = itemPurchaseDto;
                    if (itemPurchaseDto1 != null)
                    {
                        // A later field 1 has already been merged into this same body, so the
                        // assignment keeps the envelope pointing at the merged result.
                        value.Body = itemPurchaseDto1;
                        continue;
                    }
                    continue;
                default:
                    if (value == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                    continue;
            }
        }
        // An envelope with no fields still comes back as an object, with Body left at its default.
        if (value == null)
        {
            Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// NoPaymentDto has no fields of its own, so after the exact-type check nothing is written and
    /// its sub-message stays empty.
    /// </summary>
    private static void Write(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto), value.GetType());
    }

    /// <summary>
    /// Decodes a NoPaymentDto. With no known fields, there is no switch: every field is skipped,
    /// and the only effect is making sure an instance exists.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto Read(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            // The instance is created on the first field encountered, before that field is
            // skipped.
            if (value == null)
            {
                FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            // Every field is discarded here, so data sent for this subtype under any field number
            // is lost on decode.
            reader.SkipField();
        }
        // An empty sub-message, which is what the writer produces, reaches this branch and returns
        // a fresh NoPaymentDto.
        if (value == null)
        {
            FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Encodes an envelope whose body is a NoPaymentDto. Even though the subtype has no fields, the
    /// body goes through the PurchaseDto writer, which can still carry base data such as the
    /// quantity.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto> value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>), value.GetType());
        FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto body = value.Body;
        if (body == null)
            return;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
        Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)body, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Decodes an envelope whose body is a NoPaymentDto, following the same pattern as the other
    /// typed envelope readers.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto> value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto protoBase1 = value.Body;
                    SubItemToken token1 = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The PurchaseDto reader must find the NoPaymentDto subtype field in the
                    // nested bytes. Otherwise it returns another type and this cast throws.
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto noPaymentDto = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto)Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)protoBase1, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token1, reader);
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto noPaymentDto1 = noPaymentDto;
                    if (noPaymentDto1 != null)
                    {
                        value.Body = noPaymentDto1;
                        continue;
                    }
                    continue;
                default:
                    if (value == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                    continue;
            }
        }
        // With no fields, the envelope is still created and Body stays unset.
        if (value == null)
        {
            Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Encodes an envelope typed to the base PurchaseDto. The body may be any subtype at runtime,
    /// and the PurchaseDto writer overload is used for every case.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto> value, ProtoBuf.ProtoWriter writer)
    {
        if (value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>), value.GetType());
        FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto body = value.Body;
        if (body == null)
            return;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
        // No cast is needed here: body is already statically a PurchaseDto, so the same base-type
        // overload is chosen as in the typed envelope writers.
        Write(body, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Decodes an envelope typed to the base PurchaseDto. Because there is no downcast, this is the
    /// only envelope reader here that accepts any subtype, or none, in its body.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto> value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto protoBase1 = value.Body;
                    SubItemToken token1 = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The result may be an IapPurchaseDto, NoPaymentDto, ItemPurchaseDto or plain
                    // PurchaseDto, depending on which subtype field the nested payload carried.
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto purchaseDto = Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)protoBase1, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token1, reader);
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto purchaseDto1 = purchaseDto;
                    // The result is stored back so that a repeated field 1 keeps building on the
                    // same body object.
                    if (purchaseDto1 != null)
                    {
                        value.Body = purchaseDto1;
                        continue;
                    }
                    continue;
                default:
                    if (value == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                    continue;
            }
        }
        // An empty envelope payload gives an envelope with an unset Body, not null.
        if (value == null)
        {
            Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Encodes the debug store query as two optional strings: CountryIso at field 1 and CurrencyIso
    /// at field 2. Each is written only when non-null.
    /// </summary>
    private static void Write(FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery value, ProtoBuf.ProtoWriter writer)
    {
        // The match must be exact, so a subclass of the query throws instead of being written with
        // this two-field layout.
        if (value.GetType() != typeof(FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery), value.GetType());
        string countryIso = value.CountryIso;
        // A null CountryIso omits field 1 completely. An empty string is still written as a
        // zero-length field.
        if (countryIso != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(countryIso, writer);
        }
        string currencyIso = value.CurrencyIso;
        // A null CurrencyIso ends the method early. If only CurrencyIso is set, the output holds
        // field 2 alone, and if neither is set, nothing is written.
        if (currencyIso == null)
            return;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
        ProtoBuf.ProtoWriter.WriteString(currencyIso, writer);
    }
}
