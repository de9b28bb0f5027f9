/*
 * Serializes a ProcessCompletedRoundCommand into protobuf wire format through protobuf-net's
 * ProtoWriter, writing fields 1 to 31 in ascending order. Reference and nullable members are
 * written only when they hold a value, while plain int and bool members are always emitted,
 * defaults included. Nested messages are framed with StartSubItem and EndSubItem around a call to
 * the Write overload for their own type. The metric dictionary becomes repeated field 9 of
 * key/value entry records, and the metric collection list becomes repeated field 30.
 */
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

    using FallGuys.Player.Protocol.Client.Episodes;

    using FallGuys.Player.Protocol.Client.Metrics;

    using FallGuys.Player.Protocol.Client.Reputation;

    /// <inheritdoc/>
    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        /// <summary>
        /// Appends every populated member of the command to the writer's current message; the
        /// caller owns the writer and any enclosing sub-item, so this method opens and closes only
        /// the sub-items it starts itself.
        /// </summary>
        private static void Write(ProcessCompletedRoundCommand value, ProtoWriter writer)
        {
            // The field layout below belongs to exactly this class, so an instance of a derived
            // type is rejected rather than silently losing the subclass's extra members.
            if (value.GetType() != typeof(ProcessCompletedRoundCommand))
            {
                ThrowUnexpectedSubtype(typeof(ProcessCompletedRoundCommand), value.GetType());
            }

            // A null string is left out entirely, so a reader sees field 1 as absent; an empty
            // string is still written as a zero-length value.
            string episodeId = value.EpisodeId;
            if (episodeId != null)
            {
                ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                ProtoWriter.WriteString(episodeId, writer);
            }
            // RoundIndex is a plain int and is written unconditionally, so a value of 0 still
            // produces a field 2 record.
            int roundIndex = value.RoundIndex;
            ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
            ProtoWriter.WriteInt32(roundIndex, writer);
            // The single nullable local is reused for every optional int below; each block reads
            // the next property into it before testing HasValue, so the order of assignment and
            // test matters.
            int? optionalInt = value.TeamScore;
            if (optionalInt != null)
            {
                // Example: TeamScore null skips field 3 entirely, while TeamScore 0 writes field 3
                // with value 0, so the reader can tell "unset" from zero.
                int teamScore = (int)optionalInt;
                ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
                ProtoWriter.WriteInt32(teamScore, writer);
            }
            optionalInt = value.Position;
            if (optionalInt != null)
            {
                int position = (int)optionalInt;
                ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
                ProtoWriter.WriteInt32(position, writer);
            }
            // Booleans are emitted even when false, so fields 5 and 6 are present in every encoded
            // command.
            bool qualified = value.Qualified;
            ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
            ProtoWriter.WriteBoolean(qualified, writer);
            bool isFinalRound = value.IsFinalRound;
            ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
            ProtoWriter.WriteBoolean(isFinalRound, writer);
            string playerId = value.PlayerId;
            if (playerId != null)
            {
                ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
                ProtoWriter.WriteString(playerId, writer);
            }
            string contentVersion = value.ContentVersion;
            if (contentVersion != null)
            {
                ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, writer);
                ProtoWriter.WriteString(contentVersion, writer);
            }
            // The dictionary is encoded as protobuf map entries: each pair becomes its own field 9
            // record holding key as field 1 and value as field 2; an empty dictionary writes
            // nothing, just like a null one.
            Dictionary<string, PlayerMetricUpdateDto> metricUpdates = value.MetricUpdates;
            if (metricUpdates != null)
            {
                // A dictionary gives no ordering guarantee, so the sequence of field 9 records may
                // differ between two encodings of equal maps.
                Dictionary<string, PlayerMetricUpdateDto>.Enumerator metricUpdateEnumerator = metricUpdates.GetEnumerator();
                while (metricUpdateEnumerator.MoveNext())
                {
                    ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, writer);
                    // Each entry is a length-delimited sub-message, so the header must precede
                    // StartSubItem and the matching EndSubItem must follow the entry's last field.
                    SubItemToken entryToken = ProtoWriter.StartSubItem(null, writer);
                    var entry = metricUpdateEnumerator.Current;
                    string metricKey = entry.Key;
                    // Both null and empty keys are omitted, so an entry with key "" carries only
                    // its value; a reader takes the missing key as the empty default.
                    if (metricKey != null && !(metricKey == ""))
                    {
                        ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                        ProtoWriter.WriteString(metricKey, writer);
                    }
                    PlayerMetricUpdateDto metricUpdate = entry.Value;
                    // A null value leaves the entry holding just the key; otherwise the value is
                    // nested one level deeper inside the entry.
                    if (metricUpdate != null)
                    {
                        ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                        SubItemToken metricUpdateToken = ProtoWriter.StartSubItem(metricUpdate, writer);
                        Write(metricUpdate, writer);
                        ProtoWriter.EndSubItem(metricUpdateToken, writer);
                    }
                    // Tokens close innermost first: the value's token is ended before the entry's,
                    // keeping the nested length prefixes consistent.
                    ProtoWriter.EndSubItem(entryToken, writer);
                }
            }
            string levelId = value.LevelId;
            if (levelId != null)
            {
                ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
                ProtoWriter.WriteString(levelId, writer);
            }
            optionalInt = value.Possession;
            if (optionalInt != null)
            {
                int possession = (int)optionalInt;
                ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.Variant, writer);
                ProtoWriter.WriteInt32(possession, writer);
            }
            optionalInt = value.TeamPosition;
            if (optionalInt != null)
            {
                int teamPosition = (int)optionalInt;
                ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Variant, writer);
                ProtoWriter.WriteInt32(teamPosition, writer);
            }
            // Fields 11 to 13 follow the same rule as the earlier optional ints: skipped when
            // null, written even when zero.
            optionalInt = value.FinishedInPositionBracket;
            if (optionalInt != null)
            {
                int positionBracket = (int)optionalInt;
                ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.Variant, writer);
                ProtoWriter.WriteInt32(positionBracket, writer);
            }
            bool wentIntoOvertime = value.WentIntoOvertime;
            ProtoWriter.WriteFieldHeader(14, global::ProtoBuf.WireType.Variant, writer);
            ProtoWriter.WriteBoolean(wentIntoOvertime, writer);
            // PartySize and, later, NumberOfQualifiedPlayers are non-nullable and always written,
            // so 0 appears on the wire rather than being left out.
            int partySize = value.PartySize;
            ProtoWriter.WriteFieldHeader(15, global::ProtoBuf.WireType.Variant, writer);
            ProtoWriter.WriteInt32(partySize, writer);
            // The infractions summary is written as an embedded message in field 16 only when
            // present; its inner fields come from the InfractionsSummaryDto overload.
            InfractionsSummaryDto infractionsSummary = value.InfractionsSummary;
            if (infractionsSummary != null)
            {
                ProtoWriter.WriteFieldHeader(16, global::ProtoBuf.WireType.String, writer);
                SubItemToken infractionsToken = ProtoWriter.StartSubItem(infractionsSummary, writer);
                Write(infractionsSummary, writer);
                ProtoWriter.EndSubItem(infractionsToken, writer);
            }
            // Optional strings such as ShowId, TeamId and PlayerActionState follow the same
            // null-only omission as EpisodeId.
            string showId = value.ShowId;
            if (showId != null)
            {
                ProtoWriter.WriteFieldHeader(17, global::ProtoBuf.WireType.String, writer);
                ProtoWriter.WriteString(showId, writer);
            }
            bool isPrivateLobby = value.IsPrivateLobby;
            ProtoWriter.WriteFieldHeader(18, global::ProtoBuf.WireType.Variant, writer);
            ProtoWriter.WriteBoolean(isPrivateLobby, writer);
            int qualifiedPlayers = value.NumberOfQualifiedPlayers;
            ProtoWriter.WriteFieldHeader(19, global::ProtoBuf.WireType.Variant, writer);
            ProtoWriter.WriteInt32(qualifiedPlayers, writer);
            string teamId = value.TeamId;
            if (teamId != null)
            {
                ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, writer);
                ProtoWriter.WriteString(teamId, writer);
            }
            optionalInt = value.SoloScore;
            if (optionalInt != null)
            {
                int soloScore = (int)optionalInt;
                ProtoWriter.WriteFieldHeader(21, global::ProtoBuf.WireType.Variant, writer);
                ProtoWriter.WriteInt32(soloScore, writer);
            }
            bool isInSquad = value.IsInSquad;
            ProtoWriter.WriteFieldHeader(22, global::ProtoBuf.WireType.Variant, writer);
            ProtoWriter.WriteBoolean(isInSquad, writer);
            string playerActionState = value.PlayerActionState;
            if (playerActionState != null)
            {
                ProtoWriter.WriteFieldHeader(23, global::ProtoBuf.WireType.String, writer);
                ProtoWriter.WriteString(playerActionState, writer);
            }
            // Fields 24 and 26 to 29 are optional counts and times; each is skipped when null and
            // otherwise written with its sign and value unchanged.
            optionalInt = value.PlayerRespawnCount;
            if (optionalInt != null)
            {
                int respawnCount = (int)optionalInt;
                ProtoWriter.WriteFieldHeader(24, global::ProtoBuf.WireType.Variant, writer);
                ProtoWriter.WriteInt32(respawnCount, writer);
            }
            bool fellInSlime = value.FellInSlime;
            ProtoWriter.WriteFieldHeader(25, global::ProtoBuf.WireType.Variant, writer);
            ProtoWriter.WriteBoolean(fellInSlime, writer);
            optionalInt = value.QualifyTime;
            if (optionalInt != null)
            {
                int qualifyTime = (int)optionalInt;
                ProtoWriter.WriteFieldHeader(26, global::ProtoBuf.WireType.Variant, writer);
                ProtoWriter.WriteInt32(qualifyTime, writer);
            }
            optionalInt = value.TeamGoalsScored;
            if (optionalInt != null)
            {
                int teamGoalsScored = (int)optionalInt;
                ProtoWriter.WriteFieldHeader(27, global::ProtoBuf.WireType.Variant, writer);
                ProtoWriter.WriteInt32(teamGoalsScored, writer);
            }
            optionalInt = value.HoopsDivedThrough;
            if (optionalInt != null)
            {
                int hoopsDivedThrough = (int)optionalInt;
                ProtoWriter.WriteFieldHeader(28, global::ProtoBuf.WireType.Variant, writer);
                ProtoWriter.WriteInt32(hoopsDivedThrough, writer);
            }
            optionalInt = value.TimeSurvived;
            if (optionalInt != null)
            {
                int timeSurvived = (int)optionalInt;
                ProtoWriter.WriteFieldHeader(29, global::ProtoBuf.WireType.Variant, writer);
                ProtoWriter.WriteInt32(timeSurvived, writer);
            }
            // Each list element becomes its own field 30 record, in list order, forming a repeated
            // embedded message; an empty list writes no records.
            List<MetricUpdateCollection> metricUpdateCollections = value.MetricUpdateCollections;
            if (metricUpdateCollections != null)
            {
                List<MetricUpdateCollection>.Enumerator collectionEnumerator = metricUpdateCollections.GetEnumerator();
                while (collectionEnumerator.MoveNext())
                {
                    ProtoWriter.WriteFieldHeader(30, global::ProtoBuf.WireType.String, writer);
                    // The element is framed and serialized through the MetricUpdateCollection
                    // overload, with the same header, start, write, end order as the other nested
                    // messages.
                    SubItemToken collectionToken = ProtoWriter.StartSubItem(collectionEnumerator.Current, writer);
                    Write(collectionEnumerator.Current, writer);
                    ProtoWriter.EndSubItem(collectionToken, writer);
                }
            }
            // The user-generated level is the last field, 31, and like the other nested members it
            // is written only when the reference is set.
            UgcLevel ugcLevel = value.UgcLevel;
            if (ugcLevel != null)
            {
                ProtoWriter.WriteFieldHeader(31, global::ProtoBuf.WireType.String, writer);
                SubItemToken ugcLevelToken = ProtoWriter.StartSubItem(ugcLevel, writer);
                Write(ugcLevel, writer);
                ProtoWriter.EndSubItem(ugcLevelToken, writer);
            }
        }
    }
