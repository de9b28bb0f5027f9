/*
 * Serializes and deserializes, with protobuf-net's ProtoReader and ProtoWriter, a show listing
 * record and the player settings commands, query and settings record, through one static Write and
 * one static Read overload per type. Each of these types also travels inside a Message<T> envelope
 * whose body is a length-delimited field 1, and the envelope methods bracket that body with
 * sub-item tokens before delegating to the body type's own overload. The Read overloads accept an
 * existing instance or null and merge incoming fields into it. When an instance is needed they
 * create it lazily without running constructors and register it with the reader, so even an empty
 * payload yields a non-null object. The Write overloads reject subclasses, and the readers skip
 * tags they do not handle instead of failing.
 */
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;
using ProtoBuf;
using ProtoBuf.Serializers;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client;
using FallGuys.Player.Protocol.Client.ShowSelector;
using FallGuys.Player.Protocol.Client;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Store.Protocol.Client;
using FallGuys.Match.Protocol.Client;
using Catapult.Services.Login.Protocol.Client;
using Catapult.Services.Gateway.Protocol.Client;
using FallGuys.Player.Protocol.Client.Settings;
    public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Fills a ShowDto from the current message or sub-item and returns it, merging into obj
        /// when one is passed. A field that appears more than once on the wire overwrites the
        /// earlier value, and a field that is absent leaves the property as it was.
        /// </summary>
        private static global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto Read(global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto obj, global::ProtoBuf.ProtoReader reader)
        {
            // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends
            // the loop. Every case ends with continue, so the loop goes straight on to the next
            // header.
            for (int tag;
                (tag = reader.ReadFieldHeader()) > 0; )
                switch (tag)
                {
                    // Field 1 is the show id, encoded as a length-delimited UTF-8 string.
                    case 1:
                    {
                        // The instance is created on the first field seen, so a caller that passes
                        // null still gets an object when at least one field is present.
                        if (obj == null)
                        {
                            // GetUninitializedObject bypasses every constructor and field
                            // initializer, so any property this method does not assign keeps the
                            // runtime default of null, zero or false.
                            global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto newobj = (global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto));
                            // The new instance is recorded with the reader before any of its
                            // fields are read, which is what protobuf-net expects of an object
                            // created in the middle of a read.
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        string value = reader.ReadString();
                        // A null string leaves any ShowId already present untouched rather than
                        // clearing it.
                        if (value != null)
                        {
                            obj.ShowId = value;
                        }
                        continue;
                    }
                    case 2:
                    {
                        if (obj == null)
                        {
                            global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto newobj = (global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        // Field 2 is decoded with protobuf-net's own DateTime encoding. DateTime
                        // is a value type, so the result is assigned without a null check.
                        global::System.DateTime value = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                        obj.OpensAt = value;
                        continue;
                    }
                    case 3:
                    {
                        if (obj == null)
                        {
                            global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto newobj = (global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        // The same non-nullable reader is used and the result widens implicitly to
                        // DateTime?. Once field 3 has been read, ClosesAt therefore holds a value;
                        // when field 3 is absent, ClosesAt keeps whatever obj already held.
                        global::System.DateTime? value = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                        obj.ClosesAt = value;
                        continue;
                    }
                    case 4:
                    {
                        if (obj == null)
                        {
                            global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto newobj = (global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        // Field 4 is read as a varint, where 0 gives false and any non-zero value
                        // gives true.
                        bool value = reader.ReadBoolean();
                        obj.IsDefault = value;
                        continue;
                    }
                    case 5:
                    {
                        if (obj == null)
                        {
                            global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto newobj = (global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        // Field 5 is an int32 varint. A negative count would arrive as a ten-byte
                        // varint, and nothing here checks it against MaxPlayerCount.
                        int value = reader.ReadInt32();
                        obj.MinPlayerCount = value;
                        continue;
                    }
                    case 6:
                    {
                        if (obj == null)
                        {
                            global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto newobj = (global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        // Field 6 mirrors field 5, with no range or ordering check against
                        // MinPlayerCount.
                        int value = reader.ReadInt32();
                        obj.MaxPlayerCount = value;
                        continue;
                    }
                    // Any other tag, including one this reader does not know, is skipped according
                    // to its wire type, so a payload carrying extra fields still decodes.
                    default:
                    {
                        if (obj == null)
                        {
                            global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto newobj = (global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        // SkipField consumes the whole field body. Without it, the next
                        // ReadFieldHeader would land inside that body and misread the stream.
                        reader.SkipField();
                        continue;
                    }
                }
            // This runs when the payload had no fields, for example a zero-length sub-item, so a
            // null obj still leads to a non-null return.
            if (obj == null)
            {
                global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto newobj = (global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto));
                global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                obj = newobj;
            }
            return obj;
        }

        /// <summary>
        /// Writes the envelope: the ShowDto body, when present, becomes field 1 as a nested
        /// message.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto> message, ProtoWriter writer)
        {
            // Only the exact closed generic type is accepted. A subclass would carry members this
            // layout cannot write, so it is rejected with an exception instead.
            if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>), message.GetType());

            global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto value = message.Body;

            // A null body writes no fields at all, so the envelope encodes to zero bytes and reads
            // back with a null Body.
            if (value != null)
            {
                // Field 1 with wire type String marks a length-delimited payload, giving the tag
                // byte (1 << 3) | 2 = 10, or 0x0A.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // StartSubItem reserves room for the length prefix and EndSubItem fills it in once
                // the body has been written, so the two calls must always be paired around the
                // nested Write.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
                // This resolves to the ShowDto overload of Write because of the static type of
                // value.
                Write(value, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Reads the envelope and returns it, creating it lazily in the same way as the body
        /// readers.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto> message, global::ProtoBuf.ProtoReader reader)
        {
            for (int tag;
                (tag = reader.ReadFieldHeader()) > 0; )
                switch (tag)
                {
                    case 1:
                    {
                        if (message == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            message = newobj;
                        }
                        // The current body is passed to the nested Read, so a second field 1 in
                        // the same envelope merges into the existing body instead of replacing it.
                        global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto value = message.Body;
                        // StartSubItem reads the length prefix and limits the reader to that many
                        // bytes. This is what makes the nested loop's ReadFieldHeader return 0 at
                        // the body's end rather than running into the envelope's later fields.
                        SubItemToken subItemToken3 = ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto newvalue2 = Read(value, reader);
                        // EndSubItem restores the outer limit. It has to follow the nested Read
                        // before the outer loop reads another header.
                        ProtoReader.EndSubItem(subItemToken3, reader);
                        global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto obj = newvalue2;
                        // The nested Read returns its instance, so Body ends up pointing at the
                        // merged or newly created ShowDto.
                        if (obj != null)
                        {
                            message.Body = obj;
                        }
                        continue;
                    }
                    default:
                    {
                        if (message == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            message = newobj;
                        }
                        // Envelope fields other than 1 are skipped, so only the body is decoded.
                        reader.SkipField();
                        continue;
                    }
                }
            // An empty envelope still produces an instance, but its Body stays null because
            // nothing assigns it.
            if (message == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>));
                global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                message = newobj;
            }
            return message;
        }
        /// <summary>
        /// Writes the Values dictionary as a protobuf map: each entry becomes its own repeated
        /// field 1 sub-message, with the key as field 1 and the value as field 2.
        /// </summary>
        private static void Write(global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand), obj.GetType());

            global::System.Collections.Generic.Dictionary<string, string> Values = obj.Values;

            // A null dictionary and an empty dictionary both write nothing, and the two read back
            // the same way.
            if (Values != null)
            {
                // Entries are written in the dictionary's enumeration order, one nested message
                // per entry.
                foreach (global::System.Collections.Generic.KeyValuePair<string, string> entry in Values)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    // The entry is not an object with an identity to record, so null is passed as
                    // the instance. The returned token still brackets the entry's length prefix.
                    SubItemToken kvToken = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                    {
                        string key = entry.Key;
                        // An empty or null key is omitted, matching the proto3 rule that default
                        // values are not written. Example: key "a" with value "1" gives entry
                        // bytes 0x0A 0x06 0x0A 0x01 'a' 0x12 0x01 '1'.
                        if (key != null && key != "")
                        {
                            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                            ProtoBuf.ProtoWriter.WriteString(key, writer);
                        }
                    }
                    {
                        string mapValue = entry.Value;
                        // An empty value is omitted in the same way, so the entry then carries
                        // only its key. On reading back, the missing value becomes "".
                        if (mapValue != null && mapValue != "")
                        {
                            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                            ProtoBuf.ProtoWriter.WriteString(mapValue, writer);
                        }
                    }
                    // Closing the token back-fills the entry's length. That length counts only the
                    // key and value fields that were actually written, and is 0 when both were
                    // empty.
                    ProtoBuf.ProtoWriter.EndSubItem(kvToken, writer);
                }
            }
        }
        /// <summary>
        /// Reads a ConfigureSettingsCommand, collecting its map entries into Values and merging
        /// with any entries already present on obj.
        /// </summary>
        private static global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand Read(global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand obj, global::ProtoBuf.ProtoReader reader)
        {
            for (int tag;
                (tag = reader.ReadFieldHeader()) > 0; )
                switch (tag)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand newobj = (global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        // An existing dictionary is reused, so entries from earlier fields or from
                        // a caller-supplied obj are kept and later entries add to them or
                        // overwrite them.
                        global::System.Collections.Generic.Dictionary<string, string> oneof = obj.Values;
                        if (oneof == null)
                        {
                            oneof = new global::System.Collections.Generic.Dictionary<string, string>();
                        }
                        // The outer loop has already consumed the first entry's header, which is
                        // why this is a do-while: the body runs once before any further header is
                        // tested.
                        do
                        {
                            // Keys and values start as empty strings, so a field the writer
                            // omitted comes back as "" and never as null.
                            string key = "";
                            string mapValue = "";
                            // Each entry is its own length-delimited sub-message. The reader is
                            // limited to its bytes until EndSubItem.
                            global::ProtoBuf.SubItemToken sit = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            int tag2;
                            while ((tag2 = reader.ReadFieldHeader()) > 0)
                                switch (tag2)
                                {
                                    case 1:
                                        key = reader.ReadString();
                                        break;
                                    case 2:
                                        mapValue = reader.ReadString();
                                        break;
                                    default:
                                        // Unknown fields inside an entry are skipped, so an entry
                                        // with extra fields still yields its key and value.
                                        reader.SkipField();
                                        break;
                                }
                            global::ProtoBuf.ProtoReader.EndSubItem(sit, reader);
                            // The indexer overwrites on a duplicate key, so the last entry wins.
                            // Example: entries ("x","1") then ("x","2") leave Values["x"] == "2".
                            oneof[key] = mapValue;
                        }
                        while (reader.TryReadFieldHeader(1));
                        if (oneof != null)
                        {
                            // Values ends up referencing the dictionary, whether it was the reused
                            // one or the newly created one.
                            obj.Values = oneof;
                        }
                        continue;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand newobj = (global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        // Fields other than 1 are skipped without touching Values.
                        reader.SkipField();
                        continue;
                    }
                }
            if (obj == null)
            {
                global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand newobj = (global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand));
                global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                obj = newobj;
            }
            return obj;
        }

        /// <summary>
        /// Envelope writer for ConfigureSettingsCommand. It follows the same layout and pairing
        /// rules as the ShowDto envelope.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand> message, ProtoWriter writer)
        {
            if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>), message.GetType());

            global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand value = message.Body;

            // With a null body nothing is written. With a body whose dictionary is empty, a field
            // 1 of length zero is written instead, so the two cases read back differently.
            if (value != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
                Write(value, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Envelope reader for ConfigureSettingsCommand. Repeated field 1 occurrences merge into a
        /// single body and its single dictionary.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand> message, global::ProtoBuf.ProtoReader reader)
        {
            for (int tag;
                (tag = reader.ReadFieldHeader()) > 0; )
                switch (tag)
                {
                    case 1:
                    {
                        if (message == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            message = newobj;
                        }
                        global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand value = message.Body;
                        SubItemToken subItemToken3 = ProtoReader.StartSubItem(reader);
                        // The existing body is passed in, so its Values dictionary is reused and
                        // entries from a second occurrence are added to it.
                        global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand newvalue2 = Read(value, reader);
                        ProtoReader.EndSubItem(subItemToken3, reader);
                        global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand obj = newvalue2;
                        if (obj != null)
                        {
                            message.Body = obj;
                        }
                        continue;
                    }
                    default:
                    {
                        if (message == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            message = newobj;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            if (message == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                message = newobj;
            }
            return message;
        }
        /// <summary>
        /// Writes Keys as a repeated string field 1 in unpacked form: one header and one
        /// length-prefixed string per item, in list order.
        /// </summary>
        private static void Write(global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand), obj.GetType());

            global::System.Collections.Generic.List<string> Keys = obj.Keys;

            // A null list and an empty list both write nothing.
            if (Keys != null)
            {
                global::System.Collections.Generic.List<string> col1 = Keys;
                foreach (string item in col1)
                {
                    // Each item repeats the field 1 header. This is what the reader's
                    // TryReadFieldHeader loop relies on to gather consecutive items.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(item, writer);
                }
            }
        }
        /// <summary>
        /// Reads a DeleteSettingsCommand, appending every field 1 string to Keys.
        /// </summary>
        private static global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand Read(global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand obj, global::ProtoBuf.ProtoReader reader)
        {
            for (int tag;
                (tag = reader.ReadFieldHeader()) > 0; )
                switch (tag)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand newobj = (global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        // col3 keeps the list that was present on entry. This lets the code tell
                        // afterwards whether a new list had to be created.
                        global::System.Collections.Generic.List<string> oneof = obj.Keys;
                        global::System.Collections.Generic.List<string> col3 = oneof;
                        // A null Keys, which is the case after GetUninitializedObject, gets a
                        // fresh list here.
                        if (oneof == null)
                        {
                            oneof = new global::System.Collections.Generic.List<string>();
                        }
                        // The current field number is captured so that only consecutive items with
                        // the same tag are consumed in the loop below.
                        int fieldNum = reader.FieldNumber;
                        do
                        {
                            // Items are appended, so duplicates are kept and the wire order is
                            // preserved. Example: items "x", "y", "x" give a list of three
                            // elements.
                            oneof.Add(reader.ReadString());
                        }
                        while (reader.TryReadFieldHeader(fieldNum));
                        // When an existing list was extended in place there is nothing to assign,
                        // so col4 is null. Only a newly created list is written back to Keys.
                        global::System.Collections.Generic.List<string> col4 = col3 == oneof ? null : oneof;
                        if (col4 != null)
                        {
                            obj.Keys = col4;
                        }
                        continue;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand newobj = (global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        // Unknown tags are skipped, and Keys is left exactly as it was.
                        reader.SkipField();
                        continue;
                    }
                }
            if (obj == null)
            {
                global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand newobj = (global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand));
                global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                obj = newobj;
            }
            return obj;
        }

        /// <summary>
        /// Envelope writer for DeleteSettingsCommand. An empty Keys list still produces a
        /// zero-length field 1, because only a null body is omitted.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand> message, ProtoWriter writer)
        {
            if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>), message.GetType());

            global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand value = message.Body;

            if (value != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
                Write(value, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Envelope reader for DeleteSettingsCommand. A second body occurrence appends its keys to
        /// the list already held by the body.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand> message, global::ProtoBuf.ProtoReader reader)
        {
            for (int tag;
                (tag = reader.ReadFieldHeader()) > 0; )
                switch (tag)
                {
                    case 1:
                    {
                        if (message == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            message = newobj;
                        }
                        global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand value = message.Body;
                        SubItemToken subItemToken3 = ProtoReader.StartSubItem(reader);
                        // The existing body is passed in, so keys from every field 1 occurrence
                        // accumulate in one list.
                        global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand newvalue2 = Read(value, reader);
                        ProtoReader.EndSubItem(subItemToken3, reader);
                        global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand obj = newvalue2;
                        if (obj != null)
                        {
                            message.Body = obj;
                        }
                        continue;
                    }
                    default:
                    {
                        if (message == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            message = newobj;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            if (message == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                message = newobj;
            }
            return message;
        }
        /// <summary>
        /// GetAllSettingsQuery has no fields, so after the exact-type check nothing is written and
        /// the encoded body is zero bytes long.
        /// </summary>
        private static void Write(global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery), obj.GetType());
        }
        /// <summary>
        /// Every tag is skipped, so this reader only ensures an instance exists. Any bytes present
        /// are consumed and discarded.
        /// </summary>
        private static global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery Read(global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery obj, global::ProtoBuf.ProtoReader reader)
        {
            for (int tag;
                (tag = reader.ReadFieldHeader()) > 0; )
                switch (tag)
                {
                    // There are no known fields, so even tags 1 and up take this branch and are
                    // skipped.
                    default:
                    {
                        if (obj == null)
                        {
                            global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery newobj = (global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            obj = newobj;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            // An empty body, which is the usual case for this type, reaches this point with a null
            // obj when the caller passed none, and gets a fresh instance here.
            if (obj == null)
            {
                global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery newobj = (global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery));
                global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                obj = newobj;
            }
            return obj;
        }

        /// <summary>
        /// Envelope writer for the query. A non-null body always encodes as exactly the two bytes
        /// 0x0A 0x00: field 1, wire type 2, length 0.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery> message, ProtoWriter writer)
        {
            if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>), message.GetType());

            global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery value = message.Body;

            // Only the presence of the body is signalled. A null body leaves the envelope empty,
            // and on reading back Body stays null.
            if (value != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
                Write(value, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Envelope reader for the query. Reading the bytes 0x0A 0x00 passes a zero-length sub-item
        /// to the query reader, which returns a new instance that becomes Body.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery> message, global::ProtoBuf.ProtoReader reader)
        {
            for (int tag;
                (tag = reader.ReadFieldHeader()) > 0; )
                switch (tag)
                {
                    case 1:
                    {
                        if (message == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            message = newobj;
                        }
                        global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery value = message.Body;
                        SubItemToken subItemToken3 = ProtoReader.StartSubItem(reader);
                        // The nested reader sees no fields because the sub-item limit is 0. It
                        // still returns an instance, so Body becomes non-null.
                        global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery newvalue2 = Read(value, reader);
                        ProtoReader.EndSubItem(subItemToken3, reader);
                        global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery obj = newvalue2;
                        if (obj != null)
                        {
                            message.Body = obj;
                        }
                        continue;
                    }
                    default:
                    {
                        if (message == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>));
                            global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                            message = newobj;
                        }
                        // Tags other than 1 in the envelope are skipped, and Body is left
                        // unassigned.
                        reader.SkipField();
                        continue;
                    }
                }
            if (message == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery> newobj = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>) global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>));
                global::ProtoBuf.ProtoReader.NoteObject(newobj, reader);
                message = newobj;
            }
            return message;
        }
        /// <summary>
        /// Writes a SettingsDto's Values dictionary using the same map encoding as
        /// ConfigureSettingsCommand. The same dictionary therefore produces identical bytes for
        /// both types.
        /// </summary>
        private static void Write(global::FallGuys.Player.Protocol.Client.Settings.SettingsDto obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Settings.SettingsDto))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Settings.SettingsDto), obj.GetType());

            global::System.Collections.Generic.Dictionary<string, string> Values = obj.Values;

            // A null dictionary and an empty dictionary both write nothing.
            if (Values != null)
            {
                foreach (global::System.Collections.Generic.KeyValuePair<string, string> entry in Values)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    // Null is passed as the instance, as for the command map, because the
                    // key/value entry has no object identity to record.
                    SubItemToken kvToken = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                    {
                        string key = entry.Key;
                        // Empty or null keys are omitted. A reader following the command's map
                        // logic would restore them as "".
                        if (key != null && key != "")
                        {
                            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                            ProtoBuf.ProtoWriter.WriteString(key, writer);
                        }
                    }
                    {
                        string mapValue = entry.Value;
                        // Empty or null values are omitted as well, so an entry such as
                        // ("theme","") encodes with its key only.
                        if (mapValue != null && mapValue != "")
                        {
                            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                            ProtoBuf.ProtoWriter.WriteString(mapValue, writer);
                        }
                    }
                    // Closing the token writes the entry's length prefix. Each entry must be
                    // closed before the next header is written.
                    ProtoBuf.ProtoWriter.EndSubItem(kvToken, writer);
                }
            }
        }
    }
