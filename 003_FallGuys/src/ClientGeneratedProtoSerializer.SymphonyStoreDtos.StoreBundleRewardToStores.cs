/*
 * Converts the store DTOs and their Message<T> wrappers to and from protobuf with protobuf-net's
 * ProtoReader and ProtoWriter, inside the partial TypeModel class. Each Read loops over field
 * headers and creates its object on the first header it sees. It dispatches on the field number,
 * skips unknown fields, and still returns a new empty object when no fields arrive. Nested
 * messages are read and written between StartSubItem and EndSubItem around a call to the
 * same-named overload for the nested type, so the store list, store, storefront and section chain
 * runs through these overloads. Each Write first rejects subtypes, then emits only non-null
 * members.
 */
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel {
    /// <summary>
    /// Deserializes a bundle reward into value, or into a new instance when value is null. Fields
    /// present on the wire are merged into an existing instance rather than replacing it, and the
    /// result is never null.
    /// </summary>
    private static SymphonyStoreBundleRewardDto Read(SymphonyStoreBundleRewardDto value, ProtoReader reader) {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop.
        while ((field = reader.ReadFieldHeader()) > 0) {
            // The instance is created lazily on the first field. GetUninitializedObject skips
            // constructors, so constructor logic and field initializers do not run. NoteObject
            // then registers the new instance with the reader.
            if (value == null) {
                value = (SymphonyStoreBundleRewardDto)BclHelpers.GetUninitializedObject(typeof(SymphonyStoreBundleRewardDto));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
                case 1: {
                    // Items are appended to any list already on the object. For example, 2
                    // existing items plus 3 repeated field-1 entries on the wire give 5 items.
                    List<SymphonyStoreBundleItemDto> items = value.Items;
                    bool isNewList = items == null;
                    if (isNewList) {
                        items = new List<SymphonyStoreBundleItemDto>();
                    }
                    // The field number is kept so that TryReadFieldHeader can read consecutive
                    // entries of this same repeated field inside one loop.
                    int fieldNumber = reader.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // Each element is read into a fresh object (null seed), so elements are
                        // never merged with one another.
                        SymphonyStoreBundleItemDto item = Read((SymphonyStoreBundleItemDto)null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        items.Add(item);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    // The list is assigned back only when it was created here. An existing list
                    // was already filled in place.
                    if (isNewList) {
                        value.Items = items;
                    }
                    break;
                }
                default:
                    // Unknown field numbers are skipped, so payloads with extra fields still
                    // parse.
                    reader.SkipField();
                    break;
            }
        }
        // A message with no fields at all still produces an instance, so callers get an empty
        // object instead of null.
        if (value == null) {
            value = (SymphonyStoreBundleRewardDto)BclHelpers.GetUninitializedObject(typeof(SymphonyStoreBundleRewardDto));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }

    /// <summary>
    /// Writes the wrapper's body as field 1, length-delimited. The exact-type check makes any
    /// subclass of the wrapper throw instead of being serialized as the base type. A null body
    /// writes nothing.
    /// </summary>
    private static void Write(Message<SymphonyStoreBundleRewardDto> message, ProtoWriter writer) {
        if (message.GetType() != typeof(Message<SymphonyStoreBundleRewardDto>)) {
            ThrowUnexpectedSubtype(typeof(Message<SymphonyStoreBundleRewardDto>), message.GetType());
        }
        SymphonyStoreBundleRewardDto body = message.Body;
        if (body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads a wrapped bundle reward. The current Body is passed in as the seed, so a repeated
    /// field 1 merges into the same body object instead of replacing it.
    /// </summary>
    private static Message<SymphonyStoreBundleRewardDto> Read(Message<SymphonyStoreBundleRewardDto> message, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (message == null) {
                message = (Message<SymphonyStoreBundleRewardDto>)BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStoreBundleRewardDto>));
                ProtoReader.NoteObject(message, reader);
            }
            switch (field) {
                case 1: {
                    SymphonyStoreBundleRewardDto existing = message.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    SymphonyStoreBundleRewardDto body = Read(existing, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // Body is assigned only for a non-null result, which keeps an existing body
                    // untouched otherwise.
                    if (body != null) {
                        message.Body = body;
                    }
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (message == null) {
            message = (Message<SymphonyStoreBundleRewardDto>)BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStoreBundleRewardDto>));
            ProtoReader.NoteObject(message, reader);
        }
        return message;
    }

    /// <summary>
    /// Serializes a store with this layout: field 1 is Id as a string, field 2 is each storefront
    /// as a repeated sub-message, and field 3 is the targeting result. Null members are omitted,
    /// and an empty storefront list also writes nothing.
    /// </summary>
    private static void Write(SymphonyStoreDto value, ProtoWriter writer) {
        if (value.GetType() != typeof(SymphonyStoreDto)) {
            ThrowUnexpectedSubtype(typeof(SymphonyStoreDto), value.GetType());
        }
        string id = value.Id;
        if (id != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(id, writer);
        }
        // One token variable is shared by the storefront loop and the targeting result. Each
        // StartSubItem is closed by its matching EndSubItem before the token is reused.
        SubItemToken token;
        List<SymphonyStorefrontDto> storefronts = value.Storefronts;
        if (storefronts != null) {
            // Every storefront gets its own field-2 header and length prefix, which is the
            // repeated encoding that Read collects with TryReadFieldHeader.
            foreach (SymphonyStorefrontDto storefront in storefronts) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                token = ProtoWriter.StartSubItem(storefront, writer);
                Write(storefront, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        TargetingResultDto targetingResult = value.TargetingResult;
        if (targetingResult != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            token = ProtoWriter.StartSubItem(targetingResult, writer);
            Write(targetingResult, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads a store with the same field numbers that Write uses. Strings replace the current
    /// value, lists are appended to, and the targeting result is merged.
    /// </summary>
    private static SymphonyStoreDto Read(SymphonyStoreDto value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (SymphonyStoreDto)BclHelpers.GetUninitializedObject(typeof(SymphonyStoreDto));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
                case 1: {
                    string id = reader.ReadString();
                    // A null string keeps whatever Id the object already had.
                    if (id != null) {
                        value.Id = id;
                    }
                    break;
                }
                case 2: {
                    // As with bundle items, storefronts from the wire are appended after any
                    // storefronts already present.
                    List<SymphonyStorefrontDto> storefronts = value.Storefronts;
                    bool isNewList = storefronts == null;
                    if (isNewList) {
                        storefronts = new List<SymphonyStorefrontDto>();
                    }
                    int fieldNumber = reader.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        SymphonyStorefrontDto storefront = Read((SymphonyStorefrontDto)null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        storefronts.Add(storefront);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    if (isNewList) {
                        value.Storefronts = storefronts;
                    }
                    break;
                }
                case 3: {
                    // The existing targeting result is passed as the seed, so a second field-3
                    // entry updates the same object instead of creating a new one.
                    TargetingResultDto existing = value.TargetingResult;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    TargetingResultDto targetingResult = Read(existing, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (targetingResult != null) {
                        value.TargetingResult = targetingResult;
                    }
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (value == null) {
            value = (SymphonyStoreDto)BclHelpers.GetUninitializedObject(typeof(SymphonyStoreDto));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }

    /// <summary>
    /// Wraps a store as field 1, using the same exact-type rule and null handling as the bundle
    /// reward wrapper.
    /// </summary>
    private static void Write(Message<SymphonyStoreDto> message, ProtoWriter writer) {
        if (message.GetType() != typeof(Message<SymphonyStoreDto>)) {
            ThrowUnexpectedSubtype(typeof(Message<SymphonyStoreDto>), message.GetType());
        }
        SymphonyStoreDto body = message.Body;
        if (body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads a wrapped store. An existing Body is merged into, and an empty payload still returns a
    /// wrapper whose Body is unset.
    /// </summary>
    private static Message<SymphonyStoreDto> Read(Message<SymphonyStoreDto> message, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (message == null) {
                message = (Message<SymphonyStoreDto>)BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStoreDto>));
                ProtoReader.NoteObject(message, reader);
            }
            switch (field) {
                case 1: {
                    SymphonyStoreDto existing = message.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    SymphonyStoreDto body = Read(existing, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null) {
                        message.Body = body;
                    }
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (message == null) {
            message = (Message<SymphonyStoreDto>)BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStoreDto>));
            ProtoReader.NoteObject(message, reader);
        }
        return message;
    }

    /// <summary>
    /// Serializes a storefront with the same layout as a store: field 1 is Id, field 2 is repeated
    /// sections, and field 3 is the targeting result. Null members and empty lists are omitted.
    /// </summary>
    private static void Write(SymphonyStorefrontDto value, ProtoWriter writer) {
        if (value.GetType() != typeof(SymphonyStorefrontDto)) {
            ThrowUnexpectedSubtype(typeof(SymphonyStorefrontDto), value.GetType());
        }
        string id = value.Id;
        if (id != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(id, writer);
        }
        SubItemToken token;
        List<SymphonyStoreSectionDto> sections = value.Sections;
        if (sections != null) {
            foreach (SymphonyStoreSectionDto section in sections) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                token = ProtoWriter.StartSubItem(section, writer);
                Write(section, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        TargetingResultDto targetingResult = value.TargetingResult;
        if (targetingResult != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            token = ProtoWriter.StartSubItem(targetingResult, writer);
            Write(targetingResult, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads a storefront. Each section is read into a fresh object and appended to the existing
    /// Sections list, or to a new list that is assigned once the run of entries ends.
    /// </summary>
    private static SymphonyStorefrontDto Read(SymphonyStorefrontDto value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (SymphonyStorefrontDto)BclHelpers.GetUninitializedObject(typeof(SymphonyStorefrontDto));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
                case 1: {
                    string id = reader.ReadString();
                    if (id != null) {
                        value.Id = id;
                    }
                    break;
                }
                case 2: {
                    // The merge rule matches the other lists: for example, 1 existing section plus
                    // 2 on the wire leaves 3.
                    List<SymphonyStoreSectionDto> sections = value.Sections;
                    bool isNewList = sections == null;
                    if (isNewList) {
                        sections = new List<SymphonyStoreSectionDto>();
                    }
                    int fieldNumber = reader.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        SymphonyStoreSectionDto section = Read((SymphonyStoreSectionDto)null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        sections.Add(section);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    if (isNewList) {
                        value.Sections = sections;
                    }
                    break;
                }
                case 3: {
                    // The targeting result is merged into the current instance, as it is for
                    // stores.
                    TargetingResultDto existing = value.TargetingResult;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    TargetingResultDto targetingResult = Read(existing, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (targetingResult != null) {
                        value.TargetingResult = targetingResult;
                    }
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (value == null) {
            value = (SymphonyStorefrontDto)BclHelpers.GetUninitializedObject(typeof(SymphonyStorefrontDto));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }

    /// <summary>
    /// Wraps a storefront as field 1. A null body produces an empty wrapper on the wire.
    /// </summary>
    private static void Write(Message<SymphonyStorefrontDto> message, ProtoWriter writer) {
        if (message.GetType() != typeof(Message<SymphonyStorefrontDto>)) {
            ThrowUnexpectedSubtype(typeof(Message<SymphonyStorefrontDto>), message.GetType());
        }
        SymphonyStorefrontDto body = message.Body;
        if (body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads a wrapped storefront with the same lazy creation, merge and empty-payload handling as
    /// the other wrapper readers.
    /// </summary>
    private static Message<SymphonyStorefrontDto> Read(Message<SymphonyStorefrontDto> message, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (message == null) {
                message = (Message<SymphonyStorefrontDto>)BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStorefrontDto>));
                ProtoReader.NoteObject(message, reader);
            }
            switch (field) {
                case 1: {
                    SymphonyStorefrontDto existing = message.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    SymphonyStorefrontDto body = Read(existing, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null) {
                        message.Body = body;
                    }
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (message == null) {
            message = (Message<SymphonyStorefrontDto>)BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStorefrontDto>));
            ProtoReader.NoteObject(message, reader);
        }
        return message;
    }

    /// <summary>
    /// Serializes the store collection as repeated field 1, one length-delimited sub-message per
    /// store. A null or empty list writes no bytes.
    /// </summary>
    private static void Write(SymphonyStoresDto value, ProtoWriter writer) {
        if (value.GetType() != typeof(SymphonyStoresDto)) {
            ThrowUnexpectedSubtype(typeof(SymphonyStoresDto), value.GetType());
        }
        List<SymphonyStoreDto> stores = value.Stores;
        if (stores != null) {
            // Each store is written through the store overload, which emits its storefronts, and
            // those in turn emit their sections, nested inside this item's length prefix.
            foreach (SymphonyStoreDto store in stores) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(store, writer);
                Write(store, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
}
