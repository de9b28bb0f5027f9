/*
 * Serializes and deserializes Result wrappers around lobby message types in protocol buffer wire
 * format, with one Write and one Read overload for each wrapped type. Every wrapper has two
 * optional fields: field 1 holds the body and field 2 holds an ErrorDescription, both written as
 * length-delimited nested messages. Write emits a field only when its value is non-null and hands
 * the nested value to the overload for its own static type. Read walks field headers until the
 * reader reports zero, creates the wrapper only when first needed, and merges nested messages into
 * any value already present. Each Read and Write pair must use the same field numbers, or round
 * trips break.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using ProtoBuf.Serializers;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
#pragma warning disable 1591, 0612, 3021
  public sealed partial class ClientGeneratedProtoSerializer : TypeModel
  {
    /// <summary>
    /// Writes the kick-member result as up to two length-delimited fields, Body first and Error
    /// second. Nothing here stops both from being written when both are set, so a receiver can see
    /// a result carrying a body and an error together. A wrapper with both values null produces
    /// zero bytes, and Read turns zero bytes back into an empty wrapper.
    /// </summary>
    private static void Write(Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand> obj, ProtoWriter writer)
    {
      // A null body is left out entirely, because the wire format has no marker for an absent
      // field, so on reading Body simply stays at its default.
      if (obj.Body != null)
      {
        // Wire type String means length-delimited, so the tag for field 1 is (1 << 3) | 2 = 10,
        // the single byte 0x0A, followed by a varint length and then the nested bytes.
        ProtoWriter.WriteFieldHeader(fieldNumber: 1, wireType: WireType.String, writer: writer);
        // StartSubItem and EndSubItem must bracket the nested write in this order. The token
        // returned here is what EndSubItem uses to close the nested message and settle its length,
        // so the two calls must always pair up, including in any field added later.
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Body, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Body, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
      // The tag for field 2 works out as (2 << 3) | 2 = 18, the byte 0x12. It is checked
      // independently of Body, so when both are present the bytes always run body first, then
      // error.
      if (obj.Error != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 2, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Error, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Error, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
    }
    /// <summary>
    /// Rebuilds a kick-member result from the current message, starting from obj, which may be null
    /// or an existing wrapper to merge into. Fields may arrive in any order or repeat. Each
    /// occurrence of field 1 or 2 is read into the value already held, so a second body field
    /// merges into the first instead of replacing it, following protocol buffer merge rules. The
    /// return value is never null, because the wrapper is created at the end if no field forced it
    /// earlier.
    /// </summary>
    private static Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand> Read(Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand> obj, ProtoReader reader)
    {
      int fieldNumber;
      // ReadFieldHeader returns zero at the end of the current message or nested item, and that
      // ends the loop. A positive value is a field number. Every case ends in continue, so control
      // comes back here for the next header.
      while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        switch (fieldNumber)
        {
          case 1:
            // The wrapper is created on first need without running a constructor, so Body and
            // Error start as null. NoteObject registers the new instance with the reader before
            // any nested read begins.
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>))), reader: reader);
            // Passing the existing body lets the nested Read fill in that same object instead of
            // starting fresh. For a first occurrence it is null.
            global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand body = obj.Body;
            SubItemToken token1 = ProtoReader.StartSubItem(reader: reader);
            global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand kickMemberCommand = ClientGeneratedProtoSerializer.Read(body, reader);
            // EndSubItem returns the reader from the nested bytes to the outer message's bounds.
            // Leaving it out would keep the reader inside the nested message, and the next header
            // would be read from the wrong place.
            ProtoReader.EndSubItem(token: token1, reader: reader);
            global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand instance1 = kickMemberCommand;
            // Body is overwritten only when the nested read returned an object, so a null result
            // keeps whatever was there before. Both branches continue the loop.
            if (instance1 != null)
            {
              obj.Body = instance1;
              continue;
            }
            continue;
          case 2:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>))), reader: reader);
            // The error field mirrors the body case. The current ErrorDescription is passed in so
            // it can be merged, and it is replaced only by a non-null read result.
            ErrorDescription error = obj.Error;
            SubItemToken token2 = ProtoReader.StartSubItem(reader: reader);
            ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
            ProtoReader.EndSubItem(token: token2, reader: reader);
            ErrorDescription instance2 = errorDescription;
            if (instance2 != null)
            {
              obj.Error = instance2;
              continue;
            }
            continue;
          // Field numbers other than 1 and 2 land here, for example a field 3. The wrapper is
          // still created, so a message holding only unknown fields yields an empty result rather
          // than null.
          default:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>))), reader: reader);
            // SkipField moves past the unknown field's payload using the wire type from its
            // header, so extra data does not stop the read.
            reader.SkipField();
            continue;
        }
      // This is reached with obj still null only when the message had no fields and the caller
      // passed no wrapper. One case is the zero bytes that Write produces for a wrapper with both
      // values null. The caller then gets an empty wrapper instead of null.
      if (obj == null)
        ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>))), reader: reader);
      return obj;
    }

    /// <summary>
    /// Uses the same layout for the join-lobby result: Body as field 1 and Error as field 2, each
    /// written only when non-null. The field numbers here must match the Read below.
    /// </summary>
    private static void Write(Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand> obj, ProtoWriter writer)
    {
      if (obj.Body != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 1, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Body, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Body, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
      if (obj.Error != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 2, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Error, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Error, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
    }
    /// <summary>
    /// Reads a join-lobby result. For input holding field 1 followed by field 2, the wrapper is
    /// created and noted at field 1, Body is filled from the nested bytes, Error is then filled on
    /// the next pass, and that same wrapper is returned.
    /// </summary>
    private static Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand> Read(Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand> obj, ProtoReader reader)
    {
      int fieldNumber;
      while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        switch (fieldNumber)
        {
          case 1:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>))), reader: reader);
            global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand body = obj.Body;
            SubItemToken token1 = ProtoReader.StartSubItem(reader: reader);
            // The nested read consumes exactly the bytes between StartSubItem and EndSubItem. Any
            // fields it does not recognise are handled inside that nested message, not by this
            // loop.
            global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand joinLobbyCommand = ClientGeneratedProtoSerializer.Read(body, reader);
            ProtoReader.EndSubItem(token: token1, reader: reader);
            global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand instance1 = joinLobbyCommand;
            if (instance1 != null)
            {
              obj.Body = instance1;
              continue;
            }
            continue;
          case 2:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>))), reader: reader);
            ErrorDescription error = obj.Error;
            SubItemToken token2 = ProtoReader.StartSubItem(reader: reader);
            ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
            ProtoReader.EndSubItem(token: token2, reader: reader);
            ErrorDescription instance2 = errorDescription;
            if (instance2 != null)
            {
              obj.Error = instance2;
              continue;
            }
            continue;
          default:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>))), reader: reader);
            reader.SkipField();
            continue;
        }
      if (obj == null)
        ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>))), reader: reader);
      return obj;
    }

    /// <summary>
    /// Writes the get-lobby result. The order of the two checks fixes the byte order, field 1
    /// before field 2, although Read accepts either order.
    /// </summary>
    private static void Write(Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery> obj, ProtoWriter writer)
    {
      if (obj.Body != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 1, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Body, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Body, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
      if (obj.Error != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 2, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Error, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Error, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
    }
    /// <summary>
    /// Reads a get-lobby result. When the caller passes an existing wrapper, no new instance is
    /// created or noted. Fields in the stream update it in place, while fields that are absent keep
    /// their earlier values.
    /// </summary>
    private static Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery> Read(Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery> obj, ProtoReader reader)
    {
      int fieldNumber;
      while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        switch (fieldNumber)
        {
          case 1:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>))), reader: reader);
            global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery body = obj.Body;
            SubItemToken token1 = ProtoReader.StartSubItem(reader: reader);
            // Because the current body goes in and the read result is stored back only when
            // non-null, a repeated field 1 combines both occurrences into one GetLobbyQuery.
            global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery getLobbyQuery = ClientGeneratedProtoSerializer.Read(body, reader);
            ProtoReader.EndSubItem(token: token1, reader: reader);
            global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery instance1 = getLobbyQuery;
            if (instance1 != null)
            {
              obj.Body = instance1;
              continue;
            }
            continue;
          case 2:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>))), reader: reader);
            ErrorDescription error = obj.Error;
            SubItemToken token2 = ProtoReader.StartSubItem(reader: reader);
            ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
            ProtoReader.EndSubItem(token: token2, reader: reader);
            ErrorDescription instance2 = errorDescription;
            if (instance2 != null)
            {
              obj.Error = instance2;
              continue;
            }
            continue;
          default:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>))), reader: reader);
            reader.SkipField();
            continue;
        }
      if (obj == null)
        ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>))), reader: reader);
      return obj;
    }

    /// <summary>
    /// Writes the create-lobby result. The check is for null, not for content, so an empty but
    /// non-null body still costs two bytes: the tag 0x0A and a zero length 0x00.
    /// </summary>
    private static void Write(Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand> obj, ProtoWriter writer)
    {
      if (obj.Body != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 1, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Body, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Body, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
      if (obj.Error != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 2, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Error, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Error, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
    }
    /// <summary>
    /// Reads a create-lobby result. Body and Error are read independently, so a stream carrying
    /// both yields a wrapper with both set, and nothing here rejects that combination. Code that
    /// treats the two as exclusive has to choose which one to check first.
    /// </summary>
    private static Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand> Read(Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand> obj, ProtoReader reader)
    {
      int fieldNumber;
      while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        switch (fieldNumber)
        {
          case 1:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>))), reader: reader);
            global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand body = obj.Body;
            SubItemToken token1 = ProtoReader.StartSubItem(reader: reader);
            // The same CreateLobbyCommand object that was passed in is the one the nested Read
            // receives, which is how repeated or split body fields accumulate.
            global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand createLobbyCommand = ClientGeneratedProtoSerializer.Read(body, reader);
            ProtoReader.EndSubItem(token: token1, reader: reader);
            global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand instance1 = createLobbyCommand;
            if (instance1 != null)
            {
              obj.Body = instance1;
              continue;
            }
            continue;
          case 2:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>))), reader: reader);
            ErrorDescription error = obj.Error;
            SubItemToken token2 = ProtoReader.StartSubItem(reader: reader);
            ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
            ProtoReader.EndSubItem(token: token2, reader: reader);
            ErrorDescription instance2 = errorDescription;
            if (instance2 != null)
            {
              obj.Error = instance2;
              continue;
            }
            continue;
          default:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>))), reader: reader);
            reader.SkipField();
            continue;
        }
      if (obj == null)
        ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>))), reader: reader);
      return obj;
    }

    /// <summary>
    /// Writes a QosResultDto result, using the same two length-delimited fields and the same null
    /// checks as the other writers.
    /// </summary>
    private static void Write(Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto> obj, ProtoWriter writer)
    {
      if (obj.Body != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 1, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Body, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Body, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
      if (obj.Error != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 2, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Error, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Error, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
    }
    /// <summary>
    /// Reads a QosResultDto result. Its loop, lazy creation and merge rules are the same as in the
    /// other readers, so a change to the field numbering must be made here and in the writer above
    /// together.
    /// </summary>
    private static Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto> Read(Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto> obj, ProtoReader reader)
    {
      int fieldNumber;
      while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        switch (fieldNumber)
        {
          case 1:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>))), reader: reader);
            global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto body = obj.Body;
            SubItemToken token1 = ProtoReader.StartSubItem(reader: reader);
            // The nested value comes from the overload for QosResultDto, chosen by the static type
            // of body.
            global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto qosResultDto = ClientGeneratedProtoSerializer.Read(body, reader);
            ProtoReader.EndSubItem(token: token1, reader: reader);
            global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto instance1 = qosResultDto;
            if (instance1 != null)
            {
              obj.Body = instance1;
              continue;
            }
            continue;
          case 2:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>))), reader: reader);
            ErrorDescription error = obj.Error;
            SubItemToken token2 = ProtoReader.StartSubItem(reader: reader);
            ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
            ProtoReader.EndSubItem(token: token2, reader: reader);
            ErrorDescription instance2 = errorDescription;
            if (instance2 != null)
            {
              obj.Error = instance2;
              continue;
            }
            continue;
          default:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>))), reader: reader);
            reader.SkipField();
            continue;
        }
      if (obj == null)
        ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>))), reader: reader);
      return obj;
    }

    /// <summary>
    /// Writes a PrivateLobbyConfigDto result. The body and error each become a nested message, and
    /// a wrapper with neither set writes nothing.
    /// </summary>
    private static void Write(Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto> obj, ProtoWriter writer)
    {
      if (obj.Body != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 1, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Body, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Body, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
      if (obj.Error != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 2, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Error, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Error, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
    }
    /// <summary>
    /// Reads a PrivateLobbyConfigDto result. Starting from null, the first field of any number
    /// creates the wrapper, so an input of only an error field yields a wrapper with Body null and
    /// Error set.
    /// </summary>
    private static Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto> Read(Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto> obj, ProtoReader reader)
    {
      int fieldNumber;
      while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        switch (fieldNumber)
        {
          case 1:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>))), reader: reader);
            global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto body = obj.Body;
            SubItemToken token1 = ProtoReader.StartSubItem(reader: reader);
            // A length of zero for field 1 still runs the nested read, which is handed the current
            // body, null on a first occurrence.
            global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto lobbyConfigDto = ClientGeneratedProtoSerializer.Read(body, reader);
            ProtoReader.EndSubItem(token: token1, reader: reader);
            global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto instance1 = lobbyConfigDto;
            if (instance1 != null)
            {
              obj.Body = instance1;
              continue;
            }
            continue;
          case 2:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>))), reader: reader);
            ErrorDescription error = obj.Error;
            SubItemToken token2 = ProtoReader.StartSubItem(reader: reader);
            ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, reader);
            ProtoReader.EndSubItem(token: token2, reader: reader);
            ErrorDescription instance2 = errorDescription;
            if (instance2 != null)
            {
              obj.Error = instance2;
              continue;
            }
            continue;
          default:
            if (obj == null)
              ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>))), reader: reader);
            reader.SkipField();
            continue;
        }
      if (obj == null)
        ProtoReader.NoteObject(value: (obj = (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>) BclHelpers.GetUninitializedObject(type: typeof (Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>))), reader: reader);
      return obj;
    }

    /// <summary>
    /// Writes the PlaylistShowConfigDto result with the same two fields. Here the error branch
    /// returns early when Error is null instead of nesting inside an if, which gives the same
    /// output.
    /// </summary>
    private static void Write(Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist.PlaylistShowConfigDto> obj, ProtoWriter writer)
    {
      if (obj.Body != null)
      {
        ProtoWriter.WriteFieldHeader(fieldNumber: 1, wireType: WireType.String, writer: writer);
        SubItemToken token = ProtoWriter.StartSubItem(instance: obj.Body, writer: writer);
        ClientGeneratedProtoSerializer.Write(obj.Body, writer);
        ProtoWriter.EndSubItem(token: token, writer: writer);
      }
      // The early return on a null error produces the same bytes as the guarded blocks above,
      // meaning no field 2 at all, and it is the last step, so the order of body then error still
      // holds.
      if (obj.Error == null)
        return;
      ProtoWriter.WriteFieldHeader(fieldNumber: 2, wireType: WireType.String, writer: writer);
      SubItemToken token1 = ProtoWriter.StartSubItem(instance: obj.Error, writer: writer);
      ClientGeneratedProtoSerializer.Write(obj.Error, writer);
      ProtoWriter.EndSubItem(token: token1, writer: writer);
    }
  }
