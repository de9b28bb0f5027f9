/*
 * Converts settings, season queries, locked rewards and player season records to and from protobuf
 * wire format, along with the Message<T> wrapper around each of them. Each wrapper Write checks
 * the exact runtime type, then writes the body as length-delimited field 1 by calling the matching
 * body Write between StartSubItem and EndSubItem. Each wrapper Read enters that sub-item and
 * passes the current body to the body Read, so fields merge into an existing object rather than
 * replacing it. Every Read shown creates its target lazily, without running a constructor, and
 * registers it with the reader, so it never returns null.
 */
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Fills a SettingsDto from a string-to-string map stored as repeated field 1, where each entry
	/// is a nested message holding key field 1 and value field 2. Any other field number is
	/// skipped. Passing a non-null instance merges into it, and passing null makes the method
	/// create one.
	/// </summary>
	private static global::FallGuys.Player.Protocol.Client.Settings.SettingsDto Read(global::FallGuys.Player.Protocol.Client.Settings.SettingsDto instance, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				// The object is created only when the first field arrives. GetUninitializedObject
				// skips constructors, so field initialisers do not run. NoteObject registers the
				// new object with the reader before its contents are read.
				if (instance == null)
				{
					instance = (global::FallGuys.Player.Protocol.Client.Settings.SettingsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Settings.SettingsDto));
					ProtoReader.NoteObject(instance, source);
				}
				// An existing Values map is reused, so decoded entries are added to whatever is
				// already there and the map is not cleared first.
				Dictionary<string, string> dictionary = instance.Values;
				if (dictionary == null)
				{
					dictionary = new Dictionary<string, string>();
				}
				// This loop keeps consuming entries while the next header is field 1 again, so a
				// run of consecutive map entries is read in one pass. A field 1 that appears
				// later, after another field, re-enters through the outer loop and lands in the
				// same map.
				do
				{
					// If an entry lacks its key or value field, the empty string is used for it,
					// so a missing part never puts a null into the map.
					string key = "";
					string value = "";
					SubItemToken token = ProtoReader.StartSubItem(source);
					int fieldNumber;
					// Inside an entry only fields 1 and 2 are used, and anything else is skipped
					// so that unknown extra fields in an entry do not break decoding.
					while ((fieldNumber = source.ReadFieldHeader()) > 0)
					{
						switch (fieldNumber)
						{
						default:
							source.SkipField();
							break;
						case 1:
							key = source.ReadString();
							break;
						case 2:
							value = source.ReadString();
							break;
						}
					}
					// Closing the sub-item returns the reader to the outer message's bounds, so
					// the next header is read from the SettingsDto and not from inside the entry.
					ProtoReader.EndSubItem(token, source);
					// The indexer is used instead of Add, so a duplicate key does not throw. The
					// last value read wins, for example entries ("a","1") then ("a","2") leave "a"
					// mapped to "2".
					dictionary[key] = value;
				}
				while (source.TryReadFieldHeader(1));
				if (dictionary != null)
				{
					instance.Values = dictionary;
				}
			}
			else
			{
				// Unknown fields still force the instance into existence, so a message made only
				// of unrecognised fields yields an empty SettingsDto and not null.
				if (instance == null)
				{
					instance = (global::FallGuys.Player.Protocol.Client.Settings.SettingsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Settings.SettingsDto));
					ProtoReader.NoteObject(instance, source);
				}
				source.SkipField();
			}
		}
		// This covers an empty message with no fields at all, so a caller passing null always gets
		// an object back.
		if (instance == null)
		{
			instance = (global::FallGuys.Player.Protocol.Client.Settings.SettingsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Settings.SettingsDto));
			ProtoReader.NoteObject(instance, source);
		}
		return instance;
	}

	/// <summary>
	/// Writes the wrapper's Body as field 1. A null body writes no bytes, and reading those zero
	/// bytes back yields a wrapper whose Body is left as the uninitialised object's default.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto> multimessage, global::ProtoBuf.ProtoWriter dest)
	{
		// Only the exact closed generic type is accepted. A derived class makes
		// ThrowUnexpectedSubtype throw instead of being written as its base shape.
		if (multimessage.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto>), multimessage.GetType());
		}
		global::FallGuys.Player.Protocol.Client.Settings.SettingsDto body = multimessage.Body;
		if (body != null)
		{
			// Field 1 with the String wire type encodes as tag byte (1 << 3) | 2 = 10, followed by
			// the body length that EndSubItem back-fills.
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Reads a SettingsDto wrapper. Field 1 holds the nested body and every other field is skipped,
	/// so unknown wrapper fields are tolerated.
	/// </summary>
	private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto> multimessage, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (multimessage == null)
				{
					multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto>));
					ProtoReader.NoteObject(multimessage, source);
				}
				// The current Body is handed to the inner Read, so when the stream repeats field 1
				// the second occurrence merges into the same body rather than overwriting it.
				global::FallGuys.Player.Protocol.Client.Settings.SettingsDto body = multimessage.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				global::FallGuys.Player.Protocol.Client.Settings.SettingsDto value = Read(body, source);
				ProtoReader.EndSubItem(token, source);
				global::FallGuys.Player.Protocol.Client.Settings.SettingsDto settingsDto = value;
				// Body is only assigned when a value came back, which keeps an existing body in
				// place.
				if (settingsDto != null)
				{
					multimessage.Body = settingsDto;
				}
			}
			else
			{
				if (multimessage == null)
				{
					multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto>));
					ProtoReader.NoteObject(multimessage, source);
				}
				source.SkipField();
			}
		}
		if (multimessage == null)
		{
			multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto>));
			ProtoReader.NoteObject(multimessage, source);
		}
		return multimessage;
	}

	/// <summary>
	/// GetPlayerSeasonQuery carries no fields, so after the type check nothing is written and the
	/// serialized body is zero bytes long.
	/// </summary>
	private static void Write(global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery multimessage, global::ProtoBuf.ProtoWriter dest)
	{
		if (multimessage.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery), multimessage.GetType());
		}
	}

	/// <summary>
	/// Every field is skipped because this type maps none. The loop still drains the stream and
	/// makes sure an instance exists before returning.
	/// </summary>
	private static global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery Read(global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery instance, global::ProtoBuf.ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			if (instance == null)
			{
				instance = (global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery));
				ProtoReader.NoteObject(instance, source);
			}
			source.SkipField();
		}
		if (instance == null)
		{
			instance = (global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery));
			ProtoReader.NoteObject(instance, source);
		}
		return instance;
	}

	/// <summary>
	/// For this empty query the wrapper output is just tag byte 10 followed by length 0, two bytes
	/// in total, whenever Body is non-null.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery> multimessage, global::ProtoBuf.ProtoWriter dest)
	{
		if (multimessage.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>), multimessage.GetType());
		}
		global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery body = multimessage.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// This follows the same wrapper pattern as the other Message&lt;T&gt; reads, delegating field
	/// 1 to the GetPlayerSeasonQuery Read, which only skips fields.
	/// </summary>
	private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery> multimessage, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (multimessage == null)
				{
					multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>));
					ProtoReader.NoteObject(multimessage, source);
				}
				global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery body = multimessage.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery value = Read(body, source);
				ProtoReader.EndSubItem(token, source);
				global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery getPlayerSeasonQuery = value;
				if (getPlayerSeasonQuery != null)
				{
					multimessage.Body = getPlayerSeasonQuery;
				}
			}
			else
			{
				if (multimessage == null)
				{
					multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>));
					ProtoReader.NoteObject(multimessage, source);
				}
				source.SkipField();
			}
		}
		if (multimessage == null)
		{
			multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>));
			ProtoReader.NoteObject(multimessage, source);
		}
		return multimessage;
	}

	/// <summary>
	/// SeasonId goes out as string field 1 only when it is non-null. Because an empty string is
	/// still written, a null SeasonId and an empty one differ on the wire.
	/// </summary>
	private static void Write(global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery multimessage, global::ProtoBuf.ProtoWriter dest)
	{
		if (multimessage.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery), multimessage.GetType());
		}
		string seasonId = multimessage.SeasonId;
		if (seasonId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(seasonId, dest);
		}
	}

	/// <summary>
	/// This Read tests source.FieldNumber, which holds the header just returned by ReadFieldHeader,
	/// so it behaves the same as the saved-field pattern used elsewhere.
	/// </summary>
	private static global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery Read(global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery multimessage, global::ProtoBuf.ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			if (source.FieldNumber == 1)
			{
				if (multimessage == null)
				{
					multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery));
					ProtoReader.NoteObject(multimessage, source);
				}
				string seasonId = source.ReadString();
				// A read value replaces SeasonId, so if field 1 appears twice the later string
				// wins.
				if (seasonId != null)
				{
					multimessage.SeasonId = seasonId;
				}
			}
			else
			{
				if (multimessage == null)
				{
					multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery));
					ProtoReader.NoteObject(multimessage, source);
				}
				source.SkipField();
			}
		}
		if (multimessage == null)
		{
			multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery));
			ProtoReader.NoteObject(multimessage, source);
		}
		return multimessage;
	}

	/// <summary>
	/// Wraps a GetSeasonProgressQuery as field 1 so its SeasonId sits nested one level deep inside
	/// the wrapper's bytes.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery> multimessage, global::ProtoBuf.ProtoWriter dest)
	{
		if (multimessage.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>), multimessage.GetType());
		}
		global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery body = multimessage.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Reading the wrapper merges into the existing Body through the GetSeasonProgressQuery Read,
	/// and non-body fields are skipped.
	/// </summary>
	private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery> multimessage, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (multimessage == null)
				{
					multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>));
					ProtoReader.NoteObject(multimessage, source);
				}
				global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery body = multimessage.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery value = Read(body, source);
				ProtoReader.EndSubItem(token, source);
				global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery getSeasonProgressQuery = value;
				if (getSeasonProgressQuery != null)
				{
					multimessage.Body = getSeasonProgressQuery;
				}
			}
			else
			{
				if (multimessage == null)
				{
					multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>));
					ProtoReader.NoteObject(multimessage, source);
				}
				source.SkipField();
			}
		}
		if (multimessage == null)
		{
			multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>));
			ProtoReader.NoteObject(multimessage, source);
		}
		return multimessage;
	}

	/// <summary>
	/// LockedRewardDto writes two optional string fields, with RewardContentId as field 1 and
	/// SeasonPassContentId as field 2. Each is left out when it is null.
	/// </summary>
	private static void Write(global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto multimessage, global::ProtoBuf.ProtoWriter dest)
	{
		if (multimessage.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto), multimessage.GetType());
		}
		string rewardContentId = multimessage.RewardContentId;
		if (rewardContentId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(rewardContentId, dest);
		}
		string seasonPassContentId = multimessage.SeasonPassContentId;
		if (seasonPassContentId != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			ProtoWriter.WriteString(seasonPassContentId, dest);
		}
	}

	/// <summary>
	/// The nested if/else tests field 1 first, then field 2, and sends every other number to
	/// SkipField. Because dispatch happens per header, the two strings can arrive in any order.
	/// </summary>
	private static global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto Read(global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto multimessage, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (multimessage == null)
					{
						multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto));
						ProtoReader.NoteObject(multimessage, source);
					}
					source.SkipField();
				}
				else
				{
					if (multimessage == null)
					{
						multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto));
						ProtoReader.NoteObject(multimessage, source);
					}
					string seasonPassContentId = source.ReadString();
					if (seasonPassContentId != null)
					{
						multimessage.SeasonPassContentId = seasonPassContentId;
					}
				}
			}
			else
			{
				if (multimessage == null)
				{
					multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto));
					ProtoReader.NoteObject(multimessage, source);
				}
				string rewardContentId = source.ReadString();
				if (rewardContentId != null)
				{
					multimessage.RewardContentId = rewardContentId;
				}
			}
		}
		if (multimessage == null)
		{
			multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto));
			ProtoReader.NoteObject(multimessage, source);
		}
		return multimessage;
	}

	/// <summary>
	/// Wraps a LockedRewardDto as field 1. A null body produces an empty wrapper.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> multimessage, global::ProtoBuf.ProtoWriter dest)
	{
		if (multimessage.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>), multimessage.GetType());
		}
		global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto body = multimessage.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Decodes the wrapper by reading field 1 into the current Body through the LockedRewardDto
	/// Read.
	/// </summary>
	private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> multimessage, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (multimessage == null)
				{
					multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>));
					ProtoReader.NoteObject(multimessage, source);
				}
				global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto body = multimessage.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto value = Read(body, source);
				ProtoReader.EndSubItem(token, source);
				global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto lockedRewardDto = value;
				if (lockedRewardDto != null)
				{
					multimessage.Body = lockedRewardDto;
				}
			}
			else
			{
				if (multimessage == null)
				{
					multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>));
					ProtoReader.NoteObject(multimessage, source);
				}
				source.SkipField();
			}
		}
		if (multimessage == null)
		{
			multimessage = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>));
			ProtoReader.NoteObject(multimessage, source);
		}
		return multimessage;
	}

	/// <summary>
	/// Writes PlayerSeasonDto as three fields. CurrentSeason is nested field 1 and is left out when
	/// null, AccumulatedFame is varint field 2, and each PreviousSeasons item is written as its own
	/// nested field 3.
	/// </summary>
	private static void Write(global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto multimessage, global::ProtoBuf.ProtoWriter dest)
	{
		if (multimessage.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto), multimessage.GetType());
		}
		global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto currentSeason = multimessage.CurrentSeason;
		if (currentSeason != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(currentSeason, dest);
			Write(currentSeason, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		// AccumulatedFame is written even when it is zero. For example, 300 becomes tag byte (2 <<
		// 3) | 0 = 16 followed by varint bytes 0xAC 0x02. A negative Int32 as a varint takes ten
		// bytes.
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
		ProtoWriter.WriteInt32(multimessage.AccumulatedFame, dest);
		List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> previousSeasons = multimessage.PreviousSeasons;
		// A null list stops writing here. An empty list writes nothing as well, so after a round
		// trip both cases read back without field 3.
		if (previousSeasons == null)
		{
			return;
		}
		List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> list = previousSeasons;
		// Items are written unpacked, each as tag byte (3 << 3) | 2 = 26 followed by a
		// length-prefixed SeasonHistoryDto, and list order is kept on the wire.
		foreach (global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto item in list)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(item, dest);
			Write(item, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Fills a PlayerSeasonDto. Field 1 merges into CurrentSeason, field 2 overwrites
	/// AccumulatedFame, field 3 appends to PreviousSeasons, and every other field is skipped.
	/// </summary>
	private static global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto Read(global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto multimessage, global::ProtoBuf.ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (multimessage == null)
				{
					multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto));
					ProtoReader.NoteObject(multimessage, source);
				}
				global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto currentSeason = multimessage.CurrentSeason;
				SubItemToken token = ProtoReader.StartSubItem(source);
				// The existing CurrentSeason is passed in so that a repeated field 1 merges into
				// it.
				global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto value = Read(currentSeason, source);
				ProtoReader.EndSubItem(token, source);
				global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto seasonHistoryDto = value;
				if (seasonHistoryDto != null)
				{
					multimessage.CurrentSeason = seasonHistoryDto;
				}
				continue;
			}
			if (field == 2)
			{
				if (multimessage == null)
				{
					multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto));
					ProtoReader.NoteObject(multimessage, source);
				}
				// When field 2 appears more than once, the last value read wins.
				multimessage.AccumulatedFame = source.ReadInt32();
				continue;
			}
			if (field == 3)
			{
				if (multimessage == null)
				{
					multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto));
					ProtoReader.NoteObject(multimessage, source);
				}
				// Field 3 items are appended to an existing PreviousSeasons list, and a new list
				// is created only when the property is null.
				List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> list2 = multimessage.PreviousSeasons;
				List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> list = list2;
				if (list2 == null)
				{
					list = new List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>();
				}
				// The current field number, which is 3 here, is captured so the loop below keeps
				// reading while the next header repeats the same field.
				int fieldNumber = source.FieldNumber;
				do
				{
					List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> list3 = list;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Each item is read with a null target so that it becomes a fresh object
					// instead of merging into an earlier element.
					global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto value2 = Read((global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto)null, source);
					ProtoReader.EndSubItem(token, source);
					list3.Add(value2);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				// The property is written back only when a new list was created here. A reused
				// list already holds the appended items in place, so list2 becomes null and the
				// assignment is skipped.
				list2 = ((list2 != list) ? list : null);
				if (list2 != null)
				{
					multimessage.PreviousSeasons = list2;
				}
				continue;
			}
			// Any field other than 1, 2 or 3 still ensures an instance exists and is then skipped,
			// so unknown data does not stop decoding.
			if (multimessage == null)
			{
				multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto));
				ProtoReader.NoteObject(multimessage, source);
			}
			source.SkipField();
		}
		if (multimessage == null)
		{
			multimessage = (global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto));
			ProtoReader.NoteObject(multimessage, source);
		}
		return multimessage;
	}
}
