/*
 * Converts store purchase protocol objects to and from the protobuf wire format, with one static
 * Write and one Read overload per type, all inside a partial TypeModel. Each Message wrapper
 * carries its command or payment option as field 1, a length-prefixed sub-message, so the wrapper
 * methods frame the body with StartSubItem/EndSubItem and pass it to the body's own overload. The
 * payment option nests further, through the ItemPaymentLine overloads for its lines. Every Read
 * here creates its target only when the first field arrives, merges each field into it, skips
 * unknown field numbers, and creates an empty object if no field came, so it never returns null.
 * Every Write here accepts only the exact declared type and leaves out null references, while the
 * one value-typed field, SteamId, is written even when zero.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Reads a Message wrapping a SteamTransactionResult, merging into value when the caller passes
    /// an existing wrapper and building a new one otherwise; the result is always non-null.
    /// </summary>
    private static global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult> Read(global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>  value, global::ProtoBuf.ProtoReader source)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-message, which ends
        // the loop; any positive value is the field number that picks the case below.
        while((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        // The wrapper is made without running a constructor, so field initializers
                        // do not run either, and NoteObject registers it with the reader before
                        // its content is read. Creation waits for the first field so that a
                        // caller-supplied value is used as it is.
                        if(value == null)
                        {global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>  newObj1 = (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult> ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult> )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        // The current Body is passed in so the SteamTransactionResult overload
                        // receives the existing body to merge into. StartSubItem limits the reader
                        // to the body's length-prefixed bytes and EndSubItem restores the outer
                        // limit, so both must surround the nested Read or later headers would be
                        // read from the wrong offset. A null result leaves Body untouched.
                        global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult  body = value.Body; SubItemToken token1 = ProtoReader.StartSubItem(source); global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult readBody = Read(body, source); ProtoReader.EndSubItem(token1, source); if(readBody != null) value.Body = readBody;
                        continue;
                    }
                default:
                    {
                        if(value == null)
                        {global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>  newObj1 = (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult> ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult> )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        // An unknown field number still causes the wrapper to be created;
                        // SkipField then consumes the payload according to its wire type, so the
                        // next header is read from the right place.
                        source.SkipField(); continue;
                    }
            }
        }

        // Input with no fields at all still yields a new empty wrapper, which is why callers never
        // receive null from this method.
        if (value == null) { global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>  newObj3 = (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult> ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult> )); global::ProtoBuf.ProtoReader.NoteObject(newObj3, source);value = newObj3; }
        return value;
    }
    /// <summary>
    /// Writes nothing beyond the type check, because this command has no serialized fields; its
    /// encoded body is empty.
    /// </summary>
    private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand  value, global::ProtoBuf.ProtoWriter dest)
    {
        // Calling GetType on a null value throws, so callers must pass an instance; the exact-type
        // comparison rejects subclasses as well as unrelated types and reports them through
        // ThrowUnexpectedSubtype.
        if(value.GetType()!= typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand))
        TypeModel.ThrowUnexpectedSubtype(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand), value.GetType());
    }
    /// <summary>
    /// Skips every field, since the command has no known fields; the loop still runs so any bytes
    /// present are consumed and the reader stops at the sub-message boundary. A null value comes
    /// back as a new empty command, a non-null one comes back unchanged.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand  Read(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand  value, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    {
                        if(value == null)
                        {global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand  newObj1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        source.SkipField(); continue;
                    }
            }
        }

        if (value == null) { global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand  newObj2 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand )); global::ProtoBuf.ProtoReader.NoteObject(newObj2, source);value = newObj2; }
        return value;
    }
    /// <summary>
    /// Writes the wrapper's Body as field 1 with wire type String, the length-delimited protobuf
    /// type used for nested messages; a null Body writes nothing, so the wrapper then encodes as
    /// zero bytes.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>  value, global::ProtoBuf.ProtoWriter dest)
    {
        if(value.GetType()!= typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>))
        TypeModel.ThrowUnexpectedSubtype(typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>), value.GetType());
        {
        global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand  body = value.Body;
        if(body != null)
        {
        ProtoWriter.WriteFieldHeader( 1, WireType.String, dest);
        // StartSubItem opens a length-prefixed section that EndSubItem closes once the nested
        // Write is done, so these calls must stay in this order around the body.
        SubItemToken token = ProtoWriter.StartSubItem(body, dest);
        Write(body, dest);
        ProtoWriter.EndSubItem(token, dest);
        }}
    }
    /// <summary>
    /// Reads a wrapper around the refund command in the same way as the SteamTransactionResult
    /// wrapper: field 1 goes into Body, other fields are skipped, and an empty input yields a new
    /// wrapper.
    /// </summary>
    private static global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>  Read(global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>  value, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if(value == null)
                        {global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>  newObj1 = (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand> ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand> )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        // The command Read skips every field, so a non-null Body passed in comes
                        // back as it was, and a null Body is replaced by a new empty command;
                        // after any field 1, Body is never null.
                        global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand  body = value.Body; SubItemToken token1 = ProtoReader.StartSubItem(source); global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand readBody = Read(body, source); ProtoReader.EndSubItem(token1, source); if(readBody != null) value.Body = readBody;
                        continue;
                    }
                default:
                    {
                        if(value == null)
                        {global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>  newObj1 = (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand> ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand> )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        source.SkipField(); continue;
                    }
            }
        }

        if (value == null) { global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>  newObj3 = (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand> ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand> )); global::ProtoBuf.ProtoReader.NoteObject(newObj3, source);value = newObj3; }
        return value;
    }
    /// <summary>
    /// Writes a costume set payment option: fields 1 to 5 are the string ids, field 6 repeats once
    /// per item id, field 7 once per payment line, and field 8 holds the single Line. Missing
    /// values are left out rather than written as empty entries.
    /// </summary>
    private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  value, global::ProtoBuf.ProtoWriter dest)
    {
        // Same exact-type rule as the other writers; a subclass instance is rejected before
        // anything is written.
        if(value.GetType()!= typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption))
        TypeModel.ThrowUnexpectedSubtype(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption), value.GetType());
        {
        System.String storeId = value.StoreId;
        // A null string is omitted entirely, and Read then leaves the matching property as it
        // already was.
        if(storeId != null)
        {
        ProtoWriter.WriteFieldHeader( 1, WireType.String, dest);
        ProtoWriter.WriteString(storeId, dest);
        }}
        {
        System.String sectionId = value.SectionId;
        if(sectionId != null)
        {
        ProtoWriter.WriteFieldHeader( 2, WireType.String, dest);
        ProtoWriter.WriteString(sectionId, dest);
        }}
        {
        System.String storefrontId = value.StorefrontId;
        if(storefrontId != null)
        {
        ProtoWriter.WriteFieldHeader( 3, WireType.String, dest);
        ProtoWriter.WriteString(storefrontId, dest);
        }}
        {
        System.String bundleSlotId = value.BundleSlotId;
        if(bundleSlotId != null)
        {
        ProtoWriter.WriteFieldHeader( 4, WireType.String, dest);
        ProtoWriter.WriteString(bundleSlotId, dest);
        }}
        {
        System.String bundleId = value.BundleId;
        if(bundleId != null)
        {
        ProtoWriter.WriteFieldHeader( 5, WireType.String, dest);
        ProtoWriter.WriteString(bundleId, dest);
        }}
        {
        System.Collections.Generic.List<System.String> itemsIds = value.ItemsIds;
        if(itemsIds != null)
        {
            // Repeated strings are not packed: each entry gets its own field-6 header, so a list
            // of three ids produces three header and string pairs. The enumerator is disposed in
            // the finally block even if a write throws.
            System.Collections.Generic.List<System.String>.Enumerator en6 = itemsIds.GetEnumerator();try { while(en6.MoveNext()) { string current = en6.Current; 
        
        ProtoWriter.WriteFieldHeader( 6, WireType.String, dest);
        ProtoWriter.WriteString(current, dest);
        }} finally { ((System.IDisposable)en6).Dispose(); }}}
        {
        FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] lines = value.Lines;
        if(lines !=null)
        {
            FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] arr8 = lines;
            for(int loop8 =0; loop8<arr8.Length; ++loop8)
            {
                FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine paymentLine = arr8[loop8];
                // Null entries in Lines are skipped, so an array [a, null, b] is written as two
                // field-7 items and reads back with length 2, with b moved to index 1.
                if(paymentLine != null)
                {
                    ProtoWriter.WriteFieldHeader( 7, WireType.String, dest);
                    SubItemToken token9 = ProtoWriter.StartSubItem(paymentLine, dest);
                    Write(paymentLine, dest);
                    ProtoWriter.EndSubItem(token9, dest);
                }
            }
        }}
        {
        // Line is a separate single nested message under field 8, independent of the repeated
        // field-7 lines.
        FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine line = value.Line;
        if(line != null)
        {
        ProtoWriter.WriteFieldHeader( 8, WireType.String, dest);
        SubItemToken token10 = ProtoWriter.StartSubItem(line, dest);
        Write(line, dest);
        ProtoWriter.EndSubItem(token10, dest);
        }}
    }
    /// <summary>
    /// Reads a costume set payment option. Each string field replaces its property only when that
    /// field appears, so a field repeated in the input keeps its last value, while the list and
    /// array fields add to what the object already holds.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  Read(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  value, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if(value == null)
                        {global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  newObj1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        {
                        System.String storeId = source.ReadString();
                        // The property is set only inside this case, so a field absent from the
                        // input leaves the property at its prior value, which on a newly created
                        // object is whatever the constructor-less instance holds.
                        if(storeId !=null) value.StoreId = storeId;
                }
                        continue;
                    }
                case 2:
                    {
                        if(value == null)
                        {global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  newObj1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        {
                        System.String sectionId = source.ReadString();
                        if(sectionId !=null) value.SectionId = sectionId;
                }
                        continue;
                    }
                case 3:
                    {
                        if(value == null)
                        {global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  newObj1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        {
                        System.String storefrontId = source.ReadString();
                        if(storefrontId !=null) value.StorefrontId = storefrontId;
                }
                        continue;
                    }
                case 4:
                    {
                        if(value == null)
                        {global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  newObj1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        {
                        System.String bundleSlotId = source.ReadString();
                        if(bundleSlotId !=null) value.BundleSlotId = bundleSlotId;
                }
                        continue;
                    }
                case 5:
                    {
                        if(value == null)
                        {global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  newObj1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        {
                        System.String bundleId = source.ReadString();
                        if(bundleId !=null) value.BundleId = bundleId;
                }
                        continue;
                    }
                case 6:
                    {
                        if(value == null)
                        {global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  newObj1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        {
                            // The existing list is reused, so new ids are appended after any it
                            // already holds; an object created without a constructor can have a
                            // null list, and a new one is made for it here.
                            System.Collections.Generic.List<System.String> itemsIds = value.ItemsIds;
                            System.Collections.Generic.List<System.String> originalItemsIds = itemsIds;
                            if(itemsIds == null) itemsIds =new System.Collections.Generic.List<string>(); int field13 = source.FieldNumber;
                            // The first entry's header has already been read, so the do/while
                            // reads at least one string and keeps going while the next header
                            // carries the same field number. Three consecutive field-6 entries are
                            // read in one pass; a field-6 entry that comes after some other field
                            // starts a new pass into the same list.
                            do itemsIds.Add(source.ReadString()); while(source.TryReadFieldHeader(field13));
                            // When the original list was reused, nothing needs reassigning, so
                            // itemsIds is cleared to skip the setter.
                            if (((object) originalItemsIds) == ((object) itemsIds)) itemsIds = null;
                            if(itemsIds != null) value.ItemsIds = itemsIds;
                        }
                        continue;
                    }
                case 7:
                    {
                        if(value == null)
                        {global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  newObj1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        {
                            // Arrays cannot grow, so the lines read now are gathered in a list and
                            // later combined with the existing array into a new one.
                            FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] oldArr15 = value.Lines;
                            System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine> subnewArr14 = new System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>(); int field16 = source.FieldNumber;
                            // Each line is read into a null target rather than merged into an
                            // existing line, and each is framed by its own
                            // StartSubItem/EndSubItem. Reading continues while consecutive headers
                            // carry field 7.
                            do  { SubItemToken token36 = ProtoReader.StartSubItem(source); FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine newItem17 = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)Read((FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)null, source); ProtoReader.EndSubItem(token36, source); subnewArr14.Add(newItem17);} while (source.TryReadFieldHeader(field16));
                            int oldLen16 = (oldArr15 == null) ? 0 : oldArr15.Length;
                            // For example, an existing Lines of length 2 plus 3 newly read lines
                            // gives an array of 5, with the old entries at 0 and 1 and the new
                            // ones at 2 to 4; a null old array counts as length 0.
                            FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] newValue15 = new FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[oldLen16 + subnewArr14.Count];
                            if(oldLen16 != 0) oldArr15.CopyTo(newValue15, 0);
                            subnewArr14.CopyTo(newValue15, oldLen16);
                            // newValue15 is always a newly allocated array, so Lines is replaced
                            // on every field-7 run.
                            if(newValue15 != null) value.Lines = newValue15;
                        }
                        continue;
                    }
                case 8:
                    {
                        if(value == null)
                        {global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  newObj1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        // Unlike field 7, the current Line is passed in so the line Read can merge
                        // into it; Line changes only when the result is non-null.
                        global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine  line = value.Line; SubItemToken token37 = ProtoReader.StartSubItem(source); FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine readLine = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)Read(line, source); ProtoReader.EndSubItem(token37, source); if(readLine != null) value.Line = readLine;
                        continue;
                    }
                default:
                    {
                        if(value == null)
                        {global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  newObj1 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        source.SkipField(); continue;
                    }
            }
        }

        // With no fields in the input, a new empty option is returned rather than null.
        if (value == null) { global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  newObj3 = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption )); global::ProtoBuf.ProtoReader.NoteObject(newObj3, source);value = newObj3; }
        return value;
    }
    /// <summary>
    /// Writes the wrapper with the payment option as field 1 in a length-prefixed section; the body
    /// is passed as a PaymentOption, so the PaymentOption overload decides how it is encoded.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>  value, global::ProtoBuf.ProtoWriter dest)
    {
        if(value.GetType()!= typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>))
        TypeModel.ThrowUnexpectedSubtype(typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>), value.GetType());
        {
        global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  body = value.Body;
        if(body != null)
        {
        // Nothing is written for a null Body, so the wrapper is then zero bytes long.
        ProtoWriter.WriteFieldHeader( 1, WireType.String, dest);
        SubItemToken token = ProtoWriter.StartSubItem(body, dest);
        Write((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption) body, dest);
        ProtoWriter.EndSubItem(token, dest);
        }}
    }
    private static global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>  Read(global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>  value, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if(value == null)
                        {global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>  newObj1 = (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption> ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption> )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        // The body is read through the PaymentOption overload and cast back to
                        // SymphonyCostumeSetPaymentOption, so a result of any other type makes
                        // this cast throw. Body changes only when that result is non-null.
                        global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption  body = value.Body; SubItemToken token44 = ProtoReader.StartSubItem(source); global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption readBody = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption)Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption) body, source); ProtoReader.EndSubItem(token44, source); if(readBody != null) value.Body = readBody;
                        continue;
                    }
                default:
                    {
                        if(value == null)
                        {global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>  newObj1 = (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption> ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption> )); global::ProtoBuf.ProtoReader.NoteObject(newObj1, source);value = newObj1; }
                        source.SkipField(); continue;
                    }
            }
        }

        // Input with no fields yields a new empty wrapper, never null.
        if (value == null) { global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>  newObj3 = (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption> ) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof (global::Catapult.Protocol.Message< global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption> )); global::ProtoBuf.ProtoReader.NoteObject(newObj3, source);value = newObj3; }
        return value;
    }
    /// <summary>
    /// Writes the Steam transaction start command: IapId as field 1, SteamId as a field-2 varint,
    /// ExpectedRegionPrice as nested field 3 and DisplayName as field 4, in that order.
    /// </summary>
    private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand  value, global::ProtoBuf.ProtoWriter dest)
    {
        if(value.GetType()!= typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand))
        TypeModel.ThrowUnexpectedSubtype(typeof (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand), value.GetType());
        {
        // A null IapId is left out, and the output then starts at field 2.
        System.String iapId = value.IapId;
        if(iapId != null)
        {
        ProtoWriter.WriteFieldHeader( 1, WireType.String, dest);
        ProtoWriter.WriteString(iapId, dest);
        }}
        {
        System.UInt64 steamId = value.SteamId;
        // SteamId is a ulong with no presence check, so it is always written; 0 becomes a header
        // plus a single zero byte. As a varint, values below 128 take one byte and the largest
        // take ten.
        ProtoWriter.WriteFieldHeader( 2, WireType.Variant, dest);
        ProtoWriter.WriteUInt64(steamId, dest);
        }
        {
        // The region price is nested through its own Write inside a length-prefixed section, and
        // is omitted when null.
        global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice  expectedRegionPrice = value.ExpectedRegionPrice;
        if(expectedRegionPrice != null)
        {
        ProtoWriter.WriteFieldHeader( 3, WireType.String, dest);
        SubItemToken token2 = ProtoWriter.StartSubItem(expectedRegionPrice, dest);
        Write(expectedRegionPrice, dest);
        ProtoWriter.EndSubItem(token2, dest);
        }}
        {
        // DisplayName follows the nested field 3, and like IapId it is skipped when null.
        System.String displayName = value.DisplayName;
        if(displayName != null)
        {
        ProtoWriter.WriteFieldHeader( 4, WireType.String, dest);
        ProtoWriter.WriteString(displayName, dest);
        }}
    }
}
