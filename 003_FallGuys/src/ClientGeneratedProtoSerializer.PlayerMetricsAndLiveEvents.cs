/*
 * Reads and writes protobuf wire data for player metric DTOs and live event commands, and for the
 * Message<T> envelopes that carry each one as field 1. Envelope writers emit the body as a
 * length-delimited sub-item by calling the body type's own Write overload, and envelope readers
 * open a sub-item and call the matching Read overload, so the static type picks the next method.
 * Each Read creates its target lazily with GetUninitializedObject and NoteObject on the first
 * field header, or after the loop, so even an empty payload yields a non-null object. Every
 * StartSubItem is paired with an EndSubItem after the inner read or write, which keeps the reader
 * and writer positioned on sub-item boundaries. Map properties travel as repeated entry sub-items
 * with the key in field 1 and the value in field 2.
 */
using FallGuys.Gateway.Protocol.Client;
using System;
using System.Collections.Generic;
using Catapult.Protocol;
using ProtoBuf;
using ProtoBuf.Meta;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Player.Protocol.Client;
using FallGuys.Store.Protocol.Client;
using FallGuys.Common.Targeting.Protocol.Client;
using Catapult.Services.Login.Protocol.Client;
using FallGuys.Lobby.Protocol.Common;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.Modules.Items.Protocol;
using FallGuys.Match.Protocol.Client;
using FallGuys.Player.Protocol.Client.Metrics;
using FallGuys.Player.Protocol.Client.LiveEvents;




