/*
 * Converts a set of protocol messages to and from the protobuf wire format using protobuf-net's
 * ProtoWriter and ProtoReader. Each type has a Write/Read overload pair, and nested values are
 * handled by calling the overload for the nested value's static type inside a length-delimited
 * sub-item. The Message<T> envelopes carry one Body in field 1. ColourSchemeDto holds an item, a
 * date and a flag. ConfigureEmotesCommand holds an int-to-string slot map and a string. Every Read
 * loops over field headers until the reader reports 0, dispatches on the field number, creates the
 * target instance lazily, skips unknown fields and returns a non-null instance even for empty
 * input.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;

    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
            /// <summary>
            /// Serializes the envelope as at most one field: field 1 holding the body as a nested
            /// message. When Body is null, nothing at all is written, and reading those zero bytes
            /// back gives an envelope whose Body is null.
            /// </summary>
            private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.UgcLevel> obj, ProtoWriter dest)
        {
            // The runtime type must match exactly. An instance of a subclass throws here instead
            // of being written with this layout, which could not represent the subclass's extra
            // members.
            if(obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel>)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel>), obj.GetType());
            var body = obj.Body;
            if (body != null)
            {
                // The length-delimited header must come before StartSubItem. The token from
                // StartSubItem must go back to EndSubItem so the writer can fill in the body's
                // byte length once the body has been written.
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var tok = ProtoWriter.StartSubItem(body, dest);
                {
                    
                    // Overload resolution on the body's static type picks the UgcLevel writer, so
                    // the nested fields are laid out by that overload inside this sub-item.
                    Write(body, dest);
                }
                ProtoWriter.EndSubItem(tok, dest);
            }
        }       private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel> obj, ProtoReader source)
        {
            // Merges the stream into obj when one is passed in; otherwise builds a new envelope.
            // The loop ends when ReadFieldHeader returns 0, at the end of the enclosing sub-item
            // or of the stream.
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                 switch(fieldNumber)
                {
                     case 1:
                     // The instance is created without running a constructor, so field
                     // initializers do not run and Body starts as null. It is created only once a
                     // field actually arrives.
                     if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel>));
                     // Registers the instance with the reader after creation. This is repeated in
                     // every branch because any branch may be the first to create it.
                     ProtoReader.NoteObject(obj, source);
                     var oldVal_Body = obj.Body;
                     global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel newVal_Body;
                    {

                        var tok = ProtoReader.StartSubItem(source);
                        // The current body is passed in, so a second field-1 occurrence merges
                        // into the body from the first one instead of replacing it, following
                        // protobuf merge rules.
                        newVal_Body = Read(oldVal_Body, source);
                        ProtoReader.EndSubItem(tok, source);
                    }
                     var tmp_Body = newVal_Body;
                     // A null result leaves any existing Body untouched.
                     if (tmp_Body != null)
                     {
                         obj.Body = tmp_Body;
                     }
                     break;
                    
                     default:
                     if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel>));
                     ProtoReader.NoteObject(obj, source);
                        // Unknown field numbers are consumed and dropped, so a payload with extra
                        // fields still parses and the known fields keep their values.
                        source.SkipField(); // unknown
                        break;
                }
            }
            // Covers input with no fields. For example, zero bytes skip the loop entirely, and a
            // fresh envelope with a null Body is returned, never null.
            if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel>));
                ProtoReader.NoteObject(obj, source);
            return obj;
        }
            /// <summary>
            /// Same envelope layout as the UgcLevel wrapper: the body goes in field 1 as a nested
            /// message, and nothing is written for a null body.
            /// </summary>
            private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto> obj, ProtoWriter dest)
        {
            if(obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>), obj.GetType());
            var body = obj.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var tok = ProtoWriter.StartSubItem(body, dest);
                {
                    
                    Write(body, dest);
                }
                ProtoWriter.EndSubItem(tok, dest);
            }
        }       private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto> obj, ProtoReader source)
        {
            // Reads envelope field 1 into Body, merging repeated occurrences, and skips every
            // other field.
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                 switch(fieldNumber)
                {
                     case 1:
                     if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>));
                     ProtoReader.NoteObject(obj, source);
                     var oldVal_Body = obj.Body;
                     global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto newVal_Body;
                    {

                        var tok = ProtoReader.StartSubItem(source);
                        // Passing oldVal_Body makes repeated body fields accumulate into one
                        // UnclaimedFameTierRewardDto.
                        newVal_Body = Read(oldVal_Body, source);
                        ProtoReader.EndSubItem(tok, source);
                    }
                     var tmp_Body = newVal_Body;
                     if (tmp_Body != null)
                     {
                         obj.Body = tmp_Body;
                     }
                     break;
                    
                     default:
                     if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>));
                     ProtoReader.NoteObject(obj, source);
                        source.SkipField(); // unknown
                        break;
                }
            }
            if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>));
                ProtoReader.NoteObject(obj, source);
            return obj;
        }
            /// <summary>
            /// The command has no serialized members. After the exact-type check nothing is
            /// written, so its encoded form is zero bytes.
            /// </summary>
            private static void Write(FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand obj, ProtoWriter dest)
        {
            if(obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand)) TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand), obj.GetType());
        }       private static global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand Read(global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand obj, ProtoReader source)
        {
            int fieldNumber;
            // Every field number falls to the default branch, so any bytes present are skipped and
            // only an empty instance comes back.
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                 switch(fieldNumber)
                {
                    
                     default:
                     if(obj == null) obj = (global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand));
                     ProtoReader.NoteObject(obj, source);
                        source.SkipField(); // unknown
                        break;
                }
            }
            // Reached directly for zero-byte input. The returned command is always a fresh
            // uninitialized instance unless one was passed in.
            if(obj == null) obj = (global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand));
                ProtoReader.NoteObject(obj, source);
            return obj;
        }
            /// <summary>
            /// Even with an empty body, a non-null Body still produces bytes. The tag for field 1
            /// with the length-delimited wire type is (1 &lt;&lt; 3) | 2 = 10, followed by a zero
            /// length, giving 0x0A 0x00. A null Body gives no bytes, so the two cases stay
            /// distinguishable on the wire.
            /// </summary>
            private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand> obj, ProtoWriter dest)
        {
            if(obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>), obj.GetType());
            var body = obj.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var tok = ProtoWriter.StartSubItem(body, dest);
                {
                    
                    Write(body, dest);
                }
                ProtoWriter.EndSubItem(tok, dest);
            }
        }       private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand> obj, ProtoReader source)
        {
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                 switch(fieldNumber)
                {
                     case 1:
                     if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>));
                     ProtoReader.NoteObject(obj, source);
                     var oldVal_Body = obj.Body;
                     global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand newVal_Body;
                    {

                        var tok = ProtoReader.StartSubItem(source);
                        // For the zero-length body above, the inner Read sees the end of the
                        // sub-item at once and returns a new empty command. Body therefore becomes
                        // non-null, matching what was sent.
                        newVal_Body = Read(oldVal_Body, source);
                        ProtoReader.EndSubItem(tok, source);
                    }
                     var tmp_Body = newVal_Body;
                     if (tmp_Body != null)
                     {
                         obj.Body = tmp_Body;
                     }
                     break;
                    
                     default:
                     if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>));
                     ProtoReader.NoteObject(obj, source);
                        source.SkipField(); // unknown
                        break;
                }
            }
            if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>));
                ProtoReader.NoteObject(obj, source);
            return obj;
        }
            /// <summary>
            /// Item is field 1 and is written only when non-null. EarnedAt (field 2) and
            /// IsFavourite (field 3) carry no default check, so they are always emitted, even for
            /// default(DateTime) and false.
            /// </summary>
            private static void Write(FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto obj, ProtoWriter dest)
        {
            if(obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto)) TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto), obj.GetType());
            var item = obj.Item;
            if (item != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var tok = ProtoWriter.StartSubItem(item, dest);
                {
                    Write(item, dest);
                }
                ProtoWriter.EndSubItem(tok, dest);
            }
            var oldVal_EarnedAt = obj.EarnedAt;
            // The header declares the length-delimited wire type because BclHelpers encodes the
            // DateTime as its own nested value, not as a single varint.
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            BclHelpers.WriteDateTime(oldVal_EarnedAt, dest);
            var oldVal_IsFavourite = obj.IsFavourite;
            // The boolean travels as a varint, 0 or 1.
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(oldVal_IsFavourite, dest);
        }       private static global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto Read(global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto obj, ProtoReader source)
        {
            // Item merges across repeated field-1 occurrences. EarnedAt and IsFavourite are
            // overwritten by each occurrence, so the last one in the stream wins.
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                 switch(fieldNumber)
                {
                     case 1:
                     if(obj == null) obj = (global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto));
                     ProtoReader.NoteObject(obj, source);
                     var oldVal_Item = obj.Item;
                     global::Catapult.Modules.Items.Protocol.Dtos.ItemDto newVal_Item;
                    {

                        var tok = ProtoReader.StartSubItem(source);
                        // The existing ItemDto is handed to the ItemDto reader, so a second item
                        // field refines the same object instead of discarding it.
                        newVal_Item = Read(oldVal_Item, source);
                        ProtoReader.EndSubItem(tok, source);
                    }
                     var tmp_Item = newVal_Item;
                     if (tmp_Item != null)
                     {
                         obj.Item = tmp_Item;
                     }
                     break;
                    
                     case 2:
                     if(obj == null) obj = (global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto));
                     ProtoReader.NoteObject(obj, source);
                        // Read through BclHelpers to mirror how the writer encoded it. A value
                        // absent from the stream leaves EarnedAt at whatever obj already held, or
                        // default(DateTime) for a new instance.
                        var newVal_EarnedAt = BclHelpers.ReadDateTime(source);
                        obj.EarnedAt = newVal_EarnedAt;
                        break;
                    
                     case 3:
                     if(obj == null) obj = (global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto));
                     ProtoReader.NoteObject(obj, source);
                        // Any non-zero varint reads as true.
                        var newVal_IsFavourite = source.ReadBoolean();
                        obj.IsFavourite = newVal_IsFavourite;
                        break;
                    
                     default:
                     if(obj == null) obj = (global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto));
                     ProtoReader.NoteObject(obj, source);
                        source.SkipField(); // unknown
                        break;
                }
            }
            if(obj == null) obj = (global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto));
                ProtoReader.NoteObject(obj, source);
            return obj;
        }
            /// <summary>
            /// Envelope for ColourSchemeDto with the same field-1 body layout. Because EarnedAt and
            /// IsFavourite are always written, a non-null body never encodes to zero bytes.
            /// </summary>
            private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto> obj, ProtoWriter dest)
        {
            if(obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>), obj.GetType());
            var body = obj.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var tok = ProtoWriter.StartSubItem(body, dest);
                {
                    
                    Write(body, dest);
                }
                ProtoWriter.EndSubItem(tok, dest);
            }
        }       private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto> obj, ProtoReader source)
        {
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                 switch(fieldNumber)
                {
                     case 1:
                     if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>));
                     ProtoReader.NoteObject(obj, source);
                     var oldVal_Body = obj.Body;
                     global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto newVal_Body;
                    {

                        var tok = ProtoReader.StartSubItem(source);
                        // Merges into the current ColourSchemeDto body when field 1 repeats.
                        newVal_Body = Read(oldVal_Body, source);
                        ProtoReader.EndSubItem(tok, source);
                    }
                     var tmp_Body = newVal_Body;
                     if (tmp_Body != null)
                     {
                         obj.Body = tmp_Body;
                     }
                     break;
                    
                     default:
                     if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>));
                     ProtoReader.NoteObject(obj, source);
                        source.SkipField(); // unknown
                        break;
                }
            }
            if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>));
                ProtoReader.NoteObject(obj, source);
            return obj;
        }
            /// <summary>
            /// Slots is written as a protobuf map. Each dictionary entry becomes its own field-1
            /// sub-message, with the key as inner field 1 (varint) and the value as inner field 2
            /// (string). ScreenId follows as outer field 2. Entries appear in the dictionary's
            /// enumeration order.
            /// </summary>
            private static void Write(FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand obj, ProtoWriter dest)
        {
            if(obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand)) TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand), obj.GetType());
            var dict = obj.Slots;
            if (dict != null)
            {
                foreach(var entry in dict)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                    // No instance is passed because the entry is not an object of its own, only
                    // the key and value framed together.
                    var tok = ProtoWriter.StartSubItem(null, dest);
                    {
                        var key = entry.Key;
                        // A key of 0 is omitted. The reader's default of 0 restores it, so the key
                        // survives a round trip.
                        if (key != default(int))
                        {
                            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
                            ProtoWriter.WriteInt32(key, dest);
                        }
                        var value = entry.Value;
                        // Null and empty values are both omitted, and the reader defaults a
                        // missing value to "". For example, an entry {0: null} encodes as just
                        // 0x0A 0x00 and reads back as {0: ""}.
                        if(value != null && value != "")
                        {
                            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                            ProtoWriter.WriteString(value, dest);
                        }                        
                    }
                    ProtoWriter.EndSubItem(tok, dest);
                }
            }
            // Only null is skipped here, so an empty ScreenId is still written as field 2 with
            // length 0 and reads back as "".
            var oldVal = obj.ScreenId;
            if (oldVal != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                ProtoWriter.WriteString(oldVal, dest);
            }
        }       private static global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand Read(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand obj, ProtoReader source)
        {
            // Slots entries are added to any dictionary obj already holds. ScreenId takes the last
            // non-null string seen.
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                 switch(fieldNumber)
                {
                     case 1:
                     if(obj == null) obj = (global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand));
                     ProtoReader.NoteObject(obj, source);
                    // Reusing obj.Slots means entries from earlier field-1 runs, or from a
                    // passed-in instance, are kept and merged with the new ones.
                    var dict = obj.Slots;
                    if (dict == null) {
                        dict = new System.Collections.Generic.Dictionary<int,string>();
                    }                          
                    // The outer loop has already consumed the header of the first entry.
                    // TryReadFieldHeader(1) consumes the next header only if it is field 1 and
                    // otherwise leaves it for the outer switch. A run of consecutive entries is
                    // therefore read here in one pass.
                    do {
                        // Reset for each entry, so an entry missing its key or value falls back to
                        // 0 or "" instead of carrying over the previous entry's data.
                        var key = default(int);
                        var value = "";
                        var tok = ProtoReader.StartSubItem(source);
                        int entryField;
                        while((entryField = source.ReadFieldHeader()) > 0)
                        {
                            switch(entryField)
                            {
                                case 1:
                                    key = source.ReadInt32();
                                    break;
                                case 2:
                                    value = source.ReadString();
                                    break;
                                // Unknown fields inside an entry are skipped, so the entry's key
                                // and value still parse.
                                default:
                                    source.SkipField();
                                    break;
                            }
                        }
                        // EndSubItem must follow the inner loop so the reader resumes exactly
                        // after this entry's length-delimited bytes.
                        ProtoReader.EndSubItem(tok, source);
                        // Assigning through the indexer means a duplicate key overwrites instead
                        // of throwing. For example, entries (3, "a") then (3, "b") leave Slots[3]
                        // == "b".
                        dict[key] = value;
                    } while(source.TryReadFieldHeader(1));

                     var tmp_Slots = dict;
                     if (tmp_Slots != null)
                     {
                         obj.Slots = tmp_Slots;
                     }
                     break;
                    
                     case 2:
                     if(obj == null) obj = (global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand));
                     ProtoReader.NoteObject(obj, source);
                        // ReadString yields "" for a zero-length field, so an empty ScreenId is
                        // stored as "", not null.
                        var newVal_ScreenId = source.ReadString();
                        if (newVal_ScreenId != null)
                        {
                            obj.ScreenId = newVal_ScreenId;
                        }
                        break;
                    
                     default:
                     if(obj == null) obj = (global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand));
                     ProtoReader.NoteObject(obj, source);
                        source.SkipField(); // unknown
                        break;
                }
            }
            if(obj == null) obj = (global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand));
                ProtoReader.NoteObject(obj, source);
            return obj;
        }
            /// <summary>
            /// Envelope for ConfigureEmotesCommand. A non-null body whose Slots is empty and whose
            /// ScreenId is null still writes field 1 with a zero length.
            /// </summary>
            private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand> obj, ProtoWriter dest)
        {
            if(obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>), obj.GetType());
            var body = obj.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var tok = ProtoWriter.StartSubItem(body, dest);
                {
                    
                    Write(body, dest);
                }
                ProtoWriter.EndSubItem(tok, dest);
            }
        }       private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand> obj, ProtoReader source)
        {
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                 switch(fieldNumber)
                {
                     case 1:
                     if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>));
                     ProtoReader.NoteObject(obj, source);
                     var oldVal_Body = obj.Body;
                     global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand newVal_Body;
                    {

                        var tok = ProtoReader.StartSubItem(source);
                        // Merging into the existing command here also merges Slots, because the
                        // command reader reuses the dictionary it finds on the body.
                        newVal_Body = Read(oldVal_Body, source);
                        ProtoReader.EndSubItem(tok, source);
                    }
                     var tmp_Body = newVal_Body;
                     if (tmp_Body != null)
                     {
                         obj.Body = tmp_Body;
                     }
                     break;
                    
                     default:
                     if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>));
                     ProtoReader.NoteObject(obj, source);
                        source.SkipField(); // unknown
                        break;
                }
            }
            // Ensures an envelope is returned even when no field was present. The Body of a newly
            // created one stays null.
            if(obj == null) obj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>));
                ProtoReader.NoteObject(obj, source);
            return obj;
        }
    }
