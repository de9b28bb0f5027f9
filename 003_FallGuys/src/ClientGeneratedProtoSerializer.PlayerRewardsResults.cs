/*
 * Converts the reward-related Result wrappers to and from protobuf wire format, as part of a
 * TypeModel that hands each wrapper its own static Read and Write overload. Each wrapper has two
 * optional sub-messages, Body as field 1 and Error as field 2, and each is handed to the matching
 * overload for the inner type between a StartSubItem and EndSubItem pair. Write emits only the
 * fields that are non-null, so a wrapper holding just an error comes out as field 2 alone. Read
 * loops over field headers, creates the wrapper on first need, merges into whatever Body or Error
 * it already has, and skips unknown fields. Every Read shown returns a non-null wrapper, even for
 * an empty message.
 */
using Catapult.Modules.Items.Protocol;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.Services.Login.Protocol.Client;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Gateway.Protocol.Client;
using FallGuys.Match.Protocol.Client;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Store.Protocol.Client;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Runtime.CompilerServices;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Builds or fills a Result of ClaimedRewardsDto from the reader's current message. A null
	/// value means no instance exists yet; a non-null one is filled in place, and the same
	/// reference is returned.
	/// </summary>
	private static Result<ClaimedRewardsDto> Read(Result<ClaimedRewardsDto> value, ProtoReader reader)
	{
		int field;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop. Any positive number is a field number to dispatch on.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (value == null)
				{
					// The wrapper is created only when the first field arrives, and without
					// running a constructor, so Body and Error start as their type defaults rather
					// than any values a constructor might set.
					Result<ClaimedRewardsDto> result = (Result<ClaimedRewardsDto>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimedRewardsDto>));
					// Registers the new wrapper with the reader right after creation and before
					// any child is read, so reference-tracked data later in the stream can point
					// back to it.
					ProtoReader.NoteObject(result, reader);
					value = result;
				}
				// The existing Body is passed down, so a second occurrence of field 1 merges into
				// the first body instead of replacing it.
				ClaimedRewardsDto body = value.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				ClaimedRewardsDto claimedRewardsDto = ClientGeneratedProtoSerializer.Read(body, reader);
				// EndSubItem must pair with the StartSubItem above; it checks that the inner Read
				// stopped at the sub-message boundary and restores the outer message's limits.
				ProtoReader.EndSubItem(token, reader);
				ClaimedRewardsDto claimedRewardsDto2 = claimedRewardsDto;
				// The body is assigned only when the inner Read returns an object, so a present
				// field never clears a Body that is already set.
				if (claimedRewardsDto2 != null)
				{
					value.Body = claimedRewardsDto2;
				}
			}
			else if (field == 2)
			{
				if (value == null)
				{
					Result<ClaimedRewardsDto> result2 = (Result<ClaimedRewardsDto>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimedRewardsDto>));
					ProtoReader.NoteObject(result2, reader);
					value = result2;
				}
				// Field 2 follows the same merge rule as field 1: any existing Error is handed to
				// the ErrorDescription reader and updated in place.
				ErrorDescription error = value.Error;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
				ProtoReader.EndSubItem(token, reader);
				ErrorDescription errorDescription2 = errorDescription;
				if (errorDescription2 != null)
				{
					value.Error = errorDescription2;
				}
			}
			else
			{
				// Unknown field numbers still force the wrapper into existence before the field is
				// skipped, so a message made only of unknown fields yields an empty wrapper rather
				// than null.
				if (value == null)
				{
					Result<ClaimedRewardsDto> result3 = (Result<ClaimedRewardsDto>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimedRewardsDto>));
					ProtoReader.NoteObject(result3, reader);
					value = result3;
				}
				reader.SkipField();
			}
		}
		// Reached when the message had no fields at all, such as a zero-length sub-message; this
		// guarantees callers never get null back.
		if (value == null)
		{
			Result<ClaimedRewardsDto> result4 = (Result<ClaimedRewardsDto>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimedRewardsDto>));
			ProtoReader.NoteObject(result4, reader);
			value = result4;
		}
		return value;
	}

	/// <summary>
	/// Writes a Result of ClaimRewardCommand as up to two length-delimited fields. Field 1 with
	/// wire type String gives tag byte (1&lt;&lt;3)|2 = 10, and field 2 gives (2&lt;&lt;3)|2 = 18.
	/// </summary>
	private static void Write(Result<ClaimRewardCommand> value, ProtoWriter writer)
	{
		ClaimRewardCommand body = value.Body;
		if (body != null)
		{
			// The header is written only for a non-null body, so a null Body produces no bytes at
			// all, and Read then leaves Body at its default.
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			// StartSubItem receives the body object itself, and EndSubItem then completes the
			// length prefix once the nested Write has produced the body's bytes.
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			ClientGeneratedProtoSerializer.Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		// Error is written independently of Body, so a wrapper holding both emits field 1 then
		// field 2, and one holding neither emits nothing.
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(error, writer);
			ClientGeneratedProtoSerializer.Write(error, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Reads a Result of ClaimRewardCommand with the same lazy creation and merge rules as the
	/// ClaimedRewardsDto reader above.
	/// </summary>
	private static Result<ClaimRewardCommand> Read(Result<ClaimRewardCommand> value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (value == null)
				{
					Result<ClaimRewardCommand> result = (Result<ClaimRewardCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimRewardCommand>));
					ProtoReader.NoteObject(result, reader);
					value = result;
				}
				ClaimRewardCommand body = value.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				// The ClaimRewardCommand overload reads only up to the sub-item limit set by
				// StartSubItem, so it cannot consume the wrapper's following fields.
				ClaimRewardCommand claimRewardCommand = ClientGeneratedProtoSerializer.Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				ClaimRewardCommand claimRewardCommand2 = claimRewardCommand;
				if (claimRewardCommand2 != null)
				{
					value.Body = claimRewardCommand2;
				}
			}
			else if (field == 2)
			{
				if (value == null)
				{
					Result<ClaimRewardCommand> result2 = (Result<ClaimRewardCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimRewardCommand>));
					ProtoReader.NoteObject(result2, reader);
					value = result2;
				}
				ErrorDescription error = value.Error;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
				ProtoReader.EndSubItem(token, reader);
				ErrorDescription errorDescription2 = errorDescription;
				if (errorDescription2 != null)
				{
					value.Error = errorDescription2;
				}
			}
			else
			{
				if (value == null)
				{
					Result<ClaimRewardCommand> result3 = (Result<ClaimRewardCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimRewardCommand>));
					ProtoReader.NoteObject(result3, reader);
					value = result3;
				}
				// SkipField uses the wire type from the last header to step over the value, which
				// keeps the reader aligned for the next field.
				reader.SkipField();
			}
		}
		// An empty payload still produces a registered, uninitialized wrapper, just as in every
		// other Read here.
		if (value == null)
		{
			Result<ClaimRewardCommand> result4 = (Result<ClaimRewardCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimRewardCommand>));
			ProtoReader.NoteObject(result4, reader);
			value = result4;
		}
		return value;
	}

	/// <summary>
	/// Writes a Result of ClaimRewardsCommand; this is the counterpart of the Read that follows,
	/// using the same field numbers 1 and 2.
	/// </summary>
	private static void Write(Result<ClaimRewardsCommand> value, ProtoWriter writer)
	{
		ClaimRewardsCommand body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			ClientGeneratedProtoSerializer.Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(error, writer);
			ClientGeneratedProtoSerializer.Write(error, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Reads a Result of ClaimRewardsCommand; Body is field 1 and Error is field 2, matching the
	/// Write above.
	/// </summary>
	private static Result<ClaimRewardsCommand> Read(Result<ClaimRewardsCommand> value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (value == null)
				{
					Result<ClaimRewardsCommand> result = (Result<ClaimRewardsCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimRewardsCommand>));
					ProtoReader.NoteObject(result, reader);
					value = result;
				}
				ClaimRewardsCommand body = value.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				// Passing the current Body lets the inner reader update an existing
				// ClaimRewardsCommand in place; a null body there is left for that reader to
				// create.
				ClaimRewardsCommand claimRewardsCommand = ClientGeneratedProtoSerializer.Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				ClaimRewardsCommand claimRewardsCommand2 = claimRewardsCommand;
				if (claimRewardsCommand2 != null)
				{
					value.Body = claimRewardsCommand2;
				}
			}
			else if (field == 2)
			{
				if (value == null)
				{
					Result<ClaimRewardsCommand> result2 = (Result<ClaimRewardsCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimRewardsCommand>));
					ProtoReader.NoteObject(result2, reader);
					value = result2;
				}
				ErrorDescription error = value.Error;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
				ProtoReader.EndSubItem(token, reader);
				ErrorDescription errorDescription2 = errorDescription;
				if (errorDescription2 != null)
				{
					value.Error = errorDescription2;
				}
			}
			else
			{
				if (value == null)
				{
					Result<ClaimRewardsCommand> result3 = (Result<ClaimRewardsCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimRewardsCommand>));
					ProtoReader.NoteObject(result3, reader);
					value = result3;
				}
				// Unknown fields are dropped rather than kept, so rewriting a read wrapper emits
				// only Body and Error.
				reader.SkipField();
			}
		}
		if (value == null)
		{
			Result<ClaimRewardsCommand> result4 = (Result<ClaimRewardsCommand>)BclHelpers.GetUninitializedObject(typeof(Result<ClaimRewardsCommand>));
			ProtoReader.NoteObject(result4, reader);
			value = result4;
		}
		return value;
	}

	/// <summary>
	/// Writes a Result of GetUnclaimedRewardsQuery. A wrapper with Body null and Error set encodes
	/// as a single field-2 sub-message, starting with tag byte 18.
	/// </summary>
	private static void Write(Result<GetUnclaimedRewardsQuery> value, ProtoWriter writer)
	{
		GetUnclaimedRewardsQuery body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			ClientGeneratedProtoSerializer.Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(error, writer);
			ClientGeneratedProtoSerializer.Write(error, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Reads a Result of GetUnclaimedRewardsQuery; fields may arrive in any order, and each
	/// occurrence is merged into the same wrapper.
	/// </summary>
	private static Result<GetUnclaimedRewardsQuery> Read(Result<GetUnclaimedRewardsQuery> value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (value == null)
				{
					Result<GetUnclaimedRewardsQuery> result = (Result<GetUnclaimedRewardsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetUnclaimedRewardsQuery>));
					ProtoReader.NoteObject(result, reader);
					value = result;
				}
				GetUnclaimedRewardsQuery body = value.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GetUnclaimedRewardsQuery getUnclaimedRewardsQuery = ClientGeneratedProtoSerializer.Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				GetUnclaimedRewardsQuery getUnclaimedRewardsQuery2 = getUnclaimedRewardsQuery;
				if (getUnclaimedRewardsQuery2 != null)
				{
					value.Body = getUnclaimedRewardsQuery2;
				}
			}
			else if (field == 2)
			{
				if (value == null)
				{
					Result<GetUnclaimedRewardsQuery> result2 = (Result<GetUnclaimedRewardsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetUnclaimedRewardsQuery>));
					ProtoReader.NoteObject(result2, reader);
					value = result2;
				}
				ErrorDescription error = value.Error;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
				ProtoReader.EndSubItem(token, reader);
				// A null result from the inner read keeps the previous Error instead of
				// overwriting it with null.
				ErrorDescription errorDescription2 = errorDescription;
				if (errorDescription2 != null)
				{
					value.Error = errorDescription2;
				}
			}
			else
			{
				if (value == null)
				{
					Result<GetUnclaimedRewardsQuery> result3 = (Result<GetUnclaimedRewardsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetUnclaimedRewardsQuery>));
					ProtoReader.NoteObject(result3, reader);
					value = result3;
				}
				// Skipping happens after the wrapper is created, so the wrapper exists and is
				// registered even if the skipped field is the only one in the message.
				reader.SkipField();
			}
		}
		if (value == null)
		{
			Result<GetUnclaimedRewardsQuery> result4 = (Result<GetUnclaimedRewardsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetUnclaimedRewardsQuery>));
			ProtoReader.NoteObject(result4, reader);
			value = result4;
		}
		return value;
	}

	/// <summary>
	/// Writes a Result of RewardClaimedDto; the nested RewardClaimedDto and ErrorDescription
	/// overloads write the inner fields, and this method only frames them.
	/// </summary>
	private static void Write(Result<RewardClaimedDto> value, ProtoWriter writer)
	{
		RewardClaimedDto body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			ClientGeneratedProtoSerializer.Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(error, writer);
			ClientGeneratedProtoSerializer.Write(error, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Reads a Result of RewardClaimedDto; its Body field number and wire framing match the Write
	/// above, so a written wrapper reads back with the same non-null members.
	/// </summary>
	private static Result<RewardClaimedDto> Read(Result<RewardClaimedDto> value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (value == null)
				{
					Result<RewardClaimedDto> result = (Result<RewardClaimedDto>)BclHelpers.GetUninitializedObject(typeof(Result<RewardClaimedDto>));
					ProtoReader.NoteObject(result, reader);
					value = result;
				}
				RewardClaimedDto body = value.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				RewardClaimedDto rewardClaimedDto = ClientGeneratedProtoSerializer.Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				RewardClaimedDto rewardClaimedDto2 = rewardClaimedDto;
				if (rewardClaimedDto2 != null)
				{
					value.Body = rewardClaimedDto2;
				}
			}
			else if (field == 2)
			{
				if (value == null)
				{
					Result<RewardClaimedDto> result2 = (Result<RewardClaimedDto>)BclHelpers.GetUninitializedObject(typeof(Result<RewardClaimedDto>));
					ProtoReader.NoteObject(result2, reader);
					value = result2;
				}
				ErrorDescription error = value.Error;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
				ProtoReader.EndSubItem(token, reader);
				ErrorDescription errorDescription2 = errorDescription;
				if (errorDescription2 != null)
				{
					value.Error = errorDescription2;
				}
			}
			else
			{
				if (value == null)
				{
					Result<RewardClaimedDto> result3 = (Result<RewardClaimedDto>)BclHelpers.GetUninitializedObject(typeof(Result<RewardClaimedDto>));
					ProtoReader.NoteObject(result3, reader);
					value = result3;
				}
				// Unrecognised fields are skipped, so a stream carrying field numbers other than 1
				// and 2 does not fail here.
				reader.SkipField();
			}
		}
		if (value == null)
		{
			Result<RewardClaimedDto> result4 = (Result<RewardClaimedDto>)BclHelpers.GetUninitializedObject(typeof(Result<RewardClaimedDto>));
			ProtoReader.NoteObject(result4, reader);
			value = result4;
		}
		return value;
	}

	/// <summary>
	/// Writes a Result of RewardDto as optional field 1 (body) and field 2 (error), both as nested
	/// length-delimited messages.
	/// </summary>
	private static void Write(Result<RewardDto> value, ProtoWriter writer)
	{
		RewardDto body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			ClientGeneratedProtoSerializer.Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(error, writer);
			ClientGeneratedProtoSerializer.Write(error, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Reads a Result of RewardDto; this is the same pattern of lazy creation, registration and
	/// merging as the other Read overloads.
	/// </summary>
	private static Result<RewardDto> Read(Result<RewardDto> value, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (value == null)
				{
					Result<RewardDto> result = (Result<RewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<RewardDto>));
					ProtoReader.NoteObject(result, reader);
					value = result;
				}
				RewardDto body = value.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				RewardDto rewardDto = ClientGeneratedProtoSerializer.Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				RewardDto rewardDto2 = rewardDto;
				if (rewardDto2 != null)
				{
					value.Body = rewardDto2;
				}
			}
			else if (field == 2)
			{
				if (value == null)
				{
					Result<RewardDto> result2 = (Result<RewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<RewardDto>));
					ProtoReader.NoteObject(result2, reader);
					value = result2;
				}
				ErrorDescription error = value.Error;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
				// Closing the sub-item before the null check means the reader is back at the
				// wrapper level whichever branch is taken.
				ProtoReader.EndSubItem(token, reader);
				ErrorDescription errorDescription2 = errorDescription;
				if (errorDescription2 != null)
				{
					value.Error = errorDescription2;
				}
			}
			else
			{
				if (value == null)
				{
					Result<RewardDto> result3 = (Result<RewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<RewardDto>));
					ProtoReader.NoteObject(result3, reader);
					value = result3;
				}
				reader.SkipField();
			}
		}
		if (value == null)
		{
			Result<RewardDto> result4 = (Result<RewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<RewardDto>));
			ProtoReader.NoteObject(result4, reader);
			value = result4;
		}
		return value;
	}

	/// <summary>
	/// Writes a Result of UnclaimedRewardsDto. As in each Write here, a null value itself is not
	/// checked, so callers must pass a wrapper instance.
	/// </summary>
	private static void Write(Result<UnclaimedRewardsDto> value, ProtoWriter writer)
	{
		UnclaimedRewardsDto body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			ClientGeneratedProtoSerializer.Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ErrorDescription error = value.Error;
		// Error is framed the same way as Body, so the wrapper's encoded size is the sum of the
		// two nested messages plus their tags and length prefixes.
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(error, writer);
			ClientGeneratedProtoSerializer.Write(error, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}
}
