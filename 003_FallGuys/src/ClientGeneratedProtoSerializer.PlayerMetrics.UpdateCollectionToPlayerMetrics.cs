/*
 * Hand-written protobuf-net serialization for a set of metric message types and for the
 * Catapult.Protocol.Message envelopes that wrap them. Each Write checks that the object's runtime
 * type matches exactly, then emits its fields as numbered headers with wire types. Each Read loops
 * over field headers until the reader reports 0, creates its target without a constructor only
 * when needed, and registers it with NoteObject. An envelope carries its body as field 1, a
 * length-delimited sub-item, and calls the Read or Write overload for the body's static type.
 * Dictionaries go on the wire as repeated entry sub-messages with the key as field 1 and the value
 * as field 2.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Reads a MetricUpdateCollection by merging into a, or into a new instance when a is null.
	/// Field 1 holds repeated MetricValueDto sub-messages that are appended to MetricUpdateValues.
	/// Field 2 holds string-to-string entries that go into MetricUpdateDimensions. Any other field
	/// is skipped.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection Read(FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection a, ProtoReader b)
	{
		int field;
		// ReadFieldHeader returns 0 at the end of the current sub-item or stream, which ends the
		// loop; the same pattern drives every Read here.
		while ((field = b.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			default:
				if (a == null)
				{
					// The instance is made without running a constructor, so its collections start
					// null. NoteObject records it with the reader before any field is applied.
					a = (FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection));
					ProtoReader.NoteObject(a, b);
				}
				// Unknown field numbers are consumed and discarded so the reader lands on the next
				// header instead of misreading payload bytes as a header.
				b.SkipField();
				break;
			case 1:
			{
				if (a == null)
				{
					a = (FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection));
					ProtoReader.NoteObject(a, b);
				}
				// An existing list is reused, so reading into a populated object appends: a list
				// holding 2 items plus 3 encoded entries ends with 5.
				List<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto> metricUpdateValues = a.MetricUpdateValues;
				List<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto> list2;
				if (metricUpdateValues == null)
				{
					metricUpdateValues = new List<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>();
				}
				// The field number is captured so the do/while can consume consecutive entries of
				// the same field in one pass. TryReadFieldHeader advances only when the next
				// header matches. Otherwise it leaves that header for the outer loop.
				int fieldNumber = b.FieldNumber;
				SubItemToken token;
				do
				{
					List<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto> list3 = metricUpdateValues;
					token = ProtoReader.StartSubItem(b);
					// Passing null makes each element a fresh object. StartSubItem and EndSubItem
					// bound the nested message, so the inner Read stops at that element's end and
					// not at the end of the whole stream.
					FallGuys.Player.Protocol.Client.Metrics.MetricValueDto item = Read((FallGuys.Player.Protocol.Client.Metrics.MetricValueDto)null, b);
					ProtoReader.EndSubItem(token, b);
					list3.Add(item);
				}
				while (b.TryReadFieldHeader(fieldNumber));
				list2 = metricUpdateValues;
				// The setter runs only when a new list had to be created, which happens when the
				// property was null.
				if (list2 != a.MetricUpdateValues)
				{
					a.MetricUpdateValues = metricUpdateValues;
				}
				break;
			}
			case 2:
			{
				if (a == null)
				{
					a = (FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection));
					ProtoReader.NoteObject(a, b);
				}
				// Merges into the existing dictionary when there is one, just as field 1 does with
				// the list.
				Dictionary<string, string> metricUpdateDimensions = a.MetricUpdateDimensions;
				if (metricUpdateDimensions == null)
				{
					metricUpdateDimensions = new Dictionary<string, string>();
				}
				do
				{
					// Key and value start as "" so an entry that omits either still produces a
					// usable pair. The writers below omit empty strings, and this restores them.
					string key = "";
					string value = "";
					SubItemToken token = ProtoReader.StartSubItem(b);
					int entryField;
					while ((entryField = b.ReadFieldHeader()) > 0)
					{
						switch (entryField)
						{
						case 1:
							key = b.ReadString();
							continue;
						case 2:
							value = b.ReadString();
							continue;
						case 0:
							break;
						}
						// Reached only for entry fields other than 1 and 2. The continue in those
						// cases bypasses the skip.
						b.SkipField();
					}
					ProtoReader.EndSubItem(token, b);
					// Indexer assignment means duplicate keys overwrite: entries ("k","1") then
					// ("k","2") leave k = "2".
					metricUpdateDimensions[key] = value;
				}
				while (b.TryReadFieldHeader(2));
				Dictionary<string, string> dictionary = metricUpdateDimensions;
				if (dictionary != a.MetricUpdateDimensions)
				{
					a.MetricUpdateDimensions = metricUpdateDimensions;
				}
				break;
			}
			}
		}
		// An empty stream or sub-item still yields a non-null object with no fields set.
		if (a == null)
		{
			a = (FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Rejects subclasses through ThrowUnexpectedSubtype. A null Body writes nothing, which
	/// produces an empty envelope. Otherwise the body is written as a length-delimited field 1 by
	/// the MetricUpdateCollection overload.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection> a, ProtoWriter b)
	{
		Type type = a.GetType();
		Type typeFromHandle = typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>);
		if (type != typeFromHandle)
		{
			TypeModel.ThrowUnexpectedSubtype(typeFromHandle, type);
		}
		FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection body = a.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			SubItemToken token = ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			ProtoWriter.EndSubItem(token, b);
		}
	}

	/// <summary>
	/// Reads the envelope. Fields other than 1 are skipped. Each field 1 occurrence is parsed into
	/// the current Body, so a repeated field 1 merges into one body instead of replacing it.
	/// </summary>
	private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection> a, ProtoReader b)
	{
		int field;
		while ((field = b.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (a == null)
				{
					a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>));
					ProtoReader.NoteObject(a, b);
				}
				b.SkipField();
				continue;
			}
			if (a == null)
			{
				a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>));
				ProtoReader.NoteObject(a, b);
			}
			FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection body = a.Body;
			SubItemToken token = ProtoReader.StartSubItem(b);
			// Passing the existing body lets the nested Read merge into it; a null body makes the
			// nested Read create one.
			FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection metricUpdateCollection = Read(body, b);
			ProtoReader.EndSubItem(token, b);
			FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection metricUpdateCollection2 = metricUpdateCollection;
			// A null result leaves the current Body in place.
			if (metricUpdateCollection2 != null)
			{
				a.Body = metricUpdateCollection2;
			}
		}
		if (a == null)
		{
			a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Same envelope layout as the collection envelope above, with a MetricUpdateDto body in field
	/// 1 and nothing written when the body is null.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto> a, ProtoWriter b)
	{
		Type type = a.GetType();
		Type typeFromHandle = typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>);
		if (type != typeFromHandle)
		{
			TypeModel.ThrowUnexpectedSubtype(typeFromHandle, type);
		}
		FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto body = a.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			SubItemToken token = ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			ProtoWriter.EndSubItem(token, b);
		}
	}

	/// <summary>
	/// Mirrors the envelope Read above for a MetricUpdateDto body: field 1 is merged into the
	/// current body, and every other field is skipped.
	/// </summary>
	private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto> a, ProtoReader b)
	{
		int field;
		while ((field = b.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (a == null)
				{
					a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>));
					ProtoReader.NoteObject(a, b);
				}
				b.SkipField();
				continue;
			}
			if (a == null)
			{
				a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>));
				ProtoReader.NoteObject(a, b);
			}
			FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto body = a.Body;
			SubItemToken token = ProtoReader.StartSubItem(b);
			FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto metricUpdateDto = Read(body, b);
			ProtoReader.EndSubItem(token, b);
			FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto metricUpdateDto2 = metricUpdateDto;
			if (metricUpdateDto2 != null)
			{
				a.Body = metricUpdateDto2;
			}
		}
		if (a == null)
		{
			a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Writes a MetricValueDto: MetricId as field 1, then one field 2 entry per dimension pair,
	/// then Value as field 3.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.Metrics.MetricValueDto a, ProtoWriter b)
	{
		Type type = a.GetType();
		Type typeFromHandle = typeof(FallGuys.Player.Protocol.Client.Metrics.MetricValueDto);
		if (type != typeFromHandle)
		{
			TypeModel.ThrowUnexpectedSubtype(typeFromHandle, type);
		}
		string metricId = a.MetricId;
		// Only null suppresses the id. An empty MetricId is still written as a zero-length string.
		if (metricId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			ProtoWriter.WriteString(metricId, b);
		}
		Dictionary<string, string> additionalDimensions = a.AdditionalDimensions;
		if (additionalDimensions != null)
		{
			foreach (KeyValuePair<string, string> item in additionalDimensions)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, b);
				// Each pair is a nested length-delimited entry with no backing object, so null is
				// passed as the instance.
				SubItemToken token = ProtoWriter.StartSubItem(null, b);
				string key = item.Key;
				// Empty or null keys and values are omitted. The reader then substitutes "", so a
				// null value comes back as "".
				if (key != null && key != "")
				{
					ProtoWriter.WriteFieldHeader(1, WireType.String, b);
					ProtoWriter.WriteString(key, b);
				}
				string value = item.Value;
				if (value != null && value != "")
				{
					ProtoWriter.WriteFieldHeader(2, WireType.String, b);
					ProtoWriter.WriteString(value, b);
				}
				ProtoWriter.EndSubItem(token, b);
			}
		}
		// Value is always written, even when 0. Because it is an Int32 variant, a negative number
		// takes ten bytes on the wire.
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, b);
		ProtoWriter.WriteInt32(a.Value, b);
	}

	/// <summary>
	/// Reads a MetricValueDto by merging into a or into a new instance. Field 1 sets MetricId,
	/// field 2 adds dimension pairs, field 3 sets Value, and anything else is skipped.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.Metrics.MetricValueDto Read(FallGuys.Player.Protocol.Client.Metrics.MetricValueDto a, ProtoReader b)
	{
		int field;
		while ((field = b.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			default:
				if (a == null)
				{
					a = (FallGuys.Player.Protocol.Client.Metrics.MetricValueDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.MetricValueDto));
					ProtoReader.NoteObject(a, b);
				}
				b.SkipField();
				break;
			case 1:
			{
				if (a == null)
				{
					a = (FallGuys.Player.Protocol.Client.Metrics.MetricValueDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.MetricValueDto));
					ProtoReader.NoteObject(a, b);
				}
				string metricId = b.ReadString();
				// Leaves the previous MetricId untouched when the reader yields null.
				if (metricId != null)
				{
					a.MetricId = metricId;
				}
				break;
			}
			case 2:
			{
				if (a == null)
				{
					a = (FallGuys.Player.Protocol.Client.Metrics.MetricValueDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.MetricValueDto));
					ProtoReader.NoteObject(a, b);
				}
				// Dimensions merge into any existing dictionary, and a repeated key keeps the last
				// value read.
				Dictionary<string, string> additionalDimensions = a.AdditionalDimensions;
				if (additionalDimensions == null)
				{
					additionalDimensions = new Dictionary<string, string>();
				}
				do
				{
					string key = "";
					string value = "";
					SubItemToken token = ProtoReader.StartSubItem(b);
					int fieldNumber;
					// The inner loop reads one entry up to its end, applying the same 1 = key and
					// 2 = value layout as the collection's dimensions.
					while ((fieldNumber = b.ReadFieldHeader()) > 0)
					{
						switch (fieldNumber)
						{
						case 1:
							key = b.ReadString();
							continue;
						case 2:
							value = b.ReadString();
							continue;
						case 0:
							break;
						}
						b.SkipField();
					}
					ProtoReader.EndSubItem(token, b);
					additionalDimensions[key] = value;
				}
				while (b.TryReadFieldHeader(2));
				Dictionary<string, string> dictionary = additionalDimensions;
				if (dictionary != a.AdditionalDimensions)
				{
					a.AdditionalDimensions = additionalDimensions;
				}
				break;
			}
			case 3:
			{
				if (a == null)
				{
					a = (FallGuys.Player.Protocol.Client.Metrics.MetricValueDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.MetricValueDto));
					ProtoReader.NoteObject(a, b);
				}
				// If field 3 appears more than once, the last occurrence wins. When it is absent,
				// Value keeps whatever a already held.
				int value = b.ReadInt32();
				a.Value = value;
				break;
			}
			}
		}
		if (a == null)
		{
			a = (FallGuys.Player.Protocol.Client.Metrics.MetricValueDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.MetricValueDto));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Envelope writer for a MetricValueDto body. It delegates to the MetricValueDto Write above
	/// inside a field 1 sub-item.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto> a, ProtoWriter b)
	{
		Type type = a.GetType();
		Type typeFromHandle = typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>);
		if (type != typeFromHandle)
		{
			TypeModel.ThrowUnexpectedSubtype(typeFromHandle, type);
		}
		FallGuys.Player.Protocol.Client.Metrics.MetricValueDto body = a.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			SubItemToken token = ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			ProtoWriter.EndSubItem(token, b);
		}
	}

	/// <summary>
	/// Envelope reader for a MetricValueDto body. Each field 1 is merged into the current body
	/// through the MetricValueDto Read, and other fields are skipped.
	/// </summary>
	private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto> a, ProtoReader b)
	{
		int field;
		while ((field = b.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (a == null)
				{
					a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>));
					ProtoReader.NoteObject(a, b);
				}
				b.SkipField();
				continue;
			}
			if (a == null)
			{
				a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>));
				ProtoReader.NoteObject(a, b);
			}
			FallGuys.Player.Protocol.Client.Metrics.MetricValueDto body = a.Body;
			SubItemToken token = ProtoReader.StartSubItem(b);
			FallGuys.Player.Protocol.Client.Metrics.MetricValueDto metricValueDto = Read(body, b);
			ProtoReader.EndSubItem(token, b);
			FallGuys.Player.Protocol.Client.Metrics.MetricValueDto metricValueDto2 = metricValueDto;
			if (metricValueDto2 != null)
			{
				a.Body = metricValueDto2;
			}
		}
		if (a == null)
		{
			a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Writes all four integers unconditionally as fields 1 to 4 in the order Min, Max, Last,
	/// Aggregate. A metric with Min 0 and Max 5 therefore still emits a header and a one-byte zero
	/// for Min.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto a, ProtoWriter b)
	{
		Type type = a.GetType();
		Type typeFromHandle = typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto);
		if (type != typeFromHandle)
		{
			TypeModel.ThrowUnexpectedSubtype(typeFromHandle, type);
		}
		int min = a.Min;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		ProtoWriter.WriteInt32(min, b);
		int max = a.Max;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, b);
		ProtoWriter.WriteInt32(max, b);
		int last = a.Last;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, b);
		ProtoWriter.WriteInt32(last, b);
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, b);
		ProtoWriter.WriteInt32(a.Aggregate, b);
	}

	/// <summary>
	/// Reads fields 1 to 4 into Min, Max, Last and Aggregate, and skips anything else. A field
	/// missing from the stream leaves the existing value, which is 0 on a newly created instance.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto Read(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto a, ProtoReader b)
	{
		int field;
		while ((field = b.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			default:
				if (a == null)
				{
					a = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto));
					ProtoReader.NoteObject(a, b);
				}
				b.SkipField();
				break;
			case 1:
			{
				if (a == null)
				{
					a = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto));
					ProtoReader.NoteObject(a, b);
				}
				int min = b.ReadInt32();
				a.Min = min;
				break;
			}
			case 2:
			{
				if (a == null)
				{
					a = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto));
					ProtoReader.NoteObject(a, b);
				}
				int max = b.ReadInt32();
				a.Max = max;
				break;
			}
			case 3:
			{
				if (a == null)
				{
					a = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto));
					ProtoReader.NoteObject(a, b);
				}
				int last = b.ReadInt32();
				a.Last = last;
				break;
			}
			case 4:
			{
				if (a == null)
				{
					a = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto));
					ProtoReader.NoteObject(a, b);
				}
				int aggregate = b.ReadInt32();
				a.Aggregate = aggregate;
				break;
			}
			}
		}
		if (a == null)
		{
			a = (FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Envelope writer for a PlayerMetricDto body, placed in field 1 through the PlayerMetricDto
	/// Write above.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto> a, ProtoWriter b)
	{
		Type type = a.GetType();
		Type typeFromHandle = typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>);
		if (type != typeFromHandle)
		{
			TypeModel.ThrowUnexpectedSubtype(typeFromHandle, type);
		}
		FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto body = a.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			SubItemToken token = ProtoWriter.StartSubItem(body, b);
			Write(body, b);
			ProtoWriter.EndSubItem(token, b);
		}
	}

	/// <summary>
	/// Envelope reader for a PlayerMetricDto body. Field 1 is merged through the PlayerMetricDto
	/// Read, and any other field is skipped.
	/// </summary>
	private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto> a, ProtoReader b)
	{
		int field;
		while ((field = b.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (a == null)
				{
					a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>));
					ProtoReader.NoteObject(a, b);
				}
				b.SkipField();
				continue;
			}
			if (a == null)
			{
				a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>));
				ProtoReader.NoteObject(a, b);
			}
			FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto body = a.Body;
			SubItemToken token = ProtoReader.StartSubItem(b);
			FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto playerMetricDto = Read(body, b);
			ProtoReader.EndSubItem(token, b);
			FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto playerMetricDto2 = playerMetricDto;
			if (playerMetricDto2 != null)
			{
				a.Body = playerMetricDto2;
			}
		}
		if (a == null)
		{
			a = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>));
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	/// <summary>
	/// Writes the Metrics dictionary as repeated field 1 entries in the dictionary's enumeration
	/// order. Each entry holds the key as field 1 and a nested PlayerMetricDto as field 2. A null
	/// dictionary writes nothing.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto a, ProtoWriter b)
	{
		Type type = a.GetType();
		Type typeFromHandle = typeof(FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto);
		if (type != typeFromHandle)
		{
			TypeModel.ThrowUnexpectedSubtype(typeFromHandle, type);
		}
		Dictionary<string, FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto> metrics = a.Metrics;
		if (metrics != null)
		{
			foreach (KeyValuePair<string, FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto> item in metrics)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, b);
				SubItemToken token = ProtoWriter.StartSubItem(null, b);
				string key = item.Key;
				// An empty or null key is omitted from the entry, and a reader that defaults keys
				// to "" would see it as "".
				if (key != null && key != "")
				{
					ProtoWriter.WriteFieldHeader(1, WireType.String, b);
					ProtoWriter.WriteString(key, b);
				}
				FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto value = item.Value;
				// A null metric value leaves the entry with at most a key, so the nested message
				// is skipped rather than written empty.
				if (value != null)
				{
					ProtoWriter.WriteFieldHeader(2, WireType.String, b);
					// Unlike the entry wrapper, the nested value is a real object and is passed to
					// StartSubItem. It is then written with the PlayerMetricDto overload.
					SubItemToken token2 = ProtoWriter.StartSubItem(value, b);
					Write(value, b);
					ProtoWriter.EndSubItem(token2, b);
				}
				ProtoWriter.EndSubItem(token, b);
			}
		}
	}
}
