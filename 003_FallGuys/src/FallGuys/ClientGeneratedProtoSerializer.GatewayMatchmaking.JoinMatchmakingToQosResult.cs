/*
 * Encodes and decodes matchmaking messages for protobuf-net by hand, one Write and one Read
 * overload per payload type, with the overload picked by the argument's static type. Each
 * Catapult.Protocol.Message<T> wrapper carries its payload as a length-prefixed sub-message in
 * field 1, and its Write and Read call the payload's own overload between StartSubItem and
 * EndSubItem. Every Read loops until ReadFieldHeader returns 0, dispatches on the field number and
 * skips numbers it does not know. It creates the target only when one is needed, without running a
 * constructor, and registers it with NoteObject. Every Write first rejects any runtime type other
 * than the exact declared one.
 */
using System;
using ProtoBuf.Meta;

	public sealed partial class ClientGeneratedProtoSerializer : TypeModel
	{
        //Matchmaking
        private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand> messageBody, global::ProtoBuf.ProtoReader source)
        {
            // Decodes a Message<JoinMatchmakingCommand> wrapper in which only field 1, the nested
            // command, is kept. If the caller passes a non-null messageBody, decoded fields merge
            // into that instance. Otherwise an instance is created on the first field, or at the
            // end if the message is empty.
            int fieldNumber;
            // ReadFieldHeader returns 0 at the end of the current message or bounded sub-item,
            // which ends the loop, and returns the field number otherwise.
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                if (fieldNumber != 1)
                {
                    if (messageBody == null)
                    {
                        // GetUninitializedObject builds the wrapper without calling any
                        // constructor, so members hold only their runtime defaults until a field
                        // sets them. NoteObject then registers the new instance with the reader's
                        // object tracking.
                        messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>));
                        global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
                    }
                    // An unknown field must still be consumed, or the next ReadFieldHeader would
                    // land inside its payload and misread the stream.
                    source.SkipField();
                }
                else
                {
                    if (messageBody == null)
                    {
                        messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>));
                        global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
                    }
                    // Handing the current Body to the nested Read lets a repeated field 1 merge
                    // into the command already decoded instead of discarding it.
                    global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand body = messageBody.Body;
                    // StartSubItem reads the length prefix and limits the nested Read to that many
                    // bytes. EndSubItem must get the same token after the nested Read, so the
                    // outer loop resumes right after the sub-message.
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand x = Read(body, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                    global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand body2 = x;
                    // Body is replaced only when the nested Read returns an instance, so a null
                    // result leaves any earlier body in place.
                    if (body2 != null)
                    {
                        messageBody.Body = body2;
                    }
                }
            }
            // Even a message with no fields, such as a zero-length sub-item, yields a non-null
            // instance, so callers of this Read never receive null.
            if (messageBody == null)
            {
                messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
            }
            return messageBody;
        }

        /// <summary>
        /// Encodes a MatchFoundResponse. Fields 1, 3, 4 and 5 are plain strings, and field 2 is a
        /// string map written as one key/value entry per pair. A null string is left out entirely,
        /// but an empty top-level string is still written with length 0.
        /// </summary>
        private static void Write(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse messageBody, global::ProtoBuf.ProtoWriter destination)
        {
            // Only the exact type is accepted: an instance of a derived class makes
            // ThrowUnexpectedSubtype throw rather than being encoded as its base.
            if (messageBody.GetType() != typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse)) {
				TypeModel.ThrowUnexpectedSubtype (typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse), messageBody.GetType ());
			}
			string serverAddress = messageBody.ServerAddress;
			if (serverAddress != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, destination);
				global::ProtoBuf.ProtoWriter.WriteString(serverAddress, destination);
			}
			// Each dictionary pair becomes its own field-2 sub-message with the key in inner field
			// 1 and the value in inner field 2, in the dictionary's enumeration order. For
			// example, {"a":"x","b":""} produces two field-2 entries, and the second holds only
			// the key.
			global::System.Collections.Generic.Dictionary<string, string> companionEntryTokensByIdentity = messageBody.CompanionEntryTokensByIdentity;
			if (companionEntryTokensByIdentity != null)
			{
				foreach (global::System.Collections.Generic.KeyValuePair<string, string> keyValuePair in companionEntryTokensByIdentity)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, destination);
					// No object is passed to StartSubItem here, since the entry has no instance of
					// its own, unlike the wrapper Writes that pass the body.
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, destination);
					string key = keyValuePair.Key;
					if (key != null)
					{
						// An empty key or value is left out of the entry. The map Read starts each
						// entry with "" for both, so such a pair decodes back to the same empty
						// string.
						if (key != "")
						{
							global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, destination);
							global::ProtoBuf.ProtoWriter.WriteString(key, destination);
						}
					}
					string value = keyValuePair.Value;
					if (value != null)
					{
						if (value != "")
						{
							global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, destination);
							global::ProtoBuf.ProtoWriter.WriteString(value, destination);
						}
					}
					global::ProtoBuf.ProtoWriter.EndSubItem(token, destination);
				}
			}
			// Fields go out in the order 1, 2, 3, 4, 5, but the matching Read accepts them in any
			// order.
			string serverIp = messageBody.ServerIp;
			if (serverIp != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, destination);
				global::ProtoBuf.ProtoWriter.WriteString(serverIp, destination);
			}
			string serverPort = messageBody.ServerPort;
			if (serverPort != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, destination);
				global::ProtoBuf.ProtoWriter.WriteString(serverPort, destination);
			}
			string partyLeaderEntryToken = messageBody.PartyLeaderEntryToken;
			if (partyLeaderEntryToken != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, destination);
				global::ProtoBuf.ProtoWriter.WriteString(partyLeaderEntryToken, destination);
			}
		}

		/// <summary>
		/// Decodes a MatchFoundResponse with a chain of field-number checks, each branch creating
		/// the instance on demand. A string field that appears more than once is overwritten each
		/// time, so the last occurrence wins.
		/// </summary>
		private static global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse Read(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse messageBody, global::ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				if (fieldNumber != 1)
				{
					if (fieldNumber != 2)
					{
						if (fieldNumber != 3)
						{
							if (fieldNumber != 4)
							{
								if (fieldNumber != 5)
								{
									if (messageBody == null)
									{
										messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse));
										global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
									}
									source.SkipField();
								}
								else
								{
									if (messageBody == null)
									{
										messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse));
										global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
									}
									// ReadString's result is stored only when it is non-null, so a
									// null result leaves any earlier value of
									// PartyLeaderEntryToken unchanged.
									string partyLeaderEntryToken = source.ReadString();
									if (partyLeaderEntryToken != null)
									{
										messageBody.PartyLeaderEntryToken = partyLeaderEntryToken;
									}
								}
							}
							else
							{
								if (messageBody == null)
								{
									messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse));
									global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
								}
								string serverPort = source.ReadString();
								if (serverPort != null)
								{
									messageBody.ServerPort = serverPort;
								}
							}
						}
						else
						{
							if (messageBody == null)
							{
								messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse));
								global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
							}
							string serverIp = source.ReadString();
							if (serverIp != null)
							{
								messageBody.ServerIp = serverIp;
							}
						}
					}
					else
					{
						if (messageBody == null)
						{
							messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse));
							global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
						}
						// The existing dictionary is reused so that decoded entries add to it. A
						// new one is created only when the property is null.
						global::System.Collections.Generic.Dictionary<string, string> dictionary = messageBody.CompanionEntryTokensByIdentity;
						if (dictionary == null)
						{
							dictionary = new global::System.Collections.Generic.Dictionary<string, string>();
						}
						string key;
						string value;
						// One entry is read per pass. TryReadFieldHeader(2) consumes the next
						// header only if it is another field 2, so a run of consecutive entries is
						// read here in one go. Any other header is left for the outer loop, and a
						// later, non-adjacent field 2 re-enters this branch and keeps adding to
						// the same dictionary.
						do
						{
							// Key and value are reset for each entry, so one that the writer left
							// out decodes as "" rather than carrying over from the previous entry.
							key = "";
							value = "";
							global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
							int fieldNum;
							// Inner fields other than 1 and 2 are skipped. The loop ends when the
							// entry's bounded sub-item runs out, where ReadFieldHeader returns 0.
							while ((fieldNum = source.ReadFieldHeader()) > 0)
							{
								switch (fieldNum)
								{
									case 1:
										key = source.ReadString();
										break;
									case 2:
										value = source.ReadString();
										break;
									default:
										source.SkipField();
										break;
								}
							}
							global::ProtoBuf.ProtoReader.EndSubItem(token, source);
							// The indexer overwrites duplicates instead of throwing. Entries
							// ("a","x") then ("a","y") leave "a" mapped to "y".
							dictionary[key] = value;
						}
						while (source.TryReadFieldHeader(2));
						// At this point dictionary is either the existing non-null map or a new
						// one, so the property is always assigned.
						global::System.Collections.Generic.Dictionary<string, string> dictionary2 = dictionary;
						if (dictionary2 != null)
						{
							messageBody.CompanionEntryTokensByIdentity = dictionary2;
						}
					}
				}
				else
				{
					if (messageBody == null)
					{
						messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse));
						global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
					}
					// Field 1 is stored under the same non-null rule as the other string fields.
					string serverAddress = source.ReadString();
					if (serverAddress != null)
					{
						messageBody.ServerAddress = serverAddress;
					}
				}
			}
			// An empty MatchFoundResponse still decodes to an instance whose strings and map are
			// left at their runtime defaults, since no constructor ran.
			if (messageBody == null)
			{
				messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse));
				global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
			}
			return messageBody;
		}

		/// <summary>
		/// Encodes the MatchFoundResponse wrapper: a non-null Body goes into field 1 as a
		/// length-prefixed sub-message, and a null Body produces an empty message.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse> messageBody, global::ProtoBuf.ProtoWriter destination)
		{
			if (messageBody.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>)) {
				TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>), messageBody.GetType());
			}
			global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse body = messageBody.Body;
			if (body != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, destination);
				// The body itself is passed to StartSubItem, and the payload Write runs between
				// the start and end calls so its bytes fall inside the length prefix.
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, destination);
				Write(body, destination);
				global::ProtoBuf.ProtoWriter.EndSubItem(token, destination);
			}
		}

		/// <summary>
		/// Decodes the MatchFoundResponse wrapper the same way as the join command wrapper above:
		/// field 1 is decoded into the existing or a new body, and everything else is skipped.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse> messageBody, global::ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				if (fieldNumber != 1)
				{
					if (messageBody == null)
					{
						messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>));
						global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
					}
					source.SkipField();
				}
				else
				{
					if (messageBody == null)
					{
						messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>));
						global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
					}
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse body = messageBody.Body;
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					// The existing Body is passed in so that repeated field-1 occurrences merge
					// into one MatchFoundResponse.
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse x = Read(body, source);
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse body2 = x;
					if (body2 != null)
					{
						messageBody.Body = body2;
					}
				}
			}
			// A wrapper with no fields still comes back as a non-null instance.
			if (messageBody == null)
			{
				messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>));
				global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
			}
			return messageBody;
		}

		/// <summary>
		/// MatchmakingCancelled has no encoded fields, so after the exact-type check nothing is
		/// written and the message is empty.
		/// </summary>
		private static void Write(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled messageBody, global::ProtoBuf.ProtoWriter destination)
		{
			if (messageBody.GetType() != typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled)) {
				TypeModel.ThrowUnexpectedSubtype (typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled), messageBody.GetType ());
			}
		}

		/// <summary>
		/// Every incoming field is skipped, so any content is ignored. The result is still a
		/// non-null instance, created on the first field or at the end.
		/// </summary>
		private static global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled Read(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled messageBody, global::ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				if (messageBody == null)
				{
					messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled));
					global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
				}
				source.SkipField();
			}
			if (messageBody == null)
			{
				messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled));
				global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
			}
			return messageBody;
		}

		/// <summary>
		/// Encodes the MatchmakingCancelled wrapper. Even with an empty payload, a non-null Body
		/// still writes a field-1 header with a zero-length sub-message, so the reader can tell it
		/// apart from a missing body.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled> messageBody, global::ProtoBuf.ProtoWriter destination)
		{
			if (messageBody.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>)) {
				TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>), messageBody.GetType());
			}
			global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled body = messageBody.Body;
			if (body != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, destination);
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, destination);
				Write(body, destination);
				global::ProtoBuf.ProtoWriter.EndSubItem(token, destination);
			}
		}

		/// <summary>
		/// Decodes the MatchmakingCancelled wrapper. Field 1 goes through the payload Read, which
		/// discards its content but returns an instance, so Body is set whenever field 1 is
		/// present.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled> messageBody, global::ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				if (fieldNumber != 1)
				{
					if (messageBody == null)
					{
						messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>));
						global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
					}
					source.SkipField();
				}
				else
				{
					if (messageBody == null)
					{
						messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>));
						global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
					}
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled body = messageBody.Body;
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled x = Read(body, source);
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled body2 = x;
					if (body2 != null)
					{
						messageBody.Body = body2;
					}
				}
			}
			if (messageBody == null)
			{
				messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>));
				global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
			}
			return messageBody;
		}

		/// <summary>
		/// Encodes a MatchmakingSessionDto with two optional timestamps: StartsAt in field 1 and
		/// EndsAt in field 2. Each is written only when it has a value, using
		/// BclHelpers.WriteDateTime under a length-delimited header.
		/// </summary>
		private static void Write(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto messageBody, global::ProtoBuf.ProtoWriter destination)
		{
			if (messageBody.GetType() != typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto)) {
				TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto), messageBody.GetType());
			}
			DateTime? startsAt = messageBody.StartsAt;
			if (startsAt != null)
			{
				// The null check above already ensures a value, so GetValueOrDefault simply
				// unwraps it.
				DateTime value = startsAt.GetValueOrDefault();
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, destination);
				global::ProtoBuf.BclHelpers.WriteDateTime(value, destination);
			}
			// The startsAt local is reused to hold EndsAt, so from here on it refers to the end
			// time.
			startsAt = messageBody.EndsAt;
			if (startsAt != null)
			{
				DateTime value2 = startsAt.GetValueOrDefault();
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, destination);
				global::ProtoBuf.BclHelpers.WriteDateTime(value2, destination);
			}
		}

		/// <summary>
		/// Decodes a MatchmakingSessionDto. Each timestamp that is present is set to a non-null
		/// DateTime, and one that is absent is not touched. A repeated field overwrites the earlier
		/// value.
		/// </summary>
		private static global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto Read(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto messageBody, global::ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				if (fieldNumber != 1)
				{
					if (fieldNumber != 2)
					{
						if (messageBody == null)
						{
							messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto));
							global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
						}
						source.SkipField();
					}
					else
					{
						if (messageBody == null)
						{
							messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto));
							global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
						}
						// BclHelpers.ReadDateTime reads the value that WriteDateTime produced, and
						// the result is wrapped in a nullable for the property.
						messageBody.EndsAt = new DateTime?(global::ProtoBuf.BclHelpers.ReadDateTime(source));
					}
				}
				else
				{
					if (messageBody == null)
					{
						messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto));
						global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
					}
					messageBody.StartsAt = new DateTime?(global::ProtoBuf.BclHelpers.ReadDateTime(source));
				}
			}
			// With no fields present, the new instance keeps both timestamps at their runtime
			// defaults.
			if (messageBody == null)
			{
				messageBody = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto));
				global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
			}
			return messageBody;
		}

		/// <summary>
		/// Encodes the MatchmakingSessionDto wrapper, with a non-null Body as a field-1 sub-message
		/// and nothing written for a null Body.
		/// </summary>
		private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto> messageBody, global::ProtoBuf.ProtoWriter destination)
		{
			if (messageBody.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>)) {
				TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>), messageBody.GetType());
			}
			global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto body = messageBody.Body;
			if (body != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, destination);
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, destination);
				Write(body, destination);
				global::ProtoBuf.ProtoWriter.EndSubItem(token, destination);
			}
		}

		/// <summary>
		/// Decodes the MatchmakingSessionDto wrapper. Field 1 merges into the current Body, and
		/// other fields are skipped.
		/// </summary>
		private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto> messageBody, global::ProtoBuf.ProtoReader source)
		{
			int fieldNumber;
			while ((fieldNumber = source.ReadFieldHeader()) > 0)
			{
				if (fieldNumber != 1)
				{
					if (messageBody == null)
					{
						messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>));
						global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
					}
					source.SkipField();
				}
				else
				{
					if (messageBody == null)
					{
						messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>));
						global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
					}
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto body = messageBody.Body;
					// The bounded sub-item keeps the DTO's own fields 1 and 2 from being read as
					// fields of the wrapper.
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto x = Read(body, source);
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto body2 = x;
					if (body2 != null)
					{
						messageBody.Body = body2;
					}
				}
			}
			if (messageBody == null)
			{
				messageBody = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>));
				global::ProtoBuf.ProtoReader.NoteObject(messageBody, source);
			}
			return messageBody;
		}

		/// <summary>
		/// Encodes a QosResultDto. RegionId in field 1 is optional, but PacketLoss and
		/// MillisecondLatency are written on every call, even when they are zero.
		/// </summary>
		private static void Write(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto messageBody, global::ProtoBuf.ProtoWriter destination)
		{
			if (messageBody.GetType() != typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto)) {
				TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto), messageBody.GetType());
			}
			// A null RegionId is left out, while an empty one is written with length 0.
			string regionId = messageBody.RegionId;
			if (regionId != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, destination);
				global::ProtoBuf.ProtoWriter.WriteString(regionId, destination);
			}
			float packetLoss = messageBody.PacketLoss;
			// PacketLoss uses the fixed 32-bit wire type, so it always takes four bytes after the
			// header, whatever its value.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, destination);
			global::ProtoBuf.ProtoWriter.WriteSingle(packetLoss, destination);
			uint millisecondLatency = messageBody.MillisecondLatency;
			// MillisecondLatency is an unsigned varint, so small values are short. For example,
			// 300 encodes as the two bytes 0xAC 0x02, and 0 as a single byte.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, destination);
			global::ProtoBuf.ProtoWriter.WriteUInt32(millisecondLatency, destination);
		}
	}