public sealed partial class ClientGeneratedProtoSerializer
    : TypeModel
{
	/// <summary>
	/// Merges wire data into object__instance, or into a fresh instance when it is null. Field 1
	/// holds repeated map entries that fill Metrics, and any other field is skipped.
	/// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
	/// loop.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto Read(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto object__instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if (object__instance == null)
					{
						// GetUninitializedObject builds the instance without running a
						// constructor, so field initializers do not run and Metrics starts as
						// null. NoteObject registers the new object with the reader before any of
						// its fields are set.
						FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto __obj = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					// The existing dictionary is reused when present, so reading into a
					// prepopulated instance adds or overwrites entries instead of replacing the
					// whole map.
					var metrics = object__instance.Metrics;
					metrics = metrics ?? new System.Collections.Generic.Dictionary<System.String, FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>();
					// The outer loop has already consumed the header for the first entry.
					// TryReadFieldHeader(1) consumes the next header only when it is field 1
					// again, so adjacent entries are read in one pass. Entries that are not
					// adjacent come back through the outer switch and merge into the same
					// dictionary, because Metrics has already been assigned by then.
					do
					{
						{
							// An entry without field 1 is stored under the empty-string key. For
							// example, an entry that carries only a value ends up at metrics[""].
							string key = "";
							FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto value;
							// If the entry has no field 2, the default value is stored for its
							// key.
							value = default(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto);
							var ctoken = ProtoReader.StartSubItem(source);
							int field;
							while ((field = source.ReadFieldHeader()) > 0)
								switch (field)
								{
									case 1:
										key = source.ReadString();
										break;
									case 2:
										// The nested metric is itself length-delimited, so it gets
										// its own sub-item token inside the entry's token. Its
										// Read starts from the default value, which makes it
										// create a new metric object.
										var valueToken = ProtoReader.StartSubItem(source);
										value = Read(value, source);
										ProtoReader.EndSubItem(valueToken, source);
										break;
									default:
										// Unknown fields inside an entry are skipped so that the
										// enclosing EndSubItem finds the reader at the entry's
										// end.
										source.SkipField();
										break;
								}
							ProtoReader.EndSubItem(ctoken, source);
							// The indexer overwrites rather than throwing on a duplicate key, so
							// the last entry wins. For example, ("a", X) followed by ("a", Y)
							// leaves a mapped to Y.
							metrics[key] = value;
						}
					}
					while (source.TryReadFieldHeader(1));
					metrics = metrics;
					// metrics can't be null here, so Metrics is always (re)assigned after at least one
					// entry has been read.
					if (metrics != null) object__instance.Metrics = metrics;
					break;
				default:
					// An unknown field still forces the instance into existence before the field
					// is skipped. A message made only of unknown fields therefore returns an
					// object with no properties set.
					if (object__instance == null)
					{
						FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto __obj = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					source.SkipField();
					break;
			}
		}
		// This covers a zero-length message, where the loop never runs, so callers always get a
		// non-null object back.
		if (object__instance == null)
		{
			FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto __obj = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto));
			ProtoReader.NoteObject(__obj, source);
			object__instance = __obj;
		}
		return object__instance;
	}
	/// <summary>
	/// Writes the envelope with its body as field 1 and writes nothing when Body is null. Reading
	/// that empty envelope back gives an envelope whose Body stays unset.
	/// </summary>
	private static void Write(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto> object__instance, ProtoWriter dest)
	{
		// Only the exact Message<PlayerMetricsDto> type is accepted. A derived type throws through
		// ThrowUnexpectedSubtype instead of being written with the base layout.
		if (!(object__instance.GetType() == typeof(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>)))
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>), object__instance.GetType());
		FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto value;
		if ((value = object__instance.Body) != null)
		{
			// WireType.String marks the field as length-delimited. StartSubItem and EndSubItem let
			// the writer produce the length prefix around whatever the nested Write emits.
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			var ctoken = ProtoWriter.StartSubItem(value, dest);
			Write(value, dest);
			ProtoWriter.EndSubItem(ctoken, dest);
		}
	}
	/// <summary>
	/// Reads an envelope of PlayerMetricsDto. Field 1 is decoded as a sub-item through the
	/// PlayerMetricsDto Read above, and other fields are skipped.
	/// </summary>
	private static Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto> Read(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto> object__instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if (object__instance == null)
					{
						Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto> __obj = (Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					// The current Body is passed in, so a repeated field 1 merges into the same
					// body object instead of replacing it.
					var body = object__instance.Body;
					var ctoken = ProtoReader.StartSubItem(source);
					body = Read(body, source);
					ProtoReader.EndSubItem(ctoken, source);
					// Body is assigned only when the nested read returns a non-null result.
					if (body != null) object__instance.Body = body;
					break;
				default:
					if (object__instance == null)
					{
						Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto> __obj = (Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					source.SkipField();
					break;
			}
		}
		if (object__instance == null)
		{
			Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto> __obj = (Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>));
			ProtoReader.NoteObject(__obj, source);
			object__instance = __obj;
		}
		return object__instance;
	}
	/// <summary>
	/// Writes MetricId as field 1 when it is non-null. Each Dimensions pair is written as its own
	/// field-2 entry sub-item, and Value is always written as a field-3 varint.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto object__instance, ProtoWriter dest)
	{
		if (!(object__instance.GetType() == typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto)))
			TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto), object__instance.GetType());
		string value;
		if ((value = object__instance.MetricId) != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(value, dest);
		}
		System.Collections.Generic.Dictionary<System.String, System.String> dict;
		if ((dict = object__instance.Dimensions) != null)
		{
			// The struct enumerator is used directly, and the pairs are written in the
			// dictionary's enumeration order.
			System.Collections.Generic.Dictionary<System.String, System.String>.Enumerator enumerator2 = dict.GetEnumerator();
			while (enumerator2.MoveNext())
			{
				System.Collections.Generic.KeyValuePair<System.String, System.String> keyValue = enumerator2.Current;
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				// Map entries have no backing object, so null is passed as the sub-item's object.
				var ctoken = ProtoWriter.StartSubItem(null, dest);
				string value2;
				if ((value2 = keyValue.Key) != null)
					switch (value2)
					{
						// Empty keys and values are left off the wire because the reader defaults
						// a missing key or value to "". For example, the pair ("", "x") writes
						// only field 2, and reading it back restores key "".
						case "":
							break;
						default:
							ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
							ProtoWriter.WriteString(value2, dest);
							break;
					}
				string value3;
				if ((value3 = keyValue.Value) != null)
					switch (value3)
					{
						case "":
							break;
						default:
							ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
							ProtoWriter.WriteString(value3, dest);
							break;
					}
				ProtoWriter.EndSubItem(ctoken, dest);
			}
		}
		// Value is written even when it is 0, so a zero is encoded explicitly rather than inferred
		// from absence.
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
		ProtoWriter.WriteInt32(object__instance.Value, dest);
	}
	/// <summary>
	/// Reads a PlayerMetricUpdateDto. Field 1 sets MetricId, field-2 entries merge into Dimensions,
	/// field 3 sets Value, and anything else is skipped. A field that appears twice takes its last
	/// value.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto Read(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto object__instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if (object__instance == null)
					{
						FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto __obj = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					string value;
					// A null result from ReadString leaves MetricId unchanged.
					if ((value = source.ReadString()) != null)
						object__instance.MetricId = value;
					break;
				case 2:
					if (object__instance == null)
					{
						FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto __obj = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					// Dimensions is reused when already present, so entries read from the wire are
					// merged into the existing map.
					var dimensions = object__instance.Dimensions;
					dimensions = dimensions ?? new System.Collections.Generic.Dictionary<System.String, System.String>();
					do
					{
						{
							// Both the key and the value start as "" to match the writer, which
							// omits empty strings.
							string key = "";
							string value2 = "";
							var ctoken = ProtoReader.StartSubItem(source);
							int field;
							while ((field = source.ReadFieldHeader()) > 0)
								switch (field)
								{
									case 1:
										key = source.ReadString();
										break;
									case 2:
										value2 = source.ReadString();
										break;
									default:
										source.SkipField();
										break;
								}
							ProtoReader.EndSubItem(ctoken, source);
							// A duplicate dimension key keeps the last value read.
							dimensions[key] = value2;
						}
					}
					while (source.TryReadFieldHeader(2));
					dimensions = dimensions;
					if (dimensions != null) object__instance.Dimensions = dimensions;
					break;
				case 3:
					if (object__instance == null)
					{
						FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto __obj = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					// Value is assigned only when field 3 is present. Without it, the value set at
					// creation stays, which for an uninitialized object is 0.
					int value3 = source.ReadInt32();
					object__instance.Value = value3;
					break;
				default:
					if (object__instance == null)
					{
						FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto __obj = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					source.SkipField();
					break;
			}
		}
		if (object__instance == null)
		{
			FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto __obj = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto));
			ProtoReader.NoteObject(__obj, source);
			object__instance = __obj;
		}
		return object__instance;
	}
	/// <summary>
	/// Writes the PlayerMetricUpdateDto envelope. A non-null Body becomes a field-1 sub-item, and a
	/// null Body writes nothing.
	/// </summary>
	private static void Write(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto> object__instance, ProtoWriter dest)
	{
		if (!(object__instance.GetType() == typeof(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>)))
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>), object__instance.GetType());
		FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto value;
		if ((value = object__instance.Body) != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			var ctoken = ProtoWriter.StartSubItem(value, dest);
			Write(value, dest);
			ProtoWriter.EndSubItem(ctoken, dest);
		}
	}
	/// <summary>
	/// Reads the PlayerMetricUpdateDto envelope. Field 1 is decoded through the
	/// PlayerMetricUpdateDto Read and merged into any existing Body.
	/// </summary>
	private static Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto> Read(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto> object__instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if (object__instance == null)
					{
						Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto> __obj = (Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					var body = object__instance.Body;
					var ctoken = ProtoReader.StartSubItem(source);
					// The sub-item token confines the nested read to the body's length, so the
					// body's loop stops at its own end and not at the envelope's end.
					body = Read(body, source);
					ProtoReader.EndSubItem(ctoken, source);
					if (body != null) object__instance.Body = body;
					break;
				default:
					if (object__instance == null)
					{
						Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto> __obj = (Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					source.SkipField();
					break;
			}
		}
		if (object__instance == null)
		{
			Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto> __obj = (Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>));
			ProtoReader.NoteObject(__obj, source);
			object__instance = __obj;
		}
		return object__instance;
	}
	/// <summary>
	/// Writes LiveEventId as field 1 when it is non-null, and MilestoneXp as field 2 only when it
	/// has a value.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand object__instance, ProtoWriter dest)
	{
		if (!(object__instance.GetType() == typeof(FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand)))
			TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand), object__instance.GetType());
		string value;
		if ((value = object__instance.LiveEventId) != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(value, dest);
		}
		int? value2 = object__instance.MilestoneXp;
		// Null and 0 stay distinct on the wire. For example, MilestoneXp = 0 writes field 2 with
		// value 0, while null writes no field 2 at all.
		if (value2 != null)
		{
			int value3 = value2.GetValueOrDefault();
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value3, dest);
		}
	}
	/// <summary>
	/// Reads a ClaimPendingLiveEventRewardsCommand. Field 1 sets LiveEventId, field 2 sets
	/// MilestoneXp, and other fields are skipped.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand Read(FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand object__instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if (object__instance == null)
					{
						FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand __obj = (FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					string value;
					if ((value = source.ReadString()) != null)
						object__instance.LiveEventId = value;
					break;
				case 2:
					if (object__instance == null)
					{
						FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand __obj = (FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					int value2 = source.ReadInt32();
					// When field 2 is present, MilestoneXp gets a value even if that value is 0.
					// When field 2 is absent, MilestoneXp is not touched.
					object__instance.MilestoneXp = new int?(value2);
					break;
				default:
					if (object__instance == null)
					{
						FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand __obj = (FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					source.SkipField();
					break;
			}
		}
		if (object__instance == null)
		{
			FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand __obj = (FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand));
			ProtoReader.NoteObject(__obj, source);
			object__instance = __obj;
		}
		return object__instance;
	}
	/// <summary>
	/// Writes the ClaimPendingLiveEventRewardsCommand envelope, with a non-null Body as a
	/// length-delimited field 1.
	/// </summary>
	private static void Write(Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand> object__instance, ProtoWriter dest)
	{
		if (!(object__instance.GetType() == typeof(Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>)))
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>), object__instance.GetType());
		FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand value;
		if ((value = object__instance.Body) != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			var ctoken = ProtoWriter.StartSubItem(value, dest);
			Write(value, dest);
			ProtoWriter.EndSubItem(ctoken, dest);
		}
	}
	/// <summary>
	/// Reads the ClaimPendingLiveEventRewardsCommand envelope by decoding field 1 through the
	/// command's Read and merging it into any existing Body.
	/// </summary>
	private static Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand> Read(Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand> object__instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if (object__instance == null)
					{
						Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand> __obj = (Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					var body = object__instance.Body;
					var ctoken = ProtoReader.StartSubItem(source);
					body = Read(body, source);
					ProtoReader.EndSubItem(ctoken, source);
					if (body != null) object__instance.Body = body;
					break;
				default:
					if (object__instance == null)
					{
						Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand> __obj = (Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					source.SkipField();
					break;
			}
		}
		// An envelope with no fields at all still comes back as an object, with Body left unset.
		if (object__instance == null)
		{
			Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand> __obj = (Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>));
			ProtoReader.NoteObject(__obj, source);
			object__instance = __obj;
		}
		return object__instance;
	}
	/// <summary>
	/// Writes GoalId as field 1 when it is non-null. The command has no other field, so a null
	/// GoalId produces an empty message.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand object__instance, ProtoWriter dest)
	{
		if (!(object__instance.GetType() == typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand)))
			TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand), object__instance.GetType());
		string value;
		if ((value = object__instance.GoalId) != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(value, dest);
		}
	}
	/// <summary>
	/// Reads a DebugCompleteLiveEventChallengeCommand. Field 1 sets GoalId, and every other field
	/// is skipped.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand Read(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand object__instance, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if (object__instance == null)
					{
						FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand __obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					string value;
					// When field 1 repeats, the last string read becomes GoalId.
					if ((value = source.ReadString()) != null)
						object__instance.GoalId = value;
					break;
				default:
					if (object__instance == null)
					{
						FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand __obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand));
						ProtoReader.NoteObject(__obj, source);
						object__instance = __obj;
					}
					source.SkipField();
					break;
			}
		}
		if (object__instance == null)
		{
			FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand __obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand));
			ProtoReader.NoteObject(__obj, source);
			object__instance = __obj;
		}
		return object__instance;
	}
	/// <summary>
	/// Writes the DebugCompleteLiveEventChallengeCommand envelope. A non-null Body is written as a
	/// field-1 sub-item through the command's Write above, and a null Body leaves the envelope
	/// empty.
	/// </summary>
	private static void Write(Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand> object__instance, ProtoWriter dest)
	{
		if (!(object__instance.GetType() == typeof(Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>)))
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>), object__instance.GetType());
		FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand value;
		if ((value = object__instance.Body) != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			var ctoken = ProtoWriter.StartSubItem(value, dest);
			Write(value, dest);
			ProtoWriter.EndSubItem(ctoken, dest);
		}
	}
}
