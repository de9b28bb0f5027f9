    public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Reads a ProcessPendingPsnDlcPurchasesAndRefundsCommand body: field 1 is AuthCode, 2 is
        /// ServiceLabel, 3 is PsnEnvironment and 4 is ProductId. Any other field number is skipped,
        /// so readers keep working when newer fields appear. The instance is created lazily,
        /// without running a constructor, the first time any field arrives. If a field occurs more
        /// than once, the last value wins.
        /// </summary>
        private static global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand Read(global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand command, global::ProtoBuf.ProtoReader reader)
        {
            // field receives the field number from each header, not the raw tag byte. A header
            // byte 0x22 is field 4 with wire type String (4 << 3 | 2 = 34), so field becomes 4 and
            // the ProductId branch runs.
            int field;
            // ReadFieldHeader returns zero or less at the end of the current message or sub-item,
            // which ends the loop.
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                // stringValue serves both string branches, AuthCode and ProductId. It is assigned
                // just before each use, so no value carries over from one pass of the loop into
                // the next.
                string stringValue;
                // The not-equal tests form a chain that runs from field 1 inward, so the innermost
                // branch takes every number outside 1 to 4. For example, a header for field 9
                // fails all four tests and is skipped, while field 3 passes the first two tests
                // and then lands in the PsnEnvironment branch.
                if (field != 1)
                {
                    if (field != 2)
                    {
                        if (field != 3)
                        {
                            if (field != 4)
                            {
                                // The instance is created here too, so even a body made only of
                                // unknown fields has its object in place and registered with the
                                // reader before SkipField consumes the bytes, just as in the
                                // known-field branches.
                                if (command == null)
                                {
                                    // GetUninitializedObject skips constructors, so field
                                    // initializers and constructor defaults do not run; fields
                                    // absent from the stream stay at their zero or null value.
                                    global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand));
                                    // NoteObject registers the new instance with the reader before
                                    // any field is assigned, so that reference tracking can
                                    // resolve this object.
                                    global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                                    // From this point command is non-null, so later passes of the
                                    // loop skip this block and write into the same object.
                                    command = instance;
                                }
                                // Unknown fields are consumed and dropped, so they are not written
                                // back out when the object is reserialized.
                                reader.SkipField();
                            }
                            else
                            {
                                // Every branch repeats the create-if-null step because any field
                                // may be the first one seen. Dropping it from one branch would
                                // throw NullReferenceException whenever that field arrived first
                                // in a fresh read with no instance passed in.
                                if (command == null)
                                {
                                    global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand));
                                    global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                                    command = instance;
                                }
                                stringValue = reader.ReadString();
                                // A null string is never assigned, so an existing ProductId on a
                                // merged instance is kept.
                                if (stringValue != null)
                                {
                                    // A later field 4 in the same body overwrites this ProductId,
                                    // since each occurrence is simply assigned over the last.
                                    command.ProductId = stringValue;
                                }
                            }
                        }
                        else
                        {
                            if (command == null)
                            {
                                global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand));
                                global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                                command = instance;
                            }
                            // The value from field 3 is stored as read, without any range check.
                            // Any 32-bit value, negative ones included, reaches the command
                            // unchanged.
                            int psnEnvironment = reader.ReadInt32();
                            command.PsnEnvironment = psnEnvironment;
                        }
                    }
                    else
                    {
                        if (command == null)
                        {
                            global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand));
                            global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            command = instance;
                        }
                        // ServiceLabel is an unsigned varint. For example, 300 arrives as the
                        // bytes 0xAC 0x02: the low seven bits give 44 with the continuation bit
                        // set, then 2 × 128 = 256 is added, and ReadUInt64 rebuilds 44 + 256 =
                        // 300.
                        ulong serviceLabel = reader.ReadUInt64();
                        command.ServiceLabel = serviceLabel;
                    }
                }
                else
                {
                    if (command == null)
                    {
                        global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand));
                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        command = instance;
                    }
                    // AuthCode comes under header byte 0x0A (field 1, wire type String: 1 << 3 | 2
                    // = 10). The varint length after it tells ReadString how many UTF-8 bytes make
                    // up the text.
                    stringValue = reader.ReadString();
                    if (stringValue != null)
                    {
                        command.AuthCode = stringValue;
                    }
                }
            }
            // An empty payload still produces an instance, so callers never get null back from an
            // empty message.
            if (command == null)
            {
                // This fallback runs only when the loop saw no field at all, because any field
                // creates the instance inside the loop. A non-null command passed in skips it and
                // is returned unchanged.
                global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand));
                global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                command = instance;
            }
            // When the caller passed an object in, that same reference comes back, so a caller
            // merging into an existing command sees the new values on its own instance.
            return command;
        }
        
        /// <summary>
        /// Writes the Message envelope: the body is nested as a length-delimited sub-item under
        /// field 1. A null body writes nothing, which a reader sees as an envelope with no body.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> message, global::ProtoBuf.ProtoWriter writer)
        {
            // Only the exact envelope type is accepted; a derived type throws, because its extra
            // members would have no field numbers here.
            if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>))
            {
                // ThrowUnexpectedSubtype throws, so a derived envelope type gets no bytes written
                // at all.
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>), message.GetType());
            }
            // message must be non-null, because GetType was already called on it above and throws
            // NullReferenceException on a null reference. Body is the only member this writer
            // takes from the envelope.
            global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand body = message.Body;
            if (body != null)
            {
                // The header for field 1 with wire type String is the single byte 0x0A. The length
                // prefix and the body bytes come from the sub-item calls that follow.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                // StartSubItem and EndSubItem must bracket the nested write so the length prefix
                // for field 1 is patched in; the tokens must be closed in order.
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                // Overload resolution uses the static type of body to pick the writer for the
                // command type. Changing the declared type of the local would route the call to a
                // different Write overload.
                ClientGeneratedProtoSerializer.Write(body, writer);
                // EndSubItem closes the length-delimited block. For a body whose fields take 12
                // bytes, the length written for field 1 is the single varint byte 12.
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        
        /// <summary>
        /// Reads the envelope. Field 1 is the nested body, and every other field is skipped. The
        /// existing body is passed to the nested reader so that repeated field 1 chunks merge into
        /// one object, as protobuf specifies for embedded messages.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> message, global::ProtoBuf.ProtoReader reader)
        {
            // The envelope loop has the same shape as the body reader: read a header, branch on
            // its number, and stop when ReadFieldHeader returns zero or less.
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field != 1)
                {
                    if (message == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> instance = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>));
                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        message = instance;
                    }
                    // Skipping lets an envelope carry fields this reader does not map, such as a
                    // field 2, without failing. Their bytes are consumed according to the wire
                    // type in their header.
                    reader.SkipField();
                }
                else
                {
                    if (message == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> instance = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>));
                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        message = instance;
                    }
                    // Body is fetched before the nested read so that a second field 1 fills the
                    // body left by the first. For example, a first chunk carrying AuthCode and a
                    // second carrying ProductId yield one body holding both values.
                    global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand body = message.Body;
                    // The nested read must sit between StartSubItem and EndSubItem so it stops at
                    // the sub-item's length limit and does not consume the outer message's fields.
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // When body is null, the nested Read builds a fresh command; otherwise it
                    // fills the given one and returns that same reference.
                    global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand readBody = ClientGeneratedProtoSerializer.Read(body, reader);
                    // EndSubItem restores the envelope's own limit, so the next ReadFieldHeader in
                    // the loop reads envelope fields again instead of stopping at the body's end.
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    // A null result leaves the previous body in place.
                    if (readBody != null)
                    {
                        message.Body = readBody;
                    }
                }
            }
            // An envelope with no fields comes back as an instance whose Body is null, since no
            // constructor ran. Callers must therefore check Body, not just the returned message.
            if (message == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> instance = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                message = instance;
            }
            return message;
        }
        
        /// <summary>
        /// Writes a PsnPaymentOption using fields 1 ItemId, 2 AuthorizationCode, 3 ServiceLabel, 4
        /// PsnEnvironment, 5 ProductId and 6 CurrencyCode. A null string is omitted, while the two
        /// numbers are always written, even when they are zero.
        /// </summary>
        private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption option, global::ProtoBuf.ProtoWriter writer)
        {
            // The exact-type check rejects subclasses, because their extra members have no mapping
            // in this writer.
            if (option.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption))
            {
                // The check comes before the first field header, so nothing has been written when
                // this throws.
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption), option.GetType());
            }
            // The strings are emitted in field order 1, 2, 5 and 6, with the numeric fields 3 and
            // 4 between them. The same object therefore always produces the same byte order.
            string itemId = option.ItemId;
            if (itemId != null)
            {
                // WriteString writes the UTF-8 byte count as a varint, then the bytes. An empty
                // ItemId, unlike a null one, still costs two bytes: 0x0A and a length of 0.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(itemId, writer);
            }
            string authorizationCode = option.AuthorizationCode;
            if (authorizationCode != null)
            {
                // AuthorizationCode uses header byte 0x12, since 2 << 3 | 2 = 18.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(authorizationCode, writer);
            }
            ulong serviceLabel = option.ServiceLabel;
            // ServiceLabel is a varint; a large value such as ulong.MaxValue takes 10 bytes.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
            // ServiceLabel has no null state, so even zero costs two bytes: header 0x18 (3 << 3 =
            // 24) and the varint 0x00.
            global::ProtoBuf.ProtoWriter.WriteUInt64(serviceLabel, writer);
            int psnEnvironment = option.PsnEnvironment;
            // PsnEnvironment is written with WriteInt32 as a varint, so a negative value takes 10
            // bytes on the wire.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
            // Field 4 uses header byte 0x20 (4 << 3 = 32). A PsnEnvironment of 1 adds one varint
            // byte, so the field takes two bytes in all.
            global::ProtoBuf.ProtoWriter.WriteInt32(psnEnvironment, writer);
            string productId = option.ProductId;
            if (productId != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
                // ProductId uses header byte 0x2A, since 5 << 3 | 2 = 42.
                global::ProtoBuf.ProtoWriter.WriteString(productId, writer);
            }
            string currencyCode = option.CurrencyCode;
            if (currencyCode != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
                // CurrencyCode is field 6 with header byte 0x32 (6 << 3 | 2 = 50). A reader that
                // does not map field 6 can still skip it by its length prefix.
                global::ProtoBuf.ProtoWriter.WriteString(currencyCode, writer);
            }
        }
        
        /// <summary>
        /// Reads a PsnPaymentOption using the same field numbers as its writer, and skips any other
        /// field. The last occurrence of a repeated scalar field wins.
        /// </summary>
        private static global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption Read(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption option, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                string stringValue;
                // As in the command reader, the chain of not-equal tests sends any number outside
                // 1 to 6 to the innermost SkipField branch. For example, field 7 fails all six
                // tests and is dropped.
                if (field != 1)
                {
                    if (field != 2)
                    {
                        if (field != 3)
                        {
                            if (field != 4)
                            {
                                if (field != 5)
                                {
                                    if (field != 6)
                                    {
                                        if (option == null)
                                        {
                                            FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption));
                                            global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                                            option = instance;
                                        }
                                        // SkipField consumes the unknown field by its wire type,
                                        // so the next ReadFieldHeader starts at the following
                                        // field and leaves the six mapped members untouched.
                                        reader.SkipField();
                                    }
                                    else
                                    {
                                        if (option == null)
                                        {
                                            FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption));
                                            global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                                            option = instance;
                                        }
                                        // CurrencyCode is read from field 6, matching the header
                                        // 0x32 that the writer uses.
                                        stringValue = reader.ReadString();
                                        if (stringValue != null)
                                        {
                                            option.CurrencyCode = stringValue;
                                        }
                                    }
                                }
                                else
                                {
                                    if (option == null)
                                    {
                                        FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption));
                                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                                        option = instance;
                                    }
                                    // ProductId is read from field 5. A second field 5 in the same
                                    // chunk replaces the first value, so the last one wins.
                                    stringValue = reader.ReadString();
                                    if (stringValue != null)
                                    {
                                        option.ProductId = stringValue;
                                    }
                                }
                            }
                            else
                            {
                                if (option == null)
                                {
                                    FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption));
                                    global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                                    option = instance;
                                }
                                // This must stay ReadInt32 to match the Variant wire type used by
                                // the writer; a mismatched reader would misread the bytes.
                                int psnEnvironment = reader.ReadInt32();
                                option.PsnEnvironment = psnEnvironment;
                            }
                        }
                        else
                        {
                            if (option == null)
                            {
                                FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption));
                                global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                                option = instance;
                            }
                            // ReadUInt64 matches WriteUInt64 in the writer. A value above
                            // long.MaxValue, such as 2^63, round-trips without turning negative.
                            ulong serviceLabel = reader.ReadUInt64();
                            option.ServiceLabel = serviceLabel;
                        }
                    }
                    else
                    {
                        if (option == null)
                        {
                            FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption));
                            global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            option = instance;
                        }
                        // AuthorizationCode is field 2. Only a non-null result is assigned, so an
                        // option being merged keeps its earlier code when no usable string
                        // arrives.
                        stringValue = reader.ReadString();
                        if (stringValue != null)
                        {
                            option.AuthorizationCode = stringValue;
                        }
                    }
                }
                else
                {
                    if (option == null)
                    {
                        FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption));
                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        option = instance;
                    }
                    // ItemId, field 1, sits in the outermost else branch and is therefore the
                    // first case the chain tests.
                    stringValue = reader.ReadString();
                    if (stringValue != null)
                    {
                        option.ItemId = stringValue;
                    }
                }
            }
            // With no fields present, an instance is still returned with all members at their
            // default values.
            if (option == null)
            {
                // This runs only when no field was read and no instance was passed in. A passed-in
                // option skips it and is returned as it was.
                FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption));
                global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                option = instance;
            }
            // The returned object may be the caller's own. Members absent from this chunk keep
            // whatever values they had before.
            return option;
        }
        
        /// <summary>
        /// Envelope writer for PsnPaymentOption. It uses the same exact-type check and field 1
        /// nesting as the other envelopes, and a null body writes no bytes. message must be
        /// non-null, because GetType is called on it first.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> message, global::ProtoBuf.ProtoWriter writer)
        {
            if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>), message.GetType());
            }
            // Only Body is taken from the envelope. When it is null, the method returns after the
            // type check without emitting any field.
            global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption body = message.Body;
            if (body != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                // The body is written through the PaymentOption writer rather than the
                // PsnPaymentOption writer directly, so that writer decides how the subtype appears
                // inside the envelope's field 1.
                ClientGeneratedProtoSerializer.Write((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        
        /// <summary>
        /// Reads the PsnPaymentOption envelope. The existing body is passed into the base
        /// PaymentOption reader so that repeated chunks merge.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> message, global::ProtoBuf.ProtoReader reader)
        {
            // Only field 1 has meaning in this envelope. The envelope object is created before any
            // field is handled, including the skipped ones.
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field != 1)
                {
                    if (message == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> instance = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>));
                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        message = instance;
                    }
                    // Envelope fields other than 1 are consumed and dropped here, leaving Body as
                    // it was.
                    reader.SkipField();
                }
                else
                {
                    if (message == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> instance = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>));
                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        message = instance;
                    }
                    // On the first field 1 Body is still null. Casting null to PaymentOption
                    // yields null, so the base reader is asked to build a fresh object.
                    global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption body = message.Body;
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The body is read through the PaymentOption reader and cast back to
                    // PsnPaymentOption; the cast throws InvalidCastException if the nested reader
                    // returns a different PaymentOption subtype for this envelope.
                    global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption readBody = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)ClientGeneratedProtoSerializer.Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)body, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if (readBody != null)
                    {
                        // Body is replaced only by a non-null result. When chunks merge, the
                        // reader returns the same object it was given, so this assignment leaves
                        // the reference unchanged.
                        message.Body = readBody;
                    }
                }
            }
            // An empty envelope still yields an instance, whose Body stays null because no
            // constructor ran.
            if (message == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> instance = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>));
                global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                message = instance;
            }
            return message;
        }
        
        /// <summary>
        /// Writes a PurchaseBundleCommand. Its only field is Payment, nested under field 1, and a
        /// null Payment is omitted.
        /// </summary>
        private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand command, global::ProtoBuf.ProtoWriter writer)
        {
            // command must be non-null for GetType, and a derived command type is rejected before
            // anything is written.
            if (command.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand), command.GetType());
            }
            // Payment is the only member this writer emits. A null Payment leaves the command body
            // empty, zero bytes inside its enclosing length prefix.
            global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption payment = command.Payment;
            if (payment != null)
            {
                // The header is 0x0A again: field 1 with wire type String, because the payment is
                // wrapped in its own length-delimited block.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(payment, writer);
                // Payment is declared as the base PaymentOption, so the call goes to that overload
                // and whatever subtype handling it has, not straight to a subtype writer.
                ClientGeneratedProtoSerializer.Write(payment, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        
        /// <summary>
        /// Reads a PurchaseBundleCommand: field 1 is the nested Payment, and other fields are
        /// skipped.
        /// </summary>
        private static global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand Read(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand command, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                // An unknown field, such as a field 2, is skipped here and does not disturb
                // Payment.
                if (field != 1)
                {
                    if (command == null)
                    {
                        global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand));
                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        command = instance;
                    }
                    reader.SkipField();
                }
                else
                {
                    if (command == null)
                    {
                        global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand));
                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        command = instance;
                    }
                    // Payment is read into a local before StartSubItem so the nested reader can
                    // fill that object in place on a repeated field 1.
                    global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption payment = command.Payment;
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Payment is read through the PaymentOption reader, which decides the concrete
                    // subtype; the existing Payment is passed in so a repeated field 1 merges into
                    // it instead of replacing it.
                    global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption readPayment = ClientGeneratedProtoSerializer.Read(payment, reader);
                    // EndSubItem returns the reader to the command's own limit, so the next header
                    // read belongs to the command and not to the payment.
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    // A null read result leaves any earlier Payment on the command untouched.
                    if (readPayment != null)
                    {
                        command.Payment = readPayment;
                    }
                }
            }
            // A body with no fields yields a command whose Payment is null.
            if (command == null)
            {
                global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand));
                global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                command = instance;
            }
            return command;
        }
        
        /// <summary>
        /// Envelope writer for PurchaseBundleCommand. A null body produces an empty envelope.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> message, global::ProtoBuf.ProtoWriter writer)
        {
            // This envelope writer follows the same steps as the other two: the exact-type check,
            // then field 1 only when Body is non-null.
            if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>), message.GetType());
            }
            global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand body = message.Body;
            if (body != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                // The static type PurchaseBundleCommand selects the command writer above, which
                // nests Payment in turn. The result has two length-delimited levels: envelope
                // field 1 holds command field 1, which holds the payment.
                ClientGeneratedProtoSerializer.Write(body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        
        /// <summary>
        /// Envelope reader for PurchaseBundleCommand, which merges repeated body chunks into the
        /// existing body.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> message, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field != 1)
                {
                    if (message == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> instance = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>));
                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        message = instance;
                    }
                    reader.SkipField();
                }
                else
                {
                    if (message == null)
                    {
                        global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> instance = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>));
                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        message = instance;
                    }
                    // The existing body is passed to the command reader, which passes its Payment
                    // on to the PaymentOption reader. Repeated chunks therefore merge at both
                    // levels.
                    global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand body = message.Body;
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand readBody = ClientGeneratedProtoSerializer.Read(body, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if (readBody != null)
                    {
                        message.Body = readBody;
                    }
                }
            }
            // An envelope with no fields comes back with Body null.
            if (message == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> instance = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                message = instance;
            }
            return message;
        }
        
        /// <summary>
        /// Writes a PurchaseIapRegionPrice: field 1 is CurrencyIsoCode, skipped when null, and
        /// field 2 is BundlePrice. BundlePrice is always written, even when zero.
        /// </summary>
        private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice price, global::ProtoBuf.ProtoWriter writer)
        {
            // price must be non-null, and any subclass is rejected before either field is written.
            if (price.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice), price.GetType());
            }
            // CurrencyIsoCode is written as given, with no check of its length or characters. Any
            // non-null string, including an empty one, reaches the wire.
            string currencyIsoCode = price.CurrencyIsoCode;
            if (currencyIsoCode != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(currencyIsoCode, writer);
            }
            float bundlePrice = price.BundlePrice;
            // BundlePrice is a 32-bit float in a Fixed32 field, always 4 bytes. Float cannot hold
            // every decimal exactly: 19.99 is stored as about 19.9899998.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
            // The float's four bytes follow header byte 0x15 (2 << 3 | 5 = 21), so field 2 always
            // takes exactly five bytes.
            global::ProtoBuf.ProtoWriter.WriteSingle(bundlePrice, writer);
        }
        
        /// <summary>
        /// Reads a PurchaseIapRegionPrice: field 1 is the currency code and field 2 is the float
        /// price, and any other field is skipped.
        /// </summary>
        private static global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice Read(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice price, global::ProtoBuf.ProtoReader reader)
        {
            // Only fields 1 and 2 are mapped; every other number goes to SkipField.
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                // currencyIsoCode is declared anew on each pass of the loop and is used only by
                // the field 1 branch.
                string currencyIsoCode;
                if (field != 1)
                {
                    if (field != 2)
                    {
                        if (price == null)
                        {
                            global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice));
                            global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            price = instance;
                        }
                        reader.SkipField();
                    }
                    else
                    {
                        if (price == null)
                        {
                            global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice));
                            global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                            price = instance;
                        }
                        // ReadSingle must match the Fixed32 wire type used by the writer for field
                        // 2.
                        float bundlePrice = reader.ReadSingle();
                        // The float is stored exactly as read. Fixed32 copies the bits without
                        // rounding, so the value written by WriteSingle comes back identical.
                        price.BundlePrice = bundlePrice;
                    }
                }
                else
                {
                    if (price == null)
                    {
                        global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice));
                        global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        price = instance;
                    }
                    // Field 1 comes under header byte 0x0A, followed by the text's byte count,
                    // such as 3 for a three-letter code.
                    currencyIsoCode = reader.ReadString();
                    if (currencyIsoCode != null)
                    {
                        price.CurrencyIsoCode = currencyIsoCode;
                    }
                }
            }
            // With no fields read and nothing passed in, the price keeps its default values:
            // CurrencyIsoCode is null and BundlePrice is 0.
            if (price == null)
            {
                global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice instance = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice));
                global::ProtoBuf.ProtoReader.NoteObject(instance, reader);
                price = instance;
            }
            // A passed-in price is returned as the same reference, holding any values this chunk
            // set.
            return price;
        }
    }
