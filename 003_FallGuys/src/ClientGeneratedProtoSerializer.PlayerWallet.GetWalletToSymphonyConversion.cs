/*
 * Converts the client wallet and symphony-reward protocol types to and from protobuf bytes, using
 * protobuf-net's ProtoReader and ProtoWriter inside a partial TypeModel. Each Message<T> wrapper
 * carries its body as field 1, a length-delimited sub-item, and hands off to the Write or Read
 * overload for the body type between StartSubItem and EndSubItem. Each Read takes an existing
 * instance or null. It creates an uninitialized instance the first time any field arrives, or at
 * the end if none did, registers it with NoteObject, and skips unknown field numbers. Writes first
 * reject any runtime subtype, then emit fields in ascending number order, ending with the optional
 * or repeated fields.
 */
#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using Catapult.Protocol;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Reads a query that carries no fields of its own, so each field header found in the current
	/// item is skipped. ReadFieldHeader returns 0 at the end of the item, which ends the loop. The
	/// result is the instance passed in, or a new one when null was passed.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery Read(FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery value, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (value == null)
			{
				// GetUninitializedObject builds the instance without running a constructor.
				// NoteObject then registers it with the reader before any content is applied.
				// Every creation point in this class repeats this pair of calls.
				var created = (FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				value = created;
			}
			reader.SkipField();
		}
		// An empty sub-message yields no headers, so the instance is created here instead; callers
		// therefore always get a non-null object back.
		if (value == null)
		{
			var created = (FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery));
			ProtoBuf.ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// The exact type check rejects subclasses, whose extra members this writer would silently
	/// drop. A null Body writes nothing at all, so the receiving side leaves its Body unchanged.
	/// </summary>
	private static void Write(Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery> value, ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>))
		{
			ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>), value.GetType());
		}
		var body = value.Body;
		if (body == null) return;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
		// The token returned by StartSubItem must be passed back to EndSubItem so that the length
		// prefix covers exactly the bytes written by the nested call.
		var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
		Write(body, writer);
		ProtoBuf.ProtoWriter.EndSubItem(token, writer);
	}

	/// <summary>
	/// Field 1 is the body and any other field is skipped. The current Body is passed to the body
	/// reader, so a repeated field 1 merges into the same object instead of replacing it. The body
	/// reader returns non-null, so Body ends up set whenever field 1 appears.
	/// </summary>
	private static Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery> Read(Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery> value, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (value == null)
				{
					var created = (Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>));
					ProtoBuf.ProtoReader.NoteObject(created, reader);
					value = created;
				}
				reader.SkipField();
				continue;
			}
			if (value == null)
			{
				var created = (Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				value = created;
			}
			var body = value.Body;
			// StartSubItem limits the reader to the length-prefixed body, so the nested Read stops
			// at its end and EndSubItem resumes the outer message.
			var token = ProtoBuf.ProtoReader.StartSubItem(reader);
			var readBody = Read(body, reader);
			ProtoBuf.ProtoReader.EndSubItem(token, reader);
			var newBody = readBody;
			if (newBody != null)
			{
				value.Body = newBody;
			}
		}
		if (value == null)
		{
			var created = (Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>));
			ProtoBuf.ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Uses the same envelope layout as the query wrapper, with a PlatformPocketDto body as field
	/// 1.
	/// </summary>
	private static void Write(Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto> value, ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>))
		{
			ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>), value.GetType());
		}
		var body = value.Body;
		if (body == null) return;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
		var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
		Write(body, writer);
		ProtoBuf.ProtoWriter.EndSubItem(token, writer);
	}

	/// <summary>
	/// Mirrors the envelope reader above for the PlatformPocketDto body. Fields other than 1 are
	/// skipped, and the existing Body is passed along for merging.
	/// </summary>
	private static Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto> Read(Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto> value, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (value == null)
				{
					var created = (Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>));
					ProtoBuf.ProtoReader.NoteObject(created, reader);
					value = created;
				}
				reader.SkipField();
				continue;
			}
			if (value == null)
			{
				var created = (Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				value = created;
			}
			var body = value.Body;
			var token = ProtoBuf.ProtoReader.StartSubItem(reader);
			var readBody = Read(body, reader);
			ProtoBuf.ProtoReader.EndSubItem(token, reader);
			var newBody = readBody;
			if (newBody != null)
			{
				value.Body = newBody;
			}
		}
		if (value == null)
		{
			var created = (Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>));
			ProtoBuf.ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Writes the five int32 fields as varints every time, including zeros, so the reader always
	/// receives them. A negative value takes ten bytes because protobuf sign-extends int32 varints.
	/// The currency map then follows as repeated field 6.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.Wallet.WalletDto value, ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(FallGuys.Player.Protocol.Client.Wallet.WalletDto))
		{
			ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Wallet.WalletDto), value.GetType());
		}
		var kudos = value.Kudos;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(kudos, writer);
		var crowns = value.Crowns;
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(crowns, writer);
		var crownShards = value.CrownShards;
		ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(crownShards, writer);
		var gemsPurchased = value.GemsPurchased;
		ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(gemsPurchased, writer);
		var gemsGranted = value.GemsGranted;
		ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(gemsGranted, writer);
		var currencyAmounts = value.CurrencyAmounts;
		// Returning early is only correct because the map is the last field written. A field added
		// after it would be lost whenever CurrencyAmounts is null.
		if (currencyAmounts == null) return;
		foreach (var entry in currencyAmounts)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
			// The entry has no object of its own to track, so null is passed. The key is left out
			// when it is null or empty, and the amount when it is zero. The reader fills in "" and
			// 0 for missing parts, so an entry with key "a" and amount 0 is written as key only
			// and still comes back as ("a", 0).
			var token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			var key = entry.Key;
			if (key != null)
			{
				if (key != "")
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(key, writer);
				}
			}
			var amount = entry.Value;
			if (amount != 0)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(amount, writer);
			}
			ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// A nested if-chain dispatches on the field number. Scalar fields 1–5 simply overwrite, so if
	/// a field appears twice the last value wins. Field 6 builds the currency dictionary, and
	/// unknown numbers are skipped.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.Wallet.WalletDto Read(FallGuys.Player.Protocol.Client.Wallet.WalletDto value, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (field != 3)
					{
						if (field != 4)
						{
							if (field != 5)
							{
								if (field != 6)
								{
									if (value == null)
									{
										var created = (FallGuys.Player.Protocol.Client.Wallet.WalletDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.WalletDto));
										ProtoBuf.ProtoReader.NoteObject(created, reader);
										value = created;
									}
									reader.SkipField();
									continue;
								}
								if (value == null)
								{
									var created = (FallGuys.Player.Protocol.Client.Wallet.WalletDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.WalletDto));
									ProtoBuf.ProtoReader.NoteObject(created, reader);
									value = created;
								}
								// An existing dictionary is reused, so decoded entries are merged
								// into it. A new one is created only when the property is null.
								var amounts = value.CurrencyAmounts;
								if (amounts == null)
								{
									amounts = new Dictionary<string, int>();
								}
								// The header of the first entry has already been consumed by the
								// outer loop. TryReadFieldHeader(6) consumes the next header only
								// when it is field 6, so a run of adjacent entries is read here.
								// Entries separated by other fields come back through the outer
								// loop and land in the same dictionary.
								do
								{
									// Key and amount are reset for every entry, so an entry
									// missing either part stores "" or 0.
									var key = "";
									var amount = 0;
									var token = ProtoBuf.ProtoReader.StartSubItem(reader);
									int entryField;
									while ((entryField = reader.ReadFieldHeader()) > 0)
									{
										if (entryField != 1)
										{
											if (entryField != 2)
											{
												reader.SkipField();
												continue;
											}
											amount = reader.ReadInt32();
											continue;
										}
										key = reader.ReadString();
									}
									ProtoBuf.ProtoReader.EndSubItem(token, reader);
									// Assigning through the indexer means a duplicate key keeps
									// the later entry. For example, entries ("a", 5) then ("a", 7)
									// leave a → 7.
									amounts[key] = amount;
								}
								while (reader.TryReadFieldHeader(6));
								// The dictionary is non-null at this point, so the property is
								// always assigned, whether it holds the reused dictionary or the
								// new one.
								var newAmounts = amounts;
								if (newAmounts != null)
								{
									value.CurrencyAmounts = newAmounts;
								}
								continue;
							}
							if (value == null)
							{
								var created = (FallGuys.Player.Protocol.Client.Wallet.WalletDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.WalletDto));
								ProtoBuf.ProtoReader.NoteObject(created, reader);
								value = created;
							}
							// Reads the varint as int32 and assigns it directly, with no
							// defaulting or range check.
							var gemsGranted = reader.ReadInt32();
							value.GemsGranted = gemsGranted;
							continue;
						}
						if (value == null)
						{
							var created = (FallGuys.Player.Protocol.Client.Wallet.WalletDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.WalletDto));
							ProtoBuf.ProtoReader.NoteObject(created, reader);
							value = created;
						}
						var gemsPurchased = reader.ReadInt32();
						value.GemsPurchased = gemsPurchased;
						continue;
					}
					if (value == null)
					{
						var created = (FallGuys.Player.Protocol.Client.Wallet.WalletDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.WalletDto));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						value = created;
					}
					var crownShards = reader.ReadInt32();
					value.CrownShards = crownShards;
					continue;
				}
				if (value == null)
				{
					var created = (FallGuys.Player.Protocol.Client.Wallet.WalletDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.WalletDto));
					ProtoBuf.ProtoReader.NoteObject(created, reader);
					value = created;
				}
				var crowns = reader.ReadInt32();
				value.Crowns = crowns;
				continue;
			}
			if (value == null)
			{
				var created = (FallGuys.Player.Protocol.Client.Wallet.WalletDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.WalletDto));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				value = created;
			}
			var kudos = reader.ReadInt32();
			value.Kudos = kudos;
		}
		// A WalletDto with no fields still comes back as an instance whose members are in their
		// uninitialized state.
		if (value == null)
		{
			var created = (FallGuys.Player.Protocol.Client.Wallet.WalletDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Wallet.WalletDto));
			ProtoBuf.ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Uses the envelope layout for a WalletDto body. The body is written through the WalletDto
	/// overload above, nested as field 1.
	/// </summary>
	private static void Write(Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto> value, ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto>))
		{
			ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto>), value.GetType());
		}
		var body = value.Body;
		if (body == null) return;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
		var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
		Write(body, writer);
		ProtoBuf.ProtoWriter.EndSubItem(token, writer);
	}

	/// <summary>
	/// Passes the current Body to the WalletDto reader, so a second field 1 merges its fields and
	/// currency entries into the same object.
	/// </summary>
	private static Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto> Read(Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto> value, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (value == null)
				{
					var created = (Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto>));
					ProtoBuf.ProtoReader.NoteObject(created, reader);
					value = created;
				}
				reader.SkipField();
				continue;
			}
			if (value == null)
			{
				var created = (Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto>));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				value = created;
			}
			var body = value.Body;
			var token = ProtoBuf.ProtoReader.StartSubItem(reader);
			var readBody = Read(body, reader);
			ProtoBuf.ProtoReader.EndSubItem(token, reader);
			var newBody = readBody;
			if (newBody != null)
			{
				value.Body = newBody;
			}
		}
		if (value == null)
		{
			var created = (Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto>));
			ProtoBuf.ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Writes each reward as its own field-1 sub-message, and writes nothing for a null list. The
	/// conversion follows as field 2, but only when it is non-null.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto value, ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto))
		{
			ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto), value.GetType());
		}
		var rewards = value.Rewards;
		if (rewards != null)
		{
			foreach (var reward in rewards)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				var rewardToken = ProtoBuf.ProtoWriter.StartSubItem(reward, writer);
				Write(reward, writer);
				ProtoBuf.ProtoWriter.EndSubItem(rewardToken, writer);
			}
		}
		var conversion = value.SymphonyConversion;
		// The early return is correct only because the conversion is the last field.
		if (conversion == null) return;
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
		var conversionToken = ProtoBuf.ProtoWriter.StartSubItem(conversion, writer);
		Write(conversion, writer);
		ProtoBuf.ProtoWriter.EndSubItem(conversionToken, writer);
	}

	/// <summary>
	/// Field 2 is merged into any existing SymphonyConversion. Field 1 appends rewards to a list,
	/// and other fields are skipped.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto Read(FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto value, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (value == null)
					{
						var created = (FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto));
						ProtoBuf.ProtoReader.NoteObject(created, reader);
						value = created;
					}
					reader.SkipField();
					continue;
				}
				if (value == null)
				{
					var created = (FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto));
					ProtoBuf.ProtoReader.NoteObject(created, reader);
					value = created;
				}
				var conversion = value.SymphonyConversion;
				var conversionToken = ProtoBuf.ProtoReader.StartSubItem(reader);
				var readConversion = Read(conversion, reader);
				ProtoBuf.ProtoReader.EndSubItem(conversionToken, reader);
				var newConversion = readConversion;
				if (newConversion != null)
				{
					value.SymphonyConversion = newConversion;
				}
				continue;
			}
			if (value == null)
			{
				var created = (FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				value = created;
			}
			var rewards = value.Rewards;
			// The original reference is kept so the code can tell whether a new list was made. If
			// an existing list was used, items are appended to it in place and the property is
			// left alone. Only a newly created list is assigned back.
			var originalRewards = rewards;
			if (rewards == null)
			{
				rewards = new List<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>();
			}
			// FieldNumber is the number of the header just read, 1 here. The loop below keeps
			// reading rewards while the next header carries the same number.
			var fieldNumber = reader.FieldNumber;
			do
			{
				var list = rewards;
				var rewardToken = ProtoBuf.ProtoReader.StartSubItem(reader);
				// Each reward is decoded into a fresh instance, since null is passed. Existing
				// elements are never merged into; new ones are only appended.
				var reward = Read((FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto)null, reader);
				ProtoBuf.ProtoReader.EndSubItem(rewardToken, reader);
				list.Add(reward);
			}
			while (reader.TryReadFieldHeader(fieldNumber));
			// For example, if Rewards was null and two adjacent field-1 items arrive, a new
			// two-item list is assigned. If Rewards already held one item, that list grows to
			// three and the property keeps the same reference.
			var replacement = originalRewards == rewards ? null : rewards;
			var newRewards = replacement;
			if (newRewards != null)
			{
				value.Rewards = newRewards;
			}
		}
		if (value == null)
		{
			var created = (FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto));
			ProtoBuf.ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Uses the envelope layout for an AdminPlayerSymphonyRewardsDto body, written as field 1 when
	/// it is non-null.
	/// </summary>
	private static void Write(Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto> value, ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>))
		{
			ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>), value.GetType());
		}
		var body = value.Body;
		if (body == null) return;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
		var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
		Write(body, writer);
		ProtoBuf.ProtoWriter.EndSubItem(token, writer);
	}

	/// <summary>
	/// Mirrors the envelope reader for the rewards body. Because the existing Body is passed in,
	/// repeated field-1 items append to its rewards list.
	/// </summary>
	private static Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto> Read(Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto> value, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (value == null)
				{
					var created = (Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>));
					ProtoBuf.ProtoReader.NoteObject(created, reader);
					value = created;
				}
				reader.SkipField();
				continue;
			}
			if (value == null)
			{
				var created = (Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>));
				ProtoBuf.ProtoReader.NoteObject(created, reader);
				value = created;
			}
			var body = value.Body;
			var token = ProtoBuf.ProtoReader.StartSubItem(reader);
			var readBody = Read(body, reader);
			ProtoBuf.ProtoReader.EndSubItem(token, reader);
			var newBody = readBody;
			if (newBody != null)
			{
				value.Body = newBody;
			}
		}
		if (value == null)
		{
			var created = (Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>));
			ProtoBuf.ProtoReader.NoteObject(created, reader);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Fields 1–4 are always written as varints, with the boolean encoded as 0 or 1. The nullable
	/// HappenedAt is written as field 5 only when it has a value.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto value, ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto))
		{
			ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto), value.GetType());
		}
		var isCompleted = value.IsCompleted;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteBoolean(isCompleted, writer);
		var crownsConverted = value.CrownsConverted;
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(crownsConverted, writer);
		var kudosGiven = value.KudosGiven;
		ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(kudosGiven, writer);
		var conversionRatio = value.ConversionRatio;
		ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(conversionRatio, writer);
		var happenedAt = value.HappenedAt;
		// Returning early on a missing timestamp is correct only because it is the last field.
		if (!happenedAt.HasValue) return;
		var happenedAtValue = happenedAt.GetValueOrDefault();
		// BclHelpers.WriteDateTime writes protobuf-net's DateTime representation as a nested
		// message, which is why the header uses the length-delimited String wire type.
		ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
		ProtoBuf.BclHelpers.WriteDateTime(happenedAtValue, writer);
	}
}
