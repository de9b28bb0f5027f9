/*
 * Reads and writes protobuf wire data for season-pass and reward types, and for the Message<T>
 * envelopes that carry them, as static overloads of one partial TypeModel class. Each envelope
 * stores its body as field 1, a length-prefixed sub-message. The envelope's Write and Read hand
 * off to the matching body overload between StartSubItem and EndSubItem. Every Read creates its
 * target lazily without running a constructor, registers it with the reader, merges into an
 * instance passed in, skips unknown fields, and returns an empty instance rather than null when no
 * fields arrive. Two body types carry no fields, and two carry a repeated string field 1 that Read
 * appends to the existing collection.
 */
using System;
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Player.Protocol.Client.SeasonPasses;
using FallGuys.Player.Protocol.Client.Seasons;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Fills an UnlockedRewardDto from string fields 1, 2 and 3. When the caller passes an existing
	/// obj, the result is a merge: fields on the wire overwrite, and absent ones keep their values.
	/// For example, input holding only field 3 changes RewardContentId and leaves RewardId and
	/// SeasonPassContentId as they were.
	/// </summary>
	private static UnlockedRewardDto Read(UnlockedRewardDto obj, ProtoReader reader)
	{
		int field;
		// ReadFieldHeader yields 0 at the end of the current message or sub-item, which ends the
		// loop. A positive value is the field number that selects the branch below.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					// GetUninitializedObject builds the instance without running any constructor,
					// so field initializers do not run and every property starts at its default.
					// NoteObject registers it with the reader before any field is assigned.
					UnlockedRewardDto unlockedRewardDto = (UnlockedRewardDto)BclHelpers.GetUninitializedObject(typeof(UnlockedRewardDto));
					ProtoReader.NoteObject(unlockedRewardDto, reader);
					obj = unlockedRewardDto;
				}
				string rewardId = reader.ReadString();
				// A null string is not assigned, so RewardId keeps its previous value.
				if (rewardId != null)
				{
					obj.RewardId = rewardId;
				}
			}
			else if (field == 2)
			{
				if (obj == null)
				{
					UnlockedRewardDto unlockedRewardDto2 = (UnlockedRewardDto)BclHelpers.GetUninitializedObject(typeof(UnlockedRewardDto));
					ProtoReader.NoteObject(unlockedRewardDto2, reader);
					obj = unlockedRewardDto2;
				}
				string seasonPassContentId = reader.ReadString();
				if (seasonPassContentId != null)
				{
					obj.SeasonPassContentId = seasonPassContentId;
				}
			}
			else if (field == 3)
			{
				if (obj == null)
				{
					UnlockedRewardDto unlockedRewardDto3 = (UnlockedRewardDto)BclHelpers.GetUninitializedObject(typeof(UnlockedRewardDto));
					ProtoReader.NoteObject(unlockedRewardDto3, reader);
					obj = unlockedRewardDto3;
				}
				string rewardContentId = reader.ReadString();
				if (rewardContentId != null)
				{
					obj.RewardContentId = rewardContentId;
				}
			}
			else
			{
				// Unknown field numbers still create the instance and are then skipped, so extra
				// fields in the input do not cause a failure.
				if (obj == null)
				{
					UnlockedRewardDto unlockedRewardDto4 = (UnlockedRewardDto)BclHelpers.GetUninitializedObject(typeof(UnlockedRewardDto));
					ProtoReader.NoteObject(unlockedRewardDto4, reader);
					obj = unlockedRewardDto4;
				}
				reader.SkipField();
			}
		}
		// With no fields at all, for example a zero-length sub-message, an empty instance is still
		// created, so this method never returns null.
		if (obj == null)
		{
			UnlockedRewardDto unlockedRewardDto5 = (UnlockedRewardDto)BclHelpers.GetUninitializedObject(typeof(UnlockedRewardDto));
			ProtoReader.NoteObject(unlockedRewardDto5, reader);
			obj = unlockedRewardDto5;
		}
		return obj;
	}

	/// <summary>
	/// Writes the envelope's body as field 1 with the String wire type, which here means a
	/// length-prefixed nested message. StartSubItem begins the length-prefixed block and EndSubItem
	/// completes it after the body is written, so the two calls must pair around the body write.
	/// </summary>
	private static void Write(Message<UnlockedRewardDto> obj, ProtoWriter writer)
	{
		// The check compares exact types, so a subclass is rejected through ThrowUnexpectedSubtype
		// rather than written as the base shape.
		if (obj.GetType() != typeof(Message<UnlockedRewardDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<UnlockedRewardDto>), obj.GetType());
		}
		UnlockedRewardDto body = obj.Body;
		// A null body writes nothing, so the envelope goes out with no fields. The matching Read
		// then leaves Body at its default.
		if (body == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
		SubItemToken token = ProtoWriter.StartSubItem(body, writer);
		Write(body, writer);
		ProtoWriter.EndSubItem(token, writer);
	}

	/// <summary>
	/// Reads an envelope and passes its current Body to the body Read. A body already present is
	/// therefore merged into rather than replaced.
	/// </summary>
	private static Message<UnlockedRewardDto> Read(Message<UnlockedRewardDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					Message<UnlockedRewardDto> message = (Message<UnlockedRewardDto>)BclHelpers.GetUninitializedObject(typeof(Message<UnlockedRewardDto>));
					ProtoReader.NoteObject(message, reader);
					obj = message;
				}
				UnlockedRewardDto body = obj.Body;
				// StartSubItem limits the reader to the length-prefixed body, so the nested Read
				// loop stops at the body's end instead of consuming the envelope's later fields.
				// EndSubItem restores the outer limit.
				SubItemToken token = ProtoReader.StartSubItem(reader);
				UnlockedRewardDto unlockedRewardDto = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				UnlockedRewardDto unlockedRewardDto2 = unlockedRewardDto;
				// The body Read always returns an instance, so Body ends up set whenever field 1
				// appears.
				if (unlockedRewardDto2 != null)
				{
					obj.Body = unlockedRewardDto2;
				}
			}
			else
			{
				if (obj == null)
				{
					Message<UnlockedRewardDto> message2 = (Message<UnlockedRewardDto>)BclHelpers.GetUninitializedObject(typeof(Message<UnlockedRewardDto>));
					ProtoReader.NoteObject(message2, reader);
					obj = message2;
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			Message<UnlockedRewardDto> message3 = (Message<UnlockedRewardDto>)BclHelpers.GetUninitializedObject(typeof(Message<UnlockedRewardDto>));
			ProtoReader.NoteObject(message3, reader);
			obj = message3;
		}
		return obj;
	}

	/// <summary>
	/// GetSeasonPassesQuery has no serialized fields. After the exact-type check nothing is
	/// written, so its envelope carries a zero-length body.
	/// </summary>
	private static void Write(GetSeasonPassesQuery obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(GetSeasonPassesQuery))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(GetSeasonPassesQuery), obj.GetType());
		}
	}

	/// <summary>
	/// Every field is skipped. The result is either a fresh uninitialized instance or the one
	/// passed in, unchanged.
	/// </summary>
	private static GetSeasonPassesQuery Read(GetSeasonPassesQuery obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				GetSeasonPassesQuery getSeasonPassesQuery = (GetSeasonPassesQuery)BclHelpers.GetUninitializedObject(typeof(GetSeasonPassesQuery));
				ProtoReader.NoteObject(getSeasonPassesQuery, reader);
				obj = getSeasonPassesQuery;
			}
			reader.SkipField();
		}
		if (obj == null)
		{
			GetSeasonPassesQuery getSeasonPassesQuery2 = (GetSeasonPassesQuery)BclHelpers.GetUninitializedObject(typeof(GetSeasonPassesQuery));
			ProtoReader.NoteObject(getSeasonPassesQuery2, reader);
			obj = getSeasonPassesQuery2;
		}
		return obj;
	}

	/// <summary>
	/// Same envelope layout as the other Message writers: body as field 1 in a length-prefixed
	/// sub-item, and nothing at all for a null body.
	/// </summary>
	private static void Write(Message<GetSeasonPassesQuery> obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Message<GetSeasonPassesQuery>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<GetSeasonPassesQuery>), obj.GetType());
		}
		GetSeasonPassesQuery body = obj.Body;
		if (body == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
		SubItemToken token = ProtoWriter.StartSubItem(body, writer);
		Write(body, writer);
		ProtoWriter.EndSubItem(token, writer);
	}

	/// <summary>
	/// Merges into the existing Body as with the other envelopes. An empty sub-message still yields
	/// a non-null body, so Body is set.
	/// </summary>
	private static Message<GetSeasonPassesQuery> Read(Message<GetSeasonPassesQuery> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					Message<GetSeasonPassesQuery> message = (Message<GetSeasonPassesQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetSeasonPassesQuery>));
					ProtoReader.NoteObject(message, reader);
					obj = message;
				}
				GetSeasonPassesQuery body = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GetSeasonPassesQuery getSeasonPassesQuery = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				GetSeasonPassesQuery getSeasonPassesQuery2 = getSeasonPassesQuery;
				if (getSeasonPassesQuery2 != null)
				{
					obj.Body = getSeasonPassesQuery2;
				}
			}
			else
			{
				if (obj == null)
				{
					Message<GetSeasonPassesQuery> message2 = (Message<GetSeasonPassesQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetSeasonPassesQuery>));
					ProtoReader.NoteObject(message2, reader);
					obj = message2;
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			Message<GetSeasonPassesQuery> message3 = (Message<GetSeasonPassesQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetSeasonPassesQuery>));
			ProtoReader.NoteObject(message3, reader);
			obj = message3;
		}
		return obj;
	}

	/// <summary>
	/// Like GetSeasonPassesQuery, this command carries no fields, and only the exact-type check
	/// runs.
	/// </summary>
	private static void Write(GrantDisabledSeasonPassesCommand obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(GrantDisabledSeasonPassesCommand))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(GrantDisabledSeasonPassesCommand), obj.GetType());
		}
	}

	/// <summary>
	/// Consumes and discards any fields, returning an instance even for empty input.
	/// </summary>
	private static GrantDisabledSeasonPassesCommand Read(GrantDisabledSeasonPassesCommand obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				GrantDisabledSeasonPassesCommand grantDisabledSeasonPassesCommand = (GrantDisabledSeasonPassesCommand)BclHelpers.GetUninitializedObject(typeof(GrantDisabledSeasonPassesCommand));
				ProtoReader.NoteObject(grantDisabledSeasonPassesCommand, reader);
				obj = grantDisabledSeasonPassesCommand;
			}
			reader.SkipField();
		}
		if (obj == null)
		{
			GrantDisabledSeasonPassesCommand grantDisabledSeasonPassesCommand2 = (GrantDisabledSeasonPassesCommand)BclHelpers.GetUninitializedObject(typeof(GrantDisabledSeasonPassesCommand));
			ProtoReader.NoteObject(grantDisabledSeasonPassesCommand2, reader);
			obj = grantDisabledSeasonPassesCommand2;
		}
		return obj;
	}

	private static void Write(Message<GrantDisabledSeasonPassesCommand> obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Message<GrantDisabledSeasonPassesCommand>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<GrantDisabledSeasonPassesCommand>), obj.GetType());
		}
		GrantDisabledSeasonPassesCommand body = obj.Body;
		if (body == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
		SubItemToken token = ProtoWriter.StartSubItem(body, writer);
		Write(body, writer);
		ProtoWriter.EndSubItem(token, writer);
	}

	/// <summary>
	/// Same envelope read as the others, with the field-less command read as its body.
	/// </summary>
	private static Message<GrantDisabledSeasonPassesCommand> Read(Message<GrantDisabledSeasonPassesCommand> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					Message<GrantDisabledSeasonPassesCommand> message = (Message<GrantDisabledSeasonPassesCommand>)BclHelpers.GetUninitializedObject(typeof(Message<GrantDisabledSeasonPassesCommand>));
					ProtoReader.NoteObject(message, reader);
					obj = message;
				}
				GrantDisabledSeasonPassesCommand body = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				GrantDisabledSeasonPassesCommand grantDisabledSeasonPassesCommand = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				GrantDisabledSeasonPassesCommand grantDisabledSeasonPassesCommand2 = grantDisabledSeasonPassesCommand;
				if (grantDisabledSeasonPassesCommand2 != null)
				{
					obj.Body = grantDisabledSeasonPassesCommand2;
				}
			}
			else
			{
				if (obj == null)
				{
					Message<GrantDisabledSeasonPassesCommand> message2 = (Message<GrantDisabledSeasonPassesCommand>)BclHelpers.GetUninitializedObject(typeof(Message<GrantDisabledSeasonPassesCommand>));
					ProtoReader.NoteObject(message2, reader);
					obj = message2;
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			Message<GrantDisabledSeasonPassesCommand> message3 = (Message<GrantDisabledSeasonPassesCommand>)BclHelpers.GetUninitializedObject(typeof(Message<GrantDisabledSeasonPassesCommand>));
			ProtoReader.NoteObject(message3, reader);
			obj = message3;
		}
		return obj;
	}

	/// <summary>
	/// Writes each id as its own field 1 entry, not as a packed block, in the set's enumeration
	/// order, which HashSet does not define. Null and empty sets both produce no bytes, and reading
	/// that back into a fresh instance leaves SeasonPassIds null.
	/// </summary>
	private static void Write(SeasonPassesDto obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(SeasonPassesDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(SeasonPassesDto), obj.GetType());
		}
		HashSet<string> seasonPassIds = obj.SeasonPassIds;
		if (seasonPassIds == null)
		{
			return;
		}
		foreach (string value in seasonPassIds)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(value, writer);
		}
	}

	private static SeasonPassesDto Read(SeasonPassesDto obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					SeasonPassesDto seasonPassesDto = (SeasonPassesDto)BclHelpers.GetUninitializedObject(typeof(SeasonPassesDto));
					ProtoReader.NoteObject(seasonPassesDto, reader);
					obj = seasonPassesDto;
				}
				// The original set is kept in hashSet2 for the comparison after the loop. A new
				// set is made only if the object had none.
				HashSet<string> hashSet = obj.SeasonPassIds;
				HashSet<string> hashSet2 = hashSet;
				if (hashSet == null)
				{
					hashSet = new HashSet<string>();
				}
				// Consecutive entries with the same field number are read in one pass.
				// TryReadFieldHeader consumes the next header only if it matches fieldNumber, and
				// otherwise leaves it for the outer loop.
				int fieldNumber = reader.FieldNumber;
				do
				{
					// Duplicate ids collapse here because HashSet.Add ignores a value already
					// present. For wire values "a", "b", "a" the set ends with two entries.
					hashSet.Add(reader.ReadString());
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				// hashSet2 becomes null when the existing set was filled in place, so no
				// assignment is needed. It holds the new set when one was created, and that set is
				// then stored. If SeasonPassIds starts null, the new set is assigned; if a set is
				// already there, that same set just grows.
				hashSet2 = ((hashSet2 == hashSet) ? null : hashSet);
				HashSet<string> hashSet3 = hashSet2;
				if (hashSet3 != null)
				{
					obj.SeasonPassIds = hashSet3;
				}
			}
			else
			{
				if (obj == null)
				{
					SeasonPassesDto seasonPassesDto2 = (SeasonPassesDto)BclHelpers.GetUninitializedObject(typeof(SeasonPassesDto));
					ProtoReader.NoteObject(seasonPassesDto2, reader);
					obj = seasonPassesDto2;
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			SeasonPassesDto seasonPassesDto3 = (SeasonPassesDto)BclHelpers.GetUninitializedObject(typeof(SeasonPassesDto));
			ProtoReader.NoteObject(seasonPassesDto3, reader);
			obj = seasonPassesDto3;
		}
		return obj;
	}

	/// <summary>
	/// Envelope writer for SeasonPassesDto. The ids are written inside the length-prefixed body by
	/// the SeasonPassesDto overload.
	/// </summary>
	private static void Write(Message<SeasonPassesDto> obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Message<SeasonPassesDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<SeasonPassesDto>), obj.GetType());
		}
		SeasonPassesDto body = obj.Body;
		if (body == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
		SubItemToken token = ProtoWriter.StartSubItem(body, writer);
		Write(body, writer);
		ProtoWriter.EndSubItem(token, writer);
	}

	/// <summary>
	/// Field 1 entries split by another field are still gathered, because each later pass finds
	/// SeasonPassIds already set and appends to it.
	/// </summary>
	private static Message<SeasonPassesDto> Read(Message<SeasonPassesDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					Message<SeasonPassesDto> message = (Message<SeasonPassesDto>)BclHelpers.GetUninitializedObject(typeof(Message<SeasonPassesDto>));
					ProtoReader.NoteObject(message, reader);
					obj = message;
				}
				SeasonPassesDto body = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				SeasonPassesDto seasonPassesDto = Read(body, reader);
				ProtoReader.EndSubItem(token, reader);
				SeasonPassesDto seasonPassesDto2 = seasonPassesDto;
				if (seasonPassesDto2 != null)
				{
					obj.Body = seasonPassesDto2;
				}
			}
			else
			{
				if (obj == null)
				{
					Message<SeasonPassesDto> message2 = (Message<SeasonPassesDto>)BclHelpers.GetUninitializedObject(typeof(Message<SeasonPassesDto>));
					ProtoReader.NoteObject(message2, reader);
					obj = message2;
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			Message<SeasonPassesDto> message3 = (Message<SeasonPassesDto>)BclHelpers.GetUninitializedObject(typeof(Message<SeasonPassesDto>));
			ProtoReader.NoteObject(message3, reader);
			obj = message3;
		}
		return obj;
	}

	/// <summary>
	/// Same repeated string layout as SeasonPassesDto, but a List keeps order and duplicates, so
	/// ids go out in list order. A null list writes nothing.
	/// </summary>
	private static void Write(BulkClaimRewardsCommand obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(BulkClaimRewardsCommand))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BulkClaimRewardsCommand), obj.GetType());
		}
		List<string> rewardIds = obj.RewardIds;
		if (rewardIds == null)
		{
			return;
		}
		foreach (string value in rewardIds)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(value, writer);
		}
	}

	private static BulkClaimRewardsCommand Read(BulkClaimRewardsCommand obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					BulkClaimRewardsCommand bulkClaimRewardsCommand = (BulkClaimRewardsCommand)BclHelpers.GetUninitializedObject(typeof(BulkClaimRewardsCommand));
					ProtoReader.NoteObject(bulkClaimRewardsCommand, reader);
					obj = bulkClaimRewardsCommand;
				}
				// The original list is held in list2 so that, after the loop, an in-place append
				// can be told apart from a newly created list.
				List<string> list = obj.RewardIds;
				List<string> list2 = list;
				if (list == null)
				{
					list = new List<string>();
				}
				// The loop keeps reading while the next header is also field 1. A different header
				// stops it and is left for the outer loop.
				int fieldNumber = reader.FieldNumber;
				do
				{
					// Unlike the set version, duplicates are kept: wire values "a", "b", "a" give
					// a list of three in that order.
					list.Add(reader.ReadString());
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				// Null here means the original list was extended in place. Otherwise the new list
				// is assigned to RewardIds.
				list2 = ((list2 == list) ? null : list);
				List<string> list3 = list2;
				if (list3 != null)
				{
					obj.RewardIds = list3;
				}
			}
			else
			{
				if (obj == null)
				{
					BulkClaimRewardsCommand bulkClaimRewardsCommand2 = (BulkClaimRewardsCommand)BclHelpers.GetUninitializedObject(typeof(BulkClaimRewardsCommand));
					ProtoReader.NoteObject(bulkClaimRewardsCommand2, reader);
					obj = bulkClaimRewardsCommand2;
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			BulkClaimRewardsCommand bulkClaimRewardsCommand3 = (BulkClaimRewardsCommand)BclHelpers.GetUninitializedObject(typeof(BulkClaimRewardsCommand));
			ProtoReader.NoteObject(bulkClaimRewardsCommand3, reader);
			obj = bulkClaimRewardsCommand3;
		}
		return obj;
	}

	/// <summary>
	/// Wraps the claim command as field 1 of a length-prefixed body. A null body writes nothing, so
	/// the envelope has no fields.
	/// </summary>
	private static void Write(Message<BulkClaimRewardsCommand> obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Message<BulkClaimRewardsCommand>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<BulkClaimRewardsCommand>), obj.GetType());
		}
		BulkClaimRewardsCommand body = obj.Body;
		if (body == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
		SubItemToken token = ProtoWriter.StartSubItem(body, writer);
		Write(body, writer);
		ProtoWriter.EndSubItem(token, writer);
	}
}
