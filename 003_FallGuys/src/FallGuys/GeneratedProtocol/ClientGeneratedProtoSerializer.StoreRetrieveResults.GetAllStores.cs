/*
 * Converts Result envelopes for several store request and response types to and from protobuf
 * using protobuf-net's ProtoWriter and ProtoReader. Each envelope has two optional parts: a body
 * as field 1 and an ErrorDescription as field 2, both written as length-delimited sub-messages.
 * Write overloads emit whichever parts are non-null, body first. Read overloads loop over field
 * headers and pass each sub-message to the Read overload chosen by the argument's static type,
 * bracketed by StartSubItem and EndSubItem. They skip unknown fields and return a non-null Result
 * even when the input is empty.
 */
using System;
using Catapult.Protocol;
using FallGuys.Store.Protocol.Client.Commands.Retrieve;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;
using ProtoBuf;
using ProtoBuf.Meta;

	public sealed partial class ClientGeneratedProtoSerializer : TypeModel
	{
		/// <summary>
		/// Reads a Result&lt;NoPaymentDto&gt;. A non-null value is filled in place; null means the
		/// instance is created lazily the first time it is needed. Fields are applied in the order
		/// they arrive on the wire, so a later field 1 or field 2 overwrites or merges into what an
		/// earlier one set.
		/// </summary>
		private static Result<NoPaymentDto> Read( Result<NoPaymentDto> value, ProtoReader source )
		{
			int field;
			// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends
			// the loop; positive numbers are field numbers.
			while( (field = source.ReadFieldHeader()) > 0 )
			{
				SubItemToken token;
				// Dispatch is 1 for Body, 2 for Error, anything else skipped.
				if( field != 1 )
				{
					if( field != 2 )
					{
						if( value == null )
						{
							// GetUninitializedObject builds the instance without running a
							// constructor, so Body and Error start as null. NoteObject then
							// registers the new instance with the reader before any child is read.
							value = (Result<NoPaymentDto>)BclHelpers.GetUninitializedObject( typeof( Result<NoPaymentDto> ) );
							ProtoReader.NoteObject( value, source );
						}
						// An unrecognised field is skipped, but the object is still created first,
						// so a message holding only unknown fields still yields a Result.
						source.SkipField();
						continue;
					}
					if( value == null )
					{
						value = (Result<NoPaymentDto>)BclHelpers.GetUninitializedObject( typeof( Result<NoPaymentDto> ) );
						ProtoReader.NoteObject( value, source );
					}
					// The existing Error is passed in so that a second field 2 merges into the
					// same ErrorDescription instead of starting from scratch.
					Catapult.Protocol.Internal.ErrorDescription value2 = value.Error;
					// StartSubItem confines reading to the length-prefixed sub-message. EndSubItem
					// must get this same token, or the outer loop resumes at the wrong position.
					token = ProtoReader.StartSubItem( source );
					value2 = Read( value2, source );
					ProtoReader.EndSubItem( token, source );
					Catapult.Protocol.Internal.ErrorDescription value3 = value2;
					// If the nested Read returns null, the earlier Error is kept instead of being
					// cleared.
					if( value3 != null )
					{
						value.Error = value3;
					}
				}
				else
				{
					if( value == null )
					{
						value = (Result<NoPaymentDto>)BclHelpers.GetUninitializedObject( typeof( Result<NoPaymentDto> ) );
						ProtoReader.NoteObject( value, source );
					}
					FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto value4 = value.Body;
					token = ProtoReader.StartSubItem( source );
					// The body is decoded through the PurchaseDto overload and cast back. The
					// explicit cast passes null through, but throws InvalidCastException if the
					// returned object is not a NoPaymentDto.
					value4 = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto)Read( (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)value4, source );
					ProtoReader.EndSubItem( token, source );
					FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto value5 = value4;
					if( value5 != null )
					{
						value.Body = value5;
					}
				}
			}
			// Covers an empty message, where ReadFieldHeader returns 0 at once. The caller still
			// gets a Result whose Body and Error are both null.
			if( value == null )
			{
				value = (Result<NoPaymentDto>)BclHelpers.GetUninitializedObject( typeof( Result<NoPaymentDto> ) );
				ProtoReader.NoteObject( value, source );
			}
			return value;
		}

		/// <summary>
		/// Writes a Result&lt;PurchaseDto&gt;. value itself must be non-null because Body is read
		/// from it without a check. Example: a body that encodes to 3 bytes produces the tag 0x0A
		/// ((1 &lt;&lt; 3) | 2), the length 0x03, and then those 3 bytes.
		/// </summary>
		private static void Write( Result<PurchaseDto> value, ProtoWriter dest )
		{
			FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto body = value.Body;
			SubItemToken token;
			// A null body writes nothing, so the reader leaves Body as null.
			if( body != null )
			{
				// WireType.String is protobuf's length-delimited type, which every nested message
				// uses here.
				ProtoWriter.WriteFieldHeader( 1, WireType.String, dest );
				// StartSubItem reserves room for the length prefix, and EndSubItem fills it in
				// once Write(body) has finished. The two calls must stay paired around the nested
				// write.
				token = ProtoWriter.StartSubItem( body, dest );
				Write( body, dest );
				ProtoWriter.EndSubItem( token, dest );
			}
			// Error is written after the body, as tag 0x12 ((2 << 3) | 2). The Read overloads
			// accept fields in either order.
			Catapult.Protocol.Internal.ErrorDescription error = value.Error;
			if( error != null )
			{
				ProtoWriter.WriteFieldHeader( 2, WireType.String, dest );
				token = ProtoWriter.StartSubItem( error, dest );
				Write( error, dest );
				ProtoWriter.EndSubItem( token, dest );
			}
		}

		/// <summary>
		/// Reads a Result&lt;PurchaseDto&gt; with the same create-on-first-field and merge rules as
		/// the NoPaymentDto reader. Here the body goes straight to the PurchaseDto overload with no
		/// cast.
		/// </summary>
		private static Result<PurchaseDto> Read( Result<PurchaseDto> value, ProtoReader source )
		{
			int field;
			while( (field = source.ReadFieldHeader()) > 0 )
			{
				SubItemToken token;
				if( field != 1 )
				{
					if( field != 2 )
					{
						if( value == null )
						{
							value = (Result<PurchaseDto>)BclHelpers.GetUninitializedObject( typeof( Result<PurchaseDto> ) );
							ProtoReader.NoteObject( value, source );
						}
						source.SkipField();
						continue;
					}
					if( value == null )
					{
						value = (Result<PurchaseDto>)BclHelpers.GetUninitializedObject( typeof( Result<PurchaseDto> ) );
						ProtoReader.NoteObject( value, source );
					}
					Catapult.Protocol.Internal.ErrorDescription value2 = value.Error;
					token = ProtoReader.StartSubItem( source );
					value2 = Read( value2, source );
					ProtoReader.EndSubItem( token, source );
					Catapult.Protocol.Internal.ErrorDescription value3 = value2;
					if( value3 != null )
					{
						value.Error = value3;
					}
				}
				else
				{
					if( value == null )
					{
						value = (Result<PurchaseDto>)BclHelpers.GetUninitializedObject( typeof( Result<PurchaseDto> ) );
						ProtoReader.NoteObject( value, source );
					}
					FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto value4 = value.Body;
					token = ProtoReader.StartSubItem( source );
					value4 = Read( value4, source );
					ProtoReader.EndSubItem( token, source );
					FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto value5 = value4;
					// A null from the nested read leaves any earlier Body in place.
					if( value5 != null )
					{
						value.Body = value5;
					}
				}
			}
			// Guarantees a non-null return for empty input.
			if( value == null )
			{
				value = (Result<PurchaseDto>)BclHelpers.GetUninitializedObject( typeof( Result<PurchaseDto> ) );
				ProtoReader.NoteObject( value, source );
			}
			return value;
		}

		/// <summary>
		/// Writes a Result&lt;DebugGetAllSymphonyStoresByCurrencyQuery&gt; with the same layout:
		/// body as field 1, then error as field 2. Each is written only when non-null.
		/// </summary>
		private static void Write( Result<DebugGetAllSymphonyStoresByCurrencyQuery> value, ProtoWriter dest )
		{
			DebugGetAllSymphonyStoresByCurrencyQuery body = value.Body;
			SubItemToken token;
			if( body != null )
			{
				ProtoWriter.WriteFieldHeader( 1, WireType.String, dest );
				token = ProtoWriter.StartSubItem( body, dest );
				// Resolves to the Write overload for DebugGetAllSymphonyStoresByCurrencyQuery by
				// its static type.
				Write( body, dest );
				ProtoWriter.EndSubItem( token, dest );
			}
			Catapult.Protocol.Internal.ErrorDescription error = value.Error;
			if( error != null )
			{
				ProtoWriter.WriteFieldHeader( 2, WireType.String, dest );
				token = ProtoWriter.StartSubItem( error, dest );
				Write( error, dest );
				ProtoWriter.EndSubItem( token, dest );
			}
		}

		/// <summary>
		/// The reading counterpart of the writer above. Field 1 becomes Body, field 2 becomes
		/// Error, and other fields are skipped.
		/// </summary>
		private static Result<DebugGetAllSymphonyStoresByCurrencyQuery> Read( Result<DebugGetAllSymphonyStoresByCurrencyQuery> value, ProtoReader source )
		{
			int field;
			while( (field = source.ReadFieldHeader()) > 0 )
			{
				SubItemToken token;
				if( field != 1 )
				{
					if( field != 2 )
					{
						if( value == null )
						{
							value = (Result<DebugGetAllSymphonyStoresByCurrencyQuery>)BclHelpers.GetUninitializedObject( typeof( Result<DebugGetAllSymphonyStoresByCurrencyQuery> ) );
							ProtoReader.NoteObject( value, source );
						}
						source.SkipField();
						continue;
					}
					if( value == null )
					{
						value = (Result<DebugGetAllSymphonyStoresByCurrencyQuery>)BclHelpers.GetUninitializedObject( typeof( Result<DebugGetAllSymphonyStoresByCurrencyQuery> ) );
						ProtoReader.NoteObject( value, source );
					}
					Catapult.Protocol.Internal.ErrorDescription value2 = value.Error;
					token = ProtoReader.StartSubItem( source );
					value2 = Read( value2, source );
					ProtoReader.EndSubItem( token, source );
					Catapult.Protocol.Internal.ErrorDescription value3 = value2;
					if( value3 != null )
					{
						value.Error = value3;
					}
				}
				else
				{
					if( value == null )
					{
						value = (Result<DebugGetAllSymphonyStoresByCurrencyQuery>)BclHelpers.GetUninitializedObject( typeof( Result<DebugGetAllSymphonyStoresByCurrencyQuery> ) );
						ProtoReader.NoteObject( value, source );
					}
					DebugGetAllSymphonyStoresByCurrencyQuery value4 = value.Body;
					token = ProtoReader.StartSubItem( source );
					// The current Body is passed in, so a repeated field 1 is merged into the
					// existing query object.
					value4 = Read( value4, source );
					ProtoReader.EndSubItem( token, source );
					DebugGetAllSymphonyStoresByCurrencyQuery value5 = value4;
					if( value5 != null )
					{
						value.Body = value5;
					}
				}
			}
			// An empty payload still produces a Result with null Body and Error.
			if( value == null )
			{
				value = (Result<DebugGetAllSymphonyStoresByCurrencyQuery>)BclHelpers.GetUninitializedObject( typeof( Result<DebugGetAllSymphonyStoresByCurrencyQuery> ) );
				ProtoReader.NoteObject( value, source );
			}
			return value;
		}

		/// <summary>
		/// Writes a Result&lt;DebugGetAllSymphonyStoresByDateQuery&gt;. Body and error are each
		/// optional, and their order on the wire is fixed as 1 then 2.
		/// </summary>
		private static void Write( Result<DebugGetAllSymphonyStoresByDateQuery> value, ProtoWriter dest )
		{
			DebugGetAllSymphonyStoresByDateQuery body = value.Body;
			SubItemToken token;
			if( body != null )
			{
				ProtoWriter.WriteFieldHeader( 1, WireType.String, dest );
				token = ProtoWriter.StartSubItem( body, dest );
				Write( body, dest );
				ProtoWriter.EndSubItem( token, dest );
			}
			Catapult.Protocol.Internal.ErrorDescription error = value.Error;
			if( error != null )
			{
				ProtoWriter.WriteFieldHeader( 2, WireType.String, dest );
				token = ProtoWriter.StartSubItem( error, dest );
				Write( error, dest );
				ProtoWriter.EndSubItem( token, dest );
			}
		}

		/// <summary>
		/// Reads a Result&lt;DebugGetAllSymphonyStoresByDateQuery&gt;. Like the other readers, it
		/// creates the Result on the first field of any kind, including skipped ones.
		/// </summary>
		private static Result<DebugGetAllSymphonyStoresByDateQuery> Read( Result<DebugGetAllSymphonyStoresByDateQuery> value, ProtoReader source )
		{
			int field;
			while( (field = source.ReadFieldHeader()) > 0 )
			{
				SubItemToken token;
				if( field != 1 )
				{
					if( field != 2 )
					{
						if( value == null )
						{
							value = (Result<DebugGetAllSymphonyStoresByDateQuery>)BclHelpers.GetUninitializedObject( typeof( Result<DebugGetAllSymphonyStoresByDateQuery> ) );
							ProtoReader.NoteObject( value, source );
						}
						// Skipping uses the wire type from the header just read, so fields added
						// later by the sender do not break this reader.
						source.SkipField();
						continue;
					}
					if( value == null )
					{
						value = (Result<DebugGetAllSymphonyStoresByDateQuery>)BclHelpers.GetUninitializedObject( typeof( Result<DebugGetAllSymphonyStoresByDateQuery> ) );
						ProtoReader.NoteObject( value, source );
					}
					Catapult.Protocol.Internal.ErrorDescription value2 = value.Error;
					token = ProtoReader.StartSubItem( source );
					value2 = Read( value2, source );
					ProtoReader.EndSubItem( token, source );
					Catapult.Protocol.Internal.ErrorDescription value3 = value2;
					if( value3 != null )
					{
						value.Error = value3;
					}
				}
				else
				{
					if( value == null )
					{
						value = (Result<DebugGetAllSymphonyStoresByDateQuery>)BclHelpers.GetUninitializedObject( typeof( Result<DebugGetAllSymphonyStoresByDateQuery> ) );
						ProtoReader.NoteObject( value, source );
					}
					DebugGetAllSymphonyStoresByDateQuery value4 = value.Body;
					token = ProtoReader.StartSubItem( source );
					// The nested Read is bounded by the sub-item token, so it cannot consume the
					// outer message's remaining fields.
					value4 = Read( value4, source );
					ProtoReader.EndSubItem( token, source );
					DebugGetAllSymphonyStoresByDateQuery value5 = value4;
					if( value5 != null )
					{
						value.Body = value5;
					}
				}
			}
			if( value == null )
			{
				value = (Result<DebugGetAllSymphonyStoresByDateQuery>)BclHelpers.GetUninitializedObject( typeof( Result<DebugGetAllSymphonyStoresByDateQuery> ) );
				ProtoReader.NoteObject( value, source );
			}
			return value;
		}

		/// <summary>
		/// Writes a Result&lt;GetAllActiveStoresQuery&gt;. If both parts are null, nothing is
		/// written and the envelope is empty on the wire.
		/// </summary>
		private static void Write( Result<GetAllActiveStoresQuery> value, ProtoWriter dest )
		{
			GetAllActiveStoresQuery body = value.Body;
			SubItemToken token;
			if( body != null )
			{
				ProtoWriter.WriteFieldHeader( 1, WireType.String, dest );
				token = ProtoWriter.StartSubItem( body, dest );
				Write( body, dest );
				ProtoWriter.EndSubItem( token, dest );
			}
			Catapult.Protocol.Internal.ErrorDescription error = value.Error;
			if( error != null )
			{
				ProtoWriter.WriteFieldHeader( 2, WireType.String, dest );
				token = ProtoWriter.StartSubItem( error, dest );
				Write( error, dest );
				ProtoWriter.EndSubItem( token, dest );
			}
		}

		/// <summary>
		/// Reads a Result&lt;GetAllActiveStoresQuery&gt;. An empty envelope written by the matching
		/// Write reads back as a Result with both parts null.
		/// </summary>
		private static Result<GetAllActiveStoresQuery> Read( Result<GetAllActiveStoresQuery> value, ProtoReader source )
		{
			int field;
			while( (field = source.ReadFieldHeader()) > 0 )
			{
				SubItemToken token;
				if( field != 1 )
				{
					if( field != 2 )
					{
						if( value == null )
						{
							value = (Result<GetAllActiveStoresQuery>)BclHelpers.GetUninitializedObject( typeof( Result<GetAllActiveStoresQuery> ) );
							ProtoReader.NoteObject( value, source );
						}
						source.SkipField();
						continue;
					}
					if( value == null )
					{
						value = (Result<GetAllActiveStoresQuery>)BclHelpers.GetUninitializedObject( typeof( Result<GetAllActiveStoresQuery> ) );
						ProtoReader.NoteObject( value, source );
					}
					Catapult.Protocol.Internal.ErrorDescription value2 = value.Error;
					token = ProtoReader.StartSubItem( source );
					// Resolves to the ErrorDescription overload. It is shared by every envelope in
					// this file.
					value2 = Read( value2, source );
					ProtoReader.EndSubItem( token, source );
					Catapult.Protocol.Internal.ErrorDescription value3 = value2;
					if( value3 != null )
					{
						value.Error = value3;
					}
				}
				else
				{
					if( value == null )
					{
						value = (Result<GetAllActiveStoresQuery>)BclHelpers.GetUninitializedObject( typeof( Result<GetAllActiveStoresQuery> ) );
						ProtoReader.NoteObject( value, source );
					}
					GetAllActiveStoresQuery value4 = value.Body;
					token = ProtoReader.StartSubItem( source );
					value4 = Read( value4, source );
					ProtoReader.EndSubItem( token, source );
					GetAllActiveStoresQuery value5 = value4;
					if( value5 != null )
					{
						value.Body = value5;
					}
				}
			}
			if( value == null )
			{
				value = (Result<GetAllActiveStoresQuery>)BclHelpers.GetUninitializedObject( typeof( Result<GetAllActiveStoresQuery> ) );
				ProtoReader.NoteObject( value, source );
			}
			return value;
		}

		/// <summary>
		/// Writes a Result&lt;GetAllSymphonyStoresQuery&gt;, following the same two-field pattern
		/// as the other envelope writers.
		/// </summary>
		private static void Write( Result<GetAllSymphonyStoresQuery> value, ProtoWriter dest )
		{
			GetAllSymphonyStoresQuery body = value.Body;
			SubItemToken token;
			if( body != null )
			{
				ProtoWriter.WriteFieldHeader( 1, WireType.String, dest );
				token = ProtoWriter.StartSubItem( body, dest );
				Write( body, dest );
				ProtoWriter.EndSubItem( token, dest );
			}
			Catapult.Protocol.Internal.ErrorDescription error = value.Error;
			if( error != null )
			{
				ProtoWriter.WriteFieldHeader( 2, WireType.String, dest );
				token = ProtoWriter.StartSubItem( error, dest );
				Write( error, dest );
				ProtoWriter.EndSubItem( token, dest );
			}
		}

		/// <summary>
		/// Reads a Result&lt;GetAllSymphonyStoresQuery&gt;. Body and error values that decode as
		/// null never overwrite values read earlier.
		/// </summary>
		private static Result<GetAllSymphonyStoresQuery> Read( Result<GetAllSymphonyStoresQuery> value, ProtoReader source )
		{
			int field;
			while( (field = source.ReadFieldHeader()) > 0 )
			{
				SubItemToken token;
				if( field != 1 )
				{
					if( field != 2 )
					{
						if( value == null )
						{
							value = (Result<GetAllSymphonyStoresQuery>)BclHelpers.GetUninitializedObject( typeof( Result<GetAllSymphonyStoresQuery> ) );
							ProtoReader.NoteObject( value, source );
						}
						source.SkipField();
						continue;
					}
					if( value == null )
					{
						value = (Result<GetAllSymphonyStoresQuery>)BclHelpers.GetUninitializedObject( typeof( Result<GetAllSymphonyStoresQuery> ) );
						ProtoReader.NoteObject( value, source );
					}
					Catapult.Protocol.Internal.ErrorDescription value2 = value.Error;
					token = ProtoReader.StartSubItem( source );
					value2 = Read( value2, source );
					ProtoReader.EndSubItem( token, source );
					Catapult.Protocol.Internal.ErrorDescription value3 = value2;
					if( value3 != null )
					{
						value.Error = value3;
					}
				}
				else
				{
					if( value == null )
					{
						value = (Result<GetAllSymphonyStoresQuery>)BclHelpers.GetUninitializedObject( typeof( Result<GetAllSymphonyStoresQuery> ) );
						ProtoReader.NoteObject( value, source );
					}
					GetAllSymphonyStoresQuery value4 = value.Body;
					token = ProtoReader.StartSubItem( source );
					// Calls the GetAllSymphonyStoresQuery Read overload, which receives the
					// current Body to merge into.
					value4 = Read( value4, source );
					ProtoReader.EndSubItem( token, source );
					GetAllSymphonyStoresQuery value5 = value4;
					if( value5 != null )
					{
						value.Body = value5;
					}
				}
			}
			// Final fallback so that callers never receive null from this reader.
			if( value == null )
			{
				value = (Result<GetAllSymphonyStoresQuery>)BclHelpers.GetUninitializedObject( typeof( Result<GetAllSymphonyStoresQuery> ) );
				ProtoReader.NoteObject( value, source );
			}
			return value;
		}
	}
