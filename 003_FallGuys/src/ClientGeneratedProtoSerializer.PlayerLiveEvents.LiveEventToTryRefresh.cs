public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Builds a LiveEventDto from the fields of the current message. It loops over field headers
	/// and maps numbers 1 to 7 onto ContentId, StartsAt, EndsAt, Goals, Milestones, IsCompleted and
	/// Id. When the caller passes null, the instance is created only when the first field or the
	/// end of input is reached. Fields that never appear keep the value the instance already had. A
	/// caller that passes an existing object gets it back with only the present fields overwritten
	/// or appended to.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto Read(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		// ReadFieldHeader returns 0 once the bounds of the current sub-item or the input are
		// exhausted, so the loop ends exactly at the end of this message, whatever order the
		// fields arrive in.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					// GetUninitializedObject creates the instance without running any constructor
					// or field initializer. Every property that no field sets therefore stays at
					// its type default: null for strings, lists and nullable dates, false for
					// bools.
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto));
					// Registers the new instance with the reader right after creation and before
					// any nested read. Any reference tracking that depends on this call sees the
					// object in creation order; moving it later would change that order.
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				string value = reader.ReadString();
				// ContentId is only assigned for a non-null string, so an existing value is never
				// replaced by null.
				if (value != null)
					obj.ContentId = value;
				continue;
			}
			case 2:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// ReadDateTime decodes protobuf-net's BCL date encoding into a plain DateTime.
				// Once field 2 is present, StartsAt is therefore always non-null. Only a missing
				// field 2 leaves it null, on a freshly created instance.
				System.DateTime? value = (System.DateTime?)ProtoBuf.BclHelpers.ReadDateTime(reader);
				obj.StartsAt = value;
				continue;
			}
			case 3:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Same handling as StartsAt: the presence of field 3 gives EndsAt a value, and its
				// absence leaves whatever was there.
				System.DateTime? value = (System.DateTime?)ProtoBuf.BclHelpers.ReadDateTime(reader);
				obj.EndsAt = value;
				continue;
			}
			case 4:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// newList remembers the list the object already held, and oldList is the list
				// items are actually added to. If Goals was null, a fresh list is made here.
				// Otherwise the existing list is appended to in place, so goals from several
				// occurrences of field 4 accumulate rather than replace each other.
				System.Collections.Generic.List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto> oldList = obj.Goals, newList = oldList;
				if (oldList == null)
					oldList = new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>();
				// Captures the current field number (4) so the do/while can consume a run of
				// consecutive field-4 entries in one pass. TryReadFieldHeader only advances when
				// the next header carries that same number. Otherwise it leaves the header for the
				// outer loop.
				int nextField = reader.FieldNumber;
				do
				{
					// Each goal is a length-delimited nested message. StartSubItem limits the
					// reader to that element's bytes, and EndSubItem must receive the same token
					// afterwards to return to the parent's position.
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
					System.Collections.Generic.List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto> oldItems = oldList;
					// Passing null makes every element a new LiveEventChallengeDto rather than a
					// merge into an earlier one.
					FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto newItem = Read((FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto)null, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					oldItems.Add(newItem);
				}
				while (reader.TryReadFieldHeader(nextField));
				// Assigns the list back only when it is not the original reference. Example: Goals
				// was null, so newList is null and oldList is a new list; they differ, and Goals
				// gets the new list. Goals was an existing list L, so both are L; newList becomes
				// null and nothing is assigned, because L already holds the appended items.
				newList = (newList == (object)oldList) ? null : oldList;
				if (newList != null)
					obj.Goals = newList;
				continue;
			}
			case 5:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				System.Collections.Generic.List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto> oldList = obj.Milestones, newList = oldList;
				if (oldList == null)
					oldList = new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>();
				// Same run-reading pattern as Goals, keyed on field 5. Milestones accumulate into
				// the existing list when there is one.
				int nextField = reader.FieldNumber;
				do
				{
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
					System.Collections.Generic.List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto> oldItems = oldList;
					// Each milestone is read into a new instance by the LiveEventMilestoneDto
					// overload of Read in this class.
					FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto newItem = Read((FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto)null, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					oldItems.Add(newItem);
				}
				while (reader.TryReadFieldHeader(nextField));
				newList = (newList == (object)oldList) ? null : oldList;
				if (newList != null)
					obj.Milestones = newList;
				continue;
			}
			case 6:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				bool value = reader.ReadBoolean();
				obj.IsCompleted = value;
				continue;
			}
			case 7:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				string value = reader.ReadString();
				if (value != null)
					obj.Id = value;
				continue;
			}
			// Unrecognised field numbers are skipped rather than rejected, so a sender that adds
			// fields does not break reading. The object is still created, so input containing only
			// unknown fields yields an instance.
			default:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				continue;
			}
			}
		}
		// Input with no fields at all still returns a non-null, default-valued instance, never
		// null.
		if (obj == null)
		{
			obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes the Message wrapper for a LiveEventDto: its Body goes out as field 1, a
	/// length-delimited nested message. If Body is null, nothing is written and the wrapper encodes
	/// as an empty message. The matching Read then returns a wrapper whose Body stays at its
	/// default.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto> obj, ProtoBuf.ProtoWriter writer)
	{
		// Only the exact wrapper type is accepted. An instance of a derived type throws through
		// ThrowUnexpectedSubtype, because the fields written here only describe this type.
		if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>), obj.GetType());
		}
		var msg = obj.Body;
		if (msg == null)
			return;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
		// StartSubItem and EndSubItem bracket the nested write so the writer can emit the length
		// prefix that WireType.String requires. Body is serialized by the LiveEventDto overload of
		// Write.
		ProtoBuf.SubItemToken token_msg = ProtoBuf.ProtoWriter.StartSubItem(msg, writer);
		Write(msg, writer);
		ProtoBuf.ProtoWriter.EndSubItem(token_msg, writer);
	}

	/// <summary>
	/// Reads a wrapper whose only known field is 1, the LiveEventDto body. Other fields are
	/// skipped, and an empty input still yields a non-null wrapper.
	/// </summary>
	private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto> obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// The current Body is passed in, so several occurrences of field 1 merge into one
				// LiveEventDto instead of each replacing the last. The result is assigned only
				// when non-null. Because the LiveEventDto reader always returns an instance, Body
				// is set whenever field 1 appears.
				var body = obj.Body; ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader); FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto result = Read(body, reader); ProtoBuf.ProtoReader.EndSubItem(token, reader); var newVal = result; if (newVal != null) obj.Body = newVal;
				continue;
			}
			default:
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				continue;
			}
			}
		}
		if (obj == null)
		{
			obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes a milestone as fields 1 to 5 in number order. XpRequired, IsClaimed, IsUnlocked and
	/// Index are always written, even when zero or false. Only RewardItemId (field 3) is left out,
	/// when it is null.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto), obj.GetType());
		}
		int xpRequired = obj.XpRequired;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(xpRequired, writer);
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteBoolean(obj.IsClaimed, writer);
		string rewardItemId = obj.RewardItemId;
		// A null RewardItemId produces no field 3. Read then leaves the property at whatever the
		// target instance already holds, null for a fresh one.
		if (rewardItemId != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(rewardItemId, writer);
		}
		ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteBoolean(obj.IsUnlocked, writer);
		ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(obj.Index, writer);
	}

	/// <summary>
	/// Reads a milestone field by field, mapping 1 to 5 onto XpRequired, IsClaimed, RewardItemId,
	/// IsUnlocked and Index. The last occurrence of a repeated scalar field wins, since each one
	/// simply overwrites the property.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto Read(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				int value = reader.ReadInt32();
				obj.XpRequired = value;
				continue;
			}
			case 2:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				bool value = reader.ReadBoolean();
				obj.IsClaimed = value;
				continue;
			}
			case 3:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				string value = reader.ReadString();
				// As with other strings here, a null result never overwrites an existing
				// RewardItemId.
				if (value != null)
					obj.RewardItemId = value;
				continue;
			}
			case 4:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				bool value = reader.ReadBoolean();
				obj.IsUnlocked = value;
				continue;
			}
			case 5:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				int value = reader.ReadInt32();
				obj.Index = value;
				continue;
			}
			// Unknown fields are skipped so the milestone can still be read when the sender has
			// more fields than listed here.
			default:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				continue;
			}
			}
		}
		// Empty milestone input returns a default instance with XpRequired 0, Index 0, both flags
		// false and RewardItemId null.
		if (obj == null)
		{
			obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Wrapper writer for a milestone. It follows the same rules as the LiveEventDto wrapper: exact
	/// type required, nothing written for a null Body, otherwise Body as nested field 1.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto> obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>), obj.GetType());
		}
		var msg = obj.Body;
		if (msg == null)
			return;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
		ProtoBuf.SubItemToken token_msg = ProtoBuf.ProtoWriter.StartSubItem(msg, writer);
		Write(msg, writer);
		ProtoBuf.ProtoWriter.EndSubItem(token_msg, writer);
	}

	/// <summary>
	/// Wrapper reader for a milestone. Field 1 is merged into any existing Body, and all other
	/// fields are skipped.
	/// </summary>
	private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto> obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Because the existing Body is passed in, repeated field-1 occurrences update one
				// milestone instance.
				var body = obj.Body; ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader); FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto result = Read(body, reader); ProtoBuf.ProtoReader.EndSubItem(token, reader); var newVal = result; if (newVal != null) obj.Body = newVal;
				continue;
			}
			default:
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				continue;
			}
			}
		}
		if (obj == null)
		{
			obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes the live events container. CurrentLiveEvent goes out as field 1 only when it is set.
	/// LiveEventsWithUnclaimedRewards is written as one separate field-2 entry per element, not
	/// packed. An empty or null list therefore writes nothing. Read into a fresh object, it comes
	/// back as a null list, not an empty one.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto), obj.GetType());
		}
		FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto currentLiveEvent = obj.CurrentLiveEvent;
		if (currentLiveEvent != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken token2 = ProtoBuf.ProtoWriter.StartSubItem(currentLiveEvent, writer);
			// Each event is nested through StartSubItem and EndSubItem so its length prefix can be
			// written before its fields.
			Write(currentLiveEvent, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token2, writer);
		}
		System.Collections.Generic.List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto> list3 = obj.LiveEventsWithUnclaimedRewards;
		if (list3 != null)
		{
			foreach (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto liveEvent in list3)
			{
				// The header is repeated for each element. Consecutive field-2 entries are what
				// lets the reader's run loop collect them into one list.
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken token5 = ProtoBuf.ProtoWriter.StartSubItem(liveEvent, writer);
				Write(liveEvent, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token5, writer);
			}
		}
	}

	/// <summary>
	/// Reads the live events container. Field 1 is merged into CurrentLiveEvent, and field-2
	/// entries are appended to LiveEventsWithUnclaimedRewards. Unknown fields are skipped, and
	/// empty input returns a default instance with both properties null.
	/// </summary>
	private static FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto Read(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// The existing CurrentLiveEvent is handed to the LiveEventDto reader, so a
				// repeated field 1 merges into it. The non-null result is then stored back.
				var currentLiveEvent = obj.CurrentLiveEvent; ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader); FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto result = Read(currentLiveEvent, reader); ProtoBuf.ProtoReader.EndSubItem(token, reader); var newVal = result; if (newVal != null) obj.CurrentLiveEvent = newVal;
				continue;
			}
			case 2:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Same list-reuse logic as Goals. Events are appended to an existing list in
				// place, and a new list is assigned only when the property was null.
				System.Collections.Generic.List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto> oldList = obj.LiveEventsWithUnclaimedRewards, newList = oldList;
				if (oldList == null)
					oldList = new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>();
				// Captures field number 2 so that consecutive event entries are read in one
				// do/while run.
				int nextField = reader.FieldNumber;
				do
				{
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
					System.Collections.Generic.List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto> oldItems = oldList;
					// Each event in the list is read into a new LiveEventDto, independent of
					// CurrentLiveEvent.
					FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto newItem = Read((FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)null, reader);
					ProtoBuf.ProtoReader.EndSubItem(token, reader);
					oldItems.Add(newItem);
				}
				while (reader.TryReadFieldHeader(nextField));
				newList = (newList == (object)oldList) ? null : oldList;
				if (newList != null)
					obj.LiveEventsWithUnclaimedRewards = newList;
				continue;
			}
			default:
			{
				if (obj == null)
				{
					obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				continue;
			}
			}
		}
		if (obj == null)
		{
			obj = (FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Wrapper writer for the container. It rejects derived types and writes nothing for a null
	/// Body. Otherwise it nests Body as field 1 through the LiveEventsDto overload of Write.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto> obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>), obj.GetType());
		}
		var msg = obj.Body;
		if (msg == null)
			return;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
		ProtoBuf.SubItemToken token_msg = ProtoBuf.ProtoWriter.StartSubItem(msg, writer);
		Write(msg, writer);
		ProtoBuf.ProtoWriter.EndSubItem(token_msg, writer);
	}

	/// <summary>
	/// Wrapper reader for the container. Field 1 merges into any existing Body, and other fields
	/// are skipped.
	/// </summary>
	private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto> obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Passing the current Body makes repeated field-1 occurrences accumulate into one
				// LiveEventsDto. This includes appending to its unclaimed-rewards list.
				var body = obj.Body; ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader); FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto result = Read(body, reader); ProtoBuf.ProtoReader.EndSubItem(token, reader); var newVal = result; if (newVal != null) obj.Body = newVal;
				continue;
			}
			default:
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				continue;
			}
			}
		}
		if (obj == null)
		{
			obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes the refresh command. After the exact-type check no field is written, so every
	/// TryRefreshLiveEventCommand serializes as an empty message. Its properties, if it has any,
	/// are never written by this method.
	/// </summary>
	private static void Write(FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand), obj.GetType());
		}
	}
}
