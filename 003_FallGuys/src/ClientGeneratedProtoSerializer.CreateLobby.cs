/*
 * Encodes and decodes a lobby-creation request and its nested parts in protobuf wire format, using
 * the protobuf-net writer and reader. Each Write method first refuses derived types. It then emits
 * its known fields in ascending field order, placing nested messages inside length-delimited
 * sub-items. Each Read method loops over field headers until its message or sub-item ends, creates
 * its target without a constructor the first time it needs one, and merges decoded values into it.
 * Message<T> wrappers carry their body as field 1 and hand off to the body's own Write or Read, so
 * field numbers and wire types must stay matched between each pair.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Gateway.Protocol.Client;
using FallGuys.Player.Protocol.Client;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.CreateLobby;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist;
using FallGuys.Store.Protocol.Client;
using FallGuys.Match.Protocol.Client;
using Catapult.Services.Login.Protocol.Client;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.Modules.Items.Protocol;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Fields 1, 5 and 10 are written even when they hold default values, while null references are
	/// omitted entirely. A reader merging into an existing object therefore keeps its old value for
	/// any reference that was null here.
	/// </summary>
	private static void Write(CreateLobbyCommand instance, ProtoWriter w)
	{
		// A derived instance would lose its extra members on the wire, so it is rejected rather
		// than silently truncated.
		if (instance.GetType() != typeof(CreateLobbyCommand))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(CreateLobbyCommand), instance.GetType());
		}
		LobbyType lobbyType = instance.LobbyType;
		// The header byte is (field << 3) | wire type, so field 1 as a varint encodes as 0x08. The
		// enum goes out as its int32 value, and a negative value costs ten bytes.
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, w);
		ProtoWriter.WriteInt32((int)lobbyType, w);
		string showId = instance.ShowId;
		if (showId != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, w);
			ProtoWriter.WriteString(showId, w);
		}
		List<QosResultDto> qosResults = instance.QosResults;
		if (qosResults != null)
		{
			// Each element gets its own field-3 header instead of one packed block, and Read
			// gathers consecutive field-3 entries back into a list. An empty list writes nothing,
			// so on the wire it looks the same as null.
			List<QosResultDto>.Enumerator enumerator = qosResults.GetEnumerator();
			while (enumerator.MoveNext())
			{
				QosResultDto instance2 = enumerator.Current;
				ProtoWriter.WriteFieldHeader(3, WireType.String, w);
				// StartSubItem and EndSubItem must stay paired around the nested write so the
				// writer can fill in the element's length prefix. Unbalanced calls would corrupt
				// every byte that follows.
				SubItemToken token = ProtoWriter.StartSubItem(instance2, w);
				Write(instance2, w);
				ProtoWriter.EndSubItem(token, w);
			}
		}
		string regionIdOverride = instance.RegionIdOverride;
		if (regionIdOverride != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, w);
			ProtoWriter.WriteString(regionIdOverride, w);
		}
		// Written unconditionally, so false still costs two bytes: header 0x28 and value 0x00.
		ProtoWriter.WriteFieldHeader(5, WireType.Variant, w);
		ProtoWriter.WriteBoolean(instance.CrossPlayEnabled, w);
		string profileId = instance.ProfileId;
		if (profileId != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, w);
			ProtoWriter.WriteString(profileId, w);
		}
		// Fields 7, 8 and 9 are independent optional fields. Nothing here limits them to one being
		// set or checks them against LobbyType.
		DebugLobbyConfigDto debugLobbyConfig = instance.DebugLobbyConfig;
		if (debugLobbyConfig != null)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, w);
			SubItemToken token2 = ProtoWriter.StartSubItem(debugLobbyConfig, w);
			Write(debugLobbyConfig, w);
			ProtoWriter.EndSubItem(token2, w);
		}
		PreviewLobbyConfigDto previewLobbyConfig = instance.PreviewLobbyConfig;
		if (previewLobbyConfig != null)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.String, w);
			SubItemToken token3 = ProtoWriter.StartSubItem(previewLobbyConfig, w);
			Write(previewLobbyConfig, w);
			ProtoWriter.EndSubItem(token3, w);
		}
		PrivateLobbyConfigDto privateLobbyConfig = instance.PrivateLobbyConfig;
		if (privateLobbyConfig != null)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.String, w);
			SubItemToken token4 = ProtoWriter.StartSubItem(privateLobbyConfig, w);
			Write(privateLobbyConfig, w);
			ProtoWriter.EndSubItem(token4, w);
		}
		bool useGuid = instance.UseGuid;
		// Field 10 as a varint has the header (10 << 3) | 0 = 0x50.
		ProtoWriter.WriteFieldHeader(10, WireType.Variant, w);
		ProtoWriter.WriteBoolean(useGuid, w);
	}

	/// <summary>
	/// The caller may pass an existing instance to merge into, or null to get a new one.
	/// ReadFieldHeader returns 0 at the end of the stream or the current sub-item, which ends the
	/// loop. Fields missing from the input keep whatever the instance already holds.
	/// </summary>
	private static CreateLobbyCommand Read(CreateLobbyCommand instance, ProtoReader r)
	{
		int field;
		while ((field = r.ReadFieldHeader()) > 0)
		{
			CreateLobbyCommand createLobbyCommand;
			// Dispatches on the field number. Any number outside 1 to 10 reaches the innermost
			// branch and is skipped, so unknown fields are tolerated.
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
									if (field != 7)
									{
										if (field != 8)
										{
											if (field != 9)
											{
												if (field != 10)
												{
													if (instance == null)
													{
														// GetUninitializedObject runs no constructor or
														// field initializer, so a new instance starts with
														// every member at its type default, such as null
														// lists and a zero enum. NoteObject registers it
														// with the reader before its members are filled.
														createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
														ProtoReader.NoteObject(createLobbyCommand, r);
														instance = createLobbyCommand;
													}
													// The instance is created before skipping, so even
													// input made only of unknown fields yields a
													// non-null result.
													r.SkipField();
												}
												else
												{
													if (instance == null)
													{
														createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
														ProtoReader.NoteObject(createLobbyCommand, r);
														instance = createLobbyCommand;
													}
													bool useGuid = r.ReadBoolean();
													instance.UseGuid = useGuid;
												}
											}
											else
											{
												if (instance == null)
												{
													createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
													ProtoReader.NoteObject(createLobbyCommand, r);
													instance = createLobbyCommand;
												}
												// The current config is passed to the nested Read,
												// so a second field-9 entry merges into the first
												// instead of replacing it.
												PrivateLobbyConfigDto privateLobbyConfig = instance.PrivateLobbyConfig;
												SubItemToken token = ProtoReader.StartSubItem(r);
												PrivateLobbyConfigDto privateLobbyConfigDto = Read(privateLobbyConfig, r);
												ProtoReader.EndSubItem(token, r);
												PrivateLobbyConfigDto obj;
												privateLobbyConfig = obj = privateLobbyConfigDto;
												// Only a non-null result is stored, so an existing
												// config is never cleared here.
												if (obj != null)
												{
													instance.PrivateLobbyConfig = privateLobbyConfig;
												}
											}
										}
										else
										{
											if (instance == null)
											{
												createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
												ProtoReader.NoteObject(createLobbyCommand, r);
												instance = createLobbyCommand;
											}
											PreviewLobbyConfigDto previewLobbyConfig = instance.PreviewLobbyConfig;
											SubItemToken token2 = ProtoReader.StartSubItem(r);
											PreviewLobbyConfigDto previewLobbyConfigDto = Read(previewLobbyConfig, r);
											ProtoReader.EndSubItem(token2, r);
											PreviewLobbyConfigDto obj;
											previewLobbyConfig = obj = previewLobbyConfigDto;
											if (obj != null)
											{
												instance.PreviewLobbyConfig = previewLobbyConfig;
											}
										}
									}
									else
									{
										if (instance == null)
										{
											createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
											ProtoReader.NoteObject(createLobbyCommand, r);
											instance = createLobbyCommand;
										}
										DebugLobbyConfigDto debugLobbyConfig = instance.DebugLobbyConfig;
										SubItemToken token3 = ProtoReader.StartSubItem(r);
										DebugLobbyConfigDto debugLobbyConfigDto = Read(debugLobbyConfig, r);
										ProtoReader.EndSubItem(token3, r);
										DebugLobbyConfigDto obj;
										debugLobbyConfig = (obj = debugLobbyConfigDto);
										if (obj != null)
										{
											instance.DebugLobbyConfig = debugLobbyConfig;
										}
									}
								}
								else
								{
									if (instance == null)
									{
										createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
										ProtoReader.NoteObject(createLobbyCommand, r);
										instance = createLobbyCommand;
									}
									// A null string from the reader is not assigned, so any
									// earlier ProfileId survives.
									string profileId = r.ReadString();
									if (profileId != null)
									{
										instance.ProfileId = profileId;
									}
								}
							}
							else
							{
								if (instance == null)
								{
									createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
									ProtoReader.NoteObject(createLobbyCommand, r);
									instance = createLobbyCommand;
								}
								bool crossPlayEnabled = r.ReadBoolean();
								instance.CrossPlayEnabled = crossPlayEnabled;
							}
						}
						else
						{
							if (instance == null)
							{
								createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
								ProtoReader.NoteObject(createLobbyCommand, r);
								instance = createLobbyCommand;
							}
							string regionIdOverride = r.ReadString();
							if (regionIdOverride != null)
							{
								instance.RegionIdOverride = regionIdOverride;
							}
						}
					}
					else
					{
						if (instance == null)
						{
							createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
							ProtoReader.NoteObject(createLobbyCommand, r);
							instance = createLobbyCommand;
						}
						// Items are appended to the list the instance already has. A new list is
						// created only when that member is null.
						List<QosResultDto> qosResults = instance.QosResults;
						List<QosResultDto> list = qosResults;
						if (qosResults == null)
						{
							qosResults = new List<QosResultDto>();
						}
						// TryReadFieldHeader matches only this same field number, so a run of
						// consecutive field-3 entries is read in one pass. For example, three QoS
						// entries followed by a field-4 header produce three elements, and field 4
						// is then handled by the outer loop.
						int fieldNumber = r.FieldNumber;
						do
						{
							List<QosResultDto> list2 = qosResults;
							SubItemToken token4 = ProtoReader.StartSubItem(r);
							// Each element is read into a new object (null target), so elements
							// never share state.
							QosResultDto instance2 = Read((QosResultDto)null, r);
							ProtoReader.EndSubItem(token4, r);
							list2.Add(instance2);
						}
						while (r.TryReadFieldHeader(fieldNumber));
						// If elements went into the instance's existing list, the list is already
						// in place and list becomes null to skip the assignment. Only a newly
						// created list is stored back. Later runs of field 3 append to that same
						// list.
						list = (((object)list == qosResults) ? null : qosResults);
						if (list != null)
						{
							instance.QosResults = list;
						}
					}
				}
				else
				{
					if (instance == null)
					{
						createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
						ProtoReader.NoteObject(createLobbyCommand, r);
						instance = createLobbyCommand;
					}
					string showId = r.ReadString();
					if (showId != null)
					{
						instance.ShowId = showId;
					}
				}
			}
			else
			{
				if (instance == null)
				{
					createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
					ProtoReader.NoteObject(createLobbyCommand, r);
					instance = createLobbyCommand;
				}
				LobbyType lobbyType = (LobbyType)r.ReadInt32();
				instance.LobbyType = lobbyType;
			}
		}
		// Input with no fields at all still returns a constructed instance with every member at
		// its default.
		if (instance == null)
		{
			CreateLobbyCommand createLobbyCommand = (CreateLobbyCommand)BclHelpers.GetUninitializedObject(typeof(CreateLobbyCommand));
			ProtoReader.NoteObject(createLobbyCommand, r);
			instance = createLobbyCommand;
		}
		return instance;
	}

	/// <summary>
	/// An instance with a null Body writes nothing, giving an empty message.
	/// </summary>
	private static void Write(Message<CreateLobbyCommand> instance, ProtoWriter w)
	{
		if (instance.GetType() != typeof(Message<CreateLobbyCommand>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<CreateLobbyCommand>), instance.GetType());
		}
		CreateLobbyCommand body = instance.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, w);
			SubItemToken token = ProtoWriter.StartSubItem(body, w);
			Write(body, w);
			ProtoWriter.EndSubItem(token, w);
		}
	}

	/// <summary>
	/// Like the other Read methods, this always returns a non-null wrapper. Unknown fields are
	/// skipped after the wrapper exists.
	/// </summary>
	private static Message<CreateLobbyCommand> Read(Message<CreateLobbyCommand> instance, ProtoReader r)
	{
		int field;
		while ((field = r.ReadFieldHeader()) > 0)
		{
			Message<CreateLobbyCommand> message;
			if (field != 1)
			{
				if (instance == null)
				{
					message = (Message<CreateLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CreateLobbyCommand>));
					ProtoReader.NoteObject(message, r);
					instance = message;
				}
				r.SkipField();
			}
			else
			{
				if (instance == null)
				{
					message = (Message<CreateLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CreateLobbyCommand>));
					ProtoReader.NoteObject(message, r);
					instance = message;
				}
				CreateLobbyCommand body = instance.Body;
				SubItemToken token = ProtoReader.StartSubItem(r);
				// Passing the current Body makes a repeated field 1 merge into a single command.
				CreateLobbyCommand createLobbyCommand = Read(body, r);
				ProtoReader.EndSubItem(token, r);
				CreateLobbyCommand obj;
				body = (obj = createLobbyCommand);
				if (obj != null)
				{
					instance.Body = body;
				}
			}
		}
		if (instance == null)
		{
			Message<CreateLobbyCommand> message = (Message<CreateLobbyCommand>)BclHelpers.GetUninitializedObject(typeof(Message<CreateLobbyCommand>));
			ProtoReader.NoteObject(message, r);
			instance = message;
		}
		return instance;
	}

	/// <summary>
	/// RegionId is optional, while PacketLoss and MillisecondLatency are always written. For
	/// example, a loss of 0.5f is header 0x15 followed by four little-endian bytes, and a latency
	/// of 150 is header 0x18 followed by 0x96 0x01.
	/// </summary>
	private static void Write(QosResultDto instance, ProtoWriter w)
	{
		if (instance.GetType() != typeof(QosResultDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(QosResultDto), instance.GetType());
		}
		string regionId = instance.RegionId;
		if (regionId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, w);
			ProtoWriter.WriteString(regionId, w);
		}
		float packetLoss = instance.PacketLoss;
		ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, w);
		ProtoWriter.WriteSingle(packetLoss, w);
		uint millisecondLatency = instance.MillisecondLatency;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, w);
		ProtoWriter.WriteUInt32(millisecondLatency, w);
	}

	/// <summary>
	/// Same merge-and-skip pattern as the command reader. Absent fields keep their current values,
	/// and a null target gets a constructor-less instance.
	/// </summary>
	private static QosResultDto Read(QosResultDto instance, ProtoReader r)
	{
		int field;
		while ((field = r.ReadFieldHeader()) > 0)
		{
			QosResultDto qosResultDto;
			if (field != 1)
			{
				if (field != 2)
				{
					if (field != 3)
					{
						if (instance == null)
						{
							qosResultDto = (QosResultDto)BclHelpers.GetUninitializedObject(typeof(QosResultDto));
							ProtoReader.NoteObject(qosResultDto, r);
							instance = qosResultDto;
						}
						r.SkipField();
					}
					else
					{
						if (instance == null)
						{
							qosResultDto = (QosResultDto)BclHelpers.GetUninitializedObject(typeof(QosResultDto));
							ProtoReader.NoteObject(qosResultDto, r);
							instance = qosResultDto;
						}
						// The value is decoded as an unsigned varint, matching the writer, so any
						// uint value up to 4294967295 round-trips.
						uint millisecondLatency = r.ReadUInt32();
						instance.MillisecondLatency = millisecondLatency;
					}
				}
				else
				{
					if (instance == null)
					{
						qosResultDto = (QosResultDto)BclHelpers.GetUninitializedObject(typeof(QosResultDto));
						ProtoReader.NoteObject(qosResultDto, r);
						instance = qosResultDto;
					}
					// Read as four fixed bytes with no range check, so any float the writer sent,
					// including values outside 0 to 1, is accepted.
					float packetLoss = r.ReadSingle();
					instance.PacketLoss = packetLoss;
				}
			}
			else
			{
				if (instance == null)
				{
					qosResultDto = (QosResultDto)BclHelpers.GetUninitializedObject(typeof(QosResultDto));
					ProtoReader.NoteObject(qosResultDto, r);
					instance = qosResultDto;
				}
				string regionId = r.ReadString();
				if (regionId != null)
				{
					instance.RegionId = regionId;
				}
			}
		}
		if (instance == null)
		{
			QosResultDto qosResultDto = (QosResultDto)BclHelpers.GetUninitializedObject(typeof(QosResultDto));
			ProtoReader.NoteObject(qosResultDto, r);
			instance = qosResultDto;
		}
		return instance;
	}

	/// <summary>
	/// The body, when present, is nested as field 1 inside its own length-prefixed sub-item.
	/// </summary>
	private static void Write(Message<QosResultDto> instance, ProtoWriter w)
	{
		if (instance.GetType() != typeof(Message<QosResultDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<QosResultDto>), instance.GetType());
		}
		QosResultDto body = instance.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, w);
			SubItemToken token = ProtoWriter.StartSubItem(body, w);
			Write(body, w);
			ProtoWriter.EndSubItem(token, w);
		}
	}

	/// <summary>
	/// An existing Body is passed into the nested Read, so repeated field-1 entries merge into one
	/// QoS result.
	/// </summary>
	private static Message<QosResultDto> Read(Message<QosResultDto> instance, ProtoReader r)
	{
		int field;
		while ((field = r.ReadFieldHeader()) > 0)
		{
			Message<QosResultDto> message;
			if (field != 1)
			{
				if (instance == null)
				{
					message = (Message<QosResultDto>)BclHelpers.GetUninitializedObject(typeof(Message<QosResultDto>));
					ProtoReader.NoteObject(message, r);
					instance = message;
				}
				r.SkipField();
			}
			else
			{
				if (instance == null)
				{
					message = (Message<QosResultDto>)BclHelpers.GetUninitializedObject(typeof(Message<QosResultDto>));
					ProtoReader.NoteObject(message, r);
					instance = message;
				}
				QosResultDto body = instance.Body;
				SubItemToken token = ProtoReader.StartSubItem(r);
				QosResultDto qosResultDto = Read(body, r);
				ProtoReader.EndSubItem(token, r);
				QosResultDto obj;
				body = (obj = qosResultDto);
				if (obj != null)
				{
					instance.Body = body;
				}
			}
		}
		if (instance == null)
		{
			Message<QosResultDto> message = (Message<QosResultDto>)BclHelpers.GetUninitializedObject(typeof(Message<QosResultDto>));
			ProtoReader.NoteObject(message, r);
			instance = message;
		}
		return instance;
	}

	/// <summary>
	/// ShowType is always written as field 1. The CMS and playlist configs are separate optional
	/// fields 2 and 3, and both are written if both are set.
	/// </summary>
	private static void Write(PrivateLobbyConfigDto instance, ProtoWriter w)
	{
		if (instance.GetType() != typeof(PrivateLobbyConfigDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(PrivateLobbyConfigDto), instance.GetType());
		}
		LobbyShowType showType = instance.ShowType;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, w);
		ProtoWriter.WriteInt32((int)showType, w);
		CmsShowConfigDto cmsShowConfig = instance.CmsShowConfig;
		if (cmsShowConfig != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, w);
			SubItemToken token = ProtoWriter.StartSubItem(cmsShowConfig, w);
			Write(cmsShowConfig, w);
			ProtoWriter.EndSubItem(token, w);
		}
		PlaylistShowConfigDto playlistShowConfig = instance.PlaylistShowConfig;
		if (playlistShowConfig != null)
		{
			// The playlist config is framed the same way as the CMS config, so its length prefix
			// depends on the paired StartSubItem and EndSubItem calls.
			ProtoWriter.WriteFieldHeader(3, WireType.String, w);
			SubItemToken token2 = ProtoWriter.StartSubItem(playlistShowConfig, w);
			Write(playlistShowConfig, w);
			ProtoWriter.EndSubItem(token2, w);
		}
	}
}
