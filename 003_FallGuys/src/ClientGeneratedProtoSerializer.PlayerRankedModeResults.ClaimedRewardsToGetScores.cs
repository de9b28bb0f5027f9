/*
 * Converts Result wrappers around receipt and ranked-mode payloads to and from the protobuf wire
 * format, as private static overloads inside a protobuf-net TypeModel. Every wrapper has the same
 * shape: an optional body in field 1 and an optional ErrorDescription in field 2, each stored as a
 * length-delimited sub-message. Each Write emits whichever of the two is non-null, body first, and
 * passes the nested object to the Write overload for its static type between a
 * StartSubItem/EndSubItem pair. Each Read loops over field headers, creates the wrapper lazily
 * without running a constructor, merges nested messages into values already present, skips unknown
 * fields, and always returns a non-null wrapper, even for an empty message.
 */
using System;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// The result argument may be null, or an existing wrapper whose contents should be merged with
    /// the incoming data. The caller must keep the returned reference, because a new object
    /// replaces a null argument.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> result, ProtoBuf.ProtoReader reader) {
        int fieldNumber;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop. Any positive value is the field number of the next key on the wire.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            if (fieldNumber == 1) {
                // The wrapper is created only once a field is actually seen. The fallback after
                // the loop covers a message that has no fields at all.
                if (result == null) {
                    // GetUninitializedObject allocates the instance without running any
                    // constructor, so every field starts at its default value (Body and Error are
                    // null) and no constructor logic takes effect.
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>));
                    // NoteObject registers the new instance with the reader immediately after
                    // creation and before any nested read, so the reader can track the object
                    // before its children are read.
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                // Passing the current body lets the nested Read merge into it. If field 1 appears
                // twice in one message, the second read starts from the object built by the first
                // instead of replacing it.
                FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto existingBody = result.Body;
                // StartSubItem consumes the length prefix and limits the reader to that many
                // bytes, so the nested Read stops at the end of the sub-message. The returned
                // token must be handed to the matching EndSubItem.
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                // This resolves to the ReceiptsDto overload because existingBody is declared as
                // that type.
                FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto body = Read(existingBody, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                // A null result from the nested read leaves any earlier body in place and does not
                // clear it.
                if (body != null) {
                    result.Body = body;
                }
                // The continue keeps control from reaching the unknown-field path below, which
                // would otherwise skip a field that belongs to the next header.
                continue;
            }
            if (fieldNumber == 2) {
                if (result == null) {
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>));
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                // Field 2 follows the same merge rule as the body. The reader does not treat body
                // and error as mutually exclusive, so a message that carries both fields sets both
                // properties.
                Catapult.Protocol.Internal.ErrorDescription existingError = result.Error;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription error = Read(existingError, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                if (error != null) {
                    result.Error = error;
                }
                continue;
            }
            // An unrecognised field number, such as 3, still forces the wrapper to be created. A
            // message made only of unknown fields therefore yields an empty wrapper rather than
            // null.
            if (result == null) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                result = created;
            }
            // SkipField consumes the value according to its wire type (varint, fixed width or
            // length-delimited), which keeps the reader aligned on the next header.
            reader.SkipField();
        }
        // This block runs for a zero-length sub-message when no wrapper was passed in. The caller
        // then receives a wrapper whose Body and Error are both null.
        if (result == null) {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            result = created;
        }
        return result;
    }
    /// <summary>
    /// Body is read without a null check on result, so the caller must pass a non-null wrapper.
    /// Members that are null are left out of the output entirely, not written as empty
    /// sub-messages.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> result, ProtoBuf.ProtoWriter writer) {
        FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto body = result.Body;
        ProtoBuf.SubItemToken token;
        if (body != null) {
            // The key for field 1 with wire type String (length-delimited, value 2) is encoded as
            // (1 << 3) | 2 = 10.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            // StartSubItem opens a length-prefixed section whose length is known only after the
            // nested Write finishes. EndSubItem uses the token to close that section.
            token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // This resolves to the SteamDlcReceiptDto writer because body is declared as that
            // type.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = result.Error;
        if (error != null) {
            // The key for field 2 is (2 << 3) | 2 = 18. Because it is written after field 1, the
            // body always comes before the error on the wire, although every Read here accepts the
            // fields in either order.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// This reader has the same structure as the ReceiptsDto reader and differs only in the payload
    /// type. Any change to creation, merge or skip behaviour has to be repeated in every overload
    /// so they keep agreeing.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> result, ProtoBuf.ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            if (fieldNumber == 1) {
                if (result == null) {
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>));
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                // The existing body is fetched before StartSubItem so that the nested reader can
                // merge into the instance already held by the wrapper.
                FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto existingBody = result.Body;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto body = Read(existingBody, reader);
                // EndSubItem must run once the nested Read returns, so that the reader's limit
                // goes back to the outer message's bounds before the next header is read.
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                if (body != null) {
                    result.Body = body;
                }
                continue;
            }
            // A SteamDlcReceiptDto result arriving with only field 2 set leaves Body null and
            // fills Error.
            if (fieldNumber == 2) {
                if (result == null) {
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>));
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                Catapult.Protocol.Internal.ErrorDescription existingError = result.Error;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription error = Read(existingError, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                if (error != null) {
                    result.Error = error;
                }
                continue;
            }
            // Same rule as the other readers: unknown fields create the wrapper and are then
            // skipped, so data from newer message layouts is dropped rather than rejected.
            if (result == null) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                result = created;
            }
            reader.SkipField();
        }
        // This guarantees a non-null return even when the loop ran zero times.
        if (result == null) {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            result = created;
        }
        return result;
    }
    /// <summary>
    /// This writer serializes a Result&lt;SteamReceiptDto&gt; and must receive a non-null wrapper.
    /// When both Body and Error are null, it writes nothing, and the enclosing sub-item then has
    /// length 0.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> result, ProtoBuf.ProtoWriter writer) {
        FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto body = result.Body;
        ProtoBuf.SubItemToken token;
        // Only a present body is written. A missing one produces no key at all, and the matching
        // Read leaves Body at its default.
        if (body != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // This resolves to the SteamReceiptDto writer by the declared type of body.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = result.Error;
        // The error is written independently of the body, so a wrapper holding both produces two
        // sub-messages, tagged 10 and then 18.
        if (error != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// This reads a Result&lt;SteamReceiptDto&gt;. As in the other readers, it returns the passed
    /// instance updated in place, or a fresh one if null was passed.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> result, ProtoBuf.ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            if (fieldNumber == 1) {
                if (result == null) {
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>));
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                // This merge source is null on the first occurrence of field 1 in a fresh wrapper,
                // so the nested reader creates the body itself.
                FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto existingBody = result.Body;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto body = Read(existingBody, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                // A null result keeps the previous Body. A present one replaces the reference,
                // which is usually the same object that was passed in to be merged.
                if (body != null) {
                    result.Body = body;
                }
                continue;
            }
            if (fieldNumber == 2) {
                if (result == null) {
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>));
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                // The existing error is passed in so that repeated field 2 entries accumulate into
                // one ErrorDescription.
                Catapult.Protocol.Internal.ErrorDescription existingError = result.Error;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription error = Read(existingError, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                if (error != null) {
                    result.Error = error;
                }
                continue;
            }
            // This is reached for any field number other than 1 or 2, including numbers that a
            // later layout might add.
            if (result == null) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                result = created;
            }
            reader.SkipField();
        }
        // This covers the empty-message case and ensures a non-null wrapper is returned.
        if (result == null) {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            result = created;
        }
        return result;
    }
    /// <summary>
    /// This writes a Result&lt;ClaimedRankScoreRewardsDto&gt;. The wrapper must be non-null. Null
    /// members produce no bytes, and a present member is written as a tagged, length-prefixed
    /// sub-message.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto> result, ProtoBuf.ProtoWriter writer) {
        FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto body = result.Body;
        ProtoBuf.SubItemToken token;
        if (body != null) {
            // This key is 10 (field 1, length-delimited). Changing the field number here without
            // changing the matching reader's check would send the body to the reader's skip path.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // This resolves to the ClaimedRankScoreRewardsDto writer through the declared type of
            // body.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = result.Error;
        if (error != null) {
            // This key is 18 (field 2, length-delimited), and it must match the fieldNumber == 2
            // branch in the corresponding Read.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// This reads a Result&lt;ClaimedRankScoreRewardsDto&gt; using the same lazy-create, merge and
    /// skip steps as the other readers.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto> result, ProtoBuf.ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            if (fieldNumber == 1) {
                if (result == null) {
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>));
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                // Merging into the existing body means that a caller which pre-populates the
                // wrapper keeps any body values that the incoming data does not overwrite.
                FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto existingBody = result.Body;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                // The nested reader is bounded by the sub-item limit set just before this call, so
                // it cannot read past this field's length prefix.
                FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto body = Read(existingBody, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                if (body != null) {
                    result.Body = body;
                }
                continue;
            }
            if (fieldNumber == 2) {
                if (result == null) {
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>));
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                // The error merges the same way as the body. An existing ErrorDescription is
                // passed in and kept if the nested read returns null.
                Catapult.Protocol.Internal.ErrorDescription existingError = result.Error;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription error = Read(existingError, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                if (error != null) {
                    result.Error = error;
                }
                continue;
            }
            // Unknown fields still create the wrapper before SkipField consumes the value.
            if (result == null) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                result = created;
            }
            reader.SkipField();
        }
        // An empty input still yields an instance with Body and Error both at their defaults.
        if (result == null) {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            result = created;
        }
        return result;
    }
    /// <summary>
    /// This writes a Result&lt;ClaimRankedScoreRewardsCommand&gt; in the same field layout as every
    /// other wrapper writer, so any reader expecting field 1 as the body and field 2 as the error
    /// can consume it.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand> result, ProtoBuf.ProtoWriter writer) {
        FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand body = result.Body;
        ProtoBuf.SubItemToken token;
        // When the body is null, no field 1 key is written at all.
        if (body != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // This resolves to the ClaimRankedScoreRewardsCommand writer through the declared type
            // of body.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = result.Error;
        // The error block is not an else branch, so both members are written when both are set.
        if (error != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// This reads a Result&lt;ClaimRankedScoreRewardsCommand&gt; and returns a non-null instance in
    /// every path that completes normally.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand> result, ProtoBuf.ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            if (fieldNumber == 1) {
                if (result == null) {
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>));
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                // The current body becomes the merge target for the nested reader, which allows
                // repeated field 1 entries to combine.
                FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand existingBody = result.Body;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand body = Read(existingBody, reader);
                // Each StartSubItem is matched by exactly one EndSubItem before the loop reads the
                // next header.
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                if (body != null) {
                    result.Body = body;
                }
                continue;
            }
            if (fieldNumber == 2) {
                if (result == null) {
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>));
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                // The same merge-then-assign rule applies to the error as to the body.
                Catapult.Protocol.Internal.ErrorDescription existingError = result.Error;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription error = Read(existingError, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                if (error != null) {
                    result.Error = error;
                }
                continue;
            }
            // The wrapper is created before skipping, so the fallback after the loop never runs
            // once any field has been read.
            if (result == null) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                result = created;
            }
            // SkipField needs the wire type from the header just read, so it must follow
            // ReadFieldHeader with no other read in between.
            reader.SkipField();
        }
        if (result == null) {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            result = created;
        }
        return result;
    }
    /// <summary>
    /// This writes a Result&lt;DebugOverrideRankedScoreCommand&gt; and expects a non-null wrapper.
    /// Its output uses keys 10 and 18, like the other writers.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand> result, ProtoBuf.ProtoWriter writer) {
        FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand body = result.Body;
        ProtoBuf.SubItemToken token;
        if (body != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // This resolves to the DebugOverrideRankedScoreCommand writer through the declared
            // type of body.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = result.Error;
        // Skipping a null error here is what lets the matching reader leave Error unset.
        if (error != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// This reads a Result&lt;DebugOverrideRankedScoreCommand&gt; with the lazy creation, merging
    /// and unknown-field skipping used throughout this class.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand> result, ProtoBuf.ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            if (fieldNumber == 1) {
                if (result == null) {
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>));
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                // A non-null existing body is updated in place by the nested reader rather than
                // rebuilt from nothing.
                FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand existingBody = result.Body;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand body = Read(existingBody, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                if (body != null) {
                    result.Body = body;
                }
                continue;
            }
            if (fieldNumber == 2) {
                if (result == null) {
                    Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>));
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    result = created;
                }
                // The existing error is the merge target, and it stays as it was if the nested
                // read yields null.
                Catapult.Protocol.Internal.ErrorDescription existingError = result.Error;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription error = Read(existingError, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                if (error != null) {
                    result.Error = error;
                }
                continue;
            }
            // An unrecognised field still creates the wrapper so that the returned value is
            // non-null.
            if (result == null) {
                Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                result = created;
            }
            reader.SkipField();
        }
        // This fallback handles a message with no fields, such as a zero-length sub-item.
        if (result == null) {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            result = created;
        }
        return result;
    }
    /// <summary>
    /// This writes a Result&lt;GetRankedScoresQuery&gt;, with the body under key 10 and the error
    /// under key 18, each omitted when null. The wrapper itself must not be null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery> result, ProtoBuf.ProtoWriter writer) {
        FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery body = result.Body;
        ProtoBuf.SubItemToken token;
        if (body != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // This resolves to the GetRankedScoresQuery writer through the declared type of body.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = result.Error;
        if (error != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            // The ErrorDescription writer fills the sub-item opened just above, and EndSubItem
            // then fixes its length.
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
}
