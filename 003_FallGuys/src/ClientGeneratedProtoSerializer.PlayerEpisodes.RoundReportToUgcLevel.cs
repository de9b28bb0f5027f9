/*
 * Converts several message types to and from the protobuf wire format, with one Write and one Read
 * per type chosen by overload on the declared type. Each Write checks that the runtime type
 * matches exactly, then emits each non-null field with its field number and wire type, and nests
 * child messages inside length-delimited sub-items. Each Read loops over field headers, creates
 * its target lazily without running a constructor, and skips unknown fields. Message envelopes
 * carry their body in field 1 and hand it to the body's own Read or Write. Every Read returns a
 * non-null object, even for empty input.
 */
using System;
using System.Collections.Generic;
using Catapult.Modules;
using Catapult.Protocol;
using Catapult.Services.Gateway;
using Catapult.Services.Login;
using FallGuys.Common.Targeting.Protocol;
using FallGuys.Gateway.Protocol;
using FallGuys.Lobby.Protocol.Common;
using FallGuys.Match.Protocol;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Store.Protocol;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel {
	/// <summary>
	/// Fills an existing or new RoundReportDto from fields 1 to 4, which are RoundIndex, BadgeId,
	/// LevelId and BonusTierIndex. ReadFieldHeader returns zero at the end of the current sub-item,
	/// which ends the loop. Every branch creates the object before touching it, so obj can still be
	/// null after the loop only when no field was present at all.
	/// </summary>
	private static RoundReportDto Read(RoundReportDto obj, ProtoReader reader) {
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			if (field != 1) {
				if (field != 2) {
					if (field != 3) {
						if (field != 4) {
							if (obj == null) {
								// GetUninitializedObject builds the instance without running its
								// constructor. NoteObject then registers it with the reader before
								// any field is assigned.
								object created = BclHelpers.GetUninitializedObject(typeof(RoundReportDto));
								ProtoReader.NoteObject(created, reader);
								obj = (RoundReportDto)created;
							}
							// Unknown field numbers are consumed and dropped, so input that
							// carries extra fields still parses.
							reader.SkipField();
						} else {
							if (obj == null) {
								object created = BclHelpers.GetUninitializedObject(typeof(RoundReportDto));
								ProtoReader.NoteObject(created, reader);
								obj = (RoundReportDto)created;
							}
							// BonusTierIndex is nullable. A report without field 4 leaves it
							// unchanged rather than setting it to 0, which keeps an absent tier
							// distinct from tier 0.
							obj.BonusTierIndex = new int?(reader.ReadInt32());
						}
					} else {
						if (obj == null) {
							object created = BclHelpers.GetUninitializedObject(typeof(RoundReportDto));
							ProtoReader.NoteObject(created, reader);
							obj = (RoundReportDto)created;
						}
						string levelId = reader.ReadString();
						// If the read string is null, the value already on the object stays in
						// place.
						if (levelId != null) {
							obj.LevelId = levelId;
						}
					}
				} else {
					if (obj == null) {
						object created = BclHelpers.GetUninitializedObject(typeof(RoundReportDto));
						ProtoReader.NoteObject(created, reader);
						obj = (RoundReportDto)created;
					}
					string badgeId = reader.ReadString();
					if (badgeId != null) {
						obj.BadgeId = badgeId;
					}
				}
			} else {
				if (obj == null) {
					object created = BclHelpers.GetUninitializedObject(typeof(RoundReportDto));
					ProtoReader.NoteObject(created, reader);
					obj = (RoundReportDto)created;
				}
				obj.RoundIndex = reader.ReadInt32();
			}
		}
		if (obj == null) {
			object created = BclHelpers.GetUninitializedObject(typeof(RoundReportDto));
			ProtoReader.NoteObject(created, reader);
			obj = (RoundReportDto)created;
		}
		return obj;
	}

	/// <summary>
	/// The exact type check makes ThrowUnexpectedSubtype reject any subclass. A null Body writes
	/// nothing, so the envelope goes out empty.
	/// </summary>
	private static void Write(Message<RoundReportDto> obj, ProtoWriter writer) {
		if (obj.GetType() != typeof(Message<RoundReportDto>)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<RoundReportDto>), obj.GetType());
		}
		RoundReportDto roundReportDto = obj.Body;
		if (roundReportDto != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			// StartSubItem and EndSubItem frame the body as a length-delimited field 1. The token
			// must be handed back so that the same sub-item is closed.
			SubItemToken token = ProtoWriter.StartSubItem(roundReportDto, writer);
			Write(roundReportDto, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Reads the envelope. Field 1 is decoded into the current Body and stored back; every other
	/// field is skipped.
	/// </summary>
	private static Message<RoundReportDto> Read(Message<RoundReportDto> obj, ProtoReader reader) {
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			if (field != 1) {
				if (obj == null) {
					object created = BclHelpers.GetUninitializedObject(typeof(Message<RoundReportDto>));
					ProtoReader.NoteObject(created, reader);
					obj = (Message<RoundReportDto>)created;
				}
				reader.SkipField();
			} else {
				if (obj == null) {
					object created = BclHelpers.GetUninitializedObject(typeof(Message<RoundReportDto>));
					ProtoReader.NoteObject(created, reader);
					obj = (Message<RoundReportDto>)created;
				}
				RoundReportDto roundReportDto = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				// Passing the existing Body means repeated occurrences of field 1 merge into one
				// object instead of replacing it.
				RoundReportDto roundReportDto2 = Read(roundReportDto, reader);
				ProtoReader.EndSubItem(token, reader);
				roundReportDto = roundReportDto2;
				RoundReportDto roundReportDto3 = roundReportDto;
				if (roundReportDto3 != null) {
					obj.Body = roundReportDto3;
				}
			}
		}
		if (obj == null) {
			object created = BclHelpers.GetUninitializedObject(typeof(Message<RoundReportDto>));
			ProtoReader.NoteObject(created, reader);
			obj = (Message<RoundReportDto>)created;
		}
		return obj;
	}

	/// <summary>
	/// Writes both maps as repeated sub-items, with FameTiersUnlocked under field 1 and
	/// UnclaimedFameTierRewards under field 4, and SeasonId as a plain string under field 2.
	/// </summary>
	private static void Write(SeasonProgressDto obj, ProtoWriter writer) {
		if (obj.GetType() != typeof(SeasonProgressDto)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(SeasonProgressDto), obj.GetType());
		}
		Dictionary<int, RewardDto> fameTiersUnlocked = obj.FameTiersUnlocked;
		if (fameTiersUnlocked != null) {
			// Each map entry becomes its own field-1 sub-item holding the key in field 1 and the
			// value in field 2. For example, an entry 5 → reward writes header 1, then inside it
			// varint 5 under header 1 and the reward bytes under header 2.
			foreach (KeyValuePair<int, RewardDto> keyValuePair in fameTiersUnlocked) {
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(null, writer);
				int key = keyValuePair.Key;
				// Key 0 is not written. The reader starts each entry with mapKey 0, so key 0 still
				// comes back as 0.
				if (key != 0) {
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
					ProtoWriter.WriteInt32(key, writer);
				}
				RewardDto value = keyValuePair.Value;
				// A null value is left out. The reader then stores null for that key.
				if (value != null) {
					ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
					SubItemToken token2 = ProtoWriter.StartSubItem(value, writer);
					Write(value, writer);
					ProtoWriter.EndSubItem(token2, writer);
				}
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		string seasonId = obj.SeasonId;
		if (seasonId != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(seasonId, writer);
		}
		Dictionary<int, List<UnclaimedFameTierRewardDto>> unclaimedFameTierRewards = obj.UnclaimedFameTierRewards;
		if (unclaimedFameTierRewards != null) {
			// Each entry is framed as a field-4 sub-item, and its key and list are written by the
			// KeyValuePair overload.
			foreach (KeyValuePair<int, List<UnclaimedFameTierRewardDto>> keyValuePair2 in unclaimedFameTierRewards) {
				ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
				SubItemToken token3 = ProtoWriter.StartSubItem(null, writer);
				Write(keyValuePair2, writer);
				ProtoWriter.EndSubItem(token3, writer);
			}
		}
	}

	/// <summary>
	/// Rebuilds a SeasonProgressDto. Field 2 sets SeasonId, field 1 fills the fame-tier map, and
	/// field 4 fills the unclaimed-rewards map. Map entries are added to any dictionary already on
	/// the object.
	/// </summary>
	private static SeasonProgressDto Read(SeasonProgressDto obj, ProtoReader reader) {
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			if (field != 1) {
				if (field != 2) {
					if (field != 4) {
						if (obj == null) {
							object created = BclHelpers.GetUninitializedObject(typeof(SeasonProgressDto));
							ProtoReader.NoteObject(created, reader);
							obj = (SeasonProgressDto)created;
						}
						reader.SkipField();
					} else {
						if (obj == null) {
							object created = BclHelpers.GetUninitializedObject(typeof(SeasonProgressDto));
							ProtoReader.NoteObject(created, reader);
							obj = (SeasonProgressDto)created;
						}
						Dictionary<int, List<UnclaimedFameTierRewardDto>> dictionary = obj.UnclaimedFameTierRewards;
						// dictionary2 keeps the original reference so the code can tell afterwards
						// whether a new dictionary had to be created.
						Dictionary<int, List<UnclaimedFameTierRewardDto>> dictionary2 = dictionary;
						if (dictionary == null) {
							dictionary = new Dictionary<int, List<UnclaimedFameTierRewardDto>>();
						}
						// The field number is captured so that TryReadFieldHeader takes in every
						// consecutive field-4 header in one pass. A later, non-adjacent field 4
						// re-enters this branch and appends to the same dictionary.
						int fieldNumber = reader.FieldNumber;
						do {
							SubItemToken token3 = ProtoReader.StartSubItem(reader);
							KeyValuePair<int, List<UnclaimedFameTierRewardDto>> entry = Read(default(KeyValuePair<int, List<UnclaimedFameTierRewardDto>>), reader);
							ProtoReader.EndSubItem(token3, reader);
							((ICollection<KeyValuePair<int, List<UnclaimedFameTierRewardDto>>>)dictionary).Add(entry);
						} while (reader.TryReadFieldHeader(fieldNumber));
						// If entries went into the dictionary already on the object, no assignment
						// is needed and dictionary2 becomes null. If a new dictionary was created,
						// it is assigned. For example, with UnclaimedFameTierRewards null, the new
						// dictionary differs from the saved null and is stored.
						dictionary2 = dictionary2 == dictionary ? null : dictionary;
						if (dictionary2 != null) {
							obj.UnclaimedFameTierRewards = dictionary2;
						}
					}
				} else {
					if (obj == null) {
						object created = BclHelpers.GetUninitializedObject(typeof(SeasonProgressDto));
						ProtoReader.NoteObject(created, reader);
						obj = (SeasonProgressDto)created;
					}
					string seasonId = reader.ReadString();
					if (seasonId != null) {
						obj.SeasonId = seasonId;
					}
				}
			} else {
				if (obj == null) {
					object created = BclHelpers.GetUninitializedObject(typeof(SeasonProgressDto));
					ProtoReader.NoteObject(created, reader);
					obj = (SeasonProgressDto)created;
				}
				// An existing FameTiersUnlocked dictionary is reused, so decoded entries merge
				// into it.
				Dictionary<int, RewardDto> dictionary3 = obj.FameTiersUnlocked ?? new Dictionary<int, RewardDto>();
				do {
					// The key and value are reset for each entry, so an entry without field 1 gets
					// key 0 and one without field 2 gets a null value.
					int mapKey = 0;
					RewardDto rewardDto = null;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// The inner loop reuses field. This is harmless, because the outer while reads a
					// fresh header before testing field again.
					while ((field = reader.ReadFieldHeader()) > 0) {
						if (field != 1) {
							if (field != 2) {
								reader.SkipField();
							} else {
								RewardDto rewardDto2 = rewardDto;
								SubItemToken token2 = ProtoReader.StartSubItem(reader);
								RewardDto rewardDto3 = Read(rewardDto2, reader);
								ProtoReader.EndSubItem(token2, reader);
								rewardDto = rewardDto3;
							}
						} else {
							// Reading a key twice in one entry keeps the last one.
							mapKey = reader.ReadInt32();
						}
					}
					ProtoReader.EndSubItem(token, reader);
					// The indexer overwrites duplicate keys. Two entries with key 3 leave only the
					// later reward.
					dictionary3[mapKey] = rewardDto;
				} while (reader.TryReadFieldHeader(1));
				Dictionary<int, RewardDto> dictionary4 = dictionary3;
				if (dictionary4 != null) {
					obj.FameTiersUnlocked = dictionary4;
				}
			}
		}
		if (obj == null) {
			object created = BclHelpers.GetUninitializedObject(typeof(SeasonProgressDto));
			ProtoReader.NoteObject(created, reader);
			obj = (SeasonProgressDto)created;
		}
		return obj;
	}

	/// <summary>
	/// Writes each element as a length-delimited field-1 sub-item, in list order.
	/// </summary>
	private static void Write(List<UnclaimedFameTierRewardDto> obj, ProtoWriter writer) {
		if (obj.GetType() != typeof(List<UnclaimedFameTierRewardDto>)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(List<UnclaimedFameTierRewardDto>), obj.GetType());
		}
		foreach (UnclaimedFameTierRewardDto unclaimedFameTierRewardDto in obj) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(unclaimedFameTierRewardDto, writer);
			Write(unclaimedFameTierRewardDto, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Builds or extends a list from repeated field-1 sub-items. Any other field is skipped, and
	/// empty input yields an empty list rather than null.
	/// </summary>
	private static List<UnclaimedFameTierRewardDto> Read(List<UnclaimedFameTierRewardDto> obj, ProtoReader reader) {
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			if (field != 1) {
				if (obj == null) {
					List<UnclaimedFameTierRewardDto> list2 = new List<UnclaimedFameTierRewardDto>();
					// A newly created list is registered with NoteObject before elements are added
					// to it.
					ProtoReader.NoteObject(list2, reader);
					obj = list2;
				}
				reader.SkipField();
			} else {
				if (obj == null) {
					List<UnclaimedFameTierRewardDto> list3 = new List<UnclaimedFameTierRewardDto>();
					ProtoReader.NoteObject(list3, reader);
					obj = list3;
				}
				obj = (obj ?? new List<UnclaimedFameTierRewardDto>());
				int fieldNumber = reader.FieldNumber;
				do {
					List<UnclaimedFameTierRewardDto> list = obj;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Passing null makes every element a fresh object, and elements are appended
					// in wire order.
					UnclaimedFameTierRewardDto unclaimedFameTierRewardDto = Read((UnclaimedFameTierRewardDto)null, reader);
					ProtoReader.EndSubItem(token, reader);
					list.Add(unclaimedFameTierRewardDto);
				} while (reader.TryReadFieldHeader(fieldNumber));
			}
		}
		if (obj == null) {
			List<UnclaimedFameTierRewardDto> list4 = new List<UnclaimedFameTierRewardDto>();
			ProtoReader.NoteObject(list4, reader);
			obj = list4;
		}
		return obj;
	}

	/// <summary>
	/// Writes RewardId, SeasonPassContentId and RewardContentId as string fields 1, 2 and 3,
	/// leaving out any that are null.
	/// </summary>
	private static void Write(UnclaimedFameTierRewardDto obj, ProtoWriter writer) {
		if (obj.GetType() != typeof(UnclaimedFameTierRewardDto)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(UnclaimedFameTierRewardDto), obj.GetType());
		}
		string rewardId = obj.RewardId;
		if (rewardId != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(rewardId, writer);
		}
		string seasonPassContentId = obj.SeasonPassContentId;
		if (seasonPassContentId != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(seasonPassContentId, writer);
		}
		string rewardContentId = obj.RewardContentId;
		if (rewardContentId != null) {
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(rewardContentId, writer);
		}
	}

	/// <summary>
	/// Reads the three string fields written above. A null string leaves the current property
	/// unchanged.
	/// </summary>
	private static UnclaimedFameTierRewardDto Read(UnclaimedFameTierRewardDto obj, ProtoReader reader) {
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			if (field != 1) {
				if (field != 2) {
					if (field != 3) {
						if (obj == null) {
							object created = BclHelpers.GetUninitializedObject(typeof(UnclaimedFameTierRewardDto));
							ProtoReader.NoteObject(created, reader);
							obj = (UnclaimedFameTierRewardDto)created;
						}
						reader.SkipField();
					} else {
						if (obj == null) {
							object created = BclHelpers.GetUninitializedObject(typeof(UnclaimedFameTierRewardDto));
							ProtoReader.NoteObject(created, reader);
							obj = (UnclaimedFameTierRewardDto)created;
						}
						string rewardContentId = reader.ReadString();
						if (rewardContentId != null) {
							obj.RewardContentId = rewardContentId;
						}
					}
				} else {
					if (obj == null) {
						object created = BclHelpers.GetUninitializedObject(typeof(UnclaimedFameTierRewardDto));
						ProtoReader.NoteObject(created, reader);
						obj = (UnclaimedFameTierRewardDto)created;
					}
					string seasonPassContentId = reader.ReadString();
					if (seasonPassContentId != null) {
						obj.SeasonPassContentId = seasonPassContentId;
					}
				}
			} else {
				if (obj == null) {
					object created = BclHelpers.GetUninitializedObject(typeof(UnclaimedFameTierRewardDto));
					ProtoReader.NoteObject(created, reader);
					obj = (UnclaimedFameTierRewardDto)created;
				}
				string rewardId = reader.ReadString();
				if (rewardId != null) {
					obj.RewardId = rewardId;
				}
			}
		}
		if (obj == null) {
			object created = BclHelpers.GetUninitializedObject(typeof(UnclaimedFameTierRewardDto));
			ProtoReader.NoteObject(created, reader);
			obj = (UnclaimedFameTierRewardDto)created;
		}
		return obj;
	}

	/// <summary>
	/// Uses the same envelope layout as the RoundReportDto message: the body is a field-1 sub-item,
	/// and nothing is written when Body is null.
	/// </summary>
	private static void Write(Message<SeasonProgressDto> obj, ProtoWriter writer) {
		if (obj.GetType() != typeof(Message<SeasonProgressDto>)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<SeasonProgressDto>), obj.GetType());
		}
		SeasonProgressDto seasonProgressDto = obj.Body;
		if (seasonProgressDto != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(seasonProgressDto, writer);
			Write(seasonProgressDto, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Reads the envelope, merging field 1 into the existing Body through the SeasonProgressDto
	/// overload.
	/// </summary>
	private static Message<SeasonProgressDto> Read(Message<SeasonProgressDto> obj, ProtoReader reader) {
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			if (field != 1) {
				if (obj == null) {
					object created = BclHelpers.GetUninitializedObject(typeof(Message<SeasonProgressDto>));
					ProtoReader.NoteObject(created, reader);
					obj = (Message<SeasonProgressDto>)created;
				}
				reader.SkipField();
			} else {
				if (obj == null) {
					object created = BclHelpers.GetUninitializedObject(typeof(Message<SeasonProgressDto>));
					ProtoReader.NoteObject(created, reader);
					obj = (Message<SeasonProgressDto>)created;
				}
				SeasonProgressDto seasonProgressDto = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				SeasonProgressDto seasonProgressDto2 = Read(seasonProgressDto, reader);
				ProtoReader.EndSubItem(token, reader);
				seasonProgressDto = seasonProgressDto2;
				SeasonProgressDto seasonProgressDto3 = seasonProgressDto;
				if (seasonProgressDto3 != null) {
					obj.Body = seasonProgressDto3;
				}
			}
		}
		if (obj == null) {
			object created = BclHelpers.GetUninitializedObject(typeof(Message<SeasonProgressDto>));
			ProtoReader.NoteObject(created, reader);
			obj = (Message<SeasonProgressDto>)created;
		}
		return obj;
	}

	private static void Write(UgcLevel obj, ProtoWriter writer) {
		if (obj.GetType() != typeof(UgcLevel)) {
			TypeModel.ThrowUnexpectedSubtype(typeof(UgcLevel), obj.GetType());
		}
		string shareCode = obj.ShareCode;
		if (shareCode != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(shareCode, writer);
		}
		// Version is written even when it is 0, unlike the string fields, so every encoded
		// UgcLevel carries field 2.
		int version = obj.Version;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(version, writer);
	}

	/// <summary>
	/// Reads ShareCode from field 1 and Version from field 2. Version stays at its uninitialized
	/// value when field 2 is absent, and other fields are skipped.
	/// </summary>
	private static UgcLevel Read(UgcLevel obj, ProtoReader reader) {
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			if (field != 1) {
				if (field != 2) {
					if (obj == null) {
						object created = BclHelpers.GetUninitializedObject(typeof(UgcLevel));
						ProtoReader.NoteObject(created, reader);
						obj = (UgcLevel)created;
					}
					reader.SkipField();
				} else {
					if (obj == null) {
						object created = BclHelpers.GetUninitializedObject(typeof(UgcLevel));
						ProtoReader.NoteObject(created, reader);
						obj = (UgcLevel)created;
					}
					obj.Version = reader.ReadInt32();
				}
			} else {
				if (obj == null) {
					object created = BclHelpers.GetUninitializedObject(typeof(UgcLevel));
					ProtoReader.NoteObject(created, reader);
					obj = (UgcLevel)created;
				}
				string shareCode = reader.ReadString();
				if (shareCode != null) {
					obj.ShareCode = shareCode;
				}
			}
		}
		if (obj == null) {
			object created = BclHelpers.GetUninitializedObject(typeof(UgcLevel));
			ProtoReader.NoteObject(created, reader);
			obj = (UgcLevel)created;
		}
		return obj;
	}
}
