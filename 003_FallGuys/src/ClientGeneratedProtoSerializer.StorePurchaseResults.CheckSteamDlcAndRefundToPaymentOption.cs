/*
 * Converts Result wrappers for several store purchase commands and payment types to and from the
 * protobuf wire format. Each wrapper carries a Body as field 1 and an Error as field 2. Each Write
 * overload emits only the non-null members, each as a length-delimited sub-message filled by the
 * Write overload for that member's type. Each Read overload walks field headers until the current
 * message ends, creating the wrapper lazily and passing each sub-message to the Read overload for
 * the member's type. The nested serializer is picked by overload resolution on the static type, so
 * payment option subtypes are cast to PaymentOption to reach its serializer and cast back after
 * reading.
 */
using System;
using System.CodeDom.Compiler;
using ProtoBuf;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using ClientProtocol = FallGuys.Gateway.Protocol.Client;
	public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
	{
		/// <summary>
		/// Merges the current message into input, or into a new wrapper when input is null, and
		/// returns it. The returned value is never null, even when the message has no fields.
		/// </summary>
		private static Result<CheckSteamDlcAndRefundCommand> Read(Result<CheckSteamDlcAndRefundCommand> input, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			// ReadFieldHeader returns 0 at the end of the current message or sub-message, which
			// ends the loop. For example, header byte 0x0A decodes to field 1 with wire type 2,
			// since 0x0A >> 3 is 1 and 0x0A & 7 is 2.
			while ((fieldNumber = reader.ReadFieldHeader()) > 0)
			{
				switch(fieldNumber)
				{
					case 1:
					{
						if(input == null)
						{
							// The wrapper is created only when the first field arrives, without
							// running a constructor, so any defaults a constructor would set are
							// absent.
							input = (Result<CheckSteamDlcAndRefundCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CheckSteamDlcAndRefundCommand>));
							// NoteObject registers the new instance with the reader for
							// protobuf-net reference tracking, so it comes right after creation
							// and before any nested read.
							ProtoReader.NoteObject(input, reader);
						}
						// Passing the existing Body lets a repeated field 1 merge into the object
						// read earlier rather than replace it.
						var body = input.Body;
						// StartSubItem confines the nested read to this field's length prefix. Its
						// token must go back to EndSubItem after the nested read so the reader
						// resumes at the next field.
						var sub = ProtoReader.StartSubItem(reader);
						var readBody = Read( body, reader );
						ProtoReader.EndSubItem(sub, reader);
						// A null result from the nested read leaves the earlier Body in place.
						if(readBody != null)
						{
							input.Body = readBody;
						}
						break;
					}
					case 2:
					{
						if(input == null)
						{
							input = (Result<CheckSteamDlcAndRefundCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CheckSteamDlcAndRefundCommand>));
							ProtoReader.NoteObject(input, reader);
						}
						// Field 2 follows the same merge rule for Error. A message carrying both
						// fields keeps both Body and Error.
						var error = input.Error;
						var sub = ProtoReader.StartSubItem(reader);
						var readError = Read( error, reader );
						ProtoReader.EndSubItem(sub, reader);
						if(readError != null)
						{
							input.Error = readError;
						}
						break;
					}
					default:
						// Unknown field numbers are skipped, but they still cause the wrapper to
						// be created. A message holding only unknown fields therefore yields an
						// empty wrapper rather than null.
						if(input == null)
						{
							input = (Result<CheckSteamDlcAndRefundCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CheckSteamDlcAndRefundCommand>));
							ProtoReader.NoteObject(input, reader);
						}
						reader.SkipField();
						break;
				}
			}
			// Reached when no field was read at all, for example for a zero-length sub-message, so
			// callers always receive an instance.
			if(input == null)
			{
				input = (Result<CheckSteamDlcAndRefundCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CheckSteamDlcAndRefundCommand>));
				ProtoReader.NoteObject(input, reader);
			}
			return input;
		}
		/// <summary>
		/// Writes Body and then Error, omitting any member that is null. A wrapper with both
		/// members null writes no bytes and reads back as an empty wrapper. input is dereferenced
		/// directly, so it must not be null.
		/// </summary>
		private static void Write(Result<CheckSteamDlcCommand> input, global::ProtoBuf.ProtoWriter writer)
		{
			// One token variable serves both fields because each sub-item is closed before the
			// next one opens.
			SubItemToken writerSubItemToken;
			if(input.Body!=null)
			{
				var body = input.Body;
				// Field 1 with wire type String, the protobuf length-delimited type, gives header
				// byte (1 << 3) | 2 = 0x0A. Field 2 below gives (2 << 3) | 2 = 0x12.
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				// StartSubItem opens a length-prefixed section that EndSubItem completes after the
				// nested Write has produced the body bytes, so these three calls must stay in this
				// order.
				writerSubItemToken = ProtoWriter.StartSubItem(body, writer);
				Write(body, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
			if(input.Error!=null)
			{
				var error = input.Error;
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				writerSubItemToken = ProtoWriter.StartSubItem(error, writer);
				Write(error, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
		}
		/// <summary>
		/// Uses the same lazy creation, merge and skip rules as the reader above, with field 1
		/// decoded by the CheckSteamDlcCommand overload.
		/// </summary>
		private static Result<CheckSteamDlcCommand> Read(Result<CheckSteamDlcCommand> input, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			while ((fieldNumber = reader.ReadFieldHeader()) > 0)
			{
				switch(fieldNumber)
				{
					case 1:
					{
						if(input == null)
						{
							input = (Result<CheckSteamDlcCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CheckSteamDlcCommand>));
							ProtoReader.NoteObject(input, reader);
						}
						var body = input.Body;
						var sub = ProtoReader.StartSubItem(reader);
						// Overload resolution on the static type of body selects the
						// CheckSteamDlcCommand reader.
						var readBody = Read( body, reader );
						ProtoReader.EndSubItem(sub, reader);
						if(readBody != null)
						{
							input.Body = readBody;
						}
						break;
					}
					case 2:
					{
						if(input == null)
						{
							input = (Result<CheckSteamDlcCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CheckSteamDlcCommand>));
							ProtoReader.NoteObject(input, reader);
						}
						var error = input.Error;
						var sub = ProtoReader.StartSubItem(reader);
						var readError = Read( error, reader );
						ProtoReader.EndSubItem(sub, reader);
						if(readError != null)
						{
							input.Error = readError;
						}
						break;
					}
					default:
						if(input == null)
						{
							input = (Result<CheckSteamDlcCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CheckSteamDlcCommand>));
							ProtoReader.NoteObject(input, reader);
						}
						// Skipping consumes the whole unknown field, whatever its wire type, so
						// the next header read starts at a field boundary.
						reader.SkipField();
						break;
				}
			}
			if(input == null)
			{
				input = (Result<CheckSteamDlcCommand>)BclHelpers.GetUninitializedObject(typeof(Result<CheckSteamDlcCommand>));
				ProtoReader.NoteObject(input, reader);
			}
			return input;
		}
		/// <summary>
		/// Writes the InitSteamTransactionCommand wrapper with the same null-omission and sub-item
		/// rules as the other Write overloads.
		/// </summary>
		private static void Write(Result<InitSteamTransactionCommand> input, global::ProtoBuf.ProtoWriter writer)
		{
			SubItemToken writerSubItemToken;
			if(input.Body!=null)
			{
				var body = input.Body;
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				writerSubItemToken = ProtoWriter.StartSubItem(body, writer);
				Write(body, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
			if(input.Error!=null)
			{
				var error = input.Error;
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				writerSubItemToken = ProtoWriter.StartSubItem(error, writer);
				Write(error, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
		}
		/// <summary>
		/// Reads the InitSteamTransactionCommand wrapper, merging repeated Body or Error fields
		/// into the objects already present.
		/// </summary>
		private static Result<InitSteamTransactionCommand> Read(Result<InitSteamTransactionCommand> input, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			while ((fieldNumber = reader.ReadFieldHeader()) > 0)
			{
				switch(fieldNumber)
				{
					case 1:
					{
						if(input == null)
						{
							input = (Result<InitSteamTransactionCommand>)BclHelpers.GetUninitializedObject(typeof(Result<InitSteamTransactionCommand>));
							ProtoReader.NoteObject(input, reader);
						}
						var body = input.Body;
						var sub = ProtoReader.StartSubItem(reader);
						var readBody = Read( body, reader );
						ProtoReader.EndSubItem(sub, reader);
						if(readBody != null)
						{
							input.Body = readBody;
						}
						break;
					}
					case 2:
					{
						if(input == null)
						{
							input = (Result<InitSteamTransactionCommand>)BclHelpers.GetUninitializedObject(typeof(Result<InitSteamTransactionCommand>));
							ProtoReader.NoteObject(input, reader);
						}
						var error = input.Error;
						var sub = ProtoReader.StartSubItem(reader);
						var readError = Read( error, reader );
						ProtoReader.EndSubItem(sub, reader);
						if(readError != null)
						{
							input.Error = readError;
						}
						break;
					}
					default:
						if(input == null)
						{
							input = (Result<InitSteamTransactionCommand>)BclHelpers.GetUninitializedObject(typeof(Result<InitSteamTransactionCommand>));
							ProtoReader.NoteObject(input, reader);
						}
						reader.SkipField();
						break;
				}
			}
			if(input == null)
			{
				input = (Result<InitSteamTransactionCommand>)BclHelpers.GetUninitializedObject(typeof(Result<InitSteamTransactionCommand>));
				ProtoReader.NoteObject(input, reader);
			}
			return input;
		}
		/// <summary>
		/// Writes the ItemPaymentLine wrapper. An empty Body object still produces a field 1 header
		/// with a zero length prefix, unlike a null Body, which produces nothing.
		/// </summary>
		private static void Write(Result<ItemPaymentLine> input, global::ProtoBuf.ProtoWriter writer)
		{
			SubItemToken writerSubItemToken;
			if(input.Body!=null)
			{
				var body = input.Body;
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				writerSubItemToken = ProtoWriter.StartSubItem(body, writer);
				Write(body, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
			if(input.Error!=null)
			{
				var error = input.Error;
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				writerSubItemToken = ProtoWriter.StartSubItem(error, writer);
				Write(error, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
		}
		/// <summary>
		/// Reads the ItemPaymentLine wrapper. A zero-length field 1 still invokes the nested
		/// reader, which may return a fresh empty body.
		/// </summary>
		private static Result<ItemPaymentLine> Read(Result<ItemPaymentLine> input, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			while ((fieldNumber = reader.ReadFieldHeader()) > 0)
			{
				switch(fieldNumber)
				{
					case 1:
					{
						if(input == null)
						{
							input = (Result<ItemPaymentLine>)BclHelpers.GetUninitializedObject(typeof(Result<ItemPaymentLine>));
							ProtoReader.NoteObject(input, reader);
						}
						var body = input.Body;
						var sub = ProtoReader.StartSubItem(reader);
						var readBody = Read( body, reader );
						ProtoReader.EndSubItem(sub, reader);
						if(readBody != null)
						{
							input.Body = readBody;
						}
						break;
					}
					case 2:
					{
						if(input == null)
						{
							input = (Result<ItemPaymentLine>)BclHelpers.GetUninitializedObject(typeof(Result<ItemPaymentLine>));
							ProtoReader.NoteObject(input, reader);
						}
						var error = input.Error;
						var sub = ProtoReader.StartSubItem(reader);
						var readError = Read( error, reader );
						ProtoReader.EndSubItem(sub, reader);
						if(readError != null)
						{
							input.Error = readError;
						}
						break;
					}
					default:
						if(input == null)
						{
							input = (Result<ItemPaymentLine>)BclHelpers.GetUninitializedObject(typeof(Result<ItemPaymentLine>));
							ProtoReader.NoteObject(input, reader);
						}
						reader.SkipField();
						break;
				}
			}
			if(input == null)
			{
				input = (Result<ItemPaymentLine>)BclHelpers.GetUninitializedObject(typeof(Result<ItemPaymentLine>));
				ProtoReader.NoteObject(input, reader);
			}
			return input;
		}
		/// <summary>
		/// Writes the ItemPaymentOption wrapper through the serializer for its PaymentOption base
		/// type.
		/// </summary>
		private static void Write(Result<ItemPaymentOption> input, global::ProtoBuf.ProtoWriter writer)
		{
			SubItemToken writerSubItemToken;
			if(input.Body!=null)
			{
				var body = input.Body;
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				writerSubItemToken = ProtoWriter.StartSubItem(body, writer);
				// The cast makes overload resolution choose the PaymentOption writer. What it
				// emits for this subtype is decided by that writer.
				Write((PaymentOption)body, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
			if(input.Error!=null)
			{
				var error = input.Error;
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				writerSubItemToken = ProtoWriter.StartSubItem(error, writer);
				Write(error, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
		}
		/// <summary>
		/// Reads the ItemPaymentOption wrapper by sending its body through the PaymentOption
		/// reader.
		/// </summary>
		private static Result<ItemPaymentOption> Read(Result<ItemPaymentOption> input, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			while ((fieldNumber = reader.ReadFieldHeader()) > 0)
			{
				switch(fieldNumber)
				{
					case 1:
					{
						if(input == null)
						{
							input = (Result<ItemPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Result<ItemPaymentOption>));
							ProtoReader.NoteObject(input, reader);
						}
						var body = input.Body;
						var sub = ProtoReader.StartSubItem(reader);
						// The existing body goes in as a PaymentOption and the result is cast
						// back. If that reader returns an object that is not an ItemPaymentOption,
						// the cast throws InvalidCastException. A null result passes the cast and
						// leaves Body unchanged.
						var readBody = (ItemPaymentOption)Read( (PaymentOption)body, reader );
						ProtoReader.EndSubItem(sub, reader);
						if(readBody != null)
						{
							input.Body = readBody;
						}
						break;
					}
					case 2:
					{
						if(input == null)
						{
							input = (Result<ItemPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Result<ItemPaymentOption>));
							ProtoReader.NoteObject(input, reader);
						}
						var error = input.Error;
						var sub = ProtoReader.StartSubItem(reader);
						var readError = Read( error, reader );
						ProtoReader.EndSubItem(sub, reader);
						if(readError != null)
						{
							input.Error = readError;
						}
						break;
					}
					default:
						if(input == null)
						{
							input = (Result<ItemPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Result<ItemPaymentOption>));
							ProtoReader.NoteObject(input, reader);
						}
						reader.SkipField();
						break;
				}
			}
			if(input == null)
			{
				input = (Result<ItemPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Result<ItemPaymentOption>));
				ProtoReader.NoteObject(input, reader);
			}
			return input;
		}
		/// <summary>
		/// Writes the NoPaymentOption wrapper through the PaymentOption writer, the same way as the
		/// ItemPaymentOption case.
		/// </summary>
		private static void Write(Result<NoPaymentOption> input, global::ProtoBuf.ProtoWriter writer)
		{
			SubItemToken writerSubItemToken;
			if(input.Body!=null)
			{
				var body = input.Body;
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				writerSubItemToken = ProtoWriter.StartSubItem(body, writer);
				Write((PaymentOption)body, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
			if(input.Error!=null)
			{
				var error = input.Error;
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				writerSubItemToken = ProtoWriter.StartSubItem(error, writer);
				Write(error, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
		}
		/// <summary>
		/// Reads the NoPaymentOption wrapper. Field 1 is decoded by the shared PaymentOption reader
		/// and cast back to NoPaymentOption.
		/// </summary>
		private static Result<NoPaymentOption> Read(Result<NoPaymentOption> input, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			while ((fieldNumber = reader.ReadFieldHeader()) > 0)
			{
				switch(fieldNumber)
				{
					case 1:
					{
						if(input == null)
						{
							input = (Result<NoPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Result<NoPaymentOption>));
							ProtoReader.NoteObject(input, reader);
						}
						var body = input.Body;
						var sub = ProtoReader.StartSubItem(reader);
						// If the PaymentOption reader yields a different subtype, for instance
						// from an ItemPaymentOption payload, this cast throws
						// InvalidCastException.
						var readBody = (NoPaymentOption)Read( (PaymentOption)body, reader );
						ProtoReader.EndSubItem(sub, reader);
						if(readBody != null)
						{
							input.Body = readBody;
						}
						break;
					}
					case 2:
					{
						if(input == null)
						{
							input = (Result<NoPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Result<NoPaymentOption>));
							ProtoReader.NoteObject(input, reader);
						}
						var error = input.Error;
						var sub = ProtoReader.StartSubItem(reader);
						var readError = Read( error, reader );
						ProtoReader.EndSubItem(sub, reader);
						if(readError != null)
						{
							input.Error = readError;
						}
						break;
					}
					default:
						if(input == null)
						{
							input = (Result<NoPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Result<NoPaymentOption>));
							ProtoReader.NoteObject(input, reader);
						}
						reader.SkipField();
						break;
				}
			}
			if(input == null)
			{
				input = (Result<NoPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Result<NoPaymentOption>));
				ProtoReader.NoteObject(input, reader);
			}
			return input;
		}
		/// <summary>
		/// Body is already typed as PaymentOption here, so the base writer is chosen without a
		/// cast.
		/// </summary>
		private static void Write(Result<PaymentOption> input, global::ProtoBuf.ProtoWriter writer)
		{
			SubItemToken writerSubItemToken;
			if(input.Body!=null)
			{
				var body = input.Body;
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				writerSubItemToken = ProtoWriter.StartSubItem(body, writer);
				// The PaymentOption writer receives whichever subtype instance Body holds at run
				// time.
				Write(body, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
			if(input.Error!=null)
			{
				var error = input.Error;
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				writerSubItemToken = ProtoWriter.StartSubItem(error, writer);
				// Error is written by the overload for its own type, the same one every wrapper in
				// this file uses for field 2.
				Write(error, writer);
				ProtoWriter.EndSubItem(writerSubItemToken, writer);
			}
		}
	}
