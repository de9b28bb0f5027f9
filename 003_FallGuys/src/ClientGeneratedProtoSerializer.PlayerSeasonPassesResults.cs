/*
 * Converts Catapult.Protocol.Result wrappers, one per payload type from the seasons, season-pass
 * and rewards protocols, to and from the protobuf wire format through protobuf-net's ProtoWriter
 * and ProtoReader. Each Result is encoded as two optional length-delimited sub-messages: field 1
 * carries Body and field 2 carries Error. The Write methods emit Body before Error and leave out
 * null members. The Read methods accept the fields in any order, merge each into the value already
 * present, skip unknown fields and return a Result even for empty input. Payloads and
 * ErrorDescription are handed to the Write and Read overloads of this partial class that match
 * their static type.
 */
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Reads one Result&lt;UnlockedRewardDto&gt; from the reader's current message, merging into
	/// obj when the caller passes one. Reading stops only when ReadFieldHeader reports no further
	/// field, which happens at the end of the enclosing sub-item or stream, so exactly the fields
	/// of this message are consumed.
	/// </summary>
	static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto> obj, global::ProtoBuf.ProtoReader reader)
	{
		int field;
		// A header value of 0 or less ends the message. Each header read here is followed by
		// exactly one consume of its value below, which keeps the reader aligned on the next
		// header.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			// The token records the reader's state for one nested sub-message and must be passed
			// back to EndSubItem for that same sub-message.
			global::ProtoBuf.SubItemToken token_;
			// Dispatch on field number. A tag byte of 0x0A ((1 << 3) | 2) gives field 1 and goes
			// to the Body branch further down. 0x12 ((2 << 3) | 2) gives field 2, the Error
			// branch. Any other number is skipped.
			if (field != 1)
			{
				if (field != 2)
				{
					// The instance is created even for a field that is about to be skipped. A
					// message made only of unrecognised fields therefore still produces a Result,
					// not null.
					if (obj == null)
					{
						// The instance is built without running a constructor, so Body and Error
						// start at their default values until a field sets them.
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>));
						// The new instance is registered with the reader before any nested Read
						// runs. This keeps the reader's object tracking in the order the objects
						// appear in the stream.
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					// SkipField consumes the value according to the wire type in the header just
					// read. Without this call the value's bytes would be parsed as the next field
					// header.
					reader.SkipField();
				}
				else
				{
					if (obj == null)
					{
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>));
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					// The current Error is passed into the nested Read, so a second field 2 in the
					// same message is merged into the existing ErrorDescription rather than
					// starting a new one.
					Catapult.Protocol.Internal.ErrorDescription value_ = obj.Error;
					// StartSubItem reads the length prefix and limits the reader to that many
					// bytes. The nested Read therefore ends at the sub-message boundary, not at
					// the end of the outer message.
					token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Protocol.Internal.ErrorDescription value__ = Read(value_, reader);
					// EndSubItem restores the outer limit. It must run with the token from the
					// matching StartSubItem before the next header of this message is read.
					global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
					Catapult.Protocol.Internal.ErrorDescription oldValue_ = value__;
					// Only a non-null result replaces the member, so a null return leaves any
					// Error already held by obj as it was.
					if (oldValue_ != null)
					{
						obj.Error = oldValue_;
					}
				}
			}
			else
			{
				if (obj == null)
				{
					Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>));
					global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
					obj = result_;
				}
				// Body follows the same merge rule as Error. With two field 1 entries, the first
				// builds Body through Read(null, …) and the second passes that Body back in so its
				// fields are added to it.
				FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto value_ = obj.Body;
				token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto value__ = Read(value_, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
				FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto oldValue_ = value__;
				if (oldValue_ != null)
				{
					obj.Body = oldValue_;
				}
			}
		}
		// Handles input with no fields at all, such as a zero-length sub-message. The loop never
		// runs and obj is still null, so a fresh Result with both members unset is registered and
		// returned.
		if (obj == null)
		{
			Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>));
			global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
			return result_;
		}
		// When the caller supplied obj, the same reference comes back carrying the merged fields.
		return obj;
	}

	/// <summary>
	/// Writes a Result&lt;GetSeasonPassesQuery&gt; as its field list only, with no outer length.
	/// The caller's StartSubItem supplies the length. obj itself is dereferenced at once, so it
	/// must not be null.
	/// </summary>
	static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery> obj, global::ProtoBuf.ProtoWriter writer)
	{
		FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery value_ = obj.Body;
		global::ProtoBuf.SubItemToken token_;
		// A null Body produces no bytes at all. A reader then sees the field as absent and keeps
		// Body at its default.
		if (value_ != null)
		{
			// Field 1 with WireType.String is the single tag byte 0x0A, followed by the length
			// prefix that StartSubItem arranges.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			// StartSubItem and EndSubItem bracket the nested Write so the writer can put the
			// payload's byte length in front of it. For a payload that encodes to 5 bytes the
			// output is 0x0A 0x05 and then those 5 bytes.
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value_, writer);
			Write(value_, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
		// Error is written whether or not Body was. When both are present the output is Body's
		// 0x0A block followed by Error's 0x12 block, and Read restores both.
		Catapult.Protocol.Internal.ErrorDescription value__ = obj.Error;
		if (value__ != null)
		{
			// Field 2 with WireType.String is the tag byte 0x12.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value__, writer);
			Write(value__, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
	}

	/// <summary>
	/// Reads a Result&lt;GetSeasonPassesQuery&gt; using the same field rules as the
	/// UnlockedRewardDto reader. Field order on the wire does not matter: 0x12 … then 0x0A … gives
	/// the same object as Body first.
	/// </summary>
	static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery> obj, global::ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			global::ProtoBuf.SubItemToken token_;
			if (field != 1)
			{
				if (field != 2)
				{
					if (obj == null)
					{
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>));
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					// An unknown field, for example field 3, is consumed and dropped, and its data
					// does not reach Body or Error.
					reader.SkipField();
				}
				else
				{
					if (obj == null)
					{
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>));
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					// Reading obj.Error just after the lazy creation yields null the first time,
					// so the nested Read starts from nothing. Later field 2 entries pass the value
					// built earlier.
					Catapult.Protocol.Internal.ErrorDescription value_ = obj.Error;
					token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Protocol.Internal.ErrorDescription value__ = Read(value_, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
					Catapult.Protocol.Internal.ErrorDescription oldValue_ = value__;
					if (oldValue_ != null)
					{
						obj.Error = oldValue_;
					}
				}
			}
			else
			{
				if (obj == null)
				{
					Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>));
					global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
					obj = result_;
				}
				// The existing Body is handed in so repeated field 1 entries accumulate in one
				// GetSeasonPassesQuery.
				FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery value_ = obj.Body;
				token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery value__ = Read(value_, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
				FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery oldValue_ = value__;
				if (oldValue_ != null)
				{
					obj.Body = oldValue_;
				}
			}
		}
		// Reached only when the stream held no fields for this message. Every branch inside the
		// loop creates obj before using it.
		if (obj == null)
		{
			Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>));
			global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
			return result_;
		}
		return obj;
	}

	/// <summary>
	/// Writes a Result&lt;GrantDisabledSeasonPassesCommand&gt;. With both members null nothing is
	/// written, and reading those zero bytes back gives an empty Result.
	/// </summary>
	static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand> obj, global::ProtoBuf.ProtoWriter writer)
	{
		FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand value_ = obj.Body;
		global::ProtoBuf.SubItemToken token_;
		// The null test is the only condition on writing Body. An empty but non-null command is
		// still written as 0x0A 0x00.
		if (value_ != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value_, writer);
			Write(value_, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
		// Error is read from obj independently of Body, so the two members never affect each
		// other's encoding.
		Catapult.Protocol.Internal.ErrorDescription value__ = obj.Error;
		if (value__ != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value__, writer);
			Write(value__, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
	}

	/// <summary>
	/// Reads a Result&lt;GrantDisabledSeasonPassesCommand&gt;, merging into obj when it is
	/// supplied. If no fields arrive, a new empty instance is returned instead of null.
	/// </summary>
	static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand> obj, global::ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			global::ProtoBuf.SubItemToken token_;
			if (field != 1)
			{
				if (field != 2)
				{
					if (obj == null)
					{
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					// Skipping keeps the loop aligned even when a message carries more fields than
					// this reader knows.
					reader.SkipField();
				}
				else
				{
					if (obj == null)
					{
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					// The same merge rule as Body applies to Error: fields from a later field 2
					// entry are added to the ErrorDescription read earlier.
					Catapult.Protocol.Internal.ErrorDescription value_ = obj.Error;
					token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Protocol.Internal.ErrorDescription value__ = Read(value_, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
					Catapult.Protocol.Internal.ErrorDescription oldValue_ = value__;
					if (oldValue_ != null)
					{
						obj.Error = oldValue_;
					}
				}
			}
			else
			{
				if (obj == null)
				{
					Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>));
					global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
					obj = result_;
				}
				FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand value_ = obj.Body;
				token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				// The nested Read is chosen by the static type GrantDisabledSeasonPassesCommand.
				// It reads only up to the limit set by StartSubItem just before it.
				FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand value__ = Read(value_, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
				FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand oldValue_ = value__;
				if (oldValue_ != null)
				{
					obj.Body = oldValue_;
				}
			}
		}
		if (obj == null)
		{
			Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>));
			global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
			return result_;
		}
		return obj;
	}

	/// <summary>
	/// Writes a Result&lt;SeasonPassesDto&gt;. Body goes before Error, matching the order in which
	/// the other Write methods here emit them.
	/// </summary>
	static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto> obj, global::ProtoBuf.ProtoWriter writer)
	{
		FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto value_ = obj.Body;
		global::ProtoBuf.SubItemToken token_;
		if (value_ != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value_, writer);
			// The payload's own fields go between StartSubItem and EndSubItem. Writing anything
			// else between them would change the recorded length.
			Write(value_, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
		Catapult.Protocol.Internal.ErrorDescription value__ = obj.Error;
		if (value__ != null)
		{
			// The 0x12 header for Error is written only after Body's sub-item has been closed, so
			// the two sub-items never nest.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value__, writer);
			Write(value__, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
	}

	/// <summary>
	/// Reads a Result&lt;SeasonPassesDto&gt;. Because members are merged, reading into a non-null
	/// obj that already holds a Body keeps that Body's fields unless the stream sets them again.
	/// </summary>
	static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto> obj, global::ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			global::ProtoBuf.SubItemToken token_;
			if (field != 1)
			{
				if (field != 2)
				{
					if (obj == null)
					{
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>));
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					// The field is consumed here even though obj was only just created for it.
					reader.SkipField();
				}
				else
				{
					if (obj == null)
					{
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>));
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					Catapult.Protocol.Internal.ErrorDescription value_ = obj.Error;
					token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Protocol.Internal.ErrorDescription value__ = Read(value_, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
					Catapult.Protocol.Internal.ErrorDescription oldValue_ = value__;
					if (oldValue_ != null)
					{
						// The assignment runs after EndSubItem, so obj only receives an
						// ErrorDescription whose sub-message was fully consumed.
						obj.Error = oldValue_;
					}
				}
			}
			else
			{
				if (obj == null)
				{
					Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>));
					global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
					obj = result_;
				}
				FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto value_ = obj.Body;
				token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				// Existing Body contents act as the starting point. Passing null would discard
				// them in favour of a newly built SeasonPassesDto.
				FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto value__ = Read(value_, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
				FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto oldValue_ = value__;
				if (oldValue_ != null)
				{
					obj.Body = oldValue_;
				}
			}
		}
		// The newly created instance is registered with NoteObject here as well, so empty messages
		// are tracked the same way as non-empty ones.
		if (obj == null)
		{
			Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>));
			global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
			return result_;
		}
		return obj;
	}

	/// <summary>
	/// Writes a Result&lt;BulkClaimRewardsCommand&gt;. A Result holding only an Error encodes as
	/// 0x12, the Error's length, then its bytes, with no field 1.
	/// </summary>
	static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand> obj, global::ProtoBuf.ProtoWriter writer)
	{
		FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand value_ = obj.Body;
		global::ProtoBuf.SubItemToken token_;
		if (value_ != null)
		{
			// Writing the field header before StartSubItem is the required order, because the
			// header must come before the length prefix.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value_, writer);
			Write(value_, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
		Catapult.Protocol.Internal.ErrorDescription value__ = obj.Error;
		if (value__ != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value__, writer);
			// ErrorDescription is encoded by its own Write overload. The surrounding
			// StartSubItem/EndSubItem adds only its length.
			Write(value__, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
	}

	/// <summary>
	/// Reads a Result&lt;BulkClaimRewardsCommand&gt;. The loop ends when ReadFieldHeader returns 0
	/// at the sub-item limit or the end of the stream.
	/// </summary>
	static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand> obj, global::ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			global::ProtoBuf.SubItemToken token_;
			if (field != 1)
			{
				if (field != 2)
				{
					if (obj == null)
					{
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					// Unknown fields are dropped after obj exists, so an input made only of
					// unknown fields still returns a non-null Result.
					reader.SkipField();
				}
				else
				{
					if (obj == null)
					{
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					Catapult.Protocol.Internal.ErrorDescription value_ = obj.Error;
					token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Protocol.Internal.ErrorDescription value__ = Read(value_, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
					Catapult.Protocol.Internal.ErrorDescription oldValue_ = value__;
					if (oldValue_ != null)
					{
						// A non-null nested result always replaces obj.Error, even if the nested
						// Read returned a different instance from the one passed in.
						obj.Error = oldValue_;
					}
				}
			}
			else
			{
				if (obj == null)
				{
					Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>));
					global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
					obj = result_;
				}
				FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand value_ = obj.Body;
				token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand value__ = Read(value_, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
				FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand oldValue_ = value__;
				if (oldValue_ != null)
				{
					// The Body is stored only after its sub-item has been closed, matching the
					// Error branch.
					obj.Body = oldValue_;
				}
			}
		}
		if (obj == null)
		{
			Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>));
			global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
			return result_;
		}
		return obj;
	}

	/// <summary>
	/// Writes a Result&lt;BulkRewardClaimResult&gt;. Because null members are omitted, a reader
	/// sees only the members that were set.
	/// </summary>
	static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult> obj, global::ProtoBuf.ProtoWriter writer)
	{
		FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult value_ = obj.Body;
		global::ProtoBuf.SubItemToken token_;
		// Only Body is checked here. When Body is null, nothing is written for field 1 and Error
		// may still follow.
		if (value_ != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value_, writer);
			Write(value_, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
		Catapult.Protocol.Internal.ErrorDescription value__ = obj.Error;
		if (value__ != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value__, writer);
			// The Error is written as its own length-delimited block, placed after Body's block in
			// the output.
			Write(value__, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
	}

	/// <summary>
	/// Reads a Result&lt;BulkRewardClaimResult&gt; with the same field 1 to Body and field 2 to
	/// Error mapping that the matching Write above produces, so a written Result reads back with
	/// the same members set.
	/// </summary>
	static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult> obj, global::ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			global::ProtoBuf.SubItemToken token_;
			if (field != 1)
			{
				if (field != 2)
				{
					if (obj == null)
					{
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>));
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					// This is the only branch for field numbers other than 1 and 2, and it
					// consumes their values without storing them.
					reader.SkipField();
				}
				else
				{
					if (obj == null)
					{
						Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>));
						global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
						obj = result_;
					}
					Catapult.Protocol.Internal.ErrorDescription value_ = obj.Error;
					token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					// The nested ErrorDescription Read is bounded by the limit set on the previous
					// line and must not read past it.
					Catapult.Protocol.Internal.ErrorDescription value__ = Read(value_, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
					Catapult.Protocol.Internal.ErrorDescription oldValue_ = value__;
					if (oldValue_ != null)
					{
						obj.Error = oldValue_;
					}
				}
			}
			else
			{
				if (obj == null)
				{
					Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>));
					global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
					obj = result_;
				}
				FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult value_ = obj.Body;
				token_ = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				// Repeated Body entries merge here in the order they appear in the stream.
				FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult value__ = Read(value_, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token_, reader);
				FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult oldValue_ = value__;
				if (oldValue_ != null)
				{
					obj.Body = oldValue_;
				}
			}
		}
		// An empty stream gives an empty Result whose Body and Error are both unset.
		if (obj == null)
		{
			Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult> result_ = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>));
			global::ProtoBuf.ProtoReader.NoteObject(result_, reader);
			return result_;
		}
		return obj;
	}

	/// <summary>
	/// Writes a Result&lt;ClaimedRewardsDto&gt;. Body is written as field 1 and Error as field 2,
	/// and either is left out when null.
	/// </summary>
	static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto> obj, global::ProtoBuf.ProtoWriter writer)
	{
		FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto value_ = obj.Body;
		global::ProtoBuf.SubItemToken token_;
		if (value_ != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value_, writer);
			// The ClaimedRewardsDto payload is encoded by its own Write overload inside the
			// length-delimited block opened on the line above.
			Write(value_, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
		Catapult.Protocol.Internal.ErrorDescription value__ = obj.Error;
		if (value__ != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
			token_ = global::ProtoBuf.ProtoWriter.StartSubItem(value__, writer);
			// The Error block closes with EndSubItem, which finishes this Result's output. No
			// terminator follows, because the enclosing length marks where the message ends.
			Write(value__, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token_, writer);
		}
	}
}
