/*
 * Converts the targeting data objects, and the generic Catapult envelopes that carry them, to and
 * from the protobuf wire format using protobuf-net's low-level ProtoWriter and ProtoReader. Each
 * Write emits an object's populated members as numbered fields, and each Read rebuilds the object
 * from those fields. Objects nest as length-prefixed sub-items. A Message envelope wraps its Body
 * in field 1, TargetingResultsDto holds a list of TargetingResultDto, and a TargetingResultDto
 * carries an AvailabilityWindowDto. Each Write and Read pair must agree on field numbers and wire
 * types, or round-trips lose data.
 */
using Catapult.Protocol.Internal;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Writes a Message envelope as a single field: the AvailabilityWindowDto body, encoded as a
    /// length-prefixed sub-message under field number 1.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> message, ProtoBuf.ProtoWriter writer)
    {
        // Only the exact envelope type is accepted; a derived type throws, because a derived type
        // could add members that this field layout would silently drop.
        if (message.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>))
        {
          ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>), message.GetType());
        }
        FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto body = message.Body;
        // A null body writes no field at all, so an empty envelope encodes as zero bytes and reads
        // back with Body left unset.
        if (body != null)
        {
          // The order is header, StartSubItem, body fields, then EndSubItem. The token ties the
          // end to its start so the writer can fill in the sub-message's length prefix.
          ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
          ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
          ClientGeneratedProtoSerializer.Write(body, writer);
          ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads fields until ReadFieldHeader returns 0 at the end of the current message or sub-item.
    /// When message is non-null, incoming fields merge into that instance instead of a new one.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> Read(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
          if (field == 1)
          {
            // The instance is created lazily on the first field, so a caller that passes an
            // existing envelope keeps it and gets it back.
            if (message == null)
            {
              // GetUninitializedObject allocates the object without running any constructor, so
              // members start at their default values rather than any constructor-set values.
              Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>));
              // NoteObject registers the new instance with the reader right after creation, before
              // any of its fields are read.
              ProtoBuf.ProtoReader.NoteObject(created, reader);
              message = created;
            }
            // The current Body is passed down, so a second field 1 in the stream merges into the
            // body read from the first one rather than replacing it.
            FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto body = message.Body;
            // StartSubItem bounds reading to the sub-message's length, so the nested Read sees the
            // end of its data there. EndSubItem then returns the reader to the outer message.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
            FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto result = ClientGeneratedProtoSerializer.Read(body, reader);
            ProtoBuf.ProtoReader.EndSubItem(token, reader);
            // Only a non-null result is assigned, so Body is never overwritten with null by this
            // path.
            if (result != null)
            {
              message.Body = result;
            }
            continue;
          }
          // An unrecognised field still forces the envelope to exist before SkipField discards the
          // field's value, so unknown data is dropped without failing.
          if (message == null)
          {
            Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            message = created;
          }
          reader.SkipField();
        }
        // On input with no fields at all, a fresh empty envelope is still returned, so this method
        // never returns null.
        if (message == null)
        {
          Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>));
          ProtoBuf.ProtoReader.NoteObject(created, reader);
          message = created;
        }
        return message;
    }
    
    /// <summary>
    /// Writes ContentIds as a repeated string field 1. A null list writes nothing, and an empty
    /// list also writes nothing, so both read back the same way.
    /// </summary>
    private static void Write(FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand command, ProtoBuf.ProtoWriter writer)
    {
        if (command.GetType() != typeof(FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand))
        {
          ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand), command.GetType());
        }
        System.Collections.Generic.List<string> contentIds = command.ContentIds;
        if (contentIds != null)
        {
          // Each element gets its own field header (unpacked encoding). Three ids therefore
          // produce three separate field-1 entries, in list order.
          foreach (string contentId in contentIds)
          {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(contentId, writer);
          }
        }
    }
    /// <summary>
    /// Rebuilds the command, appending every field-1 string to ContentIds and skipping every other
    /// field.
    /// </summary>
    private static FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand Read(FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand command, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
          if (field == 1)
          {
            if (command == null)
            {
              FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand created = (FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand));
              ProtoBuf.ProtoReader.NoteObject(created, reader);
              command = created;
            }
            // The list held on entry is remembered so that, after reading, the code can tell
            // whether it had to create a new list that the command doesn't yet hold.
            System.Collections.Generic.List<string> list = command.ContentIds;
            System.Collections.Generic.List<string> original = list;
            if (list == null)
            {
              list = new System.Collections.Generic.List<string>();
            }
            // The header for this field has already been consumed by the outer loop, so the
            // do-while reads one value first and then checks for more.
            int fieldNumber = reader.FieldNumber;
            // TryReadFieldHeader consumes the next header only when it carries the same field
            // number. This lets a run of adjacent entries be read in one pass, and any other
            // header is left for the outer loop.
            do
            {
              list.Add(reader.ReadString());
            }
            while (reader.TryReadFieldHeader(fieldNumber));
            // Assignment is needed only when a new list was created. Example: ContentIds is null
            // and two entries arrive, so original is null, list is new, and the two differ. List
            // gets assigned, holding 2 items. If ContentIds already held 1 item, the two are
            // appended to that same list, and the reference check skips the assignment.
            original = (object)original == (object)list ? null : list;
            if (original != null)
            {
              // After this assignment, a later non-adjacent field-1 entry finds this list on the
              // command and keeps appending to it.
              command.ContentIds = original;
            }
            continue;
          }
          if (command == null)
          {
            FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand created = (FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            command = created;
          }
          reader.SkipField();
        }
        if (command == null)
        {
          FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand created = (FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand));
          ProtoBuf.ProtoReader.NoteObject(created, reader);
          command = created;
        }
        return command;
    }
    
    /// <summary>
    /// Writes a Message envelope around a ResolveTargetedItemsCommand in the same way as the
    /// AvailabilityWindowDto envelope: exact-type check, then the non-null body as sub-message
    /// field 1.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> message, ProtoBuf.ProtoWriter writer)
    {
        if (message.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>))
        {
          ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>), message.GetType());
        }
        FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand body = message.Body;
        if (body != null)
        {
          ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
          ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
          ClientGeneratedProtoSerializer.Write(body, writer);
          ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads that envelope, merging field 1 into the existing Body through the command reader
    /// above. That reader always returns an instance, so Body is always set once field 1 appears.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> Read(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
          if (field == 1)
          {
            if (message == null)
            {
              Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>));
              ProtoBuf.ProtoReader.NoteObject(created, reader);
              message = created;
            }
            FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand body = message.Body;
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
            FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand result = ClientGeneratedProtoSerializer.Read(body, reader);
            ProtoBuf.ProtoReader.EndSubItem(token, reader);
            if (result != null)
            {
              message.Body = result;
            }
            continue;
          }
          if (message == null)
          {
            Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            message = created;
          }
          reader.SkipField();
        }
        if (message == null)
        {
          Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>));
          ProtoBuf.ProtoReader.NoteObject(created, reader);
          message = created;
        }
        return message;
    }
    
    /// <summary>
    /// Field layout: 1 = ContentReference (string), 2 = IsTargetMet and 3 = IsCacheable (varint
    /// booleans), 4 = AvailabilityWindow (sub-message).
    /// </summary>
    private static void Write(FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto result, ProtoBuf.ProtoWriter writer)
    {
        if (result.GetType() != typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto))
        {
          ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto), result.GetType());
        }
        string contentReference = result.ContentReference;
        // A null ContentReference is omitted, so it reads back as the default left by
        // GetUninitializedObject.
        if (contentReference != null)
        {
          ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
          ProtoBuf.ProtoWriter.WriteString(contentReference, writer);
        }
        // The two booleans are written unconditionally, so even false values occupy a header and a
        // one-byte varint each.
        bool isTargetMet = result.IsTargetMet;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteBoolean(isTargetMet, writer);
        bool isCacheable = result.IsCacheable;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteBoolean(isCacheable, writer);
        FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto availabilityWindow = result.AvailabilityWindow;
        // A null AvailabilityWindow is omitted. Otherwise it is nested the same way as an envelope
        // body, using the AvailabilityWindowDto writer.
        if (availabilityWindow != null)
        {
          ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
          ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(availabilityWindow, writer);
          ClientGeneratedProtoSerializer.Write(availabilityWindow, writer);
          ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads fields in any order and in any number. A repeated scalar field overwrites the earlier
    /// value, while a repeated field 4 merges into the existing window.
    /// </summary>
    private static FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto Read(FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto result, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
          if (field == 1)
          {
            if (result == null)
            {
              FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto created = (FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto));
              ProtoBuf.ProtoReader.NoteObject(created, reader);
              result = created;
            }
            string contentReference = reader.ReadString();
            // A null string is never assigned, so an earlier ContentReference stays in place in
            // that case.
            if (contentReference != null)
            {
              result.ContentReference = contentReference;
            }
            continue;
          }
          // The same local is reused for both boolean fields; it carries no value between
          // iterations.
          bool boolValue;
          if (field == 2)
          {
            if (result == null)
            {
              FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto created = (FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto));
              ProtoBuf.ProtoReader.NoteObject(created, reader);
              result = created;
            }
            // A field missing from the stream leaves its boolean at the default false of the
            // uninitialized object.
            boolValue = reader.ReadBoolean();
            result.IsTargetMet = boolValue;
            continue;
          }
          if (field == 3)
          {
            if (result == null)
            {
              FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto created = (FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto));
              ProtoBuf.ProtoReader.NoteObject(created, reader);
              result = created;
            }
            boolValue = reader.ReadBoolean();
            result.IsCacheable = boolValue;
            continue;
          }
          if (field == 4)
          {
            if (result == null)
            {
              FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto created = (FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto));
              ProtoBuf.ProtoReader.NoteObject(created, reader);
              result = created;
            }
            // The existing window is handed to the nested Read so its members merge, instead of a
            // new window being built from scratch.
            FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto existing = result.AvailabilityWindow;
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
            FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto availabilityWindow = ClientGeneratedProtoSerializer.Read(existing, reader);
            ProtoBuf.ProtoReader.EndSubItem(token, reader);
            // Only a non-null window replaces the current one.
            if (availabilityWindow != null)
            {
              result.AvailabilityWindow = availabilityWindow;
            }
            continue;
          }
          // Unknown field numbers are skipped after the instance is ensured, so extra fields don't
          // stop reading the known fields.
          if (result == null)
          {
            FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto created = (FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            result = created;
          }
          reader.SkipField();
        }
        // Empty input yields a TargetingResultDto with every member at its default, never null.
        if (result == null)
        {
          FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto created = (FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto));
          ProtoBuf.ProtoReader.NoteObject(created, reader);
          result = created;
        }
        return result;
    }
    
    /// <summary>
    /// Wraps a TargetingResultDto body as sub-message field 1 of its envelope, skipping it when
    /// null, after the same exact-type check as the other envelopes.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> message, ProtoBuf.ProtoWriter writer)
    {
        if (message.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>))
        {
          ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>), message.GetType());
        }
        FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto body = message.Body;
        if (body != null)
        {
          ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
          ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
          ClientGeneratedProtoSerializer.Write(body, writer);
          ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads that envelope, merging into any existing Body. Because the TargetingResultDto reader
    /// never returns null, field 1 always leaves Body set.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> Read(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
          if (field == 1)
          {
            if (message == null)
            {
              Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>));
              ProtoBuf.ProtoReader.NoteObject(created, reader);
              message = created;
            }
            FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto body = message.Body;
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
            FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto result = ClientGeneratedProtoSerializer.Read(body, reader);
            ProtoBuf.ProtoReader.EndSubItem(token, reader);
            if (result != null)
            {
              message.Body = result;
            }
            continue;
          }
          if (message == null)
          {
            Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            message = created;
          }
          reader.SkipField();
        }
        if (message == null)
        {
          Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>));
          ProtoBuf.ProtoReader.NoteObject(created, reader);
          message = created;
        }
        return message;
    }
    
    /// <summary>
    /// Writes TargetingResults as repeated field 1, each element a separate length-prefixed
    /// TargetingResultDto sub-message. A null list writes nothing.
    /// </summary>
    private static void Write(FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto results, ProtoBuf.ProtoWriter writer)
    {
        if (results.GetType() != typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto))
        {
          ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto), results.GetType());
        }
        System.Collections.Generic.List<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> targetingResults = results.TargetingResults;
        if (targetingResults != null)
        {
          // Element order in the list is the order on the wire, and the reader appends in that
          // same order, so order survives a round-trip.
          foreach (FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto item in targetingResults)
          {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            ClientGeneratedProtoSerializer.Write(item, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
          }
        }
    }
    /// <summary>
    /// Rebuilds the results container, appending every field-1 element to TargetingResults.
    /// </summary>
    private static FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto Read(FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto results, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
          if (field == 1)
          {
            if (results == null)
            {
              FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto created = (FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto));
              ProtoBuf.ProtoReader.NoteObject(created, reader);
              results = created;
            }
            System.Collections.Generic.List<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> list = results.TargetingResults;
            System.Collections.Generic.List<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> original = list;
            if (list == null)
            {
              list = new System.Collections.Generic.List<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>();
            }
            int fieldNumber = reader.FieldNumber;
            do
            {
              ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
              // Null is passed so that each element becomes a fresh object. Incoming elements
              // never merge into items already in the list; they are only appended after them.
              FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto item = ClientGeneratedProtoSerializer.Read((FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto)null, reader);
              ProtoBuf.ProtoReader.EndSubItem(token, reader);
              // Each read element is non-null, because the element reader creates an instance even
              // for an empty sub-message. An empty entry on the wire therefore still adds one
              // default item.
              list.Add(item);
            }
            while (reader.TryReadFieldHeader(fieldNumber));
            // The same reference check as for ContentIds applies: the list is assigned only when
            // it was newly created. Example: TargetingResults is null and two elements arrive, so
            // the new list with 2 items is stored.
            original = (object)original == (object)list ? null : list;
            if (original != null)
            {
              results.TargetingResults = original;
            }
            continue;
          }
          if (results == null)
          {
            FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto created = (FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            results = created;
          }
          reader.SkipField();
        }
        if (results == null)
        {
          FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto created = (FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto));
          ProtoBuf.ProtoReader.NoteObject(created, reader);
          results = created;
        }
        return results;
    }
    
    /// <summary>
    /// Wraps a TargetingResultsDto body as sub-message field 1, using the same exact-type check and
    /// null-body rule as the other envelopes.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> message, ProtoBuf.ProtoWriter writer)
    {
        if (message.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>))
        {
          ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>), message.GetType());
        }
        FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto body = message.Body;
        if (body != null)
        {
          ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
          ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
          ClientGeneratedProtoSerializer.Write(body, writer);
          ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads that envelope, merging repeated field-1 sub-messages into the existing Body. In that
    /// case, later elements append to the body's list.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> Read(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
          if (field == 1)
          {
            if (message == null)
            {
              Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>));
              ProtoBuf.ProtoReader.NoteObject(created, reader);
              message = created;
            }
            FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto body = message.Body;
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
            FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto result = ClientGeneratedProtoSerializer.Read(body, reader);
            ProtoBuf.ProtoReader.EndSubItem(token, reader);
            if (result != null)
            {
              message.Body = result;
            }
            continue;
          }
          if (message == null)
          {
            Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            message = created;
          }
          reader.SkipField();
        }
        if (message == null)
        {
          Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> created = (Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>));
          ProtoBuf.ProtoReader.NoteObject(created, reader);
          message = created;
        }
        return message;
    }
    
    /// <summary>
    /// Writes a Result with two independent optional fields: the AvailabilityWindowDto body as
    /// field 1 and the ErrorDescription as field 2. Unlike the Message writers above, there is no
    /// exact-type check before writing.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> result, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto body = result.Body;
        if (body != null)
        {
          ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
          ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
          ClientGeneratedProtoSerializer.Write(body, writer);
          ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // Error is written regardless of whether a body was written. If both are set, both fields
        // appear, body first and then error. If both are null, nothing is written.
        ErrorDescription error = result.Error;
        if (error != null)
        {
          ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
          ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
          ClientGeneratedProtoSerializer.Write(error, writer);
          ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    
}
