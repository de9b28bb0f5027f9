/*
 * Converts Result wrappers around store purchase types to and from the protobuf wire format, using
 * protobuf-net's ProtoReader and ProtoWriter. Each wrapper carries Body as field 1 and Error as
 * field 2, and each of these is a length-delimited nested message encoded by the overload for its
 * own type. Every Write emits only the members that are non-null, in field order. Every Read walks
 * field headers until none remain, creates the Result when it first needs one, merges nested data
 * into any Body or Error already present, and skips unknown fields. Payment-option bodies go
 * through the PaymentOption overloads and are cast back to their concrete type.
 */
using ProtoBuf;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
	/// <summary>
	/// Reads a Result of SteamPaymentOption. When obj is null a new instance is built; otherwise
	/// decoded fields are merged into obj and that same instance is returned. The method never
	/// returns null, so empty input still yields an instance whose Body and Error were not assigned
	/// here.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption> Read(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption> obj, global::ProtoBuf.ProtoReader source) {
		int field;
		// ReadFieldHeader returns the next field number. A value of 0 or below ends the loop,
		// which happens at the end of the stream or at the end of the sub-item the caller opened.
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1: {
					// The instance is created only when the first field arrives, through
					// BclHelpers.GetUninitializedObject. It is passed to NoteObject straight away,
					// so the reader has it registered before any nested read starts.
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)); ProtoReader.NoteObject(obj, source); }
					// The current Body is fetched so that a repeated field 1 merges into the body
					// decoded earlier instead of replacing it. The ! only silences the nullable
					// warning, and sub can still be null here.
					var sub = obj.Body!;
					// StartSubItem consumes the length prefix and bounds the reader to the nested
					// message. The token must be handed back to EndSubItem after the nested read,
					// or the outer loop would resume at the wrong position.
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Decoding goes through the base PaymentOption overload, and the result is
					// cast back to SteamPaymentOption. If that overload returns a different
					// PaymentOption type, the cast throws InvalidCastException. For example, a
					// still-null Body is passed in as a null PaymentOption reference.
					var result = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption)Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)sub, source);
					ProtoReader.EndSubItem(token, source);
					// A null result leaves the existing Body in place instead of clearing it.
					if (result != null) obj.Body = result;
					break;
				}
				case 2: {
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)); ProtoReader.NoteObject(obj, source); }
					// Field 2 follows the same merge pattern for the ErrorDescription. It is read
					// through its own overload and cast to ErrorDescription before being stored.
					var sub = obj.Error!;
					SubItemToken token = ProtoReader.StartSubItem(source);
					var result = (global::Catapult.Protocol.Internal.ErrorDescription)Read(sub, source);
					ProtoReader.EndSubItem(token, source);
					if (result != null) obj.Error = result;
					break;
				}
				default:
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)); ProtoReader.NoteObject(obj, source); }
					// Unknown field numbers are skipped whatever their wire type. The Result is
					// still created above, so a message holding only unknown fields yields an
					// empty instance instead of null.
					source.SkipField();
					break;
			}
		}
		// This point is reached with obj still null only when the input had no fields at all, such
		// as a zero-length nested message. The check guarantees a non-null return.
		if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Writes a Result of SteamTransactionResult, where both members are optional. If Body is null
	/// and Error is set, only field 2 is written, starting with tag byte (2 &lt;&lt; 3) | 2 = 18.
	/// If both are null nothing is written, which Read turns back into an empty Result.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult> obj, ProtoWriter dest) {
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult? sub;
		if ((sub = obj.Body!) != null) {
			// WireType.String is the length-delimited wire type, so field 1 starts with tag byte
			// (1 << 3) | 2 = 10.
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			// StartSubItem must follow the header and be closed by EndSubItem with the same token
			// once the nested Write finishes, so that the nested bytes are framed as a single
			// field.
			SubItemToken token = ProtoWriter.StartSubItem(sub, dest);
			Write(sub, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		global::Catapult.Protocol.Internal.ErrorDescription? sub2;
		// Error is written after Body, which keeps the output in ascending field order. Read does
		// not depend on this, because its loop accepts fields in any order.
		if ((sub2 = obj.Error!) != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(sub2, dest);
			Write(sub2, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
	/// <summary>
	/// Reads a Result of SteamTransactionResult using the same create-on-first-field, merge and
	/// skip rules as the SteamPaymentOption reader.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult> Read(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult> obj, global::ProtoBuf.ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1: {
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)); ProtoReader.NoteObject(obj, source); }
					var sub = obj.Body!;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Overload resolution picks the SteamTransactionResult reader from sub's
					// static type, so the result is stored in Body without a cast.
					var result = Read(sub, source);
					ProtoReader.EndSubItem(token, source);
					// As with the other members, a null from the nested read keeps whatever Body
					// was already there.
					if (result != null) obj.Body = result;
					break;
				}
				case 2: {
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)); ProtoReader.NoteObject(obj, source); }
					var sub = obj.Error!;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// ErrorDescription handling is identical in every reader here, so a change to
					// how errors are decoded applies to all wrapper types at once.
					var result = (global::Catapult.Protocol.Internal.ErrorDescription)Read(sub, source);
					ProtoReader.EndSubItem(token, source);
					if (result != null) obj.Error = result;
					break;
				}
				default:
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)); ProtoReader.NoteObject(obj, source); }
					// Skipping here lets the decoder accept field numbers it does not know without
					// failing the whole Result.
					source.SkipField();
					break;
			}
		}
		// Zero-field input ends here with a new empty Result, matching what Write produces when
		// Body and Error are both null.
		if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Writes a Result of SymphonyCheckSteamDlcAndRefundCommand with the same two optional fields.
	/// The body is encoded by the overload for its own type, with no upcast.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand> obj, ProtoWriter dest) {
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand? sub;
		if ((sub = obj.Body!) != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(sub, dest);
			// The nested Write runs between StartSubItem and EndSubItem, so everything it emits
			// counts toward the length of field 1.
			Write(sub, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		global::Catapult.Protocol.Internal.ErrorDescription? sub2;
		if ((sub2 = obj.Error!) != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(sub2, dest);
			Write(sub2, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
	/// <summary>
	/// Reader counterpart to the Write above. The field numbers match, so a round trip restores
	/// Body into field 1 and Error into field 2.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand> obj, global::ProtoBuf.ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1: {
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)); ProtoReader.NoteObject(obj, source); }
					var sub = obj.Body!;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// The body has its own reader overload, so the returned object is assigned to
					// Body directly.
					var result = Read(sub, source);
					ProtoReader.EndSubItem(token, source);
					if (result != null) obj.Body = result;
					break;
				}
				case 2: {
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)); ProtoReader.NoteObject(obj, source); }
					var sub = obj.Error!;
					SubItemToken token = ProtoReader.StartSubItem(source);
					var result = (global::Catapult.Protocol.Internal.ErrorDescription)Read(sub, source);
					ProtoReader.EndSubItem(token, source);
					// A null here keeps any Error decoded from an earlier field 2 in the same
					// message.
					if (result != null) obj.Error = result;
					break;
				}
				default:
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)); ProtoReader.NoteObject(obj, source); }
					source.SkipField();
					break;
			}
		}
		if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Writes a Result of SymphonyCostumeSetPaymentOption. The body is encoded through the
	/// PaymentOption overload, the same base overload its reader uses for decoding.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption> obj, ProtoWriter dest) {
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption? sub;
		if ((sub = obj.Body!) != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(sub, dest);
			// The upcast selects the PaymentOption writer instead of a type-specific one, so
			// encoding and decoding of this body share the PaymentOption overload pair.
			Write((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)sub, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		global::Catapult.Protocol.Internal.ErrorDescription? sub2;
		if ((sub2 = obj.Error!) != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(sub2, dest);
			Write(sub2, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
	/// <summary>
	/// Reads a Result of SymphonyCostumeSetPaymentOption. The body is decoded through the
	/// PaymentOption overload and narrowed with a cast.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption> Read(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption> obj, global::ProtoBuf.ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1: {
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)); ProtoReader.NoteObject(obj, source); }
					var sub = obj.Body!;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// If the PaymentOption reader returns an object that is not a
					// SymphonyCostumeSetPaymentOption, this cast throws InvalidCastException
					// before Body is touched.
					var result = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption)Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)sub, source);
					ProtoReader.EndSubItem(token, source);
					if (result != null) obj.Body = result;
					break;
				}
				case 2: {
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)); ProtoReader.NoteObject(obj, source); }
					var sub = obj.Error!;
					SubItemToken token = ProtoReader.StartSubItem(source);
					var result = (global::Catapult.Protocol.Internal.ErrorDescription)Read(sub, source);
					ProtoReader.EndSubItem(token, source);
					if (result != null) obj.Error = result;
					break;
				}
				default:
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)); ProtoReader.NoteObject(obj, source); }
					// Skipped fields still leave obj non-null, as in every reader here.
					source.SkipField();
					break;
			}
		}
		if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Writes a Result of SymphonyInitSteamTransactionCommand. The body uses its own writer
	/// overload, and the error uses the shared ErrorDescription writer.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand> obj, ProtoWriter dest) {
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand? sub;
		if ((sub = obj.Body!) != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(sub, dest);
			Write(sub, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		global::Catapult.Protocol.Internal.ErrorDescription? sub2;
		if ((sub2 = obj.Error!) != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(sub2, dest);
			Write(sub2, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
	/// <summary>
	/// Reads a Result of SymphonyInitSteamTransactionCommand. A duplicated field 1 or field 2
	/// merges into the member already decoded, because the current value is always passed to the
	/// nested read.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand> obj, global::ProtoBuf.ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1: {
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)); ProtoReader.NoteObject(obj, source); }
					var sub = obj.Body!;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// The type-specific overload is chosen from sub's static type, so no cast is
					// needed.
					var result = Read(sub, source);
					ProtoReader.EndSubItem(token, source);
					if (result != null) obj.Body = result;
					break;
				}
				case 2: {
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)); ProtoReader.NoteObject(obj, source); }
					var sub = obj.Error!;
					SubItemToken token = ProtoReader.StartSubItem(source);
					var result = (global::Catapult.Protocol.Internal.ErrorDescription)Read(sub, source);
					ProtoReader.EndSubItem(token, source);
					if (result != null) obj.Error = result;
					break;
				}
				default:
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)); ProtoReader.NoteObject(obj, source); }
					source.SkipField();
					break;
			}
		}
		// Guarantees a non-null Result even when the loop above saw no fields.
		if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Writes a Result of SymphonyItemPaymentOption, routing the body through the PaymentOption
	/// writer like the other payment-option wrappers.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption> obj, ProtoWriter dest) {
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption? sub;
		if ((sub = obj.Body!) != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(sub, dest);
			// The cast to PaymentOption is required to reach the base-type writer, because
			// overload resolution would otherwise pick a more specific Write if one existed.
			Write((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)sub, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		global::Catapult.Protocol.Internal.ErrorDescription? sub2;
		if ((sub2 = obj.Error!) != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(sub2, dest);
			Write(sub2, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
	/// <summary>
	/// Reads a Result of SymphonyItemPaymentOption. The body goes through the PaymentOption reader
	/// and is cast back to the concrete type.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption> Read(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption> obj, global::ProtoBuf.ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1: {
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)); ProtoReader.NoteObject(obj, source); }
					var sub = obj.Body!;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// The same narrowing cast as in the other payment-option readers applies: a
					// returned object of another PaymentOption type throws InvalidCastException.
					var result = (global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption)Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)sub, source);
					ProtoReader.EndSubItem(token, source);
					if (result != null) obj.Body = result;
					break;
				}
				case 2: {
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)); ProtoReader.NoteObject(obj, source); }
					var sub = obj.Error!;
					SubItemToken token = ProtoReader.StartSubItem(source);
					var result = (global::Catapult.Protocol.Internal.ErrorDescription)Read(sub, source);
					ProtoReader.EndSubItem(token, source);
					if (result != null) obj.Error = result;
					break;
				}
				default:
					if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)); ProtoReader.NoteObject(obj, source); }
					source.SkipField();
					break;
			}
		}
		if (obj is null) { obj = (global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)); ProtoReader.NoteObject(obj, source); }
		return obj;
	}
	/// <summary>
	/// Writes a Result of SymphonyNoPaymentOption. Body goes to field 1 through the PaymentOption
	/// writer and Error to field 2, each only when non-null.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption> obj, ProtoWriter dest) {
		global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption? sub;
		if ((sub = obj.Body!) != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(sub, dest);
			// Upcasting to PaymentOption keeps this body on the same base-type encoding path used
			// by the other payment-option results.
			Write((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)sub, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		global::Catapult.Protocol.Internal.ErrorDescription? sub2;
		if ((sub2 = obj.Error!) != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(sub2, dest);
			Write(sub2, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
}
