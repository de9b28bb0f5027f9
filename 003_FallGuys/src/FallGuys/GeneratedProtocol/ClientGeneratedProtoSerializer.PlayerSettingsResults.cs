#pragma warning disable CS1591, CS0612, CS3021, IDE1006

    public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Rebuilds a wrapped active-shows result from the reader's current message, starting from
        /// initial, which may be null or an instance to merge into; the value returned is never
        /// null.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto> initial, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            // ReadFieldHeader yields 0 when the current message or sub-item has no bytes left, so
            // the loop ends at the limit set by the caller's StartSubItem rather than at the end
            // of the whole stream.
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                // The wrapper is created only once a field actually arrives, so a caller that
                // passed an existing instance keeps it and has its values overwritten field by
                // field.
                if (initial is null)
                {
                    // GetUninitializedObject builds the instance without running any constructor,
                    // so Body and Error start at their type defaults and no constructor logic
                    // applies.
                    initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto>));
                    // NoteObject tells the reader about the new instance, so the reader's object
                    // tracking knows it before any nested data is read.
                    global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
                }
                switch (field)
                {
                    case 1:
                        {
                            // StartSubItem reads the length prefix and limits the reader to that
                            // many bytes; for example, tag byte 10 (field 1 shifted left by 3, OR
                            // wire type 2) followed by length 4 means the next four bytes belong
                            // to Body alone.
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            // The current Body is passed in, so a second field 1 in the same
                            // message is handed the object already read instead of a fresh start.
                            var body = Read(initial.Body, reader);
                            // EndSubItem must follow the nested Read to move the reader past the
                            // sub-message and restore the outer limit; without it, later field
                            // headers would be read from the wrong position.
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            // The guard keeps the existing Body if the nested read hands back
                            // null.
                            if (body is object) initial.Body = body;
                        }
                        continue;
                    case 2:
                        {
                            // Field 2 carries Error with tag byte 18 (2 shifted left by 3, OR wire
                            // type 2) and uses the same bounded read as Body.
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            var error = Read(initial.Error, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            if (error is object) initial.Error = error;
                        }
                        continue;
                    default:
                        // Unknown field numbers, such as a field 3 this reader has no case for,
                        // are skipped according to their wire type, so the rest of the message
                        // still parses.
                        reader.SkipField();
                        continue;
                }
            }
            // Reached with null only when no field arrived and the caller passed no instance; the
            // wrapper is still created, so callers get an empty result with both parts at their
            // defaults rather than null.
            if (initial is null)
            {
                initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto>));
                global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
            }
            return initial;
        }

        /// <summary>
        /// Writes a wrapped active-shows query with Body first as field 1 and then Error as field
        /// 2, each only when non-null, so a wrapper with neither part set writes no bytes of its
        /// own.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery> obj, global::ProtoBuf.ProtoWriter writer)
        {
            var body = obj.Body;
            if (body is object)
            {
                // WireType.String marks a length-delimited field, the form protocol buffers use
                // for nested messages, and it matches the sub-item reads in the Read overloads.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                // StartSubItem opens a length-prefixed region, and EndSubItem completes the length
                // once the nested Write has finished, so the two calls must stay paired around the
                // nested Write.
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                // Overload resolution picks the Write for the body's own type, not this method.
                Write(body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            var error = obj.Error;
            // Both parts are written when both are set; nothing here requires that only one of
            // Body or Error is present.
            if (error is object)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);
                Write(error, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Reads a wrapped active-shows query with the same create-on-demand and merge pattern as
        /// the other Read overloads; field 1 fills Body and field 2 fills Error.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery> initial, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            // Fields may arrive in any order, and each one is handled on its own, so an Error that
            // comes before the Body still leaves both filled.
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (initial is null)
                {
                    initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery>));
                    global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
                }
                switch (field)
                {
                    case 1:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            // Calls the Read overload for the query type, which receives a reader
                            // already limited to this sub-message.
                            var body = Read(initial.Body, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            if (body is object) initial.Body = body;
                        }
                        continue;
                    case 2:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            var error = Read(initial.Error, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            if (error is object) initial.Error = error;
                        }
                        continue;
                    default:
                        // SkipField must consume the unknown field's payload; continuing without
                        // it would make the loop read payload bytes as the next header.
                        reader.SkipField();
                        continue;
                }
            }
            // For example, a sub-item of length 0 makes the first ReadFieldHeader return 0, so the
            // loop body never runs and this block supplies the empty wrapper.
            if (initial is null)
            {
                initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery>));
                global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
            }
            return initial;
        }

        /// <summary>
        /// Writes a wrapped single-show DTO; with Body set and Error null, the output is only the
        /// field 1 header, the length prefix and the body bytes.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ShowDto> obj, global::ProtoBuf.ProtoWriter writer)
        {
            var body = obj.Body;
            if (body is object)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            // Error is taken from the object after Body has been written, and its field number 2
            // keeps the output in ascending field order.
            var error = obj.Error;
            if (error is object)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);
                Write(error, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Reads a wrapped single-show DTO; a caller holding an earlier result can pass it as
        /// initial to have incoming fields layered onto it.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ShowDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ShowDto> initial, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (initial is null)
                {
                    initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
                }
                switch (field)
                {
                    case 1:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            var body = Read(initial.Body, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            // Assignment happens only with what the nested Read returned, so a
                            // null result leaves the earlier Body reference in place.
                            if (body is object) initial.Body = body;
                        }
                        continue;
                    case 2:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            var error = Read(initial.Error, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            // Error is handled independently of Body, so a message carrying both
                            // leaves both set on the returned wrapper.
                            if (error is object) initial.Error = error;
                        }
                        continue;
                    default:
                        reader.SkipField();
                        continue;
                }
            }
            if (initial is null)
            {
                initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>));
                global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
            }
            return initial;
        }

        /// <summary>
        /// Writes a wrapped settings-configure command; because of the null checks, a half-filled
        /// wrapper still serializes and carries only the part that is set.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand> obj, global::ProtoBuf.ProtoWriter writer)
        {
            var body = obj.Body;
            if (body is object)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            var error = obj.Error;
            if (error is object)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);
                // Resolves to the Write overload for the Error's declared type.
                Write(error, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Reads a wrapped settings-configure command; when initial is non-null it is returned
        /// itself, so the caller's reference and the result are the same object.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand> initial, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (initial is null)
                {
                    // The wrapper is created here rather than before the loop, so an empty message
                    // with a non-null initial leaves that instance untouched.
                    initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>));
                    global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
                }
                switch (field)
                {
                    case 1:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            var body = Read(initial.Body, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            if (body is object) initial.Body = body;
                        }
                        continue;
                    case 2:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            var error = Read(initial.Error, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            if (error is object) initial.Error = error;
                        }
                        continue;
                    default:
                        // Skipping lets this reader accept fields it has no case for, though their
                        // data is dropped without notice.
                        reader.SkipField();
                        continue;
                }
            }
            if (initial is null)
            {
                initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
            }
            return initial;
        }

        /// <summary>
        /// Writes a wrapped settings-delete command in the same layout of Body as field 1 and Error
        /// as field 2, which the Read overload below expects.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand> obj, global::ProtoBuf.ProtoWriter writer)
        {
            var body = obj.Body;
            if (body is object)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            var error = obj.Error;
            if (error is object)
            {
                // The header goes out before StartSubItem because the tag comes before the length
                // prefix on the wire: tag byte 18, then the length, then the Error bytes.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);
                Write(error, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Reads a wrapped settings-delete command; the loop stops at the end of the enclosing
        /// sub-item, so trailing bytes that belong to an outer message are left for the outer
        /// reader.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand> initial, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (initial is null)
                {
                    initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>));
                    global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
                }
                switch (field)
                {
                    case 1:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            var body = Read(initial.Body, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            if (body is object) initial.Body = body;
                        }
                        continue;
                    case 2:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            // Passing the existing Error means a repeated field 2 is handed the
                            // earlier object rather than starting from null.
                            var error = Read(initial.Error, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            if (error is object) initial.Error = error;
                        }
                        continue;
                    default:
                        reader.SkipField();
                        continue;
                }
            }
            if (initial is null)
            {
                initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
            }
            return initial;
        }

        /// <summary>
        /// Writes a wrapped get-all-settings query; Body and Error are each read once into locals,
        /// so the null check and the write use the same reference.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery> obj, global::ProtoBuf.ProtoWriter writer)
        {
            var body = obj.Body;
            if (body is object)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            var error = obj.Error;
            if (error is object)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);
                Write(error, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Reads a wrapped get-all-settings query with the shared pattern: the wrapper is created
        /// when first needed, each part is read within its length bounds, and unknown fields are
        /// skipped.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery> initial, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (initial is null)
                {
                    initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>));
                    global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
                }
                switch (field)
                {
                    case 1:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            var body = Read(initial.Body, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            if (body is object) initial.Body = body;
                        }
                        continue;
                    case 2:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            var error = Read(initial.Error, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            if (error is object) initial.Error = error;
                        }
                        continue;
                    default:
                        reader.SkipField();
                        continue;
                }
            }
            // This also ensures a non-null return when the input ends before any header, as with
            // an empty top-level message.
            if (initial is null)
            {
                initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>));
                global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
            }
            return initial;
        }

        /// <summary>
        /// Writes a wrapped settings DTO; for example, with Body set and Error null, it writes tag
        /// byte 10, the body length and then the body bytes, and nothing for field 2.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.SettingsDto> obj, global::ProtoBuf.ProtoWriter writer)
        {
            var body = obj.Body;
            if (body is object)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            var error = obj.Error;
            if (error is object)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);
                Write(error, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Reads a wrapped settings DTO; the field number chooses the part, so tag byte 10 decodes
        /// to field 1 and goes to Body, tag byte 18 decodes to field 2 and goes to Error, and any
        /// other field is skipped.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.SettingsDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.SettingsDto> initial, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (initial is null)
                {
                    initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.SettingsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.SettingsDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
                }
                switch (field)
                {
                    case 1:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            var body = Read(initial.Body, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            // Body is replaced only by a non-null nested result, which keeps an
                            // earlier value when the nested read yields nothing.
                            if (body is object) initial.Body = body;
                        }
                        continue;
                    case 2:
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            var error = Read(initial.Error, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            if (error is object) initial.Error = error;
                        }
                        continue;
                    default:
                        reader.SkipField();
                        continue;
                }
            }
            if (initial is null)
            {
                initial = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.SettingsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.SettingsDto>));
                // As in the loop, NoteObject keeps the reader aware of the instance that this
                // method is about to return.
                global::ProtoBuf.ProtoReader.NoteObject(initial, reader);
            }
            return initial;
        }
    }


#pragma warning restore CS1591, CS0612, CS3021, IDE1006
