/*
 * Converts Result wrappers around player tag, wallet, platform pocket, wallet query and symphony
 * reward payloads to and from the protobuf wire format, using static Read and Write overloads on
 * the shared TypeModel class. Every wrapper here has two optional length-delimited sub-messages:
 * Body as field 1 and Error as field 2. Each nested payload goes to whichever Read or Write
 * overload matches the member's declared type, so the methods recurse through overload resolution.
 * The Read methods fill in an existing instance or create one without running constructors,
 * register it with the reader, skip unknown fields and never return null. The Write methods emit
 * only non-null members, Body before Error, each wrapped in a StartSubItem and EndSubItem pair
 * that must stay balanced.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;
using System;

	/// <summary>
	/// ProtoBuf type model for serialization of protocol types.
	/// </summary>
	public sealed partial class ClientGeneratedProtoSerializer : TypeModel
	{
		/// <summary>Auto-generated method for deserializing wire-format data.</summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerTagDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerTagDto> existingValue, ProtoReader source)
		{
			// Holds the current field number. When ReadFieldHeader returns zero or less, the loop
			// ends; that happens at the end of the enclosing sub-item or stream.
			int field;
			while ((field = source.ReadFieldHeader()) > 0)
			{
				// Fields may arrive in any order and may repeat. A repeated field 1 is handed the
				// Body already read as its existing value, so the nested Read can build on it
				// instead of starting over.
				switch (field)
				{
					case 1:
					{
						// The instance is created lazily, only once a field is seen. A Result
						// passed in by the caller is filled in place and never swapped for a new
						// object.
						if (existingValue is null)
						{
							// GetUninitializedObject allocates without running any constructor or
							// field initializer, so Body and Error start at their zeroed defaults.
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerTagDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerTagDto>));
							// Registers the new object with the reader before any of its fields
							// are read, so the reader knows this instance while its contents are
							// still being decoded.
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						// StartSubItem reads the length prefix of field 1 and limits the reader to
						// that many bytes, so the nested Read stops at the sub-message's end. The
						// token must go to the matching EndSubItem, which restores the outer
						// limit.
						var tokenX = ProtoReader.StartSubItem(source);
						// Overload resolution picks the PlayerTagDto reader from the declared type
						// of Body. Passing the current Body lets that reader fill it in rather
						// than allocate anew.
						var fieldValue = Read(existingValue.Body, source);
						ProtoReader.EndSubItem(tokenX, source);

						// A null result leaves the existing Body untouched instead of clearing it.
						if (fieldValue is not null)
						{
							existingValue.Body = fieldValue;
						}
						break;
					}
					// Field 2 mirrors field 1 for Error. If both fields arrive, both members are
					// set, because nothing here requires that only one is present.
					case 2:
					{
						if (existingValue is null)
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerTagDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerTagDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						var tokenX = ProtoReader.StartSubItem(source);
						// Resolves to the reader for Error's declared type, inside the same length
						// limit set by StartSubItem above.
						var fieldValue_1 = Read(existingValue.Error, source);
						ProtoReader.EndSubItem(tokenX, source);

						if (fieldValue_1 is not null)
						{
							existingValue.Error = fieldValue_1;
						}
						break;
					}
					default:
					{
						// Unknown fields still force the instance to be created. A message holding
						// only unrecognised field numbers yields an empty Result, not null.
						if (existingValue is null) 
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerTagDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerTagDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						// SkipField discards the value according to its wire type, so field
						// numbers other than 1 and 2 are consumed without affecting Body or Error.
						source.SkipField();
						break;
					}
				}
			}

			// Reached when no field was read, for example a zero-length sub-item. The loop exits
			// on the first header, and this block supplies a Result whose members are still at
			// their zeroed defaults, so callers never receive null.
			if (existingValue is null)
			{
				var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerTagDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerTagDto>));
				ProtoReader.NoteObject(newValueViaReflection, source); 
				existingValue = newValueViaReflection;
			}

			return existingValue;
		}

		/// <summary>Auto-generated method for serializing wire-format data.</summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto> value, ProtoWriter dest)
		{
			// A null member produces no bytes at all. A Result with neither member set therefore
			// serialises as an empty message, which the matching Read turns back into a Result
			// with both members unset.
			if (value.Body is not null)
			{
				// Wire type String is length-delimited (wire type 2). Field 1 therefore encodes as
				// the tag byte (1 << 3) | 2 = 10, and field 2 below gives (2 << 3) | 2 = 18.
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				// StartSubItem opens a length-prefixed block for Body. EndSubItem with the same
				// token completes the prefix once the nested Write has emitted its bytes, so the
				// two calls must stay paired and in this order.
				var tokenX = ProtoWriter.StartSubItem(value.Body, dest);
				// Resolves to the Write overload for AdminPlayerWalletDto from Body's static type.
				Write(value.Body, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}

			// Error is written after Body, so field 1 precedes field 2 on the wire when both are
			// set. The Read methods do not depend on this order.
			if (value.Error is not null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				var tokenX = ProtoWriter.StartSubItem(value.Error, dest);
				Write(value.Error, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}
		}

		/// <summary>Auto-generated method for deserializing wire-format data.</summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto> existingValue, ProtoReader source)
		{
			int field;
			// The loop works as in the PlayerTagDto reader above: it handles headers until the
			// reader reports no more fields in the current scope.
			while ((field = source.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
					case 1:
					{
						// Creation waits for the first field, so a Result supplied by the caller
						// keeps its identity and any members the stream does not mention.
						if (existingValue is null)
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						// Entering the sub-item bounds the nested read to field 1's declared
						// length. If that length were not bounded, the AdminPlayerWalletDto reader
						// would read on into field 2.
						var tokenX = ProtoReader.StartSubItem(source);
						// The current Body is passed in so the AdminPlayerWalletDto reader can
						// fill it in place.
						var fieldValue = Read(existingValue.Body, source);
						ProtoReader.EndSubItem(tokenX, source);

						if (fieldValue is not null)
						{
							existingValue.Body = fieldValue;
						}
						break;
					}
					case 2:
					{
						if (existingValue is null)
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						var tokenX = ProtoReader.StartSubItem(source);
						// The Error payload is decoded by the overload for its declared type, with
						// the same bounding as Body.
						var fieldValue_1 = Read(existingValue.Error, source);
						ProtoReader.EndSubItem(tokenX, source);

						if (fieldValue_1 is not null)
						{
							existingValue.Error = fieldValue_1;
						}
						break;
					}
					default:
					{
						if (existingValue is null) 
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						// Any field number other than 1 or 2 is consumed and ignored here, after
						// the instance exists.
						source.SkipField();
						break;
					}
				}
			}

			// Example: a Result written with both members null arrives as a zero-length sub-item.
			// The loop runs zero times, and the Result is created here.
			if (existingValue is null)
			{
				var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>));
				ProtoReader.NoteObject(newValueViaReflection, source); 
				existingValue = newValueViaReflection;
			}

			return existingValue;
		}

		/// <summary>Auto-generated method for serializing wire-format data.</summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery> value, ProtoWriter dest)
		{
			// value is dereferenced directly, so callers must pass a non-null Result. Only its
			// members may be null.
			if (value.Body is not null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				// The token returned here ties this block to the EndSubItem below. Nesting another
				// sub-item inside must close before this one does.
				var tokenX = ProtoWriter.StartSubItem(value.Body, dest);
				// Dispatches to the GetWalletQuery writer from the static type of Body.
				Write(value.Body, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}

			if (value.Error is not null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				var tokenX = ProtoWriter.StartSubItem(value.Error, dest);
				// Error is serialised by the overload for its declared type, inside its own
				// length-prefixed block under field 2.
				Write(value.Error, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}
		}

		/// <summary>Auto-generated method for deserializing wire-format data.</summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery> existingValue, ProtoReader source)
		{
			int field;
			while ((field = source.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
					case 1:
					{
						// The instance is created only when the first field appears, so an
						// untouched caller value is returned as given if the stream is empty.
						if (existingValue is null)
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						var tokenX = ProtoReader.StartSubItem(source);
						// The current Body is passed in so the GetWalletQuery reader can fill in
						// what a caller or an earlier field 1 already set.
						var fieldValue = Read(existingValue.Body, source);
						ProtoReader.EndSubItem(tokenX, source);

						// The Body already held is kept when the nested reader yields null.
						if (fieldValue is not null)
						{
							existingValue.Body = fieldValue;
						}
						break;
					}
					case 2:
					{
						if (existingValue is null)
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						var tokenX = ProtoReader.StartSubItem(source);
						var fieldValue_1 = Read(existingValue.Error, source);
						ProtoReader.EndSubItem(tokenX, source);

						if (fieldValue_1 is not null)
						{
							existingValue.Error = fieldValue_1;
						}
						break;
					}
					default:
					{
						if (existingValue is null) 
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						// Unrecognised field numbers are skipped, so the GetWalletQuery Result
						// still decodes when extra fields are present.
						source.SkipField();
						break;
					}
				}
			}

			// This guarantees a non-null return even for an empty message with no caller-supplied
			// value.
			if (existingValue is null)
			{
				var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>));
				ProtoReader.NoteObject(newValueViaReflection, source); 
				existingValue = newValueViaReflection;
			}

			return existingValue;
		}

		/// <summary>Auto-generated method for serializing wire-format data.</summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto> value, ProtoWriter dest)
		{
			// Example: with only Error set, the output is byte 18, a length prefix, then the Error
			// bytes. Body contributes nothing.
			if (value.Body is not null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				var tokenX = ProtoWriter.StartSubItem(value.Body, dest);
				// Dispatches to the PlatformPocketDto writer from Body's static type.
				Write(value.Body, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}

			if (value.Error is not null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				var tokenX = ProtoWriter.StartSubItem(value.Error, dest);
				Write(value.Error, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}
		}

		/// <summary>Auto-generated method for deserializing wire-format data.</summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto> existingValue, ProtoReader source)
		{
			int field;
			// ReadFieldHeader also reports the wire type internally. SkipField and the nested
			// readers rely on it, so every header must be consumed by one of the branches below.
			while ((field = source.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
					case 1:
					{
						if (existingValue is null)
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						var tokenX = ProtoReader.StartSubItem(source);
						// PlatformPocketDto is decoded into the current Body, within the length of
						// field 1.
						var fieldValue = Read(existingValue.Body, source);
						ProtoReader.EndSubItem(tokenX, source);

						if (fieldValue is not null)
						{
							existingValue.Body = fieldValue;
						}
						break;
					}
					case 2:
					{
						if (existingValue is null)
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						var tokenX = ProtoReader.StartSubItem(source);
						// Error is read within field 2's length by the overload for its declared
						// type.
						var fieldValue_1 = Read(existingValue.Error, source);
						ProtoReader.EndSubItem(tokenX, source);

						if (fieldValue_1 is not null)
						{
							existingValue.Error = fieldValue_1;
						}
						break;
					}
					default:
					{
						if (existingValue is null) 
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						// Unknown fields are consumed by wire type so the loop stays aligned on
						// the next header.
						source.SkipField();
						break;
					}
				}
			}

			// Example: input of zero bytes skips the loop, and this block returns a fresh Result
			// with both members at their zeroed defaults.
			if (existingValue is null)
			{
				var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>));
				ProtoReader.NoteObject(newValueViaReflection, source); 
				existingValue = newValueViaReflection;
			}

			return existingValue;
		}

		/// <summary>Auto-generated method for serializing wire-format data.</summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto> value, ProtoWriter dest)
		{
			if (value.Body is not null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				var tokenX = ProtoWriter.StartSubItem(value.Body, dest);
				// Dispatches to the WalletDto writer. Its bytes become the length-prefixed payload
				// of field 1.
				Write(value.Body, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}

			if (value.Error is not null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				var tokenX = ProtoWriter.StartSubItem(value.Error, dest);
				Write(value.Error, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}
		}

		/// <summary>Auto-generated method for deserializing wire-format data.</summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto> existingValue, ProtoReader source)
		{
			int field;
			// The loop ends when the reader hits the sub-item boundary set by the caller, or the
			// end of input.
			while ((field = source.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
					case 1:
					{
						if (existingValue is null)
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						var tokenX = ProtoReader.StartSubItem(source);
						// The current Body is passed in so the WalletDto reader can fill it in
						// place.
						var fieldValue = Read(existingValue.Body, source);
						ProtoReader.EndSubItem(tokenX, source);

						// The null check keeps a Body already held when the nested reader yields
						// nothing.
						if (fieldValue is not null)
						{
							existingValue.Body = fieldValue;
						}
						break;
					}
					case 2:
					{
						if (existingValue is null)
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						var tokenX = ProtoReader.StartSubItem(source);
						// Error for the WalletDto Result is read by the overload for its declared
						// type.
						var fieldValue_1 = Read(existingValue.Error, source);
						ProtoReader.EndSubItem(tokenX, source);

						if (fieldValue_1 is not null)
						{
							existingValue.Error = fieldValue_1;
						}
						break;
					}
					default:
					{
						if (existingValue is null) 
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						// Extra field numbers are skipped without touching Body or Error.
						source.SkipField();
						break;
					}
				}
			}

			// An empty WalletDto Result still produces an instance here rather than null.
			if (existingValue is null)
			{
				var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto>));
				ProtoReader.NoteObject(newValueViaReflection, source); 
				existingValue = newValueViaReflection;
			}

			return existingValue;
		}

		/// <summary>Auto-generated method for deserializing wire-format data.</summary>
		static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto> existingValue, ProtoReader source)
		{
			int field;
			// The loop works as in the other Read overloads above, here for the
			// AdminPlayerSymphonyRewardsDto wrapper.
			while ((field = source.ReadFieldHeader()) > 0)
			{
				switch (field)
				{
					case 1:
					{
						if (existingValue is null)
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						var tokenX = ProtoReader.StartSubItem(source);
						// AdminPlayerSymphonyRewardsDto is decoded into the current Body, bounded
						// by field 1's length.
						var fieldValue = Read(existingValue.Body, source);
						ProtoReader.EndSubItem(tokenX, source);

						if (fieldValue is not null)
						{
							existingValue.Body = fieldValue;
						}
						break;
					}
					case 2:
					{
						if (existingValue is null)
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						var tokenX = ProtoReader.StartSubItem(source);
						// Error is decoded by the overload for its declared type, bounded by field
						// 2's length.
						var fieldValue_1 = Read(existingValue.Error, source);
						ProtoReader.EndSubItem(tokenX, source);

						if (fieldValue_1 is not null)
						{
							existingValue.Error = fieldValue_1;
						}
						break;
					}
					default:
					{
						if (existingValue is null) 
						{
							var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>));
							ProtoReader.NoteObject(newValueViaReflection, source);
							existingValue = newValueViaReflection;
						}
						// Field numbers other than 1 and 2 are consumed so the next header lines
						// up.
						source.SkipField();
						break;
					}
				}
			}

			// Returns a non-null Result even when the message carried no fields.
			if (existingValue is null)
			{
				var newValueViaReflection = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>));
				ProtoReader.NoteObject(newValueViaReflection, source); 
				existingValue = newValueViaReflection;
			}

			return existingValue;
		}

		/// <summary>Auto-generated method for serializing wire-format data.</summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto> value, ProtoWriter dest)
		{
			// This is the counterpart of the reader above. Field numbers 1 and 2 must match the
			// case labels there for a round trip to restore Body and Error.
			if (value.Body is not null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				var tokenX = ProtoWriter.StartSubItem(value.Body, dest);
				// Dispatches to the AdminPlayerSymphonyRewardsDto writer from Body's static type.
				Write(value.Body, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}

			if (value.Error is not null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				var tokenX = ProtoWriter.StartSubItem(value.Error, dest);
				Write(value.Error, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}
		}

		/// <summary>Auto-generated method for serializing wire-format data.</summary>
		static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto> value, ProtoWriter dest)
		{
			// Same layout as the other writers: Body goes under field 1 and Error under field 2,
			// and only non-null members are written.
			if (value.Body is not null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				var tokenX = ProtoWriter.StartSubItem(value.Body, dest);
				// Dispatches to the SymphonyConversionDto writer. EndSubItem then completes the
				// length prefix opened above.
				Write(value.Body, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}

			if (value.Error is not null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				var tokenX = ProtoWriter.StartSubItem(value.Error, dest);
				// Error is emitted last, inside its own length-prefixed block under field 2 (tag
				// byte 18).
				Write(value.Error, dest);
				ProtoWriter.EndSubItem(tokenX, dest);
			}
		}
	}
