/*
 * Reads and writes Result wrappers around matchmaking message types in protobuf format, using
 * protobuf-net's ProtoReader and ProtoWriter directly. Every wrapper has the same layout: Body
 * goes in field 1 and Error goes in field 2, and each is a length-delimited sub-message. Each
 * Write method emits only the members that are not null, wrapping each one in a sub-item that the
 * matching inner Write overload fills. Each Read method builds or reuses an instance and loops
 * over field headers until its enclosing item ends. It hands fields 1 and 2 to the inner Read
 * overload and skips any other field. Nested calls pick their overload from the static type of
 * Body or Error.
 */
using ProtoBuf;
using ProtoBuf.Serializers;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Deserializes a Result of CreateGameEntryTokenCommand, merging the incoming fields into the
	/// given instance, or into a new one if the instance is null.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.CreateGameEntryTokenCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.CreateGameEntryTokenCommand> instance, ProtoBuf.ProtoReader source)
	{
		if (instance == null)
		{
			// GetUninitializedObject skips the constructor, so Body and Error start at their
			// default values until a field for them is read.
			instance = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.CreateGameEntryTokenCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.CreateGameEntryTokenCommand>));
			// Registers the new object with the reader before any nested item is read.
			ProtoBuf.ProtoReader.NoteObject(instance, source);
		}
		int field;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop. For example, a stream holding field 2 and then field 1 runs the loop twice and
		// then stops, so field order on the wire does not matter.
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					// The current Body is passed to the inner Read so that a repeated field 1
					// merges into the object already built instead of replacing it.
					var value26 = instance.Body;
					// StartSubItem reads the length prefix and limits the inner Read to that span.
					// The token it returns must go back to EndSubItem, which checks that the span
					// was fully consumed.
					var tok26 = ProtoBuf.ProtoReader.StartSubItem(source);
					var value27 = Read(value26, source);
					ProtoBuf.ProtoReader.EndSubItem(tok26, source);
					// Only a non-null result is stored, so an existing Body is never cleared by a
					// read.
					if (value27 != null) { instance.Body = value27; }
				}
				break;
				case 2:
				{
					// The Error field is merged with the same sub-item steps as Body, keyed on
					// field 2.
					var value28 = instance.Error;
					var tok28 = ProtoBuf.ProtoReader.StartSubItem(source);
					var value29 = Read(value28, source);
					ProtoBuf.ProtoReader.EndSubItem(tok28, source);
					if (value29 != null) { instance.Error = value29; }
				}
				break;
				default:
				// Unknown field numbers are skipped rather than rejected, so a message with extra
				// fields still parses.
				source.SkipField();
				break;
			}
		}
		// If the caller passed an instance in, this is that same object, now updated.
		return instance;
	}
	/// <summary>
	/// Serializes a Result of JoinMatchmakingCommand. If both Body and Error are null, no fields
	/// are written, and reading the message back gives a Result with both members still null.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand> instance, ProtoBuf.ProtoWriter dest)
	{
		{
			var value25 = instance.Body;
			if (value25 != null)
			{
				// Wire type String means length-delimited. The header has to be written before
				// StartSubItem so that the length prefix follows it.
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
				// StartSubItem opens a length-prefixed span, and EndSubItem fills in its length.
				// The inner Write must run between the two calls, or the prefix will not match the
				// bytes written.
				ProtoBuf.SubItemToken tok25 = ProtoBuf.ProtoWriter.StartSubItem(value25, dest);
				// This resolves to the Write overload for the static type of Body, not to this
				// method.
				Write(value25, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok25, dest);
			}
		}
		{
			var value26 = instance.Error;
			if (value26 != null)
			{
				// If Body and Error are both set, both are written, Body first. The Read methods
				// accept either order.
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken tok26 = ProtoBuf.ProtoWriter.StartSubItem(value26, dest);
				Write(value26, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok26, dest);
			}
		}
	}
	/// <summary>
	/// Deserializes a Result of JoinMatchmakingCommand, following the same steps and the same field
	/// numbers as the Read method above.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand> instance, ProtoBuf.ProtoReader source)
	{
		if (instance == null)
		{
			instance = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>));
			ProtoBuf.ProtoReader.NoteObject(instance, source);
		}
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					var value26 = instance.Body;
					var tok26 = ProtoBuf.ProtoReader.StartSubItem(source);
					var value27 = Read(value26, source);
					ProtoBuf.ProtoReader.EndSubItem(tok26, source);
					if (value27 != null) { instance.Body = value27; }
				}
				break;
				case 2:
				{
					var value28 = instance.Error;
					var tok28 = ProtoBuf.ProtoReader.StartSubItem(source);
					var value29 = Read(value28, source);
					ProtoBuf.ProtoReader.EndSubItem(tok28, source);
					if (value29 != null) { instance.Error = value29; }
				}
				break;
				default:
				// An unknown field is consumed whole, which keeps the reader aligned on the next
				// header.
				source.SkipField();
				break;
			}
		}
		return instance;
	}
	/// <summary>
	/// Serializes a Result of MatchFoundResponse, writing Body as field 1 and Error as field 2, and
	/// only when each is not null.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse> instance, ProtoBuf.ProtoWriter dest)
	{
		{
			var value25 = instance.Body;
			if (value25 != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken tok25 = ProtoBuf.ProtoWriter.StartSubItem(value25, dest);
				Write(value25, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok25, dest);
			}
		}
		{
			var value26 = instance.Error;
			if (value26 != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken tok26 = ProtoBuf.ProtoWriter.StartSubItem(value26, dest);
				Write(value26, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok26, dest);
			}
		}
	}
	/// <summary>
	/// Deserializes a Result of MatchFoundResponse. A null instance is replaced by an uninitialized
	/// one before the fields are merged in.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse> instance, ProtoBuf.ProtoReader source)
	{
		if (instance == null)
		{
			instance = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>));
			ProtoBuf.ProtoReader.NoteObject(instance, source);
		}
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					var value26 = instance.Body;
					var tok26 = ProtoBuf.ProtoReader.StartSubItem(source);
					var value27 = Read(value26, source);
					ProtoBuf.ProtoReader.EndSubItem(tok26, source);
					// Keeps the existing Body when the inner Read yields null.
					if (value27 != null) { instance.Body = value27; }
				}
				break;
				case 2:
				{
					var value28 = instance.Error;
					var tok28 = ProtoBuf.ProtoReader.StartSubItem(source);
					var value29 = Read(value28, source);
					ProtoBuf.ProtoReader.EndSubItem(tok28, source);
					if (value29 != null) { instance.Error = value29; }
				}
				break;
				default:
				source.SkipField();
				break;
			}
		}
		return instance;
	}
	/// <summary>
	/// Serializes a Result of MatchmakingCancelled using the same null-skipping field 1 and field 2
	/// layout.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled> instance, ProtoBuf.ProtoWriter dest)
	{
		{
			var value25 = instance.Body;
			if (value25 != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken tok25 = ProtoBuf.ProtoWriter.StartSubItem(value25, dest);
				Write(value25, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok25, dest);
			}
		}
		{
			var value26 = instance.Error;
			if (value26 != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken tok26 = ProtoBuf.ProtoWriter.StartSubItem(value26, dest);
				Write(value26, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok26, dest);
			}
		}
	}
	/// <summary>
	/// Deserializes a Result of MatchmakingCancelled. A repeated field 1 or field 2 merges into the
	/// member that is already present.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled> instance, ProtoBuf.ProtoReader source)
	{
		if (instance == null)
		{
			instance = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>));
			ProtoBuf.ProtoReader.NoteObject(instance, source);
		}
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					var value26 = instance.Body;
					var tok26 = ProtoBuf.ProtoReader.StartSubItem(source);
					var value27 = Read(value26, source);
					ProtoBuf.ProtoReader.EndSubItem(tok26, source);
					if (value27 != null) { instance.Body = value27; }
				}
				break;
				case 2:
				{
					var value28 = instance.Error;
					var tok28 = ProtoBuf.ProtoReader.StartSubItem(source);
					var value29 = Read(value28, source);
					ProtoBuf.ProtoReader.EndSubItem(tok28, source);
					if (value29 != null) { instance.Error = value29; }
				}
				break;
				default:
				// Any field other than 1 or 2 is skipped.
				source.SkipField();
				break;
			}
		}
		return instance;
	}
	/// <summary>
	/// Serializes a Result of MatchmakingSessionDto, and the Body sub-message is written first.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto> instance, ProtoBuf.ProtoWriter dest)
	{
		{
			var value25 = instance.Body;
			if (value25 != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken tok25 = ProtoBuf.ProtoWriter.StartSubItem(value25, dest);
				Write(value25, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok25, dest);
			}
		}
		{
			var value26 = instance.Error;
			if (value26 != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken tok26 = ProtoBuf.ProtoWriter.StartSubItem(value26, dest);
				Write(value26, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok26, dest);
			}
		}
	}
	/// <summary>
	/// Deserializes a Result of MatchmakingSessionDto. The loop stops when the reader reports the
	/// end of the enclosing item.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto> instance, ProtoBuf.ProtoReader source)
	{
		if (instance == null)
		{
			instance = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>));
			ProtoBuf.ProtoReader.NoteObject(instance, source);
		}
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					var value26 = instance.Body;
					var tok26 = ProtoBuf.ProtoReader.StartSubItem(source);
					// The inner Read must consume exactly the sub-item span before EndSubItem is
					// called.
					var value27 = Read(value26, source);
					ProtoBuf.ProtoReader.EndSubItem(tok26, source);
					if (value27 != null) { instance.Body = value27; }
				}
				break;
				case 2:
				{
					var value28 = instance.Error;
					var tok28 = ProtoBuf.ProtoReader.StartSubItem(source);
					var value29 = Read(value28, source);
					ProtoBuf.ProtoReader.EndSubItem(tok28, source);
					if (value29 != null) { instance.Error = value29; }
				}
				break;
				default:
				source.SkipField();
				break;
			}
		}
		return instance;
	}
	/// <summary>
	/// Serializes a Result of QosResultDto, with each non-null member written as a length-delimited
	/// sub-message.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> instance, ProtoBuf.ProtoWriter dest)
	{
		{
			var value25 = instance.Body;
			if (value25 != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken tok25 = ProtoBuf.ProtoWriter.StartSubItem(value25, dest);
				Write(value25, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok25, dest);
			}
		}
		{
			var value26 = instance.Error;
			if (value26 != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken tok26 = ProtoBuf.ProtoWriter.StartSubItem(value26, dest);
				Write(value26, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok26, dest);
			}
		}
	}
	/// <summary>
	/// Deserializes a Result of QosResultDto into the given instance, or into a new uninitialized
	/// one.
	/// </summary>
	private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> instance, ProtoBuf.ProtoReader source)
	{
		if (instance == null)
		{
			instance = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>));
			ProtoBuf.ProtoReader.NoteObject(instance, source);
		}
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					var value26 = instance.Body;
					var tok26 = ProtoBuf.ProtoReader.StartSubItem(source);
					var value27 = Read(value26, source);
					ProtoBuf.ProtoReader.EndSubItem(tok26, source);
					if (value27 != null) { instance.Body = value27; }
				}
				break;
				case 2:
				{
					var value28 = instance.Error;
					var tok28 = ProtoBuf.ProtoReader.StartSubItem(source);
					var value29 = Read(value28, source);
					ProtoBuf.ProtoReader.EndSubItem(tok28, source);
					// Stores the Error only when the inner Read returns a value.
					if (value29 != null) { instance.Error = value29; }
				}
				break;
				default:
				source.SkipField();
				break;
			}
		}
		return instance;
	}
	/// <summary>
	/// Serializes a Result of QosResultsDto, writing only the members that are not null, with Body
	/// as field 1 and Error as field 2.
	/// </summary>
	private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> instance, ProtoBuf.ProtoWriter dest)
	{
		{
			var value25 = instance.Body;
			if (value25 != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken tok25 = ProtoBuf.ProtoWriter.StartSubItem(value25, dest);
				Write(value25, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok25, dest);
			}
		}
		{
			var value26 = instance.Error;
			if (value26 != null)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken tok26 = ProtoBuf.ProtoWriter.StartSubItem(value26, dest);
				// Delegates to the Write overload for the static type of Error, inside the span
				// opened above.
				Write(value26, dest);
				ProtoBuf.ProtoWriter.EndSubItem(tok26, dest);
			}
		}
	}
}
