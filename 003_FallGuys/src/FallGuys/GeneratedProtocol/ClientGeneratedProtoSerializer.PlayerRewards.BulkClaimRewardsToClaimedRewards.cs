/*
 * Converts reward-claim messages to and from the protobuf wire format, with a Write and a Read
 * overload for each shape: the Catapult message envelopes, the bulk claim result, the per-reward
 * claimed-item record and the claimed-rewards view. Each Write emits only populated members as
 * numbered, length-delimited fields and recurses into the Write overload of each nested value.
 * Each Read loops over field headers until the enclosing sub-message ends, building the target
 * with its constructor skipped and merging into any instance passed in. Nested values are always
 * bracketed by a StartSubItem/EndSubItem pair, so both directions must nest these calls in the
 * same order.
 */
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;
	public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	// Catapult.Protocol.Message`1[FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand]
	static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand> __instance, ProtoBuf.ProtoReader reader)
	{
		int field;
		// ReadFieldHeader returns zero once the current message or sub-message bounds are
		// exhausted, which is what ends this loop; each case ends with continue so control returns
		// here for the next header.
		while((field = reader.ReadFieldHeader()) > 0) switch(field)
		{
		case 1: // Body:FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand
			// The envelope is created only when the first field arrives, using
			// GetUninitializedObject so no constructor or field initialiser runs; NoteObject
			// registers it with the reader before any nested read can refer back to it.
			if(__instance == null) { var created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			{ var body = __instance.Body; var tokenProto2 = ProtoBuf.ProtoReader.StartSubItem(reader); body = Read(body, reader); ProtoBuf.ProtoReader.EndSubItem(tokenProto2, reader); if (body != null) __instance.Body = body; }
			// The nested body is read inside its own sub-item so the body's Read stops at the
			// body's length, and an existing Body is passed in so repeated occurrences merge
			// rather than replace.
			continue;
		default:
			// Unknown field numbers are still allowed to create the instance and are then skipped,
			// so newer senders with extra fields do not break this reader.
			if(__instance == null) { var created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			reader.SkipField();
			continue;
		}
		// Reached when the stream held no fields at all; creating the instance here means a
		// zero-length envelope still yields a non-null object rather than null.
		if(__instance == null) { var created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
		return __instance;
	}
	// FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult
	static void Write(FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult obj, ProtoBuf.ProtoWriter writer)
	{
		// Only the exact type is accepted; a subclass would throw here instead of silently losing
		// its extra members.
		if(obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)) TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult), obj.GetType());
		// Each dictionary entry goes out as a repeated field 1 holding a small key/value
		// sub-message, the usual protobuf map layout.
		var claimedRewards = obj.ClaimedRewards;
		if(claimedRewards != null)
		{
			foreach(var tmpItem in claimedRewards)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				// The entry itself is a transient pair rather than a tracked object, so no
				// instance is handed to StartSubItem.
				var tokenProto3 = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
				var dKey = tmpItem.Key;
				// An empty key is omitted, which still round-trips because Read starts every key
				// at the empty string; for example the entry ("", v) is written with only field 2
				// and reads back as dict[""] = v.
				if(dKey != null && dKey != "")
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(dKey, writer);
				}
				var dValue = tmpItem.Value;
				// A null value is omitted, leaving field 2 out of the entry; Read then stores its
				// default, so the key survives with a null value.
				if(dValue != null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
					var tokenProto5 = ProtoBuf.ProtoWriter.StartSubItem(dValue, writer);
					Write(dValue, writer);
					ProtoBuf.ProtoWriter.EndSubItem(tokenProto5, writer);
				}
				ProtoBuf.ProtoWriter.EndSubItem(tokenProto3, writer);
			}
		}
		// Unclaimed rewards are written as repeated field 2, one length-delimited sub-message per
		// list element, in list order.
		var unclaimedRewards = obj.UnclaimedRewards;
		if(unclaimedRewards != null)
		{
			foreach(var tmpItem in unclaimedRewards)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				var tokenProto3 = ProtoBuf.ProtoWriter.StartSubItem(tmpItem, writer);
				Write(tmpItem, writer);
				ProtoBuf.ProtoWriter.EndSubItem(tokenProto3, writer);
			}
		}
		// Choice rewards use the same layout under field 3, so Read keeps them in a separate list
		// from field 2 even though both hold RewardDto.
		var unclaimedChoiceRewards = obj.UnclaimedChoiceRewards;
		if(unclaimedChoiceRewards != null)
		{
			foreach(var tmpItem in unclaimedChoiceRewards)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
				var tokenProto3 = ProtoBuf.ProtoWriter.StartSubItem(tmpItem, writer);
				Write(tmpItem, writer);
				ProtoBuf.ProtoWriter.EndSubItem(tokenProto3, writer);
			}
		}
	}
	// FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult
	static FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult Read(FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult __instance, ProtoBuf.ProtoReader reader)
	{
		int field;
		// Same header loop as the envelope reader; on each field the result object is created
		// lazily if the caller passed null.
		while((field = reader.ReadFieldHeader()) > 0) switch(field)
		{
		case 1: // ClaimedRewards: System.Collections.Generic.Dictionary`2[[System.String](K)[System.String](System.Private.CoreLib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e), [FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto](V)[FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto](FallGuys.Player.Protocol.Client.dll, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null)](IDICT)
			if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			{
				// An existing dictionary is reused so entries already present are kept and new
				// ones merged in; a fresh dictionary is made only when the member is null.
				var dict = __instance.ClaimedRewards;
				if(dict == null) dict = new System.Collections.Generic.Dictionary<string, FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>();
				// A do-while is used because the first field-1 header has already been consumed by
				// the outer loop; each pass reads one entry sub-message.
				do
				{
					// Key and value start at their defaults for every entry, so an entry lacking
					// field 1 uses key "" and one lacking field 2 stores null.
					string dKey = "";
					FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto dValue = default(FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto);
					var tokenProto3 = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The entry's own fields are read with a nested loop that reuses the field
					// variable; this is harmless because the outer loop reloads it before
					// switching again.
					while((field = reader.ReadFieldHeader()) > 0) switch(field)
					{
						case 1: // Key:System.String
							dKey = reader.ReadString(); break;
						case 2: // Value:FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto
							{ var claimedValue = dValue; var tokenProto5 = ProtoBuf.ProtoReader.StartSubItem(reader); claimedValue = Read(claimedValue, reader); ProtoBuf.ProtoReader.EndSubItem(tokenProto5, reader); dValue = claimedValue; }
							break;
						default:
							reader.SkipField();
							break;
					}

					// Closing the entry's sub-item returns the reader to the enclosing message so
					// the next header belongs to BulkRewardClaimResult again.
					ProtoBuf.ProtoReader.EndSubItem(tokenProto3, reader);
					// The indexer is used rather than Add, so a repeated key overwrites: entries
					// ("a", v1) then ("a", v2) leave only v2 under "a".
					dict[dKey] = dValue;
				} while(reader.TryReadFieldHeader(1));
				if (dict != null) __instance.ClaimedRewards = dict;
			}
			continue;
		case 2: // UnclaimedRewards: System.Collections.Generic.List`1[[FallGuys.Player.Protocol.Client.Rewards.RewardDto, FallGuys.Player.Protocol.Client, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null]](IRPT)
			if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			{
				// The original reference is kept to tell afterwards whether a new list had to be
				// created.
				var list = __instance.UnclaimedRewards; var origList = list;
				if(list == null) list = new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Rewards.RewardDto>();
				// FieldNumber holds the header just consumed (2 here), so the loop keeps going
				// only while the same repeated field follows.
				field = reader.FieldNumber;
				do {
					var rewards = list;
					var tokenProto3 = ProtoBuf.ProtoReader.StartSubItem(reader);
					// Each element is read into a fresh instance, since default is passed instead
					// of an existing element.
					FallGuys.Player.Protocol.Client.Rewards.RewardDto tmpItem = Read(default(FallGuys.Player.Protocol.Client.Rewards.RewardDto), reader);
					ProtoBuf.ProtoReader.EndSubItem(tokenProto3, reader);
					rewards.Add(tmpItem);
				} while(reader.TryReadFieldHeader(field));
				// If the existing list was reused, elements were appended in place and no
				// reassignment is needed; only a newly made list is stored. For example, with
				// UnclaimedRewards null, two field-2 items create a new list of two that is then
				// assigned, while a later, separate run of field 2 appends to that same list.
				list = origList == list ? null : list;
				if (list != null) __instance.UnclaimedRewards = list;
			}
			continue;
		// Identical handling to field 2 but targeting UnclaimedChoiceRewards; interleaved runs of
		// fields 2 and 3 each append to their own list.
		case 3: // UnclaimedChoiceRewards: System.Collections.Generic.List`1[[FallGuys.Player.Protocol.Client.Rewards.RewardDto, FallGuys.Player.Protocol.Client, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null]](IRPT)
			if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			{
				var list = __instance.UnclaimedChoiceRewards; var origList = list;
				if(list == null) list = new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Rewards.RewardDto>();
				field = reader.FieldNumber;
				do {
					var rewards = list;
					var tokenProto3 = ProtoBuf.ProtoReader.StartSubItem(reader);
					FallGuys.Player.Protocol.Client.Rewards.RewardDto tmpItem = Read(default(FallGuys.Player.Protocol.Client.Rewards.RewardDto), reader);
					ProtoBuf.ProtoReader.EndSubItem(tokenProto3, reader);
					rewards.Add(tmpItem);
				} while(reader.TryReadFieldHeader(field));
				list = origList == list ? null : list;
				if (list != null) __instance.UnclaimedChoiceRewards = list;
			}
			continue;
		default:
			if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			reader.SkipField();
			continue;
		}
		// Guarantees a non-null result even for an empty sub-message, which Read callers such as
		// the envelope rely on when deciding whether to assign Body.
		if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
		return __instance;
	}
	// FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto
	static void Write(FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto obj, ProtoBuf.ProtoWriter writer)
	{
		// Exact-type guard as in the other Write overloads.
		if(obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto)) TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto), obj.GetType());
		// Items gained go out as repeated field 1, each element as its own length-delimited
		// sub-message written by the ItemAddedDto overload.
		var itemsGained = obj.ItemsGained;
		if(itemsGained != null)
		{
			foreach(var tmpItem in itemsGained)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				var tokenProto3 = ProtoBuf.ProtoWriter.StartSubItem(tmpItem, writer);
				Write(tmpItem, writer);
				ProtoBuf.ProtoWriter.EndSubItem(tokenProto3, writer);
			}
		}
		// Items lost use repeated field 2 with the ItemRemovedDto overload, mirroring the two
		// cases in the matching Read.
		var itemsLost = obj.ItemsLost;
		if(itemsLost != null)
		{
			foreach(var tmpItem in itemsLost)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				var tokenProto3 = ProtoBuf.ProtoWriter.StartSubItem(tmpItem, writer);
				Write(tmpItem, writer);
				ProtoBuf.ProtoWriter.EndSubItem(tokenProto3, writer);
			}
		}
	}
	// FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto
	static FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto Read(FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto __instance, ProtoBuf.ProtoReader reader)
	{
		int field;
		// Reads a single claimed reward; it is called once per dictionary value from both
		// dictionary readers in this class.
		while((field = reader.ReadFieldHeader()) > 0) switch(field)
		{
		case 1: // ItemsGained: System.Collections.Generic.List`1[[Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto, Catapult.Modules.Items.Protocol, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null]](IRPT)
			if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			{
				// As with the reward lists, an existing ItemsGained list is appended to in place
				// and only a newly created list is assigned back.
				var list = __instance.ItemsGained; var origList = list;
				if(list == null) list = new System.Collections.Generic.List<Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>();
				// Continuation is keyed on the header just read, so a run of field-1 headers fills
				// the list in one pass.
				field = reader.FieldNumber;
				do {
					var rewards = list;
					var tokenProto3 = ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto tmpItem = Read(default(Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto), reader);
					ProtoBuf.ProtoReader.EndSubItem(tokenProto3, reader);
					rewards.Add(tmpItem);
				} while(reader.TryReadFieldHeader(field));
				list = origList == list ? null : list;
				if (list != null) __instance.ItemsGained = list;
			}
			continue;
		case 2: // ItemsLost: System.Collections.Generic.List`1[[Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto, Catapult.Modules.Items.Protocol, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null]](IRPT)
			if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			{
				// Same append-or-assign rule applied to ItemsLost; a field-2 run stops as soon as
				// a different field number follows.
				var list = __instance.ItemsLost; var origList = list;
				if(list == null) list = new System.Collections.Generic.List<Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto>();
				field = reader.FieldNumber;
				do {
					var rewards = list;
					var tokenProto3 = ProtoBuf.ProtoReader.StartSubItem(reader);
					Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto tmpItem = Read(default(Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto), reader);
					ProtoBuf.ProtoReader.EndSubItem(tokenProto3, reader);
					rewards.Add(tmpItem);
				} while(reader.TryReadFieldHeader(field));
				list = origList == list ? null : list;
				if (list != null) __instance.ItemsLost = list;
			}
			continue;
		default:
			if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			reader.SkipField();
			continue;
		}
		// An entry value with no fields still becomes an empty RewardClaimedDto here, so the
		// dictionary stores an object rather than null when field 2 is present but empty.
		if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
		return __instance;
	}
	// Catapult.Protocol.Message`1[FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult]
	static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult> obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>), obj.GetType());
		// The body is written only when present, so a null Body produces an empty envelope with no
		// fields.
		var body = obj.Body;
		if(body != null)
		{
			// Field 1 of every envelope holds the body as one length-delimited sub-message,
			// matching the field-1 case of the envelope Read overloads.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			var tokenProto2 = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoBuf.ProtoWriter.EndSubItem(tokenProto2, writer);
		}
	}
	// Catapult.Protocol.Message`1[FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult]
	static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult> __instance, ProtoBuf.ProtoReader reader)
	{
		int field;
		// Mirror of the command envelope reader above, differing only in the body type and
		// therefore in which Read overload it recurses into.
		while((field = reader.ReadFieldHeader()) > 0) switch(field)
		{
		case 1: // Body:FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult
			// The existing Body is handed to the nested Read, so a second field-1 occurrence
			// merges into the first body instead of replacing it.
			if(__instance == null) { var created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			{ var body = __instance.Body; var tokenProto2 = ProtoBuf.ProtoReader.StartSubItem(reader); body = Read(body, reader); ProtoBuf.ProtoReader.EndSubItem(tokenProto2, reader); if (body != null) __instance.Body = body; }
			continue;
		default:
			if(__instance == null) { var created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			reader.SkipField();
			continue;
		}
		// An envelope with no fields still comes back as an instance, with Body left unset.
		if(__instance == null) { var created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
		return __instance;
	}
	// FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto
	static void Write(FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto obj, ProtoBuf.ProtoWriter writer)
	{
		// Exact-type guard, then the same dictionary layout as BulkRewardClaimResult uses for its
		// ClaimedRewards.
		if(obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto)) TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto), obj.GetType());
		var claimedRewards = obj.ClaimedRewards;
		if(claimedRewards != null)
		{
			foreach(var tmpItem in claimedRewards)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				// No instance is passed because the key/value entry is not an object of its own.
				var tokenProto3 = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
				var dKey = tmpItem.Key;
				// Empty keys are left out; Read restores them as "" because that is each entry's
				// starting key.
				if(dKey != null && dKey != "")
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(dKey, writer);
				}
				var dValue = tmpItem.Value;
				if(dValue != null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
					var tokenProto5 = ProtoBuf.ProtoWriter.StartSubItem(dValue, writer);
					Write(dValue, writer);
					ProtoBuf.ProtoWriter.EndSubItem(tokenProto5, writer);
				}
				ProtoBuf.ProtoWriter.EndSubItem(tokenProto3, writer);
			}
		}
		// Unlike BulkRewardClaimResult, unclaimed rewards here are a single nested
		// UnclaimedRewardsDto written once as field 2, not a repeated list.
		var unclaimedRewards = obj.UnclaimedRewards;
		if(unclaimedRewards != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			var tokenProto2 = ProtoBuf.ProtoWriter.StartSubItem(unclaimedRewards, writer);
			Write(unclaimedRewards, writer);
			ProtoBuf.ProtoWriter.EndSubItem(tokenProto2, writer);
		}
	}
	// FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto
	static FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto Read(FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto __instance, ProtoBuf.ProtoReader reader)
	{
		int field;
		// Header loop for ClaimedRewardsDto; the dictionary case is the same code path as in
		// BulkRewardClaimResult's reader.
		while((field = reader.ReadFieldHeader()) > 0) switch(field)
		{
		case 1: // ClaimedRewards: System.Collections.Generic.Dictionary`2[[System.String](K)[System.String](System.Private.CoreLib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e), [FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto](V)[FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto](FallGuys.Player.Protocol.Client.dll, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null)](IDICT)
			if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			{
				// Existing entries are kept and new ones merged in; duplicate keys across entries
				// overwrite through the indexer on assignment.
				var dict = __instance.ClaimedRewards;
				if(dict == null) dict = new System.Collections.Generic.Dictionary<string, FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>();
				do
				{
					string dKey = "";
					FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto dValue = default(FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto);
					var tokenProto3 = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The nested loop ends at the entry's sub-item boundary, not the message's,
					// because StartSubItem narrowed the reader's limit.
					while((field = reader.ReadFieldHeader()) > 0) switch(field)
					{
						case 1: // Key:System.String
							dKey = reader.ReadString(); break;
						case 2: // Value:FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto
							{ var claimedValue = dValue; var tokenProto5 = ProtoBuf.ProtoReader.StartSubItem(reader); claimedValue = Read(claimedValue, reader); ProtoBuf.ProtoReader.EndSubItem(tokenProto5, reader); dValue = claimedValue; }
							break;
						default:
							reader.SkipField();
							break;
					}

					ProtoBuf.ProtoReader.EndSubItem(tokenProto3, reader);
					// A key seen twice keeps the value from the later entry.
					dict[dKey] = dValue;
				} while(reader.TryReadFieldHeader(1));
				if (dict != null) __instance.ClaimedRewards = dict;
			}
			continue;
		case 2: // UnclaimedRewards:FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto
			// The existing UnclaimedRewards is passed into its Read so a repeated field 2 merges;
			// the result is stored only when non-null.
			if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			{ var unclaimedRewards = __instance.UnclaimedRewards; var tokenProto2 = ProtoBuf.ProtoReader.StartSubItem(reader); unclaimedRewards = Read(unclaimedRewards, reader); ProtoBuf.ProtoReader.EndSubItem(tokenProto2, reader); if (unclaimedRewards != null) __instance.UnclaimedRewards = unclaimedRewards; }
			continue;
		default:
			if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
			reader.SkipField();
			continue;
		}
		// Empty input still yields a ClaimedRewardsDto with no members set.
		if(__instance == null) { var created = (FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto)); ProtoBuf.ProtoReader.NoteObject(created, reader); __instance = created; }
		return __instance;
	}
	// Catapult.Protocol.Message`1[FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto]
	static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto> obj, ProtoBuf.ProtoWriter writer)
	{
		// Exact-type guard for the claimed-rewards envelope before writing its body.
		if(obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>), obj.GetType());
		// Body is written as field 1 only when non-null, recursing into the ClaimedRewardsDto
		// Write above.
		var body = obj.Body;
		if(body != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			var tokenProto2 = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoBuf.ProtoWriter.EndSubItem(tokenProto2, writer);
		}
	}
}
