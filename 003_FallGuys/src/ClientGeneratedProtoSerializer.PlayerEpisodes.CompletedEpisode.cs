/*
 * Converts several game protocol types to and from the protobuf wire format with protobuf-net's
 * ProtoReader and ProtoWriter: an empty live-event refresh command, a completed-episode record
 * with its nested rounds, items and progress records, a round record (write only here), and a
 * Catapult Message<T> envelope for each of the first two. Every Write emits a field header, then
 * the value; nested messages sit between StartSubItem and EndSubItem so they come out
 * length-prefixed. Every Read loops over field headers, switches on the field number and skips
 * unknown fields. It creates its target lazily without running a constructor. It passes existing
 * nested objects and lists back into the matching Read overload, so data read later merges into
 * data read earlier. The overloads call each other by static type, so the envelope Write and Read
 * call into the body's Write and Read between sub-item calls.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Reads a command that has no recognised fields, so it consumes the payload only to build an
    /// instance. Passing an existing instance in a returns that same instance; passing null creates
    /// one.
    /// </summary>
    static global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand Read(
        global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand a,
        global::ProtoBuf.ProtoReader b)
    {
        // ReadFieldHeader yields the next field number and stops the loop with 0 at the end of the
        // current message or sub-item, so this reads only up to the length its caller set with
        // StartSubItem.
        int c;
        while ((c = b.ReadFieldHeader()) > 0)
        {
            // Creates the target on the first field seen, with no constructor or field
            // initialisers run, then registers it with the reader through NoteObject before it is
            // returned.
            if (a == null)
            {
                var d = (global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand));
                global::ProtoBuf.ProtoReader.NoteObject(d, b);
                a = d;
            }
            // Every field is unknown to this type, so each payload is skipped according to its
            // wire type; without this, the payload bytes would be misread as the next header.
            b.SkipField();
        }
        // Covers an empty payload: with zero fields the loop never runs, yet the caller still gets
        // a non-null instance.
        if (a == null)
        {
            var d = (global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand));
            global::ProtoBuf.ProtoReader.NoteObject(d, b);
            a = d;
        }
        return a;
    }

    /// <summary>
    /// Writes the envelope: only its Body goes on the wire, as field 1.
    /// </summary>
    static void Write(
        global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand> a,
        global::ProtoBuf.ProtoWriter b)
    {
        // Only the exact envelope type is accepted; a derived type is passed to
        // ThrowUnexpectedSubtype along with the expected type, since its extra members would not
        // be written.
        if (a.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>))
        {
            ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>), a.GetType());
        }
        var d = a.Body;
        // With a null Body the envelope is written as zero bytes, and reading it back gives an
        // envelope whose Body was never assigned.
        if (d == null)
        {
            return;
        }
        // WireType.String marks a length-delimited field; for field 1 the header byte is (1 << 3)
        // | 2 = 10.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
        // StartSubItem and EndSubItem must pair up around the body's Write so the writer can
        // record the body's length before its bytes; the token c ties the pair together.
        var c = global::ProtoBuf.ProtoWriter.StartSubItem(d, b);
        Write(d, b);
        global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
    }

    /// <summary>
    /// Reads the envelope, merging into a when it is given and creating an envelope otherwise.
    /// </summary>
    static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand> Read(
        global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand> a,
        global::ProtoBuf.ProtoReader b)
    {
        int c;
        while ((c = b.ReadFieldHeader()) > 0)
        {
            switch (c)
            {
                case 1:
                    if (a == null)
                    {
                        var d = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>));
                        global::ProtoBuf.ProtoReader.NoteObject(d, b);
                        a = d;
                    }
                    // The current Body is passed in so a repeated field 1 merges into the same
                    // object instead of replacing it.
                    var e = a.Body;
                    var g = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    var f = Read(e, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(g, b);
                    // Body is assigned only when the nested read returns an object, so an existing
                    // Body is kept otherwise.
                    if (f != null)
                    {
                        a.Body = f;
                    }
                    continue;
            }
            // Any field number other than 1 still creates the envelope before the field is
            // skipped, so unknown fields alone yield an instance.
            if (a == null)
            {
                var d = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(d, b);
                a = d;
            }
            b.SkipField();
        }
        if (a == null)
        {
            var d = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>));
            global::ProtoBuf.ProtoReader.NoteObject(d, b);
            a = d;
        }
        return a;
    }

    /// <summary>
    /// Writes a completed episode in ascending field order; each reference-typed property is
    /// written only when it is non-null, so null properties simply do not appear on the wire.
    /// </summary>
    static void Write(
        global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto a,
        global::ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto))
        {
            ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto), a.GetType());
        }
        // EpisodeId goes out as a length-prefixed UTF-8 string; a null id is omitted, and reading
        // leaves the property unassigned.
        var x = a.EpisodeId;
        if (x != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
            global::ProtoBuf.ProtoWriter.WriteString(x, b);
        }
        // CrownsEarned is a nested message under field 2, header byte (2 << 3) | 2 = 18, written
        // by the Write overload for its type between sub-item calls; the token c is reused for
        // each later nested field.
        var d = a.CrownsEarned;
        global::ProtoBuf.SubItemToken c;
        if (d != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
            c = global::ProtoBuf.ProtoWriter.StartSubItem(d, b);
            Write(d, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
        }
        var f = a.Rounds;
        if (f != null)
        {
            // Each element of Rounds gets its own field-3 header and length prefix, so a list of
            // three rounds produces three field-3 entries one after another; an empty list writes
            // nothing.
            foreach (var e in f)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, b);
                c = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
        }
        var g = a.SeasonProgress;
        if (g != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, b);
            c = global::ProtoBuf.ProtoWriter.StartSubItem(g, b);
            Write(g, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
        }
        var h = a.PlayerLevelProgress;
        if (h != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, b);
            c = global::ProtoBuf.ProtoWriter.StartSubItem(h, b);
            Write(h, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
        }
        // CurrentCrownShards is written unconditionally as a varint, even when zero: 5 gives bytes
        // 64, 5 (header (8 << 3) | 0 = 64). A negative value takes ten bytes under the protobuf
        // int32 encoding.
        var i = a.CurrentCrownShards;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, b);
        global::ProtoBuf.ProtoWriter.WriteInt32(i, b);
        // ItemsAwarded follows the same one-entry-per-element pattern as Rounds, under field 9.
        var j = a.ItemsAwarded;
        if (j != null)
        {
            foreach (var e in j)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, b);
                c = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
        }
        var k = a.RankedScoreChanges;
        if (k != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, b);
            c = global::ProtoBuf.ProtoWriter.StartSubItem(k, b);
            Write(k, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
        }
    }

    /// <summary>
    /// Reads a completed episode, accepting an existing instance in a to merge into. Field numbers
    /// not listed in the switch, such as 5 or 6, fall through to SkipField.
    /// </summary>
    static global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto Read(
        global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto a,
        global::ProtoBuf.ProtoReader b)
    {
        int c;
        while ((c = b.ReadFieldHeader()) > 0)
        {
            global::ProtoBuf.SubItemToken e;
            switch (c)
            {
                case 1:
                    if (a == null)
                    {
                        var h = (global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto));
                        global::ProtoBuf.ProtoReader.NoteObject(h, b);
                        a = h;
                    }
                    // Field 1 is read as a string; if it appears more than once, the last value
                    // wins.
                    var s = b.ReadString();
                    if (s != null)
                    {
                        a.EpisodeId = s;
                    }
                    continue;
                case 2:
                    if (a == null)
                    {
                        var h = (global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto));
                        global::ProtoBuf.ProtoReader.NoteObject(h, b);
                        a = h;
                    }
                    // The existing CrownsEarned is handed to its Read overload so a second field-2
                    // entry merges into it; the same holds for fields 4, 7 and 10 below.
                    var i = a.CrownsEarned;
                    e = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    var j = Read(i, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(e, b);
                    if (j != null)
                    {
                        a.CrownsEarned = j;
                    }
                    continue;
                case 3:
                    if (a == null)
                    {
                        var h = (global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto));
                        global::ProtoBuf.ProtoReader.NoteObject(h, b);
                        a = h;
                    }
                    // l keeps the list as it was found so the code can later tell whether a new
                    // list was created; an existing list is appended to, not cleared.
                    var k = a.Rounds;
                    var l = k;
                    if (k == null)
                    {
                        k = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto>();
                    }
                    // The current field number (3 here) is kept so TryReadFieldHeader consumes the
                    // next header only when it repeats that number.
                    var m = b.FieldNumber;
                    do
                    {
                        e = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        // The null is cast to select the round overload, and it makes each element
                        // a fresh object rather than a merge.
                        var n = Read((global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto)null, b);
                        global::ProtoBuf.ProtoReader.EndSubItem(e, b);
                        // Elements are appended in wire order. For fields 3, 3, 8, 3, the first
                        // two are read in this loop, field 8 is handled next, then case 3 runs
                        // again and appends the third round to the list already stored on a.
                        k.Add(n);
                    }
                    while (b.TryReadFieldHeader(m));
                    // The property is assigned only when a new list was created, which happens
                    // when Rounds was null on entry.
                    if (l != k)
                    {
                        a.Rounds = k;
                    }
                    continue;
                case 4:
                    if (a == null)
                    {
                        var h = (global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto));
                        global::ProtoBuf.ProtoReader.NoteObject(h, b);
                        a = h;
                    }
                    var o = a.SeasonProgress;
                    e = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    var t = Read(o, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(e, b);
                    if (t != null)
                    {
                        a.SeasonProgress = t;
                    }
                    continue;
                case 7:
                    if (a == null)
                    {
                        var h = (global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto));
                        global::ProtoBuf.ProtoReader.NoteObject(h, b);
                        a = h;
                    }
                    var p = a.PlayerLevelProgress;
                    e = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    var u = Read(p, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(e, b);
                    if (u != null)
                    {
                        a.PlayerLevelProgress = u;
                    }
                    continue;
                // Field 8 is assigned unconditionally on every occurrence, so a repeated value
                // replaces the earlier one.
                case 8:
                    if (a == null)
                    {
                        var h = (global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto));
                        global::ProtoBuf.ProtoReader.NoteObject(h, b);
                        a = h;
                    }
                    var v = b.ReadInt32();
                    a.CurrentCrownShards = v;
                    continue;
                case 9:
                    if (a == null)
                    {
                        var h = (global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto));
                        global::ProtoBuf.ProtoReader.NoteObject(h, b);
                        a = h;
                    }
                    // ItemsAwarded uses the same reuse-or-create and append logic as Rounds, with
                    // each element read from its own sub-item.
                    var q = a.ItemsAwarded;
                    var w = q;
                    if (q == null)
                    {
                        q = new global::System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>();
                    }
                    // m is reused from the Rounds case and now holds 9, the field number just
                    // read.
                    m = b.FieldNumber;
                    do
                    {
                        e = global::ProtoBuf.ProtoReader.StartSubItem(b);
                        var y = Read((global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto)null, b);
                        global::ProtoBuf.ProtoReader.EndSubItem(e, b);
                        q.Add(y);
                    }
                    while (b.TryReadFieldHeader(m));
                    if (w != q)
                    {
                        a.ItemsAwarded = q;
                    }
                    continue;
                case 10:
                    if (a == null)
                    {
                        var h = (global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto));
                        global::ProtoBuf.ProtoReader.NoteObject(h, b);
                        a = h;
                    }
                    // RankedScoreChanges merges into any existing object and is replaced only when
                    // the nested read returns one.
                    var r = a.RankedScoreChanges;
                    e = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    var x = Read(r, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(e, b);
                    if (x != null)
                    {
                        a.RankedScoreChanges = x;
                    }
                    continue;
            }
            // An unknown field still forces the episode to exist before its payload is skipped.
            if (a == null)
            {
                var h = (global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto));
                global::ProtoBuf.ProtoReader.NoteObject(h, b);
                a = h;
            }
            b.SkipField();
        }
        // An empty payload yields a fresh episode whose properties keep CLR defaults, because no
        // constructor ran.
        if (a == null)
        {
            var h = (global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto));
            global::ProtoBuf.ProtoReader.NoteObject(h, b);
            a = h;
        }
        return a;
    }

    /// <summary>
    /// Writes the episode envelope the same way as the command envelope: a null Body produces no
    /// bytes, otherwise the body goes out as a sub-item under field 1.
    /// </summary>
    static void Write(
        global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto> a,
        global::ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>))
        {
            ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>), a.GetType());
        }
        // The Body is read once into d so the null check and the nested write see the same
        // reference.
        var d = a.Body;
        if (d == null)
        {
            return;
        }
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
        var c = global::ProtoBuf.ProtoWriter.StartSubItem(d, b);
        Write(d, b);
        global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
    }

    /// <summary>
    /// Reads the episode envelope: field 1 merges into the current Body, and every other field is
    /// skipped.
    /// </summary>
    static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto> Read(
        global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto> a,
        global::ProtoBuf.ProtoReader b)
    {
        int c;
        while ((c = b.ReadFieldHeader()) > 0)
        {
            switch (c)
            {
                case 1:
                    if (a == null)
                    {
                        var d = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>));
                        global::ProtoBuf.ProtoReader.NoteObject(d, b);
                        a = d;
                    }
                    // Passing the current Body lets the episode Read add to it, so two field-1
                    // entries combine into one episode.
                    var e = a.Body;
                    var g = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    var f = Read(e, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(g, b);
                    if (f != null)
                    {
                        a.Body = f;
                    }
                    continue;
            }
            if (a == null)
            {
                var d = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>));
                global::ProtoBuf.ProtoReader.NoteObject(d, b);
                a = d;
            }
            b.SkipField();
        }
        if (a == null)
        {
            var d = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>));
            global::ProtoBuf.ProtoReader.NoteObject(d, b);
            a = d;
        }
        return a;
    }

    /// <summary>
    /// Writes one round record. RoundIndex and Qualified are always written, nullable integers only
    /// when they have a value, and reference-typed properties only when non-null.
    /// </summary>
    static void Write(
        global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto a,
        global::ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto))
        {
            ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto), a.GetType());
        }
        // RoundIndex is written even when it is 0, so a reader always sees field 1 for a round.
        var c = a.RoundIndex;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, b);
        global::ProtoBuf.ProtoWriter.WriteInt32(c, b);
        // f is reused for every nullable int property. For example, TeamScore null and Position 3
        // omit field 2 and write bytes 24, 3 for field 3, since (3 << 3) | 0 = 24.
        var f = a.TeamScore;
        if (f != null)
        {
            // GetValueOrDefault is called only after the null check, so it always returns the real
            // value here.
            var g = f.GetValueOrDefault();
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, b);
            global::ProtoBuf.ProtoWriter.WriteInt32(g, b);
        }
        f = a.Position;
        if (f != null)
        {
            var g = f.GetValueOrDefault();
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, b);
            global::ProtoBuf.ProtoWriter.WriteInt32(g, b);
        }
        // Qualified is written as a varint 0 or 1 even when false, so false and absent differ on
        // the wire.
        var h = a.Qualified;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, b);
        global::ProtoBuf.ProtoWriter.WriteBoolean(h, b);
        // BonusKudos, FameEarned, KudosEarned and BonusFameEarned are each written as
        // length-delimited sub-items through the Write overload for their type, sharing the token
        // i.
        var d = a.BonusKudos;
        global::ProtoBuf.SubItemToken i;
        if (d != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, b);
            i = global::ProtoBuf.ProtoWriter.StartSubItem(d, b);
            Write(d, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(i, b);
        }
        var j = a.FameEarned;
        if (j != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, b);
            i = global::ProtoBuf.ProtoWriter.StartSubItem(j, b);
            Write(j, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(i, b);
        }
        var k = a.KudosEarned;
        if (k != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, b);
            i = global::ProtoBuf.ProtoWriter.StartSubItem(k, b);
            Write(k, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(i, b);
        }
        f = a.TeamPosition;
        if (f != null)
        {
            var l = f.GetValueOrDefault();
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, b);
            global::ProtoBuf.ProtoWriter.WriteInt32(l, b);
        }
        var m = a.BonusFameEarned;
        if (m != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, b);
            i = global::ProtoBuf.ProtoWriter.StartSubItem(m, b);
            Write(m, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(i, b);
        }
        f = a.FinishedInPositionBracket;
        if (f != null)
        {
            var n = f.GetValueOrDefault();
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Variant, b);
            global::ProtoBuf.ProtoWriter.WriteInt32(n, b);
        }
        // BadgeId and LevelId are strings written only when non-null, under fields 11 and 13.
        var o = a.BadgeId;
        if (o != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, b);
            global::ProtoBuf.ProtoWriter.WriteString(o, b);
        }
        // BonusTierIndex follows the same nullable pattern as the other optional integers, with
        // header byte (12 << 3) | 0 = 96.
        f = a.BonusTierIndex;
        if (f != null)
        {
            var p = f.GetValueOrDefault();
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Variant, b);
            global::ProtoBuf.ProtoWriter.WriteInt32(p, b);
        }
        var q = a.LevelId;
        if (q != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.String, b);
            global::ProtoBuf.ProtoWriter.WriteString(q, b);
        }
    }
}
