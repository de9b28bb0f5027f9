/*
 * Turns `Catapult.Protocol.Result<T>` wrappers around several purchase-related store types into
 * protobuf messages and back, using protobuf-net's low-level `ProtoReader` and `ProtoWriter`.
 * Every wrapper has the same two-field layout: field 1 holds `Body` and field 2 holds `Error`,
 * each as a length-delimited nested message. Every Write emits a field only when that property is
 * non-null. Every Read builds the wrapper lazily and merges nested messages into values it already
 * holds. The nested work goes to other `Read`/`Write` overloads of this class, which are chosen at
 * compile time by the static type of the argument.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel {

	#region Read method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>
	/// <summary>
	/// Reads fields until the current message ends and returns the wrapper it filled in. If `obj`
	/// is supplied it is updated in place; otherwise a new instance is made. Field 1 goes to the
	/// `PaymentOption` overload and field 2 to the `ErrorDescription` overload. The result is never
	/// null.
	/// </summary>
	private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption> obj, ProtoReader source) {
		int field;
		// `ReadFieldHeader` returns 0 at end of input or at the end of the enclosing sub-item.
		// That ends the loop without this method needing to know the message length.
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
					// The wrapper is created only when the first field is seen, in whichever
					// branch that is, so an `obj` passed in by the caller is kept and filled
					// rather than replaced.
					if (obj == null) {
						// `GetUninitializedObject` makes the instance without running a
						// constructor or field initializers, so every field starts at its default
						// value until the wire data sets it.
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption> tmp_target = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>));
						// The new instance is registered with the reader before any nested data is
						// read. Nested reference-tracked data can then refer back to this object,
						// so this call must come before `StartSubItem`.
						ProtoReader.NoteObject(tmp_target, source);
						obj = tmp_target;
					}
					// The current `Body` is handed to the nested reader so it can merge into it.
					// If field 1 appears twice, the second occurrence updates the object built
					// from the first instead of discarding it.
					FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption value_479 = obj.Body;
					// `StartSubItem` reads the length prefix and limits the reader to that many
					// bytes, so the nested `Read` stops at its own boundary. `EndSubItem` then
					// checks that the limit was reached and restores the outer one.
					SubItemToken st_480 = ProtoReader.StartSubItem(source);
					FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption tmp_value = Read(value_479, source);
					ProtoReader.EndSubItem(st_480, source);
					FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption value_481 = tmp_value;
					// A null result leaves any existing `Body` untouched rather than clearing it.
					if (value_481 != null) {
						obj.Body = value_481;
					}
					break;
				case 2:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption> tmp_target_482 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>));
						ProtoReader.NoteObject(tmp_target_482, source);
						obj = tmp_target_482;
					}
					// `Error` follows the same merge-then-assign pattern as `Body`. A message may
					// carry both fields, and this reader accepts both.
					Catapult.Protocol.Internal.ErrorDescription value_483 = obj.Error;
					SubItemToken st_484 = ProtoReader.StartSubItem(source);
					Catapult.Protocol.Internal.ErrorDescription tmp_value_485 = Read(value_483, source);
					ProtoReader.EndSubItem(st_484, source);
					Catapult.Protocol.Internal.ErrorDescription value_486 = tmp_value_485;
					if (value_486 != null) {
						obj.Error = value_486;
					}
					break;
				default:
					// An unrecognised field number still causes the wrapper to be created, so the
					// returned object exists even when every field in the message is unknown.
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption> tmp_target_487 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>));
						ProtoReader.NoteObject(tmp_target_487, source);
						obj = tmp_target_487;
					}
					// `SkipField` uses the wire type from the header just read to step over the
					// field's payload. The loop then resumes at the next header, and data newer
					// than this schema is ignored.
					source.SkipField();
					break;
			}
		}
		// An empty message, with no fields at all, still yields a fresh, empty wrapper. Callers
		// therefore never receive null from this method.
		if (obj == null) {
			Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption> tmp_target_488 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>));
			ProtoReader.NoteObject(tmp_target_488, source);
			obj = tmp_target_488;
		}
		return obj;
	}
	#endregion

	#region Write method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>
	/// <summary>
	/// Writes the wrapper for the `ProcessPendingPsnDlcPurchasesAndRefundsCommand` body. `obj` must
	/// be non-null because it is dereferenced at once. Fields go out in ascending order: field 1,
	/// then field 2.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> obj, ProtoWriter dest) {
		FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand value_0 = obj.Body;
		// A null `Body` writes nothing for field 1, so the reader sees the field as absent and
		// leaves its `Body` as it was.
		if (value_0 != null) {
			// Field 1 with wire type String (length-delimited, value 2) is encoded as the tag (1
			// << 3) | 2 = 10, so the message starts with byte 0x0A.
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			// `StartSubItem` opens a length-prefixed region. `EndSubItem` fills in the byte count
			// once the nested `Write` has finished, so these two calls must bracket the nested
			// write exactly.
			SubItemToken token_1 = ProtoWriter.StartSubItem(value_0, dest);
			Write(value_0, dest);
			ProtoWriter.EndSubItem(token_1, dest);
		}
		// `Error` is written on its own, independent of `Body`. Both, one or neither field may
		// appear, and a wrapper with both properties null serialises to zero bytes.
		Catapult.Protocol.Internal.ErrorDescription value_2 = obj.Error;
		if (value_2 != null) {
			// Field 2 with wire type 2 gives the tag (2 << 3) | 2 = 18, or byte 0x12.
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token_3 = ProtoWriter.StartSubItem(value_2, dest);
			Write(value_2, dest);
			ProtoWriter.EndSubItem(token_3, dest);
		}
	}
	#endregion

	#region Read method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>
	/// <summary>
	/// Reads the wrapper for `ProcessPendingPsnDlcPurchasesAndRefundsCommand` in the same way as
	/// the `PaymentOption` reader above. Field 1 is merged into the existing `Body`, field 2 into
	/// `Error`, and other fields are skipped. An empty wrapper is returned when no fields arrive.
	/// </summary>
	private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> obj, ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> tmp_target = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>));
						ProtoReader.NoteObject(tmp_target, source);
						obj = tmp_target;
					}
					FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand value_296 = obj.Body;
					SubItemToken st_297 = ProtoReader.StartSubItem(source);
					// The nested overload receives the current `Body`, which is null for a fresh
					// wrapper. It may return that same object after updating it, or a new one.
					FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand tmp_value = Read(value_296, source);
					ProtoReader.EndSubItem(st_297, source);
					FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand value_298 = tmp_value;
					if (value_298 != null) {
						obj.Body = value_298;
					}
					break;
				case 2:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> tmp_target_299 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>));
						ProtoReader.NoteObject(tmp_target_299, source);
						obj = tmp_target_299;
					}
					Catapult.Protocol.Internal.ErrorDescription value_300 = obj.Error;
					SubItemToken st_301 = ProtoReader.StartSubItem(source);
					Catapult.Protocol.Internal.ErrorDescription tmp_value_302 = Read(value_300, source);
					ProtoReader.EndSubItem(st_301, source);
					Catapult.Protocol.Internal.ErrorDescription value_303 = tmp_value_302;
					if (value_303 != null) {
						obj.Error = value_303;
					}
					break;
				default:
					// The wrapper is created here too, so a message made only of unknown fields
					// still produces a non-null result.
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> tmp_target_304 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>));
						ProtoReader.NoteObject(tmp_target_304, source);
						obj = tmp_target_304;
					}
					source.SkipField();
					break;
			}
		}
		// Reached when the sub-item held no fields at all, or when the input ended immediately.
		if (obj == null) {
			Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand> tmp_target_305 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>));
			ProtoReader.NoteObject(tmp_target_305, source);
			obj = tmp_target_305;
		}
		return obj;
	}
	#endregion

	#region Write method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>
	/// <summary>
	/// Writes a `Result` whose `Body` is a `PsnPaymentOption`. The layout matches the other
	/// writers, but the body is serialised by the `PaymentOption` overload.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> obj, ProtoWriter dest) {
		FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption value_579 = obj.Body;
		if (value_579 != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token_580 = ProtoWriter.StartSubItem(value_579, dest);
			// The cast to `PaymentOption` selects the base-type `Write` overload, so the
			// `PsnPaymentOption` body is encoded by the same code that handles `PaymentOption`
			// values.
			Write(
			((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)value_579), dest);
			ProtoWriter.EndSubItem(token_580, dest);
		}
		Catapult.Protocol.Internal.ErrorDescription value_581 = obj.Error;
		if (value_581 != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token_582 = ProtoWriter.StartSubItem(value_581, dest);
			Write(value_581, dest);
			ProtoWriter.EndSubItem(token_582, dest);
		}
	}
	#endregion

	#region Read method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>
	/// <summary>
	/// Reads a `Result` whose `Body` is a `PsnPaymentOption`, delegating field 1 to the
	/// `PaymentOption` reader. Field 2 and unknown fields are handled as in the other readers.
	/// </summary>
	private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> obj, ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> tmp_target = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>));
						ProtoReader.NoteObject(tmp_target, source);
						obj = tmp_target;
					}
					FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption value_583 = obj.Body;
					SubItemToken st_584 = ProtoReader.StartSubItem(source);
					// The current `Body` is widened to `PaymentOption` to reach the base reader,
					// and the result is cast back. The cast succeeds only if that reader returns a
					// `PsnPaymentOption` or null; any other `PaymentOption` instance throws
					// `InvalidCastException` here.
					FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption tmp_value = (FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)Read(
					((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)value_583), source);
					ProtoReader.EndSubItem(st_584, source);
					FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption value_585 = tmp_value;
					// Null leaves the previous `Body` in place, as in the other readers.
					if (value_585 != null) {
						obj.Body = value_585;
					}
					break;
				case 2:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> tmp_target_586 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>));
						ProtoReader.NoteObject(tmp_target_586, source);
						obj = tmp_target_586;
					}
					Catapult.Protocol.Internal.ErrorDescription value_587 = obj.Error;
					SubItemToken st_588 = ProtoReader.StartSubItem(source);
					Catapult.Protocol.Internal.ErrorDescription tmp_value_589 = Read(value_587, source);
					ProtoReader.EndSubItem(st_588, source);
					Catapult.Protocol.Internal.ErrorDescription value_590 = tmp_value_589;
					if (value_590 != null) {
						obj.Error = value_590;
					}
					break;
				default:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> tmp_target_591 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>));
						ProtoReader.NoteObject(tmp_target_591, source);
						obj = tmp_target_591;
					}
					source.SkipField();
					break;
			}
		}
		// With no fields read, the wrapper is still created and registered, so the caller gets an
		// empty `Result` whose `Body` and `Error` are both null.
		if (obj == null) {
			Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption> tmp_target_592 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>));
			ProtoReader.NoteObject(tmp_target_592, source);
			obj = tmp_target_592;
		}
		return obj;
	}
	#endregion

	#region Write method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>
	/// <summary>
	/// Writes the wrapper for `PurchaseBundleCommand`: field 1 when `Body` is non-null, then field
	/// 2 when `Error` is non-null, each as a length-delimited nested message.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> obj, ProtoWriter dest) {
		FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand value_320 = obj.Body;
		if (value_320 != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token_321 = ProtoWriter.StartSubItem(value_320, dest);
			Write(value_320, dest);
			ProtoWriter.EndSubItem(token_321, dest);
		}
		Catapult.Protocol.Internal.ErrorDescription value_322 = obj.Error;
		if (value_322 != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token_323 = ProtoWriter.StartSubItem(value_322, dest);
			Write(value_322, dest);
			ProtoWriter.EndSubItem(token_323, dest);
		}
	}
	#endregion

	#region Read method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>
	/// <summary>
	/// Reads the `PurchaseBundleCommand` wrapper, merging repeated field 1 or field 2 data into the
	/// objects already held and skipping unknown fields. An empty message returns an empty wrapper.
	/// </summary>
	private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> obj, ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> tmp_target = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>));
						ProtoReader.NoteObject(tmp_target, source);
						obj = tmp_target;
					}
					FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand value_324 = obj.Body;
					SubItemToken st_325 = ProtoReader.StartSubItem(source);
					// The nested `PurchaseBundleCommand` reader runs inside the sub-item limit, so
					// it cannot consume bytes that belong to the next field of this wrapper.
					FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand tmp_value = Read(value_324, source);
					ProtoReader.EndSubItem(st_325, source);
					FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand value_326 = tmp_value;
					if (value_326 != null) {
						obj.Body = value_326;
					}
					break;
				case 2:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> tmp_target_327 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>));
						ProtoReader.NoteObject(tmp_target_327, source);
						obj = tmp_target_327;
					}
					Catapult.Protocol.Internal.ErrorDescription value_328 = obj.Error;
					SubItemToken st_329 = ProtoReader.StartSubItem(source);
					Catapult.Protocol.Internal.ErrorDescription tmp_value_330 = Read(value_328, source);
					ProtoReader.EndSubItem(st_329, source);
					Catapult.Protocol.Internal.ErrorDescription value_331 = tmp_value_330;
					if (value_331 != null) {
						obj.Error = value_331;
					}
					break;
				default:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> tmp_target_332 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>));
						ProtoReader.NoteObject(tmp_target_332, source);
						obj = tmp_target_332;
					}
					source.SkipField();
					break;
			}
		}
		if (obj == null) {
			Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand> tmp_target_333 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>));
			ProtoReader.NoteObject(tmp_target_333, source);
			obj = tmp_target_333;
		}
		return obj;
	}
	#endregion

	#region Write method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>
	/// <summary>
	/// Writes the wrapper for `PurchaseIapRegionPrice` with the same two optional, length-delimited
	/// fields. `obj` itself must not be null.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice> obj, ProtoWriter dest) {
		FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice value_144 = obj.Body;
		if (value_144 != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token_145 = ProtoWriter.StartSubItem(value_144, dest);
			Write(value_144, dest);
			ProtoWriter.EndSubItem(token_145, dest);
		}
		Catapult.Protocol.Internal.ErrorDescription value_146 = obj.Error;
		if (value_146 != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token_147 = ProtoWriter.StartSubItem(value_146, dest);
			Write(value_146, dest);
			ProtoWriter.EndSubItem(token_147, dest);
		}
	}
	#endregion

	#region Read method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>
	/// <summary>
	/// Reads the `PurchaseIapRegionPrice` wrapper. The instance is created on the first field of
	/// any kind, nested values are merged into existing ones, and a non-null wrapper is always
	/// returned.
	/// </summary>
	private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice> obj, ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice> tmp_target = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>));
						ProtoReader.NoteObject(tmp_target, source);
						obj = tmp_target;
					}
					FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice value_148 = obj.Body;
					SubItemToken st_149 = ProtoReader.StartSubItem(source);
					FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice tmp_value = Read(value_148, source);
					ProtoReader.EndSubItem(st_149, source);
					FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice value_150 = tmp_value;
					if (value_150 != null) {
						obj.Body = value_150;
					}
					break;
				case 2:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice> tmp_target_151 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>));
						ProtoReader.NoteObject(tmp_target_151, source);
						obj = tmp_target_151;
					}
					Catapult.Protocol.Internal.ErrorDescription value_152 = obj.Error;
					SubItemToken st_153 = ProtoReader.StartSubItem(source);
					// The current `Error` is passed in so repeated field 2 data is merged into one
					// `ErrorDescription` rather than replacing it.
					Catapult.Protocol.Internal.ErrorDescription tmp_value_154 = Read(value_152, source);
					ProtoReader.EndSubItem(st_153, source);
					Catapult.Protocol.Internal.ErrorDescription value_155 = tmp_value_154;
					if (value_155 != null) {
						obj.Error = value_155;
					}
					break;
				default:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice> tmp_target_156 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>));
						ProtoReader.NoteObject(tmp_target_156, source);
						obj = tmp_target_156;
					}
					source.SkipField();
					break;
			}
		}
		if (obj == null) {
			Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice> tmp_target_157 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>));
			ProtoReader.NoteObject(tmp_target_157, source);
			obj = tmp_target_157;
		}
		return obj;
	}
	#endregion

	#region Write method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>
	/// <summary>
	/// Writes the wrapper for `PurchaseSymphonyBundleCommand`. Field 1 comes before field 2, and
	/// each is emitted only when its property is non-null.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand> obj, ProtoWriter dest) {
		FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand value_416 = obj.Body;
		if (value_416 != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token_417 = ProtoWriter.StartSubItem(value_416, dest);
			Write(value_416, dest);
			ProtoWriter.EndSubItem(token_417, dest);
		}
		Catapult.Protocol.Internal.ErrorDescription value_418 = obj.Error;
		if (value_418 != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token_419 = ProtoWriter.StartSubItem(value_418, dest);
			Write(value_418, dest);
			ProtoWriter.EndSubItem(token_419, dest);
		}
	}
	#endregion

	#region Read method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>
	/// <summary>
	/// Reads the `PurchaseSymphonyBundleCommand` wrapper using the same field 1 and field 2 merge
	/// rules and the same skip-unknown handling as the other readers here.
	/// </summary>
	private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand> obj, ProtoReader source) {
		int field;
		while ((field = source.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand> tmp_target = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>));
						ProtoReader.NoteObject(tmp_target, source);
						obj = tmp_target;
					}
					FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand value_420 = obj.Body;
					SubItemToken st_421 = ProtoReader.StartSubItem(source);
					FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand tmp_value = Read(value_420, source);
					ProtoReader.EndSubItem(st_421, source);
					FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand value_422 = tmp_value;
					if (value_422 != null) {
						obj.Body = value_422;
					}
					break;
				case 2:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand> tmp_target_423 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>));
						ProtoReader.NoteObject(tmp_target_423, source);
						obj = tmp_target_423;
					}
					Catapult.Protocol.Internal.ErrorDescription value_424 = obj.Error;
					SubItemToken st_425 = ProtoReader.StartSubItem(source);
					Catapult.Protocol.Internal.ErrorDescription tmp_value_426 = Read(value_424, source);
					ProtoReader.EndSubItem(st_425, source);
					Catapult.Protocol.Internal.ErrorDescription value_427 = tmp_value_426;
					if (value_427 != null) {
						obj.Error = value_427;
					}
					break;
				default:
					if (obj == null) {
						Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand> tmp_target_428 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>));
						ProtoReader.NoteObject(tmp_target_428, source);
						obj = tmp_target_428;
					}
					// Unknown fields are stepped over without being stored, so writing this
					// wrapper again emits only `Body` and `Error`.
					source.SkipField();
					break;
			}
		}
		if (obj == null) {
			Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand> tmp_target_429 = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>));
			ProtoReader.NoteObject(tmp_target_429, source);
			obj = tmp_target_429;
		}
		return obj;
	}
	#endregion

	#region Write method for Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>
	/// <summary>
	/// Writes a `Result` whose `Body` is a `SteamPaymentOption`. As with the `PsnPaymentOption`
	/// writer, the body goes through the `PaymentOption` overload.
	/// </summary>
	private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption> obj, ProtoWriter dest) {
		FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption value_934 = obj.Body;
		if (value_934 != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token_935 = ProtoWriter.StartSubItem(value_934, dest);
			// The cast to the base type picks the `PaymentOption` `Write` overload, so the Steam
			// body is framed and encoded by the code shared with the other payment options.
			Write(
			((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)value_934), dest);
			ProtoWriter.EndSubItem(token_935, dest);
		}
		// The error part does not depend on the body: it is written whenever `Error` is non-null,
		// even if `Body` was also written.
		Catapult.Protocol.Internal.ErrorDescription value_936 = obj.Error;
		if (value_936 != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token_937 = ProtoWriter.StartSubItem(value_936, dest);
			Write(value_936, dest);
			ProtoWriter.EndSubItem(token_937, dest);
		}
	}
	#endregion

}
