/*
 * Converts the Result wrapper for several lobby and match types to and from the protobuf wire
 * format. Each wrapper carries a Body as field 1 and an ErrorDescription as field 2. Write methods
 * emit the body and then the error: message-typed values go out as length-delimited sub-items,
 * enum bodies as plain varints, and the nested payload is handed to the overloaded Write for its
 * type. Read methods loop over field headers, create the wrapper lazily without running a
 * constructor, send fields 1 and 2 to the matching overloaded Read and skip the rest. Every Read
 * here returns a non-null wrapper, even for an empty message.
 */
using System;
using Catapult.Modules.Items.Protocol;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.Services.Login.Protocol.Client;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Gateway.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private;
using FallGuys.Match.Protocol.Client;
using FallGuys.Player.Protocol.Client;
using FallGuys.Store.Protocol.Client;
using ProtoBuf;
using ProtoBuf.Meta;

    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
	    
	    /// <summary>
	    /// Decodes a Result&lt;EpisodeDto&gt;; value is the instance to fill or null, and when it
	    /// is supplied the same reference is returned.
	    /// </summary>
	    private static Result<EpisodeDto> Read(Result<EpisodeDto> value, ProtoReader reader){
	int field;
	// ReadFieldHeader returns 0 once the current message or sub-item has no more fields, which
	// ends the loop; fields may arrive in any order and may repeat.
	while ((field = reader.ReadFieldHeader()) > 0) {
	    SubItemToken token;
	    // The empty if branch with the work in else means "field == 1"; a non-matching header
	    // falls through to the next test.
	    if (field != 1) {
	    } else {
		if (value == null) {
		    // GetUninitializedObject builds the wrapper without calling any constructor, so Body
		    // and Error hold their default values until a field sets them.
		    var created = (Result<EpisodeDto>)BclHelpers.GetUninitializedObject(typeof(Result<EpisodeDto>));
		    // The new instance is registered with the reader before any of its fields are filled,
		    // as every creation path in this file does.
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		// StartSubItem limits the nested read to the length prefix of field 1; EndSubItem must be
		// called with the same token afterwards so the reader resumes at the wrapper's next field.
		token = ProtoReader.StartSubItem(reader);
		// The current Body is passed in, so if field 1 appears twice the second occurrence is
		// handed the object the first one produced.
		EpisodeDto episodeDto = Read(value.Body, reader);
		ProtoReader.EndSubItem(token, reader);
		// A null result leaves any earlier Body in place rather than clearing it.
		if (episodeDto != null) {
		    value.Body = episodeDto;
		}
		continue;
	    }
	    // Field 2 holds the error as a nested ErrorDescription message, decoded with the same
	    // sub-item bracketing as the body.
	    if (field != 2) {
	    } else {
		if (value == null) {
		    var created = (Result<EpisodeDto>)BclHelpers.GetUninitializedObject(typeof(Result<EpisodeDto>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		token = ProtoReader.StartSubItem(reader);
		ErrorDescription errorDescription = Read(value.Error, reader);
		ProtoReader.EndSubItem(token, reader);
		if (errorDescription != null) {
		    value.Error = errorDescription;
		}
		continue;
	    }
	    // An unknown field number still forces the wrapper to exist before the field is discarded,
	    // so a message with only, say, field 3 yields a wrapper whose Body and Error are both
	    // null.
	    if (value == null) {
		var created = (Result<EpisodeDto>)BclHelpers.GetUninitializedObject(typeof(Result<EpisodeDto>));
		ProtoReader.NoteObject(created, reader);
		value = created;
	    }
	    // SkipField consumes the unknown field's payload according to its wire type, so the next
	    // ReadFieldHeader lands on a real header.
	    reader.SkipField();
	}
	// An empty message, where the loop never runs, still yields a fresh instance, so callers never
	// receive null from this method.
	if (value == null) {
	    var created = (Result<EpisodeDto>)BclHelpers.GetUninitializedObject(typeof(Result<EpisodeDto>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
	}
	return value;
}

/// <summary>
/// Encodes a Result&lt;LobbyDto&gt;; value must not be null, because Body is read from it on the
/// first line.
/// </summary>
private static void Write(Result<LobbyDto> value, ProtoWriter writer){
	LobbyDto body = value.Body;
	SubItemToken token;
	// A null Body writes nothing for field 1, so the reading side sees the field as absent and
	// leaves Body null.
	if (body != null) {
	    // Field 1 with the length-delimited wire type gives the header byte (1 << 3) | 2 = 0x0A;
	    // field 2 below gives (2 << 3) | 2 = 0x12.
	    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
	    // StartSubItem and EndSubItem bracket the nested Write so the writer can prefix the body
	    // with its encoded length; the pair must stay balanced around the call.
	    token = ProtoWriter.StartSubItem(body, writer);
	    Write(body, writer);
	    ProtoWriter.EndSubItem(token, writer);
	}
	// Error is written after Body, but the Read side accepts the two fields in either order.
	ErrorDescription error = value.Error;
	if (error != null) {
	    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
	    token = ProtoWriter.StartSubItem(error, writer);
	    Write(error, writer);
	    ProtoWriter.EndSubItem(token, writer);
	}
    }

    /// <summary>
    /// Decodes a Result&lt;LobbyDto&gt; with the same loop as the EpisodeDto reader: field 1 goes
    /// to Body, field 2 to Error, others are skipped, and the result is never null.
    /// </summary>
    private static Result<LobbyDto> Read(Result<LobbyDto> value, ProtoReader reader){
	int field;
	while ((field = reader.ReadFieldHeader()) > 0) {
	    SubItemToken token;
	    if (field != 1) {
	    } else {
		if (value == null) {
		    var created = (Result<LobbyDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyDto>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		token = ProtoReader.StartSubItem(reader);
		LobbyDto lobbyDto = Read(value.Body, reader);
		ProtoReader.EndSubItem(token, reader);
		if (lobbyDto != null) {
		    value.Body = lobbyDto;
		}
		continue;
	    }
	    if (field != 2) {
	    } else {
		if (value == null) {
		    var created = (Result<LobbyDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyDto>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		token = ProtoReader.StartSubItem(reader);
		ErrorDescription errorDescription = Read(value.Error, reader);
		ProtoReader.EndSubItem(token, reader);
		if (errorDescription != null) {
		    value.Error = errorDescription;
		}
		continue;
	    }
	    if (value == null) {
		var created = (Result<LobbyDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyDto>));
		ProtoReader.NoteObject(created, reader);
		value = created;
	    }
	    reader.SkipField();
	}
	if (value == null) {
	    var created = (Result<LobbyDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyDto>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
	}
	return value;
}

/// <summary>
/// Encodes a Result&lt;LobbyMemberDto&gt;, writing Body and Error each only when it is non-null.
/// </summary>
private static void Write(Result<LobbyMemberDto> value, ProtoWriter writer){
	LobbyMemberDto body = value.Body;
	SubItemToken token;
	if (body != null) {
	    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
	    token = ProtoWriter.StartSubItem(body, writer);
	    Write(body, writer);
	    ProtoWriter.EndSubItem(token, writer);
	}
	ErrorDescription error = value.Error;
	if (error != null) {
	    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
	    token = ProtoWriter.StartSubItem(error, writer);
	    Write(error, writer);
	    ProtoWriter.EndSubItem(token, writer);
	}
    }

    /// <summary>
    /// Decodes a Result&lt;LobbyMemberDto&gt;; a repeated field 1 or 2 is passed the object built
    /// so far, and a null nested result never overwrites it.
    /// </summary>
    private static Result<LobbyMemberDto> Read(Result<LobbyMemberDto> value, ProtoReader reader){
	int field;
	while ((field = reader.ReadFieldHeader()) > 0) {
	    SubItemToken token;
	    if (field != 1) {
	    } else {
		if (value == null) {
		    var created = (Result<LobbyMemberDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberDto>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		token = ProtoReader.StartSubItem(reader);
		LobbyMemberDto lobbyMemberDto = Read(value.Body, reader);
		ProtoReader.EndSubItem(token, reader);
		if (lobbyMemberDto != null) {
		    value.Body = lobbyMemberDto;
		}
		continue;
	    }
	    if (field != 2) {
	    } else {
		if (value == null) {
		    var created = (Result<LobbyMemberDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberDto>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		token = ProtoReader.StartSubItem(reader);
		ErrorDescription errorDescription = Read(value.Error, reader);
		ProtoReader.EndSubItem(token, reader);
		if (errorDescription != null) {
		    value.Error = errorDescription;
		}
		continue;
	    }
	    if (value == null) {
		var created = (Result<LobbyMemberDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberDto>));
		ProtoReader.NoteObject(created, reader);
		value = created;
	    }
	    reader.SkipField();
	}
	if (value == null) {
	    var created = (Result<LobbyMemberDto>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberDto>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
	}
	return value;
}

/// <summary>
/// Encodes a Result&lt;LobbyMemberRole&gt;, whose body is an enum value rather than a nested
/// message.
/// </summary>
private static void Write(Result<LobbyMemberRole> value, ProtoWriter writer){
	LobbyMemberRole body = value.Body;
	// The enum body is written every time, even when it holds 0, because a value type has no null
	// to mark it absent; a body of 0 becomes header byte 0x08 followed by the varint byte 0x00.
	ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
	// The cast to int writes the enum's underlying number, so the wire carries the enum's numeric
	// values and not its names.
	ProtoWriter.WriteInt32((int)body, writer);
	ErrorDescription error = value.Error;
	if (error != null) {
	    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
	    SubItemToken token = ProtoWriter.StartSubItem(error, writer);
	    Write(error, writer);
	    ProtoWriter.EndSubItem(token, writer);
	}
    }

    /// <summary>
    /// Decodes a Result&lt;LobbyMemberRole&gt;; field 1 is read directly as a varint, with no
    /// sub-item bracketing.
    /// </summary>
    private static Result<LobbyMemberRole> Read(Result<LobbyMemberRole> value, ProtoReader reader){
	int field;
	while ((field = reader.ReadFieldHeader()) > 0) {
	    if (field != 1) {
	    } else {
		if (value == null) {
		    var created = (Result<LobbyMemberRole>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberRole>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		// The int is cast straight to the enum, so any number read is stored unchanged whether or
		// not the enum names it; if field 1 repeats, the last value wins (1=2 then 1=5 leaves Body
		// as 5).
		LobbyMemberRole lobbyMemberRole = (LobbyMemberRole)reader.ReadInt32();
		value.Body = lobbyMemberRole;
		continue;
	    }
	    if (field != 2) {
	    } else {
		if (value == null) {
		    var created = (Result<LobbyMemberRole>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberRole>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		SubItemToken token = ProtoReader.StartSubItem(reader);
		ErrorDescription errorDescription = Read(value.Error, reader);
		ProtoReader.EndSubItem(token, reader);
		if (errorDescription != null) {
		    value.Error = errorDescription;
		}
		continue;
	    }
	    if (value == null) {
		var created = (Result<LobbyMemberRole>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberRole>));
		ProtoReader.NoteObject(created, reader);
		value = created;
	    }
	    // As in every reader here, a field other than 1 or 2 is discarded after the wrapper is
	    // made to exist.
	    reader.SkipField();
	}
	if (value == null) {
	    var created = (Result<LobbyMemberRole>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberRole>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
	}
	return value;
}

/// <summary>
/// Encodes a Result&lt;LobbyMemberStatus&gt; like the role wrapper: the varint body is always
/// written, the error only when present.
/// </summary>
private static void Write(Result<LobbyMemberStatus> value, ProtoWriter writer){
	LobbyMemberStatus body = value.Body;
	ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
	ProtoWriter.WriteInt32((int)body, writer);
	ErrorDescription error = value.Error;
	if (error != null) {
	    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
	    SubItemToken token = ProtoWriter.StartSubItem(error, writer);
	    Write(error, writer);
	    ProtoWriter.EndSubItem(token, writer);
	}
    }

    /// <summary>
    /// Decodes a Result&lt;LobbyMemberStatus&gt;; if no field 1 arrives, Body keeps its default,
    /// numeric 0.
    /// </summary>
    private static Result<LobbyMemberStatus> Read(Result<LobbyMemberStatus> value, ProtoReader reader){
	int field;
	while ((field = reader.ReadFieldHeader()) > 0) {
	    if (field != 1) {
	    } else {
		if (value == null) {
		    var created = (Result<LobbyMemberStatus>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberStatus>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		// As with the other enum bodies, the number read is cast unchanged, and a later field 1
		// replaces an earlier one.
		LobbyMemberStatus lobbyMemberStatus = (LobbyMemberStatus)reader.ReadInt32();
		value.Body = lobbyMemberStatus;
		continue;
	    }
	    if (field != 2) {
	    } else {
		if (value == null) {
		    var created = (Result<LobbyMemberStatus>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberStatus>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		SubItemToken token = ProtoReader.StartSubItem(reader);
		ErrorDescription errorDescription = Read(value.Error, reader);
		ProtoReader.EndSubItem(token, reader);
		if (errorDescription != null) {
		    value.Error = errorDescription;
		}
		continue;
	    }
	    if (value == null) {
		var created = (Result<LobbyMemberStatus>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberStatus>));
		ProtoReader.NoteObject(created, reader);
		value = created;
	    }
	    reader.SkipField();
	}
	if (value == null) {
	    var created = (Result<LobbyMemberStatus>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyMemberStatus>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
	}
	return value;
}

/// <summary>
/// Encodes a Result&lt;LobbyState&gt;; because Body always goes out, a decoder of this output
/// always sees field 1, even for a state of 0.
/// </summary>
private static void Write(Result<LobbyState> value, ProtoWriter writer){
	LobbyState body = value.Body;
	ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
	ProtoWriter.WriteInt32((int)body, writer);
	ErrorDescription error = value.Error;
	if (error != null) {
	    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
	    SubItemToken token = ProtoWriter.StartSubItem(error, writer);
	    Write(error, writer);
	    ProtoWriter.EndSubItem(token, writer);
	}
    }

    /// <summary>
    /// Decodes a Result&lt;LobbyState&gt;, reading the enum field inline and the error as a nested
    /// message.
    /// </summary>
    private static Result<LobbyState> Read(Result<LobbyState> value, ProtoReader reader){
	int field;
	while ((field = reader.ReadFieldHeader()) > 0) {
	    if (field != 1) {
	    } else {
		if (value == null) {
		    var created = (Result<LobbyState>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyState>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		// Body is assigned with no null check, since an enum value is never null.
		LobbyState lobbyState = (LobbyState)reader.ReadInt32();
		value.Body = lobbyState;
		continue;
	    }
	    if (field != 2) {
	    } else {
		if (value == null) {
		    var created = (Result<LobbyState>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyState>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		SubItemToken token = ProtoReader.StartSubItem(reader);
		ErrorDescription errorDescription = Read(value.Error, reader);
		ProtoReader.EndSubItem(token, reader);
		if (errorDescription != null) {
		    value.Error = errorDescription;
		}
		continue;
	    }
	    if (value == null) {
		var created = (Result<LobbyState>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyState>));
		ProtoReader.NoteObject(created, reader);
		value = created;
	    }
	    reader.SkipField();
	}
	if (value == null) {
	    var created = (Result<LobbyState>)BclHelpers.GetUninitializedObject(typeof(Result<LobbyState>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
	}
	return value;
}

/// <summary>
/// Encodes a Result&lt;ShowRole&gt; with the same layout as the other enum wrappers in this file.
/// </summary>
private static void Write(Result<ShowRole> value, ProtoWriter writer){
	ShowRole body = value.Body;
	ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
	ProtoWriter.WriteInt32((int)body, writer);
	ErrorDescription error = value.Error;
	if (error != null) {
	    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
	    SubItemToken token = ProtoWriter.StartSubItem(error, writer);
	    Write(error, writer);
	    ProtoWriter.EndSubItem(token, writer);
	}
    }

    /// <summary>
    /// Decodes a Result&lt;ShowRole&gt;; a wrapper built from an error-only message carries that
    /// error and a Body of numeric 0.
    /// </summary>
    private static Result<ShowRole> Read(Result<ShowRole> value, ProtoReader reader){
	int field;
	while ((field = reader.ReadFieldHeader()) > 0) {
	    if (field != 1) {
	    } else {
		if (value == null) {
		    var created = (Result<ShowRole>)BclHelpers.GetUninitializedObject(typeof(Result<ShowRole>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		ShowRole showRole = (ShowRole)reader.ReadInt32();
		value.Body = showRole;
		continue;
	    }
	    if (field != 2) {
	    } else {
		if (value == null) {
		    var created = (Result<ShowRole>)BclHelpers.GetUninitializedObject(typeof(Result<ShowRole>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
		}
		SubItemToken token = ProtoReader.StartSubItem(reader);
		ErrorDescription errorDescription = Read(value.Error, reader);
		ProtoReader.EndSubItem(token, reader);
		if (errorDescription != null) {
		    value.Error = errorDescription;
		}
		continue;
	    }
	    if (value == null) {
		var created = (Result<ShowRole>)BclHelpers.GetUninitializedObject(typeof(Result<ShowRole>));
		ProtoReader.NoteObject(created, reader);
		value = created;
	    }
	    reader.SkipField();
	}
	if (value == null) {
	    var created = (Result<ShowRole>)BclHelpers.GetUninitializedObject(typeof(Result<ShowRole>));
		    ProtoReader.NoteObject(created, reader);
		    value = created;
	}
	return value;
}

/// <summary>
/// Encodes a Result&lt;PrivateLobbyConfigDto&gt;, leaving out each field whose value is null, so a
/// wrapper with both fields null writes no bytes at all.
/// </summary>
private static void Write(Result<PrivateLobbyConfigDto> value, ProtoWriter writer){
	PrivateLobbyConfigDto body = value.Body;
	SubItemToken token;
	if (body != null) {
	    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
	    token = ProtoWriter.StartSubItem(body, writer);
	    Write(body, writer);
	    ProtoWriter.EndSubItem(token, writer);
	}
	ErrorDescription error = value.Error;
	// An error may be written alongside a body; nothing here makes the two fields exclusive.
	if (error != null) {
	    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
	    token = ProtoWriter.StartSubItem(error, writer);
	    Write(error, writer);
	    ProtoWriter.EndSubItem(token, writer);
	}
    }

	}
