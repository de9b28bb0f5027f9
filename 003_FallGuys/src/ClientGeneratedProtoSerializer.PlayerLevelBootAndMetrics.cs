/// THIS IS A GENERATED FILE - DO NOT EDIT - ANY CHANGES TO THIS FILE WILL BE LOST
#pragma warning disable 1591
using Catapult.Protocol;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	private static Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery> Read(Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery> obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field = reader.ReadFieldHeader()) > 0) switch (field)
		{
			case 1:
				if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>))
				{
					obj = (Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery Body = obj.Body;
				var subItem1_3b6b5ca5 = ProtoBuf.ProtoReader.StartSubItem(reader);
				FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery val1_3b6b5ca5 = Read(Body, reader);
				ProtoBuf.ProtoReader.EndSubItem(subItem1_3b6b5ca5, reader);
				FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery val3_3b6b5ca5 = val1_3b6b5ca5;
				if(val3_3b6b5ca5 != default(FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery)) obj.Body = val3_3b6b5ca5;
				//AddProperty.Add: val1_3b6b5ca5 to Body
				break;
			default:
				// unexpected field in a "Message_3" context
				if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>))
				{
					obj = (Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				break;
		} // end switch
		if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>))
		{
			obj = (Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}
	private static void Write(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType() != typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto)) ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto), obj.GetType());
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(obj.EarnedCrowns, writer);
		List<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> levels = obj.Levels;
		if(levels != null) foreach(var item in levels)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			var token3 = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
			Write(item, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token3, writer);
		}
	}
	private static FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto Read(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field = reader.ReadFieldHeader()) > 0) switch (field)
		{
			case 1:
				if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto))
				{
					obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.EarnedCrowns = reader.ReadInt32();
				break;
			case 2:
				if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto))
				{
					obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				List<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> Levels = obj.Levels;
				var oldList5 = Levels;
				if(Levels == null) Levels = new List<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>();
				int fieldNumber = reader.FieldNumber;
				do
				{
					List<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> mod5 = Levels;
					var subItem6_f32ef3ed = ProtoBuf.ProtoReader.StartSubItem(reader);
					FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto val6_f32ef3ed = Read((FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)null, reader);
					ProtoBuf.ProtoReader.EndSubItem(subItem6_f32ef3ed, reader);
					mod5.Add(val6_f32ef3ed);
				} while(reader.TryReadFieldHeader(fieldNumber));
				oldList5 = oldList5 == Levels ? null : Levels;
				if(oldList5 != null) obj.Levels = oldList5;
				break;
			default:
				// unexpected field in a "PlayerLevelDto_2" context
				if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto))
				{
					obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				break;
		} // end switch
		if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto))
		{
			obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}
	private static void Write(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto> obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType() != typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>)) ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>), obj.GetType());
		FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto Body = obj.Body;
		if(Body != default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			var token3 = ProtoBuf.ProtoWriter.StartSubItem(Body, writer);
			Write(Body, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token3, writer);
		}
	}
	private static Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto> Read(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto> obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field = reader.ReadFieldHeader()) > 0) switch (field)
		{
			case 1:
				if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>))
				{
					obj = (Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto Body = obj.Body;
				var subItem7_bdfda7c0 = ProtoBuf.ProtoReader.StartSubItem(reader);
				FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto val7_bdfda7c0 = Read(Body, reader);
				ProtoBuf.ProtoReader.EndSubItem(subItem7_bdfda7c0, reader);
				FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto val4_bdfda7c0 = val7_bdfda7c0;
				if(val4_bdfda7c0 != default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto)) obj.Body = val4_bdfda7c0;
				//AddProperty.Add: val7_bdfda7c0 to Body
				break;
			default:
				// unexpected field in a "Message_4" context
				if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>))
				{
					obj = (Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				break;
		} // end switch
		if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>))
		{
			obj = (Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}
	private static void Write(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType() != typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)) ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto), obj.GetType());
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(obj.Index, writer);
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteInt32(obj.CrownsRequired, writer);
		DateTime? UnlockedAt = obj.UnlockedAt;
		if(UnlockedAt != null) // optional-with-element-storage
		{
			DateTime unlockedAtValue = UnlockedAt.GetValueOrDefault();
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTime(unlockedAtValue, writer);
		}
		string rewardId = obj.RewardId;
		if(rewardId != default(string)) // optional-with-element-storage
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(rewardId, writer);
		}
		ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteBoolean(obj.IsAcknowledged, writer);
		ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
		ProtoBuf.ProtoWriter.WriteBoolean(obj.IsMilestone, writer);
	}
	private static FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto Read(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field = reader.ReadFieldHeader()) > 0) switch (field)
		{
			case 1:
				if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto))
				{
					obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.Index = reader.ReadInt32();
				break;
			case 2:
				if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto))
				{
					obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.CrownsRequired = reader.ReadInt32();
				break;
			case 3:
				if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto))
				{
					obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				DateTime? UnlockedAt = new DateTime?(ProtoBuf.BclHelpers.ReadDateTime(reader));
				obj.UnlockedAt = UnlockedAt;
				break;
			case 4:
				if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto))
				{
					obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				string RewardId = reader.ReadString();
				if(RewardId != default(string)) obj.RewardId = RewardId;
				break;
			case 5:
				if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto))
				{
					obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				bool IsAcknowledged = reader.ReadBoolean();
				obj.IsAcknowledged = IsAcknowledged;
				break;
			case 6:
				if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto))
				{
					obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				bool IsMilestone = reader.ReadBoolean();
				obj.IsMilestone = IsMilestone;
				break;
			default:
				// unexpected field in a "PlayerLevelStateDto_2" context
				if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto))
				{
					obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				break;
		} // end switch
		if(obj == default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto))
		{
			obj = (FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}
	private static void Write(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType() != typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>)) ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>), obj.GetType());
		FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto Body = obj.Body;
		if(Body != default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			var token3 = ProtoBuf.ProtoWriter.StartSubItem(Body, writer);
			Write(Body, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token3, writer);
		}
	}
	private static Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> Read(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field = reader.ReadFieldHeader()) > 0) switch (field)
		{
			case 1:
				if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>))
				{
					obj = (Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto Body = obj.Body;
				var subItem8_769d81e2 = ProtoBuf.ProtoReader.StartSubItem(reader);
				FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto val8_769d81e2 = Read(Body, reader);
				ProtoBuf.ProtoReader.EndSubItem(subItem8_769d81e2, reader);
				FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto val5_769d81e2 = val8_769d81e2;
				if(val5_769d81e2 != default(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)) obj.Body = val5_769d81e2;
				//AddProperty.Add: val8_769d81e2 to Body
				break;
			default:
				// unexpected field in a "Message_5" context
				if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>))
				{
					obj = (Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				break;
		} // end switch
		if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>))
		{
			obj = (Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}
	private static void Write(FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType() != typeof(FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest)) ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest), obj.GetType());
	}
	private static FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest Read(FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			// unexpected field in a "PlayerBootRequest_2" context
			if(obj == default(FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest))
			{
				obj = (FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest));
				ProtoBuf.ProtoReader.NoteObject(obj, reader);
			}
			reader.SkipField();
		} // end while
		if(obj == default(FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest))
		{
			obj = (FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}
	private static void Write(Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest> obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType() != typeof(Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>)) ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>), obj.GetType());
		FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest Body = obj.Body;
		if(Body != default(FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			var token3 = ProtoBuf.ProtoWriter.StartSubItem(Body, writer);
			Write(Body, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token3, writer);
		}
	}
	private static Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest> Read(Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest> obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field = reader.ReadFieldHeader()) > 0) switch (field)
		{
			case 1:
				if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>))
				{
					obj = (Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest Body = obj.Body;
				var subItem7_a044490f = ProtoBuf.ProtoReader.StartSubItem(reader);
				FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest val7_a044490f = Read(Body, reader);
				ProtoBuf.ProtoReader.EndSubItem(subItem7_a044490f, reader);
				FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest val4_a044490f = val7_a044490f;
				if(val4_a044490f != default(FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest)) obj.Body = val4_a044490f;
				//AddProperty.Add: val7_a044490f to Body
				break;
			default:
				// unexpected field in a "Message_6" context
				if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>))
				{
					obj = (Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>));
					ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
				break;
		} // end switch
		if(obj == default(Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>))
		{
			obj = (Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}
	private static void Write(FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery)) ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery), obj.GetType());
	}
	private static FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery Read(FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery obj, ProtoBuf.ProtoReader reader)
	{
		int field;
		while((field = reader.ReadFieldHeader()) > 0)
		{
			// unexpected field in a "GetMetricsQuery_2" context
			if(obj == default(FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery))
			{
				obj = (FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery));
				ProtoBuf.ProtoReader.NoteObject(obj, reader);
			}
			reader.SkipField();
		} // end while
		if(obj == default(FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery))
		{
			obj = (FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery));
			ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}
	private static void Write(Message<FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery> obj, ProtoBuf.ProtoWriter writer)
	{
		if(obj.GetType() != typeof(Message<FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)) ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>), obj.GetType());
		FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery Body = obj.Body;
		if(Body != default(FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			var token3 = ProtoBuf.ProtoWriter.StartSubItem(Body, writer);
			Write(Body, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token3, writer);
		}
	}
}
#pragma warning restore 1591
