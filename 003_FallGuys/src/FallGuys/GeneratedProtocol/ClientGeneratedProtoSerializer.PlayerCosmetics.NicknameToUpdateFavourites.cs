/*
 * Reads and writes several cosmetic records and their message envelopes in the protobuf binary
 * format, using protobuf-net's ProtoReader and ProtoWriter. Each envelope reader finds field 1 and
 * hands the reader, bounded to that nested span, to the body's own Read overload. The body readers
 * for PatternDto, PlinthDto and PunchlineDto in turn pass their field 1 to the ItemDto overload in
 * the same way. Every Read takes an optional existing instance to merge into and creates one
 * lazily, without running a constructor, when the first field arrives or when the input is empty.
 * Every Write first rejects subclasses and then emits fields in ascending number order, nesting
 * bodies between StartSubItem and EndSubItem calls on the same writer.
 */
using System;
using System.Collections.Generic;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.Services.Login.Protocol.Client;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FallGuys.Store.Protocol.Client;
using ProtoBuf;
using ProtoBuf.Meta;

  public sealed partial class ClientGeneratedProtoSerializer : TypeModel
  {
    /// <summary>
    /// Decodes an envelope around a NicknameDto. If v is non-null, fields are merged into it. The
    /// loop ends when ReadFieldHeader returns 0, which happens at the end of the data or at the end
    /// of the sub-item the caller opened.
    /// </summary>
    private static Catapult.Protocol.Message<NicknameDto> Read(Catapult.Protocol.Message<NicknameDto> v, ProtoReader source)
    {
      // Holds the field number of the current header. Only number 1 means anything here; any other
      // number is skipped.
      int fieldNumber;
      while ((fieldNumber = source.ReadFieldHeader()) > 0)
      {
        switch (fieldNumber)
        {
          case 1:
            if (v == null)
            {
              // GetUninitializedObject builds the envelope without running any constructor or
              // field initializer. Every property therefore starts at its type's default until a
              // field sets it.
              Catapult.Protocol.Message<NicknameDto> instance = (Catapult.Protocol.Message<NicknameDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<NicknameDto>));
              // Registers the new object with the reader right after it is created and before any
              // nested read can begin.
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // Passes the current Body into the nested read so the body's fields are merged into it
            // rather than replaced. For a new envelope this is the default, so the nested reader
            // creates the body.
            NicknameDto body = v.Body;
            // StartSubItem reads the length prefix and limits the reader to that many bytes.
            // EndSubItem must get this same token once the nested read is done, or later fields
            // would be read from the wrong position.
            SubItemToken token = ProtoReader.StartSubItem(source);
            NicknameDto instance1 = body;
            NicknameDto nicknameDto = ClientGeneratedProtoSerializer.Read(instance1, source);
            ProtoReader.EndSubItem(token, source);
            NicknameDto instance2 = nicknameDto;
            // A null result from the nested read leaves the existing Body untouched instead of
            // clearing it.
            if (instance2 == null)
              break;
            v.Body = instance2;
            break;
          default:
            // An unknown field still causes the envelope to be created, so a message with only
            // unknown fields still yields an object.
            if (v == null)
            {
              Catapult.Protocol.Message<NicknameDto> instance = (Catapult.Protocol.Message<NicknameDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<NicknameDto>));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // SkipField consumes the whole value of the unknown field according to its wire type,
            // so the next header is read from the right place.
            source.SkipField();
            break;
        }
      }
      // Input with no fields at all never reaches the switch, so this creates the instance. This
      // method therefore never returns null.
      if (v == null)
      {
        Catapult.Protocol.Message<NicknameDto> instance = (Catapult.Protocol.Message<NicknameDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<NicknameDto>));
        ProtoReader.NoteObject(instance, source);
        v = instance;
      }
      return v;
    }

    /// <summary>
    /// Encodes a nickname envelope. The exact type check sends any subclass to
    /// ThrowUnexpectedSubtype, because only the base type's single field would be written.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<NicknameDto> v, ProtoWriter dest)
    {
      Type type = v.GetType();
      if (type != typeof (Catapult.Protocol.Message<NicknameDto>))
        TypeModel.ThrowUnexpectedSubtype(typeof (Catapult.Protocol.Message<NicknameDto>), type);
      NicknameDto body = v.Body;
      // A null Body produces no bytes at all. Reading those bytes back gives an envelope whose
      // Body keeps its default.
      if (body == null)
        return;
      // WireType.String marks the field as length-delimited. StartSubItem reserves room for the
      // length, and EndSubItem fills it in after the body has been written.
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      SubItemToken token = ProtoWriter.StartSubItem(body, dest);
      ClientGeneratedProtoSerializer.Write(body, dest);
      ProtoWriter.EndSubItem(token, dest);
    }

    /// <summary>
    /// Decodes a PatternDto. The fields are 1 for the nested Item, 2 for EarnedAt and 3 for
    /// IsFavourite. If a scalar field repeats, the last value wins. A repeated field 1 merges into
    /// the Item already held.
    /// </summary>
    private static PatternDto Read(PatternDto v, ProtoReader source)
    {
      int fieldNumber;
      while ((fieldNumber = source.ReadFieldHeader()) > 0)
      {
        switch (fieldNumber)
        {
          case 1:
            if (v == null)
            {
              PatternDto instance = (PatternDto) BclHelpers.GetUninitializedObject(typeof (PatternDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // The current Item is passed in, so the ItemDto overload merges into it when it
            // already exists.
            Catapult.Modules.Items.Protocol.Dtos.ItemDto item = v.Item;
            SubItemToken token = ProtoReader.StartSubItem(source);
            Catapult.Modules.Items.Protocol.Dtos.ItemDto instance1 = item;
            Catapult.Modules.Items.Protocol.Dtos.ItemDto itemDto = ClientGeneratedProtoSerializer.Read(instance1, source);
            ProtoReader.EndSubItem(token, source);
            Catapult.Modules.Items.Protocol.Dtos.ItemDto instance2 = itemDto;
            // If the nested read returns null, any Item already held is kept.
            if (instance2 != null)
            {
              v.Item = instance2;
              break;
            }
            break;
          case 2:
            if (v == null)
            {
              PatternDto instance = (PatternDto) BclHelpers.GetUninitializedObject(typeof (PatternDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // BclHelpers.ReadDateTime decodes the DateTime in the same nested form that
            // BclHelpers.WriteDateTime produces for field 2.
            DateTime dateTime = BclHelpers.ReadDateTime(source);
            v.EarnedAt = dateTime;
            break;
          case 3:
            if (v == null)
            {
              PatternDto instance = (PatternDto) BclHelpers.GetUninitializedObject(typeof (PatternDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // Turns the varint into 1 or 0 and then back into a bool. The net result is that any
            // nonzero wire value becomes true.
            int readIsFavourite = source.ReadBoolean() ? 1 : 0;
            v.IsFavourite = readIsFavourite != 0;
            break;
          default:
            if (v == null)
            {
              PatternDto instance = (PatternDto) BclHelpers.GetUninitializedObject(typeof (PatternDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // Unknown fields are skipped rather than rejected, so newer senders that add fields
            // can still be decoded.
            source.SkipField();
            break;
        }
      }
      // Empty input still returns a new, constructor-free PatternDto whose properties are all at
      // their defaults.
      if (v == null)
      {
        PatternDto instance = (PatternDto) BclHelpers.GetUninitializedObject(typeof (PatternDto));
        ProtoReader.NoteObject(instance, source);
        v = instance;
      }
      return v;
    }

    /// <summary>
    /// Encodes a PatternDto and rejects subclasses. Item is written only when it is non-null.
    /// EarnedAt and IsFavourite are always written, even when they hold default values.
    /// </summary>
    private static void Write(PatternDto v, ProtoWriter dest)
    {
      Type type = v.GetType();
      if (type != typeof (PatternDto))
        TypeModel.ThrowUnexpectedSubtype(typeof (PatternDto), type);
      Catapult.Modules.Items.Protocol.Dtos.ItemDto body = v.Item;
      // When Item is null, field 1 is left out entirely. Reading the bytes back then leaves the
      // target's Item as it was.
      if (body != null)
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        SubItemToken token = ProtoWriter.StartSubItem(body, dest);
        ClientGeneratedProtoSerializer.Write(body, dest);
        ProtoWriter.EndSubItem(token, dest);
      }
      DateTime earnedAt = v.EarnedAt;
      // Field 2 is declared length-delimited because WriteDateTime writes the DateTime as a nested
      // value, not as a plain number.
      ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
      BclHelpers.WriteDateTime(earnedAt, dest);
      // Variant is the varint wire type. The bool is written as 0 or 1, and the reader's
      // ReadBoolean accepts it.
      ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
      ProtoWriter.WriteBoolean(v.IsFavourite, dest);
    }

    /// <summary>
    /// Decodes the envelope around a PatternDto. It follows the same steps as the nickname
    /// envelope: field 1 goes to the PatternDto reader, and other fields are skipped.
    /// </summary>
    private static Catapult.Protocol.Message<PatternDto> Read(Catapult.Protocol.Message<PatternDto> v, ProtoReader source)
    {
      int fieldNumber;
      while ((fieldNumber = source.ReadFieldHeader()) > 0)
      {
        switch (fieldNumber)
        {
          case 1:
            if (v == null)
            {
              Catapult.Protocol.Message<PatternDto> instance = (Catapult.Protocol.Message<PatternDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<PatternDto>));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // The existing body is handed to the nested reader so it can be merged, not replaced.
            PatternDto body = v.Body;
            // This token must be paired with EndSubItem below, because the nested PatternDto read
            // relies on these sub-item bounds to know where its input ends.
            SubItemToken token = ProtoReader.StartSubItem(source);
            PatternDto instance1 = body;
            PatternDto patternDto = ClientGeneratedProtoSerializer.Read(instance1, source);
            ProtoReader.EndSubItem(token, source);
            PatternDto instance2 = patternDto;
            // A null from the nested read leaves Body as it was.
            if (instance2 == null)
              break;
            v.Body = instance2;
            break;
          default:
            if (v == null)
            {
              Catapult.Protocol.Message<PatternDto> instance = (Catapult.Protocol.Message<PatternDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<PatternDto>));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            source.SkipField();
            break;
        }
      }
      // Input with no fields still yields a new envelope, never null.
      if (v == null)
      {
        Catapult.Protocol.Message<PatternDto> instance = (Catapult.Protocol.Message<PatternDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<PatternDto>));
        ProtoReader.NoteObject(instance, source);
        v = instance;
      }
      return v;
    }

    /// <summary>
    /// Encodes a PatternDto envelope. A subclass causes a throw, and a null Body writes nothing.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<PatternDto> v, ProtoWriter dest)
    {
      Type type = v.GetType();
      if (type != typeof (Catapult.Protocol.Message<PatternDto>))
        TypeModel.ThrowUnexpectedSubtype(typeof (Catapult.Protocol.Message<PatternDto>), type);
      PatternDto body = v.Body;
      if (body == null)
        return;
      // The body is written as field 1, length-delimited, by the PatternDto writer above.
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      SubItemToken token = ProtoWriter.StartSubItem(body, dest);
      ClientGeneratedProtoSerializer.Write(body, dest);
      ProtoWriter.EndSubItem(token, dest);
    }

    /// <summary>
    /// Decodes a PlinthDto. It uses the same field layout as PatternDto: 1 is the nested Item, 2 is
    /// EarnedAt and 3 is IsFavourite.
    /// </summary>
    private static PlinthDto Read(PlinthDto v, ProtoReader source)
    {
      int fieldNumber;
      while ((fieldNumber = source.ReadFieldHeader()) > 0)
      {
        switch (fieldNumber)
        {
          case 1:
            if (v == null)
            {
              PlinthDto instance = (PlinthDto) BclHelpers.GetUninitializedObject(typeof (PlinthDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // Merges into the current Item through the ItemDto overload, inside bounds set by the
            // sub-item token.
            Catapult.Modules.Items.Protocol.Dtos.ItemDto item = v.Item;
            SubItemToken token = ProtoReader.StartSubItem(source);
            Catapult.Modules.Items.Protocol.Dtos.ItemDto instance1 = item;
            Catapult.Modules.Items.Protocol.Dtos.ItemDto itemDto = ClientGeneratedProtoSerializer.Read(instance1, source);
            ProtoReader.EndSubItem(token, source);
            Catapult.Modules.Items.Protocol.Dtos.ItemDto instance2 = itemDto;
            if (instance2 != null)
            {
              v.Item = instance2;
              break;
            }
            break;
          case 2:
            if (v == null)
            {
              PlinthDto instance = (PlinthDto) BclHelpers.GetUninitializedObject(typeof (PlinthDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // EarnedAt is decoded from the nested DateTime form used by field 2.
            DateTime dateTime = BclHelpers.ReadDateTime(source);
            v.EarnedAt = dateTime;
            break;
          case 3:
            if (v == null)
            {
              PlinthDto instance = (PlinthDto) BclHelpers.GetUninitializedObject(typeof (PlinthDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // Any nonzero varint becomes true.
            int readIsFavourite = source.ReadBoolean() ? 1 : 0;
            v.IsFavourite = readIsFavourite != 0;
            break;
          default:
            if (v == null)
            {
              PlinthDto instance = (PlinthDto) BclHelpers.GetUninitializedObject(typeof (PlinthDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            source.SkipField();
            break;
        }
      }
      // Empty input yields a new PlinthDto with default properties.
      if (v == null)
      {
        PlinthDto instance = (PlinthDto) BclHelpers.GetUninitializedObject(typeof (PlinthDto));
        ProtoReader.NoteObject(instance, source);
        v = instance;
      }
      return v;
    }

    /// <summary>
    /// Encodes a PlinthDto. Item is left out when null, while EarnedAt and IsFavourite are always
    /// written.
    /// </summary>
    private static void Write(PlinthDto v, ProtoWriter dest)
    {
      Type type = v.GetType();
      if (type != typeof (PlinthDto))
        TypeModel.ThrowUnexpectedSubtype(typeof (PlinthDto), type);
      Catapult.Modules.Items.Protocol.Dtos.ItemDto body = v.Item;
      if (body != null)
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        SubItemToken token = ProtoWriter.StartSubItem(body, dest);
        ClientGeneratedProtoSerializer.Write(body, dest);
        ProtoWriter.EndSubItem(token, dest);
      }
      DateTime earnedAt = v.EarnedAt;
      // The DateTime is written as a length-delimited nested value under field 2.
      ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
      BclHelpers.WriteDateTime(earnedAt, dest);
      // IsFavourite goes out as a varint under field 3, including when it is false.
      ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
      ProtoWriter.WriteBoolean(v.IsFavourite, dest);
    }

    /// <summary>
    /// Decodes the envelope around a PlinthDto. Field 1 is the body; other fields are skipped.
    /// </summary>
    private static Catapult.Protocol.Message<PlinthDto> Read(Catapult.Protocol.Message<PlinthDto> v, ProtoReader source)
    {
      int fieldNumber;
      while ((fieldNumber = source.ReadFieldHeader()) > 0)
      {
        switch (fieldNumber)
        {
          case 1:
            if (v == null)
            {
              Catapult.Protocol.Message<PlinthDto> instance = (Catapult.Protocol.Message<PlinthDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<PlinthDto>));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // Passes the current body into the PlinthDto reader so that its fields are merged.
            PlinthDto body = v.Body;
            SubItemToken token = ProtoReader.StartSubItem(source);
            PlinthDto instance1 = body;
            PlinthDto plinthDto = ClientGeneratedProtoSerializer.Read(instance1, source);
            ProtoReader.EndSubItem(token, source);
            PlinthDto instance2 = plinthDto;
            // A null nested result keeps the previous Body.
            if (instance2 == null)
              break;
            v.Body = instance2;
            break;
          default:
            if (v == null)
            {
              Catapult.Protocol.Message<PlinthDto> instance = (Catapult.Protocol.Message<PlinthDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<PlinthDto>));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            source.SkipField();
            break;
        }
      }
      // Input with no fields still produces an envelope.
      if (v == null)
      {
        Catapult.Protocol.Message<PlinthDto> instance = (Catapult.Protocol.Message<PlinthDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<PlinthDto>));
        ProtoReader.NoteObject(instance, source);
        v = instance;
      }
      return v;
    }

    /// <summary>
    /// Encodes a PlinthDto envelope. A subclass throws, and a null Body writes nothing.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<PlinthDto> v, ProtoWriter dest)
    {
      Type type = v.GetType();
      if (type != typeof (Catapult.Protocol.Message<PlinthDto>))
        TypeModel.ThrowUnexpectedSubtype(typeof (Catapult.Protocol.Message<PlinthDto>), type);
      PlinthDto body = v.Body;
      if (body == null)
        return;
      // Field 1 holds the body as a length-delimited nested message.
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      SubItemToken token = ProtoWriter.StartSubItem(body, dest);
      ClientGeneratedProtoSerializer.Write(body, dest);
      ProtoWriter.EndSubItem(token, dest);
    }

    /// <summary>
    /// Decodes a PunchlineDto. It has the same three fields as the other two cosmetic records:
    /// Item, EarnedAt and IsFavourite.
    /// </summary>
    private static PunchlineDto Read(PunchlineDto v, ProtoReader source)
    {
      int fieldNumber;
      while ((fieldNumber = source.ReadFieldHeader()) > 0)
      {
        switch (fieldNumber)
        {
          case 1:
            if (v == null)
            {
              PunchlineDto instance = (PunchlineDto) BclHelpers.GetUninitializedObject(typeof (PunchlineDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // The existing Item is the merge target for the nested ItemDto read.
            Catapult.Modules.Items.Protocol.Dtos.ItemDto item = v.Item;
            SubItemToken token = ProtoReader.StartSubItem(source);
            Catapult.Modules.Items.Protocol.Dtos.ItemDto instance1 = item;
            Catapult.Modules.Items.Protocol.Dtos.ItemDto itemDto = ClientGeneratedProtoSerializer.Read(instance1, source);
            ProtoReader.EndSubItem(token, source);
            Catapult.Modules.Items.Protocol.Dtos.ItemDto instance2 = itemDto;
            // Item is set only when the nested read returns an object.
            if (instance2 != null)
            {
              v.Item = instance2;
              break;
            }
            break;
          case 2:
            if (v == null)
            {
              PunchlineDto instance = (PunchlineDto) BclHelpers.GetUninitializedObject(typeof (PunchlineDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // Field 2 is decoded as a nested DateTime.
            DateTime dateTime = BclHelpers.ReadDateTime(source);
            v.EarnedAt = dateTime;
            break;
          case 3:
            if (v == null)
            {
              PunchlineDto instance = (PunchlineDto) BclHelpers.GetUninitializedObject(typeof (PunchlineDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // Any nonzero wire value becomes true.
            int readIsFavourite = source.ReadBoolean() ? 1 : 0;
            v.IsFavourite = readIsFavourite != 0;
            break;
          default:
            if (v == null)
            {
              PunchlineDto instance = (PunchlineDto) BclHelpers.GetUninitializedObject(typeof (PunchlineDto));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            source.SkipField();
            break;
        }
      }
      // Empty input gives a new PunchlineDto at its defaults.
      if (v == null)
      {
        PunchlineDto instance = (PunchlineDto) BclHelpers.GetUninitializedObject(typeof (PunchlineDto));
        ProtoReader.NoteObject(instance, source);
        v = instance;
      }
      return v;
    }

    /// <summary>
    /// Encodes a PunchlineDto. Item is optional, while EarnedAt and IsFavourite are always written.
    /// </summary>
    private static void Write(PunchlineDto v, ProtoWriter dest)
    {
      Type type = v.GetType();
      if (type != typeof (PunchlineDto))
        TypeModel.ThrowUnexpectedSubtype(typeof (PunchlineDto), type);
      Catapult.Modules.Items.Protocol.Dtos.ItemDto body = v.Item;
      if (body != null)
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        SubItemToken token = ProtoWriter.StartSubItem(body, dest);
        ClientGeneratedProtoSerializer.Write(body, dest);
        ProtoWriter.EndSubItem(token, dest);
      }
      DateTime earnedAt = v.EarnedAt;
      // The DateTime is written as a nested value, matching ReadDateTime in the reader above.
      ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
      BclHelpers.WriteDateTime(earnedAt, dest);
      // IsFavourite is written as a varint 0 or 1.
      ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
      ProtoWriter.WriteBoolean(v.IsFavourite, dest);
    }

    /// <summary>
    /// Decodes the envelope around a PunchlineDto by sending field 1 to the PunchlineDto reader.
    /// </summary>
    private static Catapult.Protocol.Message<PunchlineDto> Read(Catapult.Protocol.Message<PunchlineDto> v, ProtoReader source)
    {
      int fieldNumber;
      while ((fieldNumber = source.ReadFieldHeader()) > 0)
      {
        switch (fieldNumber)
        {
          case 1:
            if (v == null)
            {
              Catapult.Protocol.Message<PunchlineDto> instance = (Catapult.Protocol.Message<PunchlineDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<PunchlineDto>));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            // The current body is passed in so the nested read merges into it.
            PunchlineDto body = v.Body;
            SubItemToken token = ProtoReader.StartSubItem(source);
            PunchlineDto instance1 = body;
            PunchlineDto punchlineDto = ClientGeneratedProtoSerializer.Read(instance1, source);
            ProtoReader.EndSubItem(token, source);
            PunchlineDto instance2 = punchlineDto;
            // A null nested result leaves Body unchanged.
            if (instance2 == null)
              break;
            v.Body = instance2;
            break;
          default:
            if (v == null)
            {
              Catapult.Protocol.Message<PunchlineDto> instance = (Catapult.Protocol.Message<PunchlineDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<PunchlineDto>));
              ProtoReader.NoteObject(instance, source);
              v = instance;
            }
            source.SkipField();
            break;
        }
      }
      // Input with no fields still returns a new envelope.
      if (v == null)
      {
        Catapult.Protocol.Message<PunchlineDto> instance = (Catapult.Protocol.Message<PunchlineDto>) BclHelpers.GetUninitializedObject(typeof (Catapult.Protocol.Message<PunchlineDto>));
        ProtoReader.NoteObject(instance, source);
        v = instance;
      }
      return v;
    }

    /// <summary>
    /// Encodes a PunchlineDto envelope. A subclass throws, and a null Body writes nothing.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<PunchlineDto> v, ProtoWriter dest)
    {
      Type type = v.GetType();
      if (type != typeof (Catapult.Protocol.Message<PunchlineDto>))
        TypeModel.ThrowUnexpectedSubtype(typeof (Catapult.Protocol.Message<PunchlineDto>), type);
      PunchlineDto body = v.Body;
      if (body == null)
        return;
      // The body is written as field 1, length-delimited, by the PunchlineDto writer.
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      SubItemToken token = ProtoWriter.StartSubItem(body, dest);
      ClientGeneratedProtoSerializer.Write(body, dest);
      ProtoWriter.EndSubItem(token, dest);
    }

    /// <summary>
    /// Encodes the favourites update as two repeated string fields. Each added entry is its own
    /// field 1 record, and each removed entry is its own field 2 record. For example, Added
    /// {"x","y"} with a null Removed set writes two field 1 records and then returns.
    /// </summary>
    private static void Write(UpdateFavouriteCosmeticsCommand v, ProtoWriter dest)
    {
      Type type = v.GetType();
      if (type != typeof (UpdateFavouriteCosmeticsCommand))
        TypeModel.ThrowUnexpectedSubtype(typeof (UpdateFavouriteCosmeticsCommand), type);
      HashSet<string> favouriteCosmeticsAdded = v.FavouriteCosmeticsAdded;
      // A null set and an empty set give the same output: no field 1 records at all.
      if (favouriteCosmeticsAdded != null)
      {
        // HashSet enumeration order is not defined, so the order of these records can vary between
        // runs. A set cannot hold duplicates, so no value is written twice.
        foreach (string added in favouriteCosmeticsAdded)
        {
          ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
          ProtoWriter.WriteString(added, dest);
        }
      }
      HashSet<string> favouriteCosmeticsRemoved = v.FavouriteCosmeticsRemoved;
      // Returning early here is only correct because field 2 is the last thing written.
      if (favouriteCosmeticsRemoved == null)
        return;
      foreach (string removed in favouriteCosmeticsRemoved)
      {
        // Each removed entry gets its own header; the strings are not combined into one packed
        // field.
        ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
        ProtoWriter.WriteString(removed, dest);
      }
    }
  }
