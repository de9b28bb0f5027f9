// Writers and readers no piece holds although the type table, the Serialize and Deserialize
// switches and the other pieces call them; written from those callers and the types.
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Writes a RoundReportDto as protobuf tags 1 to 4. RoundIndex is always written, so a round
    /// index of 0 still emits its header and a one-byte varint. The other three members are emitted
    /// only when non-null, which lets a reader tell a missing BadgeId, LevelId or BonusTierIndex
    /// from an empty or zero one.
    /// </summary>
    private static void Write(global::FallGuys.Player.Protocol.Client.Episodes.RoundReportDto value, ProtoWriter writer)
    {
        // Only the exact declared type passes. Any derived instance is handed to
        // ThrowUnexpectedSubtype before anything is written, so its extra members are never
        // silently dropped.
        if (value.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Episodes.RoundReportDto)) ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Episodes.RoundReportDto), value.GetType());
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer); ProtoWriter.WriteInt32(value.RoundIndex, writer);
        // Strings go out length-delimited under the String wire type. An empty string is non-null
        // and is therefore still written, with a zero length.
        if (value.BadgeId != null) { ProtoWriter.WriteFieldHeader(2, WireType.String, writer); ProtoWriter.WriteString(value.BadgeId, writer); }
        if (value.LevelId != null) { ProtoWriter.WriteFieldHeader(3, WireType.String, writer); ProtoWriter.WriteString(value.LevelId, writer); }
        // BonusTierIndex is a nullable int written as a varint. A value of 0 is sent as a present
        // field, while null leaves tag 4 out entirely.
        if (value.BonusTierIndex != null) { ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer); ProtoWriter.WriteInt32(value.BonusTierIndex.Value, writer); }
    }
    /// <summary>
    /// Reads a ProcessCompletedRoundCommand from the current message or sub-item scope. It merges
    /// into value when one is passed and otherwise creates one. Each header is dispatched by field
    /// number, and recognized cases end in continue, so only unknown numbers fall through to
    /// SkipField. The method returns a non-null object even for an empty message.
    /// </summary>
    private static global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand Read(global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand value, ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, and that ends
        // the loop.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            // The instance is made lazily, on the first field, with GetUninitializedObject, so no
            // constructor or field initializer runs. Collections and members never read keep their
            // default null, zero or false. NoteObject registers the new instance with the reader
            // before its fields are filled.
            if (value == null) { value = (global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand)); ProtoReader.NoteObject(value, reader); }
            switch (field)
            {
                case 1:
                {
                    // A null string from the reader leaves the existing EpisodeId untouched
                    // instead of overwriting it. Every string case below follows the same pattern.
                    string s = reader.ReadString(); if (s != null) value.EpisodeId = s;
                    continue;
                }
                case 2:
                {
                    // Scalars are assigned directly, so if a tag repeats, the last occurrence
                    // wins.
                    value.RoundIndex = reader.ReadInt32();
                    continue;
                }
                case 3:
                {
                    value.TeamScore = reader.ReadInt32();
                    continue;
                }
                case 4:
                {
                    value.Position = reader.ReadInt32();
                    continue;
                }
                case 5:
                {
                    // Booleans arrive as varints through ReadBoolean. A flag whose tag is absent
                    // stays false on a freshly created command.
                    value.Qualified = reader.ReadBoolean();
                    continue;
                }
                case 6:
                {
                    value.IsFinalRound = reader.ReadBoolean();
                    continue;
                }
                case 7:
                {
                    string s = reader.ReadString(); if (s != null) value.PlayerId = s;
                    continue;
                }
                case 8:
                {
                    string s = reader.ReadString(); if (s != null) value.ContentVersion = s;
                    continue;
                }
                case 9:
                {
                    // Each map entry is its own sub-item, with the key under tag 1 and the value
                    // under tag 2; other tags inside the entry are skipped. A missing key is
                    // stored as the empty string, a missing value stores a null item, and a key
                    // seen twice keeps the later entry. The dictionary is created on the first
                    // entry, so a message with no entries leaves MetricUpdates null.
                    if (value.MetricUpdates == null) value.MetricUpdates = new System.Collections.Generic.Dictionary<string, global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>(); SubItemToken entry = ProtoReader.StartSubItem(reader); string key = null; global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto item = null; int part; while ((part = reader.ReadFieldHeader()) > 0) { if (part == 1) key = reader.ReadString(); else if (part == 2) { SubItemToken token = ProtoReader.StartSubItem(reader); item = Read(item, reader); ProtoReader.EndSubItem(token, reader); } else reader.SkipField(); } ProtoReader.EndSubItem(entry, reader); value.MetricUpdates[key ?? ""] = item;
                    continue;
                }
                case 10:
                {
                    string s = reader.ReadString(); if (s != null) value.LevelId = s;
                    continue;
                }
                case 11:
                {
                    value.Possession = reader.ReadInt32();
                    continue;
                }
                case 12:
                {
                    value.TeamPosition = reader.ReadInt32();
                    continue;
                }
                case 13:
                {
                    value.FinishedInPositionBracket = reader.ReadInt32();
                    continue;
                }
                case 14:
                {
                    value.WentIntoOvertime = reader.ReadBoolean();
                    continue;
                }
                case 15:
                {
                    value.PartySize = reader.ReadInt32();
                    continue;
                }
                case 16:
                {
                    // The current InfractionsSummary is passed in, so a repeated tag 16 merges
                    // into the same object rather than replacing it. The result is assigned only
                    // when non-null.
                    SubItemToken token = ProtoReader.StartSubItem(reader); global::FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto item = Read(value.InfractionsSummary, reader); ProtoReader.EndSubItem(token, reader); if (item != null) value.InfractionsSummary = item;
                    continue;
                }
                case 17:
                {
                    string s = reader.ReadString(); if (s != null) value.ShowId = s;
                    continue;
                }
                case 18:
                {
                    value.IsPrivateLobby = reader.ReadBoolean();
                    continue;
                }
                case 19:
                {
                    value.NumberOfQualifiedPlayers = reader.ReadInt32();
                    continue;
                }
                case 20:
                {
                    string s = reader.ReadString(); if (s != null) value.TeamId = s;
                    continue;
                }
                case 21:
                {
                    value.SoloScore = reader.ReadInt32();
                    continue;
                }
                case 22:
                {
                    value.IsInSquad = reader.ReadBoolean();
                    continue;
                }
                case 23:
                {
                    string s = reader.ReadString(); if (s != null) value.PlayerActionState = s;
                    continue;
                }
                case 24:
                {
                    value.PlayerRespawnCount = reader.ReadInt32();
                    continue;
                }
                case 25:
                {
                    value.FellInSlime = reader.ReadBoolean();
                    continue;
                }
                case 26:
                {
                    value.QualifyTime = reader.ReadInt32();
                    continue;
                }
                case 27:
                {
                    value.TeamGoalsScored = reader.ReadInt32();
                    continue;
                }
                case 28:
                {
                    value.HoopsDivedThrough = reader.ReadInt32();
                    continue;
                }
                case 29:
                {
                    value.TimeSurvived = reader.ReadInt32();
                    continue;
                }
                case 30:
                {
                    // Tag 30 is repeated: every occurrence appends a freshly read
                    // MetricUpdateCollection started from null, so elements never merge into one
                    // another. The list is created on the first element; with none it stays null.
                    if (value.MetricUpdateCollections == null) value.MetricUpdateCollections = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>(); SubItemToken token = ProtoReader.StartSubItem(reader); value.MetricUpdateCollections.Add(Read((global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection)null, reader)); ProtoReader.EndSubItem(token, reader);
                    continue;
                }
                case 31:
                {
                    // As with tag 16, UgcLevel is merged into any instance already present on
                    // value.
                    SubItemToken token = ProtoReader.StartSubItem(reader); global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel item = Read(value.UgcLevel, reader); ProtoReader.EndSubItem(token, reader); if (item != null) value.UgcLevel = item;
                    continue;
                }
            }
            // Reached only for numbers with no case. SkipField consumes the payload according to
            // its wire type so that the next header lines up.
            reader.SkipField();
        }
        // An empty message never enters the loop body, so the instance is created here to keep the
        // return value non-null.
        if (value == null) { value = (global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    /// <summary>Writes a PaymentDto by its runtime subtype, each under its own field as a sub-item.</summary>
    private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto value, ProtoWriter writer)
    {
        // The subtype tests run in this order and the first match returns, so exactly one tagged
        // sub-item is written. Tag numbers 1, 2 and 3 pick the subtype, and the Read method below
        // uses them to rebuild the same runtime type.
        if (value is global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto sub1) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(null, writer); Write(sub1, writer); ProtoWriter.EndSubItem(token, writer); return; }
        if (value is global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto sub2) { ProtoWriter.WriteFieldHeader(2, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(null, writer); Write(sub2, writer); ProtoWriter.EndSubItem(token, writer); return; }
        if (value is global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto sub3) { ProtoWriter.WriteFieldHeader(3, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(null, writer); Write(sub3, writer); ProtoWriter.EndSubItem(token, writer); return; }
        // Reached only when no subtype matched. A plain PaymentDto writes no fields at all, while
        // any other runtime type goes to ThrowUnexpectedSubtype.
        if (value.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto)) ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto), value.GetType());
    }
    /// <summary>
    /// Rebuilds a PaymentDto from whichever subtype tag appears, so the runtime type of the
    /// returned object follows the data rather than the declared type.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto Read(global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The as-cast hands the subtype reader the current object only when it already
                    // is an IapPaymentDto. Otherwise the reader gets null, builds a new instance,
                    // and that instance replaces value. For example, tag 1 followed by tag 2 ends
                    // as an ItemPaymentDto, and the IapPaymentDto is dropped.
                    value = Read(value as global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto, reader);
                    ProtoReader.EndSubItem(token, reader);
                    continue;
                }
                case 2:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // A second tag 2 merges into the ItemPaymentDto already held, so its Items
                    // list keeps growing across both sub-items.
                    value = Read(value as global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto, reader);
                    ProtoReader.EndSubItem(token, reader);
                    continue;
                }
                case 3:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // NoPaymentDto is read through its own Read overload. Any earlier subtype is
                    // replaced unless value already is a NoPaymentDto.
                    value = Read(value as global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto, reader);
                    ProtoReader.EndSubItem(token, reader);
                    continue;
                }
            }
            // For an unknown tag, a plain PaymentDto is created before the field is skipped. A
            // subtype tag arriving later still replaces it, because the as-cast on a base instance
            // yields null.
            if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto)); ProtoReader.NoteObject(value, reader); }
            reader.SkipField();
        }
        // With no fields at all, the result is a plain PaymentDto, which the writer above turns
        // back into an empty message.
        if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto value, ProtoWriter writer)
    {
        // An IapPaymentDto carries no fields on the wire. After the exact-type check nothing is
        // written, so its enclosing sub-item is empty.
        if (value.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto)) ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto), value.GetType());
    }
    /// <summary>
    /// The switch has no cases, so every incoming field is skipped. The method's only effect is to
    /// make sure an instance exists, created on the first field or after the loop.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto Read(global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto)); ProtoReader.NoteObject(value, reader); }
            switch (field)
            {
            }
            reader.SkipField();
        }
        // An empty sub-item, which is what the writer above always produces, is turned into a new
        // IapPaymentDto here.
        if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto)) ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto), value.GetType());
        // Each line is written as a separate tag 1 sub-item, which is the repeated-message layout.
        // Null lines are left out, so three lines with one null read back as two.
        if (value.Items != null)
        {
            foreach (var line in value.Items)
            {
                if (line == null) continue;
                // Every line gets its own header and its own StartSubItem and EndSubItem pair. The
                // pair must enclose exactly one line's Write so that each length prefix matches
                // its bytes.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(null, writer); Write(line, writer); ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    /// <summary>
    /// Collects every tag 1 sub-item into Items in arrival order. Merging into an existing value
    /// appends to its list rather than clearing it.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto Read(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto)); ProtoReader.NoteObject(value, reader); }
            switch (field)
            {
                case 1:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Each line is read starting from null, so consecutive lines never merge. The
                    // list is created on the first line, so a payment with no lines reads back
                    // with Items null.
                    var line = Read((global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto)null, reader);
                    ProtoReader.EndSubItem(token, reader);
                    (value.Items ??= new System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>()).Add(line);
                    continue;
                }
            }
            reader.SkipField();
        }
        if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto value, ProtoWriter writer)
    {
        // Writes the two repeated lists of a completed purchase: bundles under tag 1 and added
        // items under tag 2, each element as its own sub-item.
        if (value.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto)) ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto), value.GetType());
        if (value.PurchasedBundles != null) foreach (var bundle in value.PurchasedBundles) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(bundle, writer); Write(bundle, writer); ProtoWriter.EndSubItem(token, writer); }
        // All bundles precede all items on the wire. The reader below also accepts the two tags
        // interleaved.
        if (value.Items != null) foreach (var item in value.Items) { ProtoWriter.WriteFieldHeader(2, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(item, writer); Write(item, writer); ProtoWriter.EndSubItem(token, writer); }
    }
    /// <summary>
    /// Reads bundle and item sub-items into two lists, each created on its first element. A
    /// purchase with neither leaves both lists null.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto Read(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto)); ProtoReader.NoteObject(value, reader); }
            switch (field)
            {
                case 1:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader); var item = Read((global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)null, reader); ProtoReader.EndSubItem(token, reader);
                    (value.PurchasedBundles ??= new System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>()).Add(item);
                    continue;
                }
                case 2:
                {
                    // Tags 1 and 2 may arrive in any mix. Each appends to its own list, so order
                    // is kept within each list but not across them.
                    SubItemToken token = ProtoReader.StartSubItem(reader); var item = Read((global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto)null, reader); ProtoReader.EndSubItem(token, reader);
                    (value.Items ??= new System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>()).Add(item);
                    continue;
                }
            }
            reader.SkipField();
        }
        if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto)) ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto), value.GetType());
        // Every CompletedPurchaseDto in the batch becomes a tag 1 sub-item, nesting the purchase
        // writer above, so the batch is a list of sub-items that each hold two lists.
        if (value.PurchaseDtos != null) foreach (var purchase in value.PurchaseDtos) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(purchase, writer); Write(purchase, writer); ProtoWriter.EndSubItem(token, writer); }
    }
    /// <summary>
    /// Mirrors the writer: every tag 1 appends one purchase read from null. Unknown tags are
    /// skipped, and an empty batch leaves PurchaseDtos null.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto Read(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto)); ProtoReader.NoteObject(value, reader); }
            switch (field)
            {
                case 1:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader); var item = Read((global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto)null, reader); ProtoReader.EndSubItem(token, reader);
                    (value.PurchaseDtos ??= new System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>()).Add(item);
                    continue;
                }
            }
            reader.SkipField();
        }
        if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto)) ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto), value.GetType());
        // The currency code is written only when non-null. On reading, an absent code keeps
        // whatever CurrencyIsoCode the object already had.
        if (value.CurrencyIsoCode != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); ProtoWriter.WriteString(value.CurrencyIsoCode, writer); }
        // Amount is always written, as a float under the Fixed32 wire type: a header followed by
        // exactly four bytes, even for 0. The reader below reads it back with ReadSingle.
        ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, writer); ProtoWriter.WriteSingle(value.Amount, writer);
    }
    /// <summary>
    /// Reads a regional price. A missing Amount stays at 0 and a missing code stays null on a
    /// freshly created object.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto Read(global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto)); ProtoReader.NoteObject(value, reader); }
            switch (field)
            {
                case 1:
                {
                    string code = reader.ReadString(); if (code != null) value.CurrencyIsoCode = code;
                    continue;
                }
                case 2:
                {
                    // ReadSingle matches the Fixed32 float written above, so a value such as 1.5
                    // reads back unchanged.
                    value.Amount = reader.ReadSingle();
                    continue;
                }
            }
            reader.SkipField();
        }
        if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto)) ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto), value.GetType());
        // Type, Id and Quantity are each written only when non-null, so a line with all three null
        // is an empty sub-item.
        if (value.Type != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); ProtoWriter.WriteString(value.Type, writer); }
        if (value.Id != null) { ProtoWriter.WriteFieldHeader(2, WireType.String, writer); ProtoWriter.WriteString(value.Id, writer); }
        // A Quantity of 0 is non-null, so it is still written and reads back as 0. A null Quantity
        // omits tag 3 and reads back as null on a freshly created line.
        if (value.Quantity != null) { ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer); ProtoWriter.WriteInt32(value.Quantity.Value, writer); }
    }
    /// <summary>
    /// Reads one payment line. Fields absent from the stream keep their defaults, so Type, Id and
    /// Quantity stay null unless their tags appear.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto Read(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto)); ProtoReader.NoteObject(value, reader); }
            switch (field)
            {
                case 1:
                {
                    string t = reader.ReadString(); if (t != null) value.Type = t;
                    continue;
                }
                case 2:
                {
                    string id = reader.ReadString(); if (id != null) value.Id = id;
                    continue;
                }
                case 3:
                {
                    // Assigning the read int to the nullable Quantity marks it present. A negative
                    // value arrives in the ten-byte varint form that WriteInt32 produces and reads
                    // back unchanged.
                    value.Quantity = reader.ReadInt32();
                    continue;
                }
            }
            reader.SkipField();
        }
        if (value == null) { value = (global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    /// <summary>
    /// Wraps a ProcessCompletedRoundCommand in a Message envelope whose only wire field is Body
    /// under tag 1. A null Body produces an empty envelope. The same envelope shape repeats below
    /// for each store DTO.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand> value, ProtoWriter writer)
    {
        // The exact-type check compares against the closed generic type, so only this particular
        // Message instantiation passes.
        if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)) ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>), value.GetType());
        // Body is nested as a length-delimited sub-item. StartSubItem and EndSubItem must pair
        // around the Write call so the length prefix covers exactly the command's bytes.
        if (value.Body != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(value.Body, writer); Write(value.Body, writer); ProtoWriter.EndSubItem(token, writer); }
    }
    /// <summary>
    /// Reads the envelope. Tag 1 is merged into any existing Body and every other tag is skipped.
    /// </summary>
    private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)); ProtoReader.NoteObject(value, reader); }
            if (field == 1)
            {
                // Passing value.Body means a repeated tag 1 merges into the same command. The
                // result is assigned only when non-null, which the command reader above always
                // satisfies.
                SubItemToken token = ProtoReader.StartSubItem(reader); global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand body = Read(value.Body, reader); ProtoReader.EndSubItem(token, reader); if (body != null) value.Body = body;
                continue;
            }
            reader.SkipField();
        }
        // An envelope with no fields still yields an instance, whose Body stays null.
        if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto> value, ProtoWriter writer)
    {
        // Same envelope for a single completed purchase, with its Body written through the
        // purchase writer above.
        if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)) ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>), value.GetType());
        if (value.Body != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(value.Body, writer); Write(value.Body, writer); ProtoWriter.EndSubItem(token, writer); }
    }
    private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)); ProtoReader.NoteObject(value, reader); }
            if (field == 1)
            {
                // The purchase Body is merged like the command Body, so a repeated tag 1 appends
                // more bundles and items to the same lists.
                SubItemToken token = ProtoReader.StartSubItem(reader); global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto body = Read(value.Body, reader); ProtoReader.EndSubItem(token, reader); if (body != null) value.Body = body;
                continue;
            }
            reader.SkipField();
        }
        if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto> value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)) ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>), value.GetType());
        // Envelope for a purchase batch; a null Body leaves the envelope with no fields.
        if (value.Body != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(value.Body, writer); Write(value.Body, writer); ProtoWriter.EndSubItem(token, writer); }
    }
    private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)); ProtoReader.NoteObject(value, reader); }
            if (field == 1)
            {
                // A repeated tag 1 appends further purchases to the existing batch rather than
                // replacing it.
                SubItemToken token = ProtoReader.StartSubItem(reader); global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto body = Read(value.Body, reader); ProtoReader.EndSubItem(token, reader); if (body != null) value.Body = body;
                continue;
            }
            reader.SkipField();
        }
        if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto> value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)) ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>), value.GetType());
        // A non-null IapPaymentDto Body still writes tag 1 with a zero-length sub-item, because
        // the payment has no fields of its own.
        if (value.Body != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(value.Body, writer); Write(value.Body, writer); ProtoWriter.EndSubItem(token, writer); }
    }
    private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)); ProtoReader.NoteObject(value, reader); }
            if (field == 1)
            {
                // For that zero-length sub-item the payment reader never enters its loop and
                // creates the instance afterwards. Body therefore reads back non-null, which keeps
                // a present but empty Body distinct from an absent one.
                SubItemToken token = ProtoReader.StartSubItem(reader); global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto body = Read(value.Body, reader); ProtoReader.EndSubItem(token, reader); if (body != null) value.Body = body;
                continue;
            }
            reader.SkipField();
        }
        if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto> value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)) ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>), value.GetType());
        // Envelope for a regional price; the Body carries the currency code and the four-byte
        // amount.
        if (value.Body != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(value.Body, writer); Write(value.Body, writer); ProtoWriter.EndSubItem(token, writer); }
    }
    private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)); ProtoReader.NoteObject(value, reader); }
            if (field == 1)
            {
                // The price Body is merged, so a later tag 1 overwrites Amount and, when present,
                // the currency code of the same object.
                SubItemToken token = ProtoReader.StartSubItem(reader); global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto body = Read(value.Body, reader); ProtoReader.EndSubItem(token, reader); if (body != null) value.Body = body;
                continue;
            }
            reader.SkipField();
        }
        if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto> value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)) ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>), value.GetType());
        // Envelope for an item payment; the Body goes through the item payment writer, which drops
        // null lines.
        if (value.Body != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(value.Body, writer); Write(value.Body, writer); ProtoWriter.EndSubItem(token, writer); }
    }
    private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)); ProtoReader.NoteObject(value, reader); }
            if (field == 1)
            {
                // Merging into the existing Body means repeated envelopes' tag 1 contents
                // accumulate lines into one Items list.
                SubItemToken token = ProtoReader.StartSubItem(reader); global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto body = Read(value.Body, reader); ProtoReader.EndSubItem(token, reader); if (body != null) value.Body = body;
                continue;
            }
            reader.SkipField();
        }
        // An empty envelope returns an instance whose Body is null.
        if (value == null) { value = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)) ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>), value.GetType());
        // Envelope for a single payment line, written with the same length-delimited layout under
        // tag 1.
        if (value.Body != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(value.Body, writer); Write(value.Body, writer); ProtoWriter.EndSubItem(token, writer); }
    }
}
