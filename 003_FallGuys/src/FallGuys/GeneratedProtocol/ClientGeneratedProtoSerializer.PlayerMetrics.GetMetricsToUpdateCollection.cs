/*
 * Serializes metric protocol types to and from the protobuf wire format through the protobuf-net
 * reader and writer, one static Read and Write overload per type, chosen by the argument's static
 * type. Write overloads emit a field header, then open a length-delimited sub-item with
 * StartSubItem, recurse into the nested type's Write and close it with the matching EndSubItem
 * token; the token pairs must nest in the same order they were opened. Read overloads loop over
 * field headers, create the target lazily and merge incoming fields into whatever instance the
 * caller passes. Dictionaries travel as repeated entry sub-messages holding the key in field 1 and
 * the value in field 2.
 */
using System;
using System.Collections.Generic;

	public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
	{
		/// <summary>
		/// Decodes a message wrapper whose only known field, 1, carries the query body as a nested
		/// message; the loop ends when ReadFieldHeader returns 0 at the end of the enclosing
		/// sub-item or stream.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery> me, global::ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			switch (field)
			{

				case 1:
				// The instance is created only once a field actually arrives, through
				// GetUninitializedObject, so no constructor or field initializer runs; NoteObject
				// then registers it with the reader.
				if (me == null)
				{
					me = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>));
					global::ProtoBuf.ProtoReader.NoteObject(me, reader);
				}
				{
					// The current body is passed in so that a body split across several field-1
					// occurrences is merged into one object rather than replaced.
					var body = me.Body;
					var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					var readBody = Read(body, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					body = readBody;
					
					// A null result leaves any existing body in place.
					if (body != null) me.Body = body;
				}
				break;

				default:
				if (me == null)
				{
					me = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>));
					global::ProtoBuf.ProtoReader.NoteObject(me, reader);
				}
				// Unknown field numbers are skipped, not rejected, so extra fields from a peer do
				// not break decoding.
				reader.SkipField();
				break;
			}
			// An empty payload still returns a non-null, field-less wrapper instead of null.
			if (me == null)
			{
				me = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>));
				global::ProtoBuf.ProtoReader.NoteObject(me, reader);
			}
			return me;
		}		
		/// <summary>
		/// Encodes the command as field 1 (the metric-update map), field 2 (context types) and
		/// field 3 (update collections), in that order.
		/// </summary>
		private static void Write(global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand obj, global::ProtoBuf.ProtoWriter writer)
		{
			// Only the exact type is accepted; a subclass is reported through
			// ThrowUnexpectedSubtype, because members a subclass adds would not be written.
			if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand)) ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand), obj.GetType());
			{
				var dictionary = obj.MetricUpdates;
				if (dictionary != null) 
				{
					foreach (var item in (System.Collections.Generic.Dictionary<System.String, global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>)dictionary)
					{
						// Each dictionary entry becomes its own field-1 sub-message, so a map of
						// three entries yields three field-1 headers.
						global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
						// Null is passed as the sub-item object because the map entry has no
						// identity of its own to track.
						var token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
						{
							var key = item.Key;	
							// A null or empty key writes no field 1; the reader then falls back to
							// "", so both round-trip as "".
							if (key != null && !String.Empty.Equals(key)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(key, writer); }
						}
						{
							global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto metricUpdate = item.Value;	
							// A null value writes no field 2, and the reader keeps its default of
							// null for that entry.
							if (metricUpdate != null)
							{
								global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
								var token0 = global::ProtoBuf.ProtoWriter.StartSubItem(metricUpdate, writer);
								Write(metricUpdate, writer);
								global::ProtoBuf.ProtoWriter.EndSubItem(token0, writer);
							}
						}
						global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
					}
				}
			}
			{
				var list = obj.ContextTypes;
				if (list != null) 
				{
					foreach (var item in (System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>)list)
					{
						// Context types are written unpacked, one field-2 header plus varint per
						// element; a list of [a, b] produces two headers.
						global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
						// The enum is sent as its Int32 value, so under the standard varint
						// encoding a negative value takes ten bytes.
						global::ProtoBuf.ProtoWriter.WriteInt32((Int32)item, writer);
					}
				}
			}
			{
				var list = obj.MetricUpdateCollections;
				if (list != null) 
				{
					foreach (var item in (System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>)list)
					{
						global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection metricUpdateCollection = item;	
						// Each collection is a separate field-3 sub-message, encoded by the
						// MetricUpdateCollection overload of Write.
						global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
						var token = global::ProtoBuf.ProtoWriter.StartSubItem(metricUpdateCollection, writer);
						Write(metricUpdateCollection, writer);
						global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
					}
				}
			}
		}
		
		/// <summary>
		/// Decodes the command, merging into the passed instance: map entries are added to its
		/// existing dictionary and list items appended to its existing lists.
		/// </summary>
		private static global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand Read(global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand value, global::ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			switch (field)
			{

				case 1:
				if (value == null)
				{
					value = (global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand));
					global::ProtoBuf.ProtoReader.NoteObject(value, reader);
				}
				{
					// The existing dictionary is reused when present, so decoded entries are added
					// to it rather than replacing it.
					System.Collections.Generic.Dictionary<global::System.String, global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto> metricUpdates = value.MetricUpdates;
					metricUpdates = metricUpdates ?? new System.Collections.Generic.Dictionary<global::System.String, global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>();
					// Consecutive field-1 entries are consumed in this inner loop;
					// TryReadFieldHeader(1) advances only when the next header is field 1,
					// otherwise control returns to the outer switch.
					do {
						// Key and value reset for every entry, so an entry missing field 1 is
						// stored under "" and one missing field 2 stores null.
						System.String key = "";
						global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto metricUpdate = default(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto);
						var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
						int tag;
						while ((tag = reader.ReadFieldHeader()) > 0)
						switch (tag)
						{

							case 1:
							key = reader.ReadString();
							break;

							case 2:
							{
								var valueToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
								// Passing the entry's null default means each entry value is
								// decoded into a fresh object.
								metricUpdate = Read(metricUpdate, reader);
								global::ProtoBuf.ProtoReader.EndSubItem(valueToken, reader);
							}
							break;

							default:
							reader.SkipField();
							break;
						}
						// The entry token must be closed before the entry is stored so the reader
						// sits at the next header.
						global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
						// Indexer assignment overwrites: entries ("a", x) then ("a", y) leave only
						// y under "a".
						metricUpdates[key] = metricUpdate;
					} while (reader.TryReadFieldHeader(1));
					if (metricUpdates != null) value.MetricUpdates = metricUpdates;
				}
				break;
				case 2:
				if (value == null)
				{
					value = (global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand));
					global::ProtoBuf.ProtoReader.NoteObject(value, reader);
				}
				{
					global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType> contextTypes = value.ContextTypes;
					var oldTmp = contextTypes;
					contextTypes = contextTypes ?? new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>();
					// Both encodings are accepted: unpacked, with a varint per header, or packed,
					// one length-delimited block of varints under a single field-2 header.
					if (reader.WireType != global::ProtoBuf.WireType.String)
					{
						// The field number is captured so the repeat check matches this same
						// field.
						int fieldNumber = reader.FieldNumber;
						do {
							contextTypes.Add((global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType)reader.ReadInt32());
						} while (reader.TryReadFieldHeader(fieldNumber));
					}
					else 
					{
						var packedToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
						// HasSubValue stays true while bytes remain in the packed block, so a
						// block holding three varints adds three elements.
						while (global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, reader))
						{
							contextTypes.Add((global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType)reader.ReadInt32());
						}
						global::ProtoBuf.ProtoReader.EndSubItem(packedToken, reader);
					}
					// Assignment back happens only when a new list was created; an existing list
					// has already been appended to in place.
					oldTmp = ReferenceEquals(oldTmp, contextTypes) ? null : contextTypes;
					if (oldTmp != null) value.ContextTypes = oldTmp;
				}
				break;
				case 3:
				if (value == null)
				{
					value = (global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand));
					global::ProtoBuf.ProtoReader.NoteObject(value, reader);
				}
				{
					global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection> metricUpdateCollections = value.MetricUpdateCollections;
					var oldTmp = metricUpdateCollections;
					metricUpdateCollections = metricUpdateCollections ?? new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>();
					// Every consecutive field-3 occurrence is read here, each as one nested
					// collection.
					int fieldNumber = reader.FieldNumber;
					do {
						var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
						// Each item starts from null, so items are independent objects and never
						// merged into one another.
						var item = Read((global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection)null, reader);
						global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
						// Items are appended in wire order.
						metricUpdateCollections.Add(item);
					} while (reader.TryReadFieldHeader(fieldNumber));
					oldTmp = ReferenceEquals(oldTmp, metricUpdateCollections) ? null : metricUpdateCollections;
					if (oldTmp != null) value.MetricUpdateCollections = oldTmp;
				}
				break;
				default:
				if (value == null)
				{
					value = (global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand));
					global::ProtoBuf.ProtoReader.NoteObject(value, reader);
				}
				reader.SkipField();
				break;
			}
			if (value == null)
			{
				value = (global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand));
				global::ProtoBuf.ProtoReader.NoteObject(value, reader);
			}
			return value;
		}

		/// <summary>
		/// Encodes an update as the metric id (field 1), its dimension map (field 2) and its
		/// integer value (field 3).
		/// </summary>
		private static void Write(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto obj, global::ProtoBuf.ProtoWriter writer)
		{
			if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto)) ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto), obj.GetType());
			{
				var metricId = obj.MetricId;	
				// A null id is omitted, while an empty id is still written, unlike the map keys
				// below.
				if (metricId != null)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
					global::ProtoBuf.ProtoWriter.WriteString(metricId, writer);
				}
			}
			{
				var dictionary = obj.Dimensions;
				if (dictionary != null) 
				{
					foreach (var item in (System.Collections.Generic.Dictionary<System.String, System.String>)dictionary)
					{
						global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
						var token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
						{
							var key = item.Key;	
							// Dimension keys and values follow the same rule as command map
							// entries: null and empty are omitted and later decode as "".
							if (key != null && !String.Empty.Equals(key)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(key, writer); }
						}
						{
							var mapValue = item.Value;	
							if (mapValue != null && !String.Empty.Equals(mapValue)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(mapValue, writer); }
						}
						global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
					}
				}
			}
			{
				var metricValue = obj.Value;	
				// The value is always written, even when it is 0, so the field is present on every
				// encoded update.
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
				global::ProtoBuf.ProtoWriter.WriteInt32(metricValue, writer);
			}
		}
		
		/// <summary>
		/// Decodes an update into the passed instance; later occurrences of fields 1 and 3
		/// overwrite earlier ones, while dimension entries accumulate.
		/// </summary>
		private static global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto Read(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto value, global::ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			switch (field)
			{

				case 1:
				if (value == null)
				{
					value = (global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto));
					global::ProtoBuf.ProtoReader.NoteObject(value, reader);
				}
				{
					var metricId = reader.ReadString();
					// The null check keeps an existing id if the reader hands back null.
					if (metricId != null) value.MetricId = metricId;
				}
				break;
				case 2:
				if (value == null)
				{
					value = (global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto));
					global::ProtoBuf.ProtoReader.NoteObject(value, reader);
				}
				{
					System.Collections.Generic.Dictionary<global::System.String, global::System.String> dimensions = value.Dimensions;
					dimensions = dimensions ?? new System.Collections.Generic.Dictionary<global::System.String, global::System.String>();
					// Each field-2 occurrence is one dimension entry; the loop keeps going while
					// the next header is also field 2.
					do {
						System.String key = "";
						System.String mapValue = "";
						var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
						int tag;
						while ((tag = reader.ReadFieldHeader()) > 0)
						switch (tag)
						{

							case 1:
							key = reader.ReadString();
							break;

							case 2:
							mapValue = reader.ReadString();
							break;

							default:
							reader.SkipField();
							break;
						}
						global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
						// Duplicate dimension keys keep the last value seen.
						dimensions[key] = mapValue;
					} while (reader.TryReadFieldHeader(2));
					if (dimensions != null) value.Dimensions = dimensions;
				}
				break;
				case 3:
				if (value == null)
				{
					value = (global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto));
					global::ProtoBuf.ProtoReader.NoteObject(value, reader);
				}
				{
					var readValue = reader.ReadInt32();
					// The value is assigned directly, so the last field-3 occurrence wins.
					value.Value = readValue;
				}
				break;
				default:
				if (value == null)
				{
					value = (global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto));
					global::ProtoBuf.ProtoReader.NoteObject(value, reader);
				}
				reader.SkipField();
				break;
			}
			if (value == null)
			{
				value = (global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto));
				global::ProtoBuf.ProtoReader.NoteObject(value, reader);
			}
			return value;
		}
		
		/// <summary>
		/// Writes the command wrapper: field 1 holds the body as a nested message and is omitted
		/// entirely when the body is null.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand> obj, global::ProtoBuf.ProtoWriter writer)
		{
			if (obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)) ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>), obj.GetType());
			{
				var body = obj.Body;
				if (body != null)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
					var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
					Write(body, writer);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
				}
			}
		}
		
		/// <summary>
		/// Decodes the command wrapper in the same way as the query wrapper, merging field 1 into
		/// the existing body through the command overload of Read.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand> me, global::ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			switch (field)
			{

				case 1:
				if (me == null)
				{
					me = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>));
					global::ProtoBuf.ProtoReader.NoteObject(me, reader);
				}
				{
					var body = me.Body;
					var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					var readBody = Read(body, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					body = readBody;
					
					if (body != null) me.Body = body;
				}
				break;

				default:
				if (me == null)
				{
					me = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>));
					global::ProtoBuf.ProtoReader.NoteObject(me, reader);
				}
				reader.SkipField();
				break;
			}
			if (me == null)
			{
				me = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>));
				global::ProtoBuf.ProtoReader.NoteObject(me, reader);
			}
			return me;
		}		
		/// <summary>
		/// Encodes a bare context type as field 1 with its Int32 value as a varint.
		/// </summary>
		private static void Write(global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType obj, global::ProtoBuf.ProtoWriter writer)
		{
				var intValue = (Int32)obj;	
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
				global::ProtoBuf.ProtoWriter.WriteInt32(intValue, writer);
		}
		
		/// <summary>
		/// Reads one Int32 at the reader's current position without reading a field header, so the
		/// caller must already have consumed it; the incoming value is ignored, and numbers without
		/// a named member still cast to the enum.
		/// </summary>
		private static global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType Read(global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType value, global::ProtoBuf.ProtoReader reader)
		{
			var intValue = reader.ReadInt32();
			return (global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType)intValue;
		}
		
		/// <summary>
		/// Unlike the reference-typed wrappers, the enum body has no null state and is always
		/// written, including 0.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType> obj, global::ProtoBuf.ProtoWriter writer)
		{
			if (obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>)) ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>), obj.GetType());
			{
				var body = obj.Body;
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
				global::ProtoBuf.ProtoWriter.WriteInt32((Int32)body, writer);
			}
		}
		
		/// <summary>
		/// Decodes the enum wrapper; field 1 is read as an Int32 and cast straight to the enum, and
		/// the last occurrence wins.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType> me, global::ProtoBuf.ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			switch (field)
			{

				case 1:
				if (me == null)
				{
					me = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>));
					global::ProtoBuf.ProtoReader.NoteObject(me, reader);
				}
				{
					var body = (global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType)reader.ReadInt32();
					me.Body = body;
				}
				break;

				default:
				if (me == null)
				{
					me = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>));
					global::ProtoBuf.ProtoReader.NoteObject(me, reader);
				}
				reader.SkipField();
				break;
			}
			if (me == null)
			{
				me = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>));
				global::ProtoBuf.ProtoReader.NoteObject(me, reader);
			}
			return me;
		}		
		/// <summary>
		/// Encodes a collection as its list of value DTOs in field 1, each a nested sub-message,
		/// followed by its dimension map in field 2 using the key-1/value-2 entry layout.
		/// </summary>
		private static void Write(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection obj, global::ProtoBuf.ProtoWriter writer)
		{
			if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection)) ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection), obj.GetType());
			{
				var list = obj.MetricUpdateValues;
				if (list != null) 
				{
					foreach (var item in (System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>)list)
					{
						global::FallGuys.Player.Protocol.Client.Metrics.MetricValueDto metricValue = item;	
						global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
						var token = global::ProtoBuf.ProtoWriter.StartSubItem(metricValue, writer);
						Write(metricValue, writer);
						global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
					}
				}
			}
			{
				var dictionary = obj.MetricUpdateDimensions;
				if (dictionary != null) 
				{
					foreach (var item in (System.Collections.Generic.Dictionary<System.String, System.String>)dictionary)
					{
						global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
						var token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
						{
							var key = item.Key;	
							// As with the other maps, null or empty keys and values are left out
							// of the entry.
							if (key != null && !String.Empty.Equals(key)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(key, writer); }
						}
						{
							var mapValue = item.Value;	
							if (mapValue != null && !String.Empty.Equals(mapValue)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(mapValue, writer); }
						}
						global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
					}
				}
			}
		}
	}
