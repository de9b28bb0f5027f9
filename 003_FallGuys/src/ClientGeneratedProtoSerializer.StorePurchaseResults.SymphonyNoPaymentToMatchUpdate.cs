public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> value, ProtoBuf.ProtoReader source)
    {
        int field;
        // ReadFieldHeader returns 0 once the current message or length-bounded sub-item is used
        // up. The loop therefore stops at the end of this Result's bytes, not at the end of the
        // whole stream.
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    // The Result is created only when its first field arrives. A caller that
                    // passes an existing instance gets that instance filled in place, so any Body
                    // or Error it already holds stays unless a later field replaces it.
                    if (value == null)
                    {
                        // GetUninitializedObject builds the instance without running any
                        // constructor, so Body and Error start as null whatever a constructor
                        // would have set.
                        Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>));
                        // NoteObject registers the new Result with the reader's object tracking
                        // before any nested data for it is read.
                        ProtoBuf.ProtoReader.NoteObject(created, source);
                        value = created;
                    }
                    // The current Body is passed to the nested read so that it fills that existing
                    // object when there is one. This matters when field 1 appears twice or the
                    // caller supplied a pre-filled Result.
                    FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption body1 = value.Body;
                    // StartSubItem reads the length prefix and limits the reader to that many
                    // bytes. EndSubItem must be called with the same token to return to the outer
                    // message, so the two calls always come in pairs around the nested read.
                    ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoReader.StartSubItem(source);
                    // The body goes through the PaymentOption overload, which reads the base
                    // payment type, and the result is cast back to SymphonyNoPaymentOption. If the
                    // data produces a different PaymentOption subtype, this cast throws
                    // InvalidCastException and the read is abandoned.
                    FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption subItem1 = (FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption) Read((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption) body1, source);
                    ProtoBuf.ProtoReader.EndSubItem(token1, source);
                    FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption symphonyNoPaymentOption1 = subItem1;
                    // A null result from the nested read leaves Body as it was instead of clearing
                    // it.
                    if (symphonyNoPaymentOption1 != null)
                    {
                        value.Body = symphonyNoPaymentOption1;
                        continue;
                    }
                    continue;
                // Field 2 holds the ErrorDescription. Like the body, it is a length-prefixed
                // sub-message that is read into any existing Error object.
                case 2:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>));
                        ProtoBuf.ProtoReader.NoteObject(created, source);
                        value = created;
                    }
                    Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                    ProtoBuf.SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(source);
                    // This resolves to the ErrorDescription overload of Read, chosen by the static
                    // type of `error`.
                    Catapult.Protocol.Internal.ErrorDescription subItem2 = Read(error, source);
                    ProtoBuf.ProtoReader.EndSubItem(token2, source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription = subItem2;
                    if (errorDescription != null)
                    {
                        value.Error = errorDescription;
                        continue;
                    }
                    continue;
            }
            // This is reached only for field numbers other than 1 and 2. The Result is still
            // created, so a message made only of unknown fields yields an empty instance rather
            // than null.
            if (value == null)
            {
                Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
                value = obj;
            }
            // SkipField discards the unknown field's payload according to its wire type. Newer
            // fields in the data therefore do not break this reader.
            source.SkipField();
        }
        // Empty input, for example a zero-length sub-item, never enters the loop; the Result is
        // created here instead. As a result, the method never returns null.
        if (value == null)
        {
            Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>));
            ProtoBuf.ProtoReader.NoteObject(created, source);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes the Result as at most two fields: Body as field 1 and Error as field 2, each a
    /// length-prefixed sub-message. A Result whose Body and Error are both null writes zero bytes,
    /// and the matching Read turns that back into an empty Result. Unlike the MatchUpdateDto
    /// writer, this method does not compare the runtime type of `value`.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> value, ProtoBuf.ProtoWriter dest)
    {
        FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand body = value.Body;
      if (body != null)
      {
        // WireType.String is protobuf's length-delimited wire type. It is used for nested messages
        // as well as for text, and it is what lets the reader bound the body with StartSubItem.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        // StartSubItem reserves the length prefix, and EndSubItem fills it in once the body's
        // bytes are known. That is why the nested Write must sit between the two calls.
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
        ClientGeneratedProtoSerializer.Write(body, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
      Catapult.Protocol.Internal.ErrorDescription error = value.Error;
      // With no Error, only field 1 (or nothing at all) is written. Body is always emitted before
      // Error, so the fields appear in ascending number order.
      if (error == null)
        return;
      ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
      ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
      ClientGeneratedProtoSerializer.Write(error, dest);
      ProtoBuf.ProtoWriter.EndSubItem(token1, dest);
    }
    /// <summary>
    /// Rebuilds a Result of the pending-purchases command with the same loop as the Read for
    /// SymphonyNoPaymentOption: field 1 is the body, field 2 the error, and anything else is
    /// skipped. A non-null Result is always returned.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> value, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>));
                        ProtoBuf.ProtoReader.NoteObject(created, source);
                        value = created;
                    }
                    FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand body1 = value.Body;
                    ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoReader.StartSubItem(source);
                    // The command has its own Read overload, so the body is read directly into its
                    // concrete type and no cast is needed, unlike the payment-option results.
                    FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand subItem1 = Read(body1, source);
                    ProtoBuf.ProtoReader.EndSubItem(token1, source);
                    FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand refundsCommand1 = subItem1;
                    // A null command from the nested read keeps the previous Body.
                    if (refundsCommand1 != null)
                    {
                        value.Body = refundsCommand1;
                        continue;
                    }
                    continue;
                case 2:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>));
                        ProtoBuf.ProtoReader.NoteObject(created, source);
                        value = created;
                    }
                    Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                    ProtoBuf.SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(source);
                    Catapult.Protocol.Internal.ErrorDescription subItem2 = Read(error, source);
                    ProtoBuf.ProtoReader.EndSubItem(token2, source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription = subItem2;
                    if (errorDescription != null)
                    {
                        value.Error = errorDescription;
                        continue;
                    }
                    continue;
            }
            // Unknown field numbers still cause the Result to exist before SkipField drops their
            // data.
            if (value == null)
            {
                Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
                value = obj;
            }
            source.SkipField();
        }
        // A Result with no fields at all comes back as a fresh instance whose Body and Error are
        // both null.
        if (value == null)
        {
            Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>));
            ProtoBuf.ProtoReader.NoteObject(created, source);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes a Result of SymphonySeasonPassItemPaymentOption as field 1 (body) and field 2
    /// (error), omitting whichever is null. The body is handed to the PaymentOption overload, the
    /// same base-type path the matching Read uses, so both directions encode the body through the
    /// base payment type.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> value, ProtoBuf.ProtoWriter dest)
    {
        FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption body = value.Body;
      if (body != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
        // The cast selects the PaymentOption overload at compile time. The object itself is still
        // the season-pass subtype.
        ClientGeneratedProtoSerializer.Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption) body, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
      Catapult.Protocol.Internal.ErrorDescription error = value.Error;
      // A null Error ends the write after the body, if there was one.
      if (error == null)
        return;
      ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
      ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
      ClientGeneratedProtoSerializer.Write(error, dest);
      ProtoBuf.ProtoWriter.EndSubItem(token1, dest);
    }
    /// <summary>
    /// Reads a Result of SymphonySeasonPassItemPaymentOption. The body is decoded through the base
    /// PaymentOption reader and then cast to the subtype; the error goes through the
    /// ErrorDescription reader.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> value, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>));
                        ProtoBuf.ProtoReader.NoteObject(created, source);
                        value = created;
                    }
                    FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption body1 = value.Body;
                    ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoReader.StartSubItem(source);
                    // If the base reader yields any other PaymentOption subtype, this cast throws
                    // InvalidCastException, so the field can only hold a season-pass option.
                    FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption subItem1 = (FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption) Read((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption) body1, source);
                    ProtoBuf.ProtoReader.EndSubItem(token1, source);
                    FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption passItemPaymentOption1 = subItem1;
                    // A null body result leaves the existing Body untouched rather than setting it
                    // to null.
                    if (passItemPaymentOption1 != null)
                    {
                        value.Body = passItemPaymentOption1;
                        continue;
                    }
                    continue;
                case 2:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>));
                        ProtoBuf.ProtoReader.NoteObject(created, source);
                        value = created;
                    }
                    Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                    ProtoBuf.SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(source);
                    Catapult.Protocol.Internal.ErrorDescription subItem2 = Read(error, source);
                    ProtoBuf.ProtoReader.EndSubItem(token2, source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription = subItem2;
                    if (errorDescription != null)
                    {
                        value.Error = errorDescription;
                        continue;
                    }
                    continue;
            }
            // The Result is created here too, so that skipped unknown fields still produce an
            // object.
            if (value == null)
            {
                Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
                value = obj;
            }
            source.SkipField();
        }
        // No fields at all still yields an empty Result, never null.
        if (value == null)
        {
            Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>));
            ProtoBuf.ProtoReader.NoteObject(created, source);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes a Result of WindowsReceiptPaymentOption. The pattern is the same as the season-pass
    /// writer: body as field 1 through the base PaymentOption writer, error as field 2, and null
    /// members left out.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption> value, ProtoBuf.ProtoWriter dest)
    {
        FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption body = value.Body;
      if (body != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
        // The PaymentOption overload is chosen by the cast. The receipt option is written through
        // the base payment type, matching how the Read below decodes it.
        ClientGeneratedProtoSerializer.Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption) body, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
      Catapult.Protocol.Internal.ErrorDescription error = value.Error;
      // Error is optional; when it is null, the encoding ends after the body.
      if (error == null)
        return;
      ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
      ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
      ClientGeneratedProtoSerializer.Write(error, dest);
      ProtoBuf.ProtoWriter.EndSubItem(token1, dest);
    }
    /// <summary>
    /// Reads a Result of WindowsReceiptPaymentOption. The body is read through the PaymentOption
    /// reader and cast back, and the error through the ErrorDescription reader; other fields are
    /// skipped.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption> value, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>));
                        ProtoBuf.ProtoReader.NoteObject(created, source);
                        value = created;
                    }
                    FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption body1 = value.Body;
                    ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoReader.StartSubItem(source);
                    // The cast throws InvalidCastException if the decoded payment option is not a
                    // WindowsReceiptPaymentOption.
                    FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption subItem1 = (FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption) Read((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption) body1, source);
                    ProtoBuf.ProtoReader.EndSubItem(token1, source);
                    FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption receiptPaymentOption1 = subItem1;
                    if (receiptPaymentOption1 != null)
                    {
                        value.Body = receiptPaymentOption1;
                        continue;
                    }
                    continue;
                case 2:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>));
                        ProtoBuf.ProtoReader.NoteObject(created, source);
                        value = created;
                    }
                    Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                    ProtoBuf.SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(source);
                    Catapult.Protocol.Internal.ErrorDescription subItem2 = Read(error, source);
                    ProtoBuf.ProtoReader.EndSubItem(token2, source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription = subItem2;
                    if (errorDescription != null)
                    {
                        value.Error = errorDescription;
                        continue;
                    }
                    continue;
            }
            // Any unrecognised field number still forces the Result into existence before it is
            // skipped.
            if (value == null)
            {
                Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption> obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
                value = obj;
            }
            source.SkipField();
        }
        // An empty sub-item results in a Result with null Body and Error.
        if (value == null)
        {
            Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption> created = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>));
            ProtoBuf.ProtoReader.NoteObject(created, source);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes a MatchUpdateDto as field 1 (MatchId) and field 2 (one entry per party). The
    /// exact-type check makes a derived instance throw through ThrowUnexpectedSubtype rather than
    /// be written as the base type, since only this type's fields are known here.
    /// </summary>
    private static void Write(FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto value, ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof (FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto), value.GetType());
        string matchId = value.MatchId;
      // A null MatchId is omitted, so it reads back as null. An empty string is still written as
      // field 1 with length 0 and reads back as "".
      if (matchId != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        // WriteString encodes the string as UTF-8 bytes behind a length prefix under the
        // length-delimited header written just above.
        ProtoBuf.ProtoWriter.WriteString(matchId, dest);
      }
      System.Collections.Generic.List<FallGuys.Match.Protocol.Client.Matches.PartyDto> parties = value.Parties;
      // A null list writes nothing for field 2, and so does an empty list, because the loop below
      // runs zero times. On a freshly created DTO, the reader then leaves Parties null; an empty
      // list therefore comes back as null.
      if (parties == null)
        return;
      // Parties are written as a repeated field. Each party gets its own field-2 header and
      // length-prefixed body, so three parties produce three separate field-2 entries, in list
      // order.
      foreach (FallGuys.Match.Protocol.Client.Matches.PartyDto instance in parties)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
        // Each party is a sub-message. The start and end calls bracket exactly one party's bytes
        // so that its length prefix is correct.
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(instance, dest);
        ClientGeneratedProtoSerializer.Write(instance, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
    }
    /// <summary>
    /// Reads a MatchUpdateDto: field 1 becomes MatchId and each run of field-2 entries is appended
    /// to Parties. Other fields are skipped, and the method returns a non-null DTO even for empty
    /// input.
    /// </summary>
    private static FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto Read(FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto value, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (value == null)
                    {
                        FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto obj = (FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                        value = obj;
                    }
                    // ReadString decodes the length-prefixed UTF-8 payload of field 1.
                    string matchId = source.ReadString();
                  // Only a non-null string replaces MatchId. A repeated field 1 keeps the last
                  // value read.
                  if (matchId != null)
                  {
                    value.MatchId = matchId;
                    continue;
                  }
                  continue;
                case 2:
                    if (value == null)
                    {
                        FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto obj = (FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                        value = obj;
                    }
                    // All three locals start as the list already on the DTO. partyObjects2 keeps
                    // that original reference so the code can later tell whether a new list had to
                    // be made.
                    System.Collections.Generic.List<FallGuys.Match.Protocol.Client.Matches.PartyDto> partyObjects1 = value.Parties;
                    System.Collections.Generic.List<FallGuys.Match.Protocol.Client.Matches.PartyDto> partyObjects2 = partyObjects1;
                    System.Collections.Generic.List<FallGuys.Match.Protocol.Client.Matches.PartyDto> partyDtoList = partyObjects1;
                    // A new list is created only when the DTO has none. Otherwise parties are
                    // appended to the existing list, so data already in it is kept.
                    if(partyDtoList == null)
                    {
                        partyDtoList = new System.Collections.Generic.List<FallGuys.Match.Protocol.Client.Matches.PartyDto>();
                    }
                    // FieldNumber is the number of the header just read (2 here). It is remembered
                    // so the loop below continues only while the next header is also field 2.
                    int field = source.FieldNumber;
                    // The do-while consumes the current entry and then any directly following
                    // field-2 entries in one pass. TryReadFieldHeader only advances when the next
                    // header matches `field`, so other fields are left for the outer loop.
                    do
                    {
                        System.Collections.Generic.List<FallGuys.Match.Protocol.Client.Matches.PartyDto> instance = partyDtoList;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                        // Every element is read with a null target, so each entry becomes a new
                        // PartyDto rather than reusing one.
                        FallGuys.Match.Protocol.Client.Matches.PartyDto partyDto = Read((FallGuys.Match.Protocol.Client.Matches.PartyDto)null, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        // The party is appended as returned by its reader.
                        instance.Add(partyDto);
                    }
                    while (source.TryReadFieldHeader(field));
                    System.Collections.Generic.List<FallGuys.Match.Protocol.Client.Matches.PartyDto> partyObjects3 = partyObjects2;
                    System.Collections.Generic.List<FallGuys.Match.Protocol.Client.Matches.PartyDto> partyObjects4 = partyDtoList;
                    System.Collections.Generic.List<FallGuys.Match.Protocol.Client.Matches.PartyDto> partyDtoList1;
                    // The two references differ only when the list was created at the null check
                    // above. A list that already existed was filled in place and needs no
                    // reassignment. For example, with Parties null and two field-2 entries, a new
                    // list of 2 is assigned. With Parties already holding 1 party and one entry,
                    // the same list simply grows to 2.
                    if((partyObjects3 != partyObjects4))
                    {
                        partyDtoList1 = partyDtoList;
                    }
                    else
                    {
                        partyDtoList1 = null;
                    }
                    // A null here means the items already went into the DTO's own list, so only a
                    // newly made list is stored.
                    if (partyDtoList1 != null)
                    {
                        value.Parties = partyDtoList1;
                        continue;
                    }
                    continue;
            }
            // Unknown fields still force the DTO to be created before SkipField drops their data.
            if (value == null)
            {
                FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto obj = (FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
                value = obj;
            }
            source.SkipField();
        }
        // With no fields read, an empty DTO is returned whose MatchId and Parties are both null,
        // since no constructor ran.
        if (value == null)
        {
            FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto matchUpdateDto = (FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto));
            ProtoBuf.ProtoReader.NoteObject(matchUpdateDto, source);
            value = matchUpdateDto;
        }
        return value;
    }
    /// <summary>
    /// Writes the Message wrapper, whose only encoded field is Body as field 1. The exact-type
    /// check throws for any class derived from Message&lt;MatchUpdateDto&gt;.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto> value, ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof (Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>), value.GetType());
        FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto body = value.Body;
      // A null Body writes nothing, so the wrapper encodes as zero bytes and reads back as a
      // Message with a null Body.
      if (body == null)
        return;
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
      ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
      // This calls the MatchUpdateDto writer above, which applies its own exact-type check to the
      // body.
      ClientGeneratedProtoSerializer.Write(body, dest);
      ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    /// <summary>
    /// Reads the Message wrapper: field 1 is decoded as a MatchUpdateDto sub-message, and every
    /// other field is skipped. The result is always non-null.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto> Read(Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto> value, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto> created = (Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, source);
                        value = created;
                    }
                    // The existing Body is passed in so that a repeated field 1 fills the same
                    // DTO. In that case its Parties keep growing, since the DTO reader appends to
                    // an existing list.
                    FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto body1 = value.Body;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // This is the MatchUpdateDto Read above, bounded to the sub-item's length by
                    // StartSubItem.
                    FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto subItem = Read(body1, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto matchUpdateDto = subItem;
                  if (matchUpdateDto != null)
                  {
                    value.Body = matchUpdateDto;
                    continue;
                  }
                  continue;
            }
            // Only field 1 is recognised, so any other field number lands here and is skipped
            // after the Message exists.
            if (value == null)
            {
                Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto> obj = (Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
                value = obj;
            }
            source.SkipField();
        }
        // Empty input yields a Message with a null Body.
        if (value == null)
        {
            Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto> created = (Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>));
            ProtoBuf.ProtoReader.NoteObject(created, source);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes a GetMatchStatusQuery, whose only encoded field is MatchId as field 1. The exact-type
    /// check rejects derived instances with ThrowUnexpectedSubtype.
    /// </summary>
    private static void Write(FallGuys.Match.Protocol.Client.MatchStatus.GetMatchStatusQuery value, ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof (FallGuys.Match.Protocol.Client.MatchStatus.GetMatchStatusQuery))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (FallGuys.Match.Protocol.Client.MatchStatus.GetMatchStatusQuery), value.GetType());
        string matchId = value.MatchId;
      // A null MatchId writes nothing at all, so the query encodes as zero bytes. An empty string
      // still writes field 1 with length 0.
      if (matchId == null)
        return;
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
      ProtoBuf.ProtoWriter.WriteString(matchId, dest);
    }
}
