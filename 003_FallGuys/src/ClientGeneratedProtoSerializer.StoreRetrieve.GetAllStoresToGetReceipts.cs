/*
 * Reads and writes protobuf-net wire data for several store-retrieval query types and for the
 * Message<T> envelopes that carry them, as part of a TypeModel partial class. Each envelope Write
 * checks the exact runtime type, then emits the query body as field 1, a length-delimited
 * sub-item, by calling the Write overload for that query type. Each envelope Read opens that
 * sub-item and passes the existing Body to the query Read, so data merges into it. Every Read here
 * accepts an existing instance or null, creates the instance without running a constructor the
 * first time one is needed, registers it with the reader, and never returns null. Fields with
 * numbers the code does not handle are skipped rather than rejected.
 */
using System;
using System.Runtime.CompilerServices;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Fills a DebugGetAllSymphonyStoresByCurrencyQuery from the current message. Field 1 goes to
	/// CountryIso, field 2 goes to CurrencyIso, and any other field number is skipped. When obj is
	/// passed in, values merge into it, so a field absent from the stream keeps its earlier value.
	/// If a field appears more than once, the last occurrence wins.
	/// </summary>
	private static global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery Read(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery obj, ProtoReader source)
	{
		// ReadFieldHeader returns 0 once the current message or sub-item is used up, which ends
		// the loop. A positive value is the number of the field that comes next.
		for (int field = source.ReadFieldHeader(); field > 0; field = source.ReadFieldHeader())
		{
			switch (field)
			{
			case 1:
			{
				// The instance is created lazily on the first field. A caller-supplied obj is
				// reused as is, and a new object exists before any value is read into it.
				if (obj == null)
				{
					// GetUninitializedObject skips every constructor and field initializer. Any
					// property not present in the stream therefore stays at its type default,
					// which is null for strings, rather than a value a constructor would set.
					global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery debugGetAllSymphonyStoresByCurrencyQuery = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery));
					// NoteObject registers the new instance with the reader at the point it comes
					// into being, ahead of reading any of its field values.
					ProtoReader.NoteObject(debugGetAllSymphonyStoresByCurrencyQuery, source);
					obj = debugGetAllSymphonyStoresByCurrencyQuery;
				}
				string countryIso = source.ReadString();
				// A null result from the reader leaves the current CountryIso untouched instead of
				// clearing it. This matters when merging into an obj that already holds a value.
				if (countryIso != null)
				{
					obj.CountryIso = countryIso;
				}
				// continue jumps straight to the next header and bypasses the shared skip code
				// after the switch. Without it, a field whose value has just been consumed would
				// also be passed to SkipField.
				continue;
			}
			case 2:
			{
				if (obj == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery debugGetAllSymphonyStoresByCurrencyQuery2 = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery));
					ProtoReader.NoteObject(debugGetAllSymphonyStoresByCurrencyQuery2, source);
					obj = debugGetAllSymphonyStoresByCurrencyQuery2;
				}
				string currencyIso = source.ReadString();
				// CurrencyIso follows the same merge rule as CountryIso: a null read does not
				// overwrite a value already set.
				if (currencyIso != null)
				{
					obj.CurrencyIso = currencyIso;
				}
				// As in case 1, continue keeps the consumed field away from SkipField below.
				continue;
			}
			}
			// Reached only for field numbers other than 1 and 2. The object is still created here,
			// so a message that holds only unhandled fields yields an instance and not null.
			if (obj == null)
			{
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery debugGetAllSymphonyStoresByCurrencyQuery3 = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery));
				ProtoReader.NoteObject(debugGetAllSymphonyStoresByCurrencyQuery3, source);
				obj = debugGetAllSymphonyStoresByCurrencyQuery3;
			}
			// SkipField consumes the unhandled field's payload according to its wire type, leaving
			// the reader positioned on the next header.
			source.SkipField();
		}
		// Covers a message with no fields at all and no obj passed in, for example a zero-length
		// sub-item. The loop never runs, and this step returns a fresh instance with both strings
		// null.
		if (obj == null)
		{
			global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery debugGetAllSymphonyStoresByCurrencyQuery4 = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery));
			ProtoReader.NoteObject(debugGetAllSymphonyStoresByCurrencyQuery4, source);
			obj = debugGetAllSymphonyStoresByCurrencyQuery4;
		}
		return obj;
	}

	/// <summary>
	/// Writes the envelope around the currency query. Only Body is serialised, as field 1 with a
	/// length-delimited header, and its content comes from the Write overload for the query type. A
	/// null Body writes nothing, so the encoded envelope is empty and reading it back gives a
	/// Message whose Body is left null.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery> message, ProtoWriter dest)
	{
		// An exact type comparison is used, not an is-check, so any subclass instance is refused
		// through ThrowUnexpectedSubtype. This writer handles the Body field and nothing else.
		if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>), message.GetType());
		}
		global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery body = message.Body;
		if (body != null)
		{
			// Field 1 with WireType.String is the protobuf length-delimited form used for nested
			// messages. It is written as the tag byte (1 << 3) | 2 = 0x0A, followed by the body's
			// length and then its bytes.
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			// StartSubItem and EndSubItem bracket the nested write so the writer can put in the
			// body's length prefix once its size is known. The token from StartSubItem must go to
			// the matching EndSubItem, in order.
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Reads an envelope for the currency query, merging into obj when one is supplied. Field 1 is
	/// decoded as the nested query, and other fields are skipped. A repeated field 1 merges into
	/// the same Body instead of replacing it.
	/// </summary>
	private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery> obj, ProtoReader source)
	{
		for (int field = source.ReadFieldHeader(); field > 0; field = source.ReadFieldHeader())
		{
			if (field == 1)
			{
				if (obj == null)
				{
					global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery> message = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>));
					ProtoReader.NoteObject(message, source);
					obj = message;
				}
				// Passing the current Body lets the query Read merge into it. When Body is null,
				// the query Read creates a new instance instead.
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery body = obj.Body;
				// StartSubItem reads the length prefix and limits the reader to that many bytes.
				// The nested Read's loop therefore stops at the end of the sub-item and not at the
				// end of the envelope. EndSubItem then restores the outer limit and must follow
				// the nested Read.
				SubItemToken token = ProtoReader.StartSubItem(source);
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery debugGetAllSymphonyStoresByCurrencyQuery = Read(body, source);
				ProtoReader.EndSubItem(token, source);
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery debugGetAllSymphonyStoresByCurrencyQuery2 = debugGetAllSymphonyStoresByCurrencyQuery;
				// The query Read shown above always returns an instance, so Body is assigned each
				// time field 1 appears. The check only stops a null result from clearing an
				// existing Body.
				if (debugGetAllSymphonyStoresByCurrencyQuery2 != null)
				{
					obj.Body = debugGetAllSymphonyStoresByCurrencyQuery2;
				}
			}
			else
			{
				// An unhandled envelope field still forces the envelope to be created and noted
				// before its payload is skipped.
				if (obj == null)
				{
					global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery> message2 = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>));
					ProtoReader.NoteObject(message2, source);
					obj = message2;
				}
				source.SkipField();
			}
		}
		// If no field arrived and no obj was given, a fresh envelope is returned with Body null,
		// because no constructor ran.
		if (obj == null)
		{
			global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery> message3 = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>));
			ProtoReader.NoteObject(message3, source);
			obj = message3;
		}
		return obj;
	}

	/// <summary>
	/// Writes AvailableAt as field 1. Unlike the string fields in this class, it has no null or
	/// default check, so the field is written every time, even for default(DateTime).
	/// </summary>
	private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery message, ProtoWriter dest)
	{
		if (message.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery), message.GetType());
		}
		DateTime availableAt = message.AvailableAt;
		ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
		// BclHelpers.WriteDateTime encodes the value in protobuf-net's DateTime layout under the
		// length-delimited header written just above. BclHelpers.ReadDateTime in the matching Read
		// decodes the same layout, so the two calls have to stay paired.
		BclHelpers.WriteDateTime(availableAt, dest);
	}

	/// <summary>
	/// Fills a DebugGetAllSymphonyStoresByDateQuery. Field 1 becomes AvailableAt through
	/// ReadDateTime, and other fields are skipped. A newly created instance that receives no field
	/// 1 keeps AvailableAt at default(DateTime), because no constructor runs.
	/// </summary>
	private static global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery Read(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery obj, ProtoReader source)
	{
		for (int field = source.ReadFieldHeader(); field > 0; field = source.ReadFieldHeader())
		{
			if (field == 1)
			{
				if (obj == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery debugGetAllSymphonyStoresByDateQuery = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery));
					ProtoReader.NoteObject(debugGetAllSymphonyStoresByDateQuery, source);
					obj = debugGetAllSymphonyStoresByDateQuery;
				}
				// The date is assigned without any check, since a value type has no null case. A
				// repeated field 1 ends with the last value.
				obj.AvailableAt = BclHelpers.ReadDateTime(source);
				continue;
			}
			if (obj == null)
			{
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery debugGetAllSymphonyStoresByDateQuery2 = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery));
				ProtoReader.NoteObject(debugGetAllSymphonyStoresByDateQuery2, source);
				obj = debugGetAllSymphonyStoresByDateQuery2;
			}
			source.SkipField();
		}
		if (obj == null)
		{
			global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery debugGetAllSymphonyStoresByDateQuery3 = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery));
			ProtoReader.NoteObject(debugGetAllSymphonyStoresByDateQuery3, source);
			obj = debugGetAllSymphonyStoresByDateQuery3;
		}
		return obj;
	}

	/// <summary>
	/// Uses the same envelope layout as the currency envelope: Body goes out as field 1 when it is
	/// non-null, and nothing is written otherwise. The nested Write always emits the date field, so
	/// a present body is never empty.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery> message, ProtoWriter dest)
	{
		if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>), message.GetType());
		}
		global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery body = message.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Mirrors the envelope Write for the date query. The nested Read merges into the current Body
	/// within the bounds set by StartSubItem, and unhandled fields are skipped.
	/// </summary>
	private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery> obj, ProtoReader source)
	{
		for (int field = source.ReadFieldHeader(); field > 0; field = source.ReadFieldHeader())
		{
			if (field == 1)
			{
				if (obj == null)
				{
					global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery> message = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>));
					ProtoReader.NoteObject(message, source);
					obj = message;
				}
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery body = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery debugGetAllSymphonyStoresByDateQuery = Read(body, source);
				ProtoReader.EndSubItem(token, source);
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery debugGetAllSymphonyStoresByDateQuery2 = debugGetAllSymphonyStoresByDateQuery;
				if (debugGetAllSymphonyStoresByDateQuery2 != null)
				{
					// Body is replaced only by a non-null result, and the date Read above always
					// produces one.
					obj.Body = debugGetAllSymphonyStoresByDateQuery2;
				}
			}
			else
			{
				if (obj == null)
				{
					global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery> message2 = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>));
					ProtoReader.NoteObject(message2, source);
					obj = message2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery> message3 = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>));
			ProtoReader.NoteObject(message3, source);
			obj = message3;
		}
		return obj;
	}

	/// <summary>
	/// GetAllActiveStoresQuery has no serialised members, so nothing is written after the type
	/// check. Inside an envelope this makes the body an empty sub-item, encoded as 0x0A 0x00: the
	/// field 1 tag followed by length 0.
	/// </summary>
	private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery message, ProtoWriter dest)
	{
		if (message.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery), message.GetType());
		}
	}

	/// <summary>
	/// Skips every field it finds, since the type has nothing to read. For the empty sub-item
	/// written by the matching Write, the loop body never runs and the final step creates the
	/// instance.
	/// </summary>
	private static global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery Read(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery obj, ProtoReader source)
	{
		for (int field = source.ReadFieldHeader(); field > 0; field = source.ReadFieldHeader())
		{
			// The instance is created before the skip, following the same create-then-note order
			// the other readers use.
			if (obj == null)
			{
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery getAllActiveStoresQuery = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery));
				ProtoReader.NoteObject(getAllActiveStoresQuery, source);
				obj = getAllActiveStoresQuery;
			}
			source.SkipField();
		}
		if (obj == null)
		{
			global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery getAllActiveStoresQuery2 = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery));
			ProtoReader.NoteObject(getAllActiveStoresQuery2, source);
			obj = getAllActiveStoresQuery2;
		}
		return obj;
	}

	/// <summary>
	/// A non-null Body always produces the two bytes 0x0A 0x00. A present but empty query can
	/// therefore be told apart from a null Body, which writes nothing.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery> message, ProtoWriter dest)
	{
		if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>), message.GetType());
		}
		global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery body = message.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// When field 1 arrives, Body gets a new instance or the merged existing one. Without field 1,
	/// a fresh envelope keeps Body null, matching what the Write produced for a null Body.
	/// </summary>
	private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery> obj, ProtoReader source)
	{
		for (int field = source.ReadFieldHeader(); field > 0; field = source.ReadFieldHeader())
		{
			if (field == 1)
			{
				if (obj == null)
				{
					global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery> message = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>));
					ProtoReader.NoteObject(message, source);
					obj = message;
				}
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery body = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				// For this fieldless query, Read returns the Body that was passed in unchanged, or
				// a new empty instance if Body was null.
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery getAllActiveStoresQuery = Read(body, source);
				ProtoReader.EndSubItem(token, source);
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery getAllActiveStoresQuery2 = getAllActiveStoresQuery;
				if (getAllActiveStoresQuery2 != null)
				{
					obj.Body = getAllActiveStoresQuery2;
				}
			}
			else
			{
				if (obj == null)
				{
					global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery> message2 = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>));
					ProtoReader.NoteObject(message2, source);
					obj = message2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery> message3 = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>));
			ProtoReader.NoteObject(message3, source);
			obj = message3;
		}
		return obj;
	}

	/// <summary>
	/// Like GetAllActiveStoresQuery, this query carries no fields. Only the exact type check runs,
	/// and nothing is written.
	/// </summary>
	private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery message, ProtoWriter dest)
	{
		if (message.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery), message.GetType());
		}
	}

	/// <summary>
	/// Skips any field present and returns either obj itself or a newly created instance, never
	/// null.
	/// </summary>
	private static global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery Read(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery obj, ProtoReader source)
	{
		for (int field = source.ReadFieldHeader(); field > 0; field = source.ReadFieldHeader())
		{
			if (obj == null)
			{
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery getAllSymphonyStoresQuery = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery));
				ProtoReader.NoteObject(getAllSymphonyStoresQuery, source);
				obj = getAllSymphonyStoresQuery;
			}
			source.SkipField();
		}
		if (obj == null)
		{
			global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery getAllSymphonyStoresQuery2 = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery));
			ProtoReader.NoteObject(getAllSymphonyStoresQuery2, source);
			obj = getAllSymphonyStoresQuery2;
		}
		return obj;
	}

	/// <summary>
	/// Same envelope layout as above. With a fieldless body, the output is 0x0A 0x00 when Body is
	/// set and empty when Body is null.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery> message, ProtoWriter dest)
	{
		if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>), message.GetType());
		}
		global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery body = message.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Reads the envelope for GetAllSymphonyStoresQuery. Field 1 yields a Body instance even when
	/// its sub-item is empty, and other fields are skipped.
	/// </summary>
	private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery> obj, ProtoReader source)
	{
		for (int field = source.ReadFieldHeader(); field > 0; field = source.ReadFieldHeader())
		{
			if (field == 1)
			{
				if (obj == null)
				{
					global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery> message = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>));
					ProtoReader.NoteObject(message, source);
					obj = message;
				}
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery body = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				// The nested Read stops at the sub-item boundary that StartSubItem set, so it
				// cannot consume later envelope fields.
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery getAllSymphonyStoresQuery = Read(body, source);
				ProtoReader.EndSubItem(token, source);
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery getAllSymphonyStoresQuery2 = getAllSymphonyStoresQuery;
				if (getAllSymphonyStoresQuery2 != null)
				{
					obj.Body = getAllSymphonyStoresQuery2;
				}
			}
			else
			{
				if (obj == null)
				{
					global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery> message2 = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>));
					ProtoReader.NoteObject(message2, source);
					obj = message2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery> message3 = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>));
			ProtoReader.NoteObject(message3, source);
			obj = message3;
		}
		return obj;
	}

	/// <summary>
	/// Writes UserId as field 1, but only when it is not null, so a null UserId gives an empty
	/// body. For example, UserId "ab" is written as 0x0A 0x02 0x61 0x62: the tag, length 2, then
	/// the two UTF-8 bytes.
	/// </summary>
	private static void Write(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery message, ProtoWriter dest)
	{
		if (message.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery), message.GetType());
		}
		string userId = message.UserId;
		if (userId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(userId, dest);
		}
	}

	/// <summary>
	/// Fills a GetReceiptsQuery. Field 1 sets UserId, a null read keeps the existing value, and any
	/// other field is skipped. An empty body yields an instance whose UserId is null.
	/// </summary>
	private static global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery Read(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery obj, ProtoReader source)
	{
		for (int field = source.ReadFieldHeader(); field > 0; field = source.ReadFieldHeader())
		{
			if (field == 1)
			{
				if (obj == null)
				{
					global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery getReceiptsQuery = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery));
					ProtoReader.NoteObject(getReceiptsQuery, source);
					obj = getReceiptsQuery;
				}
				string userId = source.ReadString();
				if (userId != null)
				{
					obj.UserId = userId;
				}
				// continue moves on to the next header so the consumed field is not skipped a
				// second time.
				continue;
			}
			if (obj == null)
			{
				global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery getReceiptsQuery2 = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery));
				ProtoReader.NoteObject(getReceiptsQuery2, source);
				obj = getReceiptsQuery2;
			}
			// Consumes fields other than 1 so the reader stays aligned on the next header.
			source.SkipField();
		}
		if (obj == null)
		{
			global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery getReceiptsQuery3 = (global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery));
			ProtoReader.NoteObject(getReceiptsQuery3, source);
			obj = getReceiptsQuery3;
		}
		return obj;
	}

	/// <summary>
	/// Wraps the receipts query as field 1. With UserId "ab" the body is the four bytes 0A 02 61
	/// 62, so the envelope becomes 0A 04 0A 02 61 62: outer tag, outer length 4, then the body.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery> message, ProtoWriter dest)
	{
		if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>), message.GetType());
		}
		global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery body = message.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			// The call resolves to the GetReceiptsQuery overload above, which writes UserId inside
			// the length-delimited sub-item opened just before.
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
}
