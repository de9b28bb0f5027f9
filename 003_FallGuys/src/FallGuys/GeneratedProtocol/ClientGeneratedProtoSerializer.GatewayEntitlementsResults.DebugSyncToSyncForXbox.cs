/*
 * Converts `Result<T>` wrapper objects to and from protobuf wire format with protobuf-net's
 * low-level `ProtoReader`/`ProtoWriter`, one `Read` or `Write` overload per payload type. Each
 * wrapper has two fields: field 1 carries `Body` and field 2 carries `Error`. Both go out as
 * length-delimited sub-messages, except the `PlatformType` body, which is a varint integer. Each
 * overload hands nested values to the `Read`/`Write` overload that C# overload resolution picks
 * for that value's static type. Every sub-item start call must be paired with its end call, so the
 * reader or writer keeps its nesting position.
 */
using System;
using System.Runtime.CompilerServices;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies;
#pragma warning disable CS0612, CS0618, CS1591, CS3021
  public sealed partial class ClientGeneratedProtoSerializer : TypeModel {
    
    /// <summary>
    /// Reads a `LegacyPsnTrophyDto` result by merging into `value` when the caller passes one. A
    /// null `value` means the wrapper is created lazily on the first field seen, or after the loop
    /// if none arrived.
    /// </summary>
    private static Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> Read(Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> value, ProtoReader source)
    {
      // `ReadFieldHeader` returns 0 once the current sub-item or stream is used up, so this loop
      // consumes exactly this message's fields in whatever order they appear on the wire.
      while (source.ReadFieldHeader() > 0)
      {
        switch (source.FieldNumber)
        {
          case 1:
            // `GetUninitializedObject` allocates the wrapper without running any constructor, so
            // fields start at their type defaults. `NoteObject` registers the new instance with
            // the reader right after creation, before any nested read can refer back to it.
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)); ProtoReader.NoteObject(value, source); }
            // The current `Body` is passed into the nested read so that a repeated field 1 merges
            // into the existing object instead of replacing it.
            var __typed_Body = value.Body;
            // `StartSubItem` confines the reader to the length-prefixed bytes of this sub-message.
            // `EndSubItem` with the same token then restores the outer limit, so the token must
            // not be reused or skipped.
            var token = ProtoReader.StartSubItem(source);
            var body = Read(__typed_Body, source);
            ProtoReader.EndSubItem(token, source);
            // A null result from the nested read leaves any previous `Body` in place, so an
            // earlier value is never overwritten with null.
            if(body is object) value.Body = body;
            break;
          case 2:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)); ProtoReader.NoteObject(value, source); }
            var __typed_Error = value.Error;
            var errorToken = ProtoReader.StartSubItem(source);
            // The same merge-then-assign pattern as for field 1, but the nested `Error` object is
            // read by the overload for the error type.
            var error = Read(__typed_Error, source);
            ProtoReader.EndSubItem(errorToken, source);
            if(error is object) value.Error = error;
            break;
          default:
            // Even an unrecognised field makes the wrapper exist, so a message holding only
            // unknown fields still decodes to a non-null result.
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)); ProtoReader.NoteObject(value, source); }
            // `SkipField` discards the unknown field's payload according to its wire type. This
            // keeps older readers able to parse messages that carry newer fields.
            source.SkipField();
            break;
        }
      }
      // An empty message (zero bytes, so the loop never runs) still returns an allocated wrapper
      // with null `Body` and `Error`. Callers therefore never receive null from this method.
      if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)); ProtoReader.NoteObject(value, source); }
      return value;
    }
    /// <summary>
    /// Writes a `DebugSyncEntitlementsForXboxCommand` result. Each non-null member becomes one
    /// length-delimited field, `Body` first and `Error` second.
    /// </summary>
    private static void Write(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand> value, ProtoWriter dest)
    {
      {
        var body = value.Body;
        // Null members are omitted entirely rather than written as empty messages. On read, an
        // absent field leaves the member at its default.
        if(body is object) {
          // `WireType.String` marks a length-delimited field. Per the protobuf encoding, field 1
          // with this wire type yields the tag byte `(1 << 3) | 2 = 0x0A`.
          ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
          // The token from `StartSubItem` lets `EndSubItem` go back and fill in the length prefix
          // once the nested `Write` has produced its bytes.
          var tok = ProtoWriter.StartSubItem(body, dest);
          Write(body, dest);
          ProtoWriter.EndSubItem(tok, dest);
        }
      }
      {
        // Written independently of `Body`, so a wrapper with both members set emits both fields.
        // The `Read` methods accept both and set each one.
        var error = value.Error;
        if(error is object) {
          // Field 2 with wire type `String` encodes as tag byte `(2 << 3) | 2 = 0x12`.
          ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
          var tok = ProtoWriter.StartSubItem(error, dest);
          Write(error, dest);
          ProtoWriter.EndSubItem(tok, dest);
        }
      }
    }
    /// <summary>
    /// Reads a `DebugSyncEntitlementsForXboxCommand` result with the same lazy-allocate,
    /// merge-into-existing and skip-unknown rules as the other `Read` overloads.
    /// </summary>
    private static Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand> Read(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand> value, ProtoReader source)
    {
      while (source.ReadFieldHeader() > 0)
      {
        switch (source.FieldNumber)
        {
          case 1:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)); ProtoReader.NoteObject(value, source); }
            var __typed_Body = value.Body;
            var token = ProtoReader.StartSubItem(source);
            var body = Read(__typed_Body, source);
            ProtoReader.EndSubItem(token, source);
            if(body is object) value.Body = body;
            break;
          case 2:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)); ProtoReader.NoteObject(value, source); }
            var __typed_Error = value.Error;
            var errorToken = ProtoReader.StartSubItem(source);
            // The local token name differs from field 1's only to avoid a clash within the shared
            // switch scope. Each token is still closed by its own `EndSubItem`.
            var error = Read(__typed_Error, source);
            ProtoReader.EndSubItem(errorToken, source);
            if(error is object) value.Error = error;
            break;
          default:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)); ProtoReader.NoteObject(value, source); }
            source.SkipField();
            break;
        }
      }
      // Guarantees a non-null return even when the sub-message was present but had zero length.
      if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)); ProtoReader.NoteObject(value, source); }
      return value;
    }
    /// <summary>
    /// Writes an `EpicEntitlement` result: the body as field 1 and the error as field 2, each only
    /// when non-null.
    /// </summary>
    private static void Write(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> value, ProtoWriter dest)
    {
      {
        var body = value.Body;
        if(body is object) {
          ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
          var tok = ProtoWriter.StartSubItem(body, dest);
          Write(body, dest);
          ProtoWriter.EndSubItem(tok, dest);
        }
      }
      {
        var error = value.Error;
        if(error is object) {
          ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
          var tok = ProtoWriter.StartSubItem(error, dest);
          Write(error, dest);
          ProtoWriter.EndSubItem(tok, dest);
        }
      }
    }
    /// <summary>
    /// Reads an `EpicEntitlement` result. Fields may arrive in any order, and duplicates merge into
    /// what was already read.
    /// </summary>
    private static Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> Read(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> value, ProtoReader source)
    {
      while (source.ReadFieldHeader() > 0)
      {
        switch (source.FieldNumber)
        {
          case 1:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)); ProtoReader.NoteObject(value, source); }
            var __typed_Body = value.Body;
            var token = ProtoReader.StartSubItem(source);
            var body = Read(__typed_Body, source);
            ProtoReader.EndSubItem(token, source);
            // The body assignment happens only after `EndSubItem`, so the reader has already
            // returned to the outer message's limits.
            if(body is object) value.Body = body;
            break;
          case 2:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)); ProtoReader.NoteObject(value, source); }
            var __typed_Error = value.Error;
            var errorToken = ProtoReader.StartSubItem(source);
            var error = Read(__typed_Error, source);
            ProtoReader.EndSubItem(errorToken, source);
            if(error is object) value.Error = error;
            break;
          default:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)); ProtoReader.NoteObject(value, source); }
            // Skipping unknown fields still requires the wrapper to exist first; see the
            // allocation on the line above.
            source.SkipField();
            break;
        }
      }
      if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)); ProtoReader.NoteObject(value, source); }
      return value;
    }
    /// <summary>
    /// Writes a `PlatformType` result. Its body is an enum value rather than a sub-message, so it
    /// is encoded inline as a varint.
    /// </summary>
    private static void Write(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType> value, ProtoWriter dest)
    {
      {
        // There is no null check here because an enum is a value type. Field 1 is therefore
        // written on every call, including for the enum's zero value.
        var __typed_Body = value.Body;
        // `WireType.Variant` is the protobuf varint encoding. For example, body value 3 becomes
        // the bytes `0x08 0x03`: tag `(1 << 3) | 0`, then the value.
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        // The enum is converted to its underlying integer value. Under protobuf varint rules a
        // negative `int32` takes ten bytes, while small non-negative values take one.
        ProtoWriter.WriteInt32((int)__typed_Body, dest);
      }
      {
        // The error is still written as a nested length-delimited message, exactly as in the
        // reference-type overloads.
        var error = value.Error;
        if(error is object) {
          ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
          var tok = ProtoWriter.StartSubItem(error, dest);
          Write(error, dest);
          ProtoWriter.EndSubItem(tok, dest);
        }
      }
    }
    /// <summary>
    /// Reads a `PlatformType` result. Field 1 is a raw integer, and field 2 is a nested error
    /// message handled like the other overloads.
    /// </summary>
    private static Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType> Read(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType> value, ProtoReader source)
    {
      while (source.ReadFieldHeader() > 0)
      {
        switch (source.FieldNumber)
        {
          case 1:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)); ProtoReader.NoteObject(value, source); }
            // Casting an arbitrary integer to a C# enum always succeeds, so a number with no named
            // member is kept as-is rather than rejected.
            var __typed_Body = (global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType)source.ReadInt32();
            // A repeated field 1 simply overwrites the earlier value, since an enum cannot be
            // merged the way sub-messages are.
            value.Body = __typed_Body;
            break;
          case 2:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)); ProtoReader.NoteObject(value, source); }
            var __typed_Error = value.Error;
            var token = ProtoReader.StartSubItem(source);
            // Only the error branch opens a sub-item here, because field 1's varint has no length
            // prefix to confine.
            var error = Read(__typed_Error, source);
            ProtoReader.EndSubItem(token, source);
            if(error is object) value.Error = error;
            break;
          default:
            // Unknown fields are discarded after the wrapper exists, which keeps a non-null result
            // for messages with extra data.
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)); ProtoReader.NoteObject(value, source); }
            source.SkipField();
            break;
        }
      }
      // With no fields at all, `Body` stays at the enum's zero value because the wrapper is
      // created without running a constructor.
      if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)); ProtoReader.NoteObject(value, source); }
      return value;
    }
    /// <summary>
    /// Writes a `SyncEntitlementsForEpicCommand` result: a non-null body goes to field 1, a
    /// non-null error to field 2.
    /// </summary>
    private static void Write(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand> value, ProtoWriter dest)
    {
      {
        var body = value.Body;
        if(body is object) {
          ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
          var tok = ProtoWriter.StartSubItem(body, dest);
          Write(body, dest);
          ProtoWriter.EndSubItem(tok, dest);
        }
      }
      {
        var error = value.Error;
        if(error is object) {
          ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
          var tok = ProtoWriter.StartSubItem(error, dest);
          Write(error, dest);
          ProtoWriter.EndSubItem(tok, dest);
        }
      }
    }
    /// <summary>
    /// Reads a `SyncEntitlementsForEpicCommand` result, merging a repeated body or error into the
    /// instance already held.
    /// </summary>
    private static Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand> Read(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand> value, ProtoReader source)
    {
      while (source.ReadFieldHeader() > 0)
      {
        switch (source.FieldNumber)
        {
          case 1:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)); ProtoReader.NoteObject(value, source); }
            var __typed_Body = value.Body;
            var token = ProtoReader.StartSubItem(source);
            var body = Read(__typed_Body, source);
            ProtoReader.EndSubItem(token, source);
            if(body is object) value.Body = body;
            break;
          case 2:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)); ProtoReader.NoteObject(value, source); }
            var __typed_Error = value.Error;
            var errorToken = ProtoReader.StartSubItem(source);
            var error = Read(__typed_Error, source);
            ProtoReader.EndSubItem(errorToken, source);
            if(error is object) value.Error = error;
            break;
          default:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)); ProtoReader.NoteObject(value, source); }
            source.SkipField();
            break;
        }
      }
      // A zero-length or field-free message yields an allocated wrapper whose `Body` and `Error`
      // are both null.
      if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)); ProtoReader.NoteObject(value, source); }
      return value;
    }
    /// <summary>
    /// Writes a `SyncEntitlementsForNintendoCommand` result. The body and error are each framed as
    /// their own length-prefixed sub-message.
    /// </summary>
    private static void Write(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand> value, ProtoWriter dest)
    {
      {
        var body = value.Body;
        if(body is object) {
          ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
          var tok = ProtoWriter.StartSubItem(body, dest);
          Write(body, dest);
          ProtoWriter.EndSubItem(tok, dest);
        }
      }
      {
        var error = value.Error;
        if(error is object) {
          ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
          var tok = ProtoWriter.StartSubItem(error, dest);
          Write(error, dest);
          ProtoWriter.EndSubItem(tok, dest);
        }
      }
    }
    /// <summary>
    /// Reads a `SyncEntitlementsForNintendoCommand` result. The caller's `value`, if any, is
    /// updated in place and returned.
    /// </summary>
    private static Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand> Read(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand> value, ProtoReader source)
    {
      while (source.ReadFieldHeader() > 0)
      {
        switch (source.FieldNumber)
        {
          case 1:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)); ProtoReader.NoteObject(value, source); }
            var __typed_Body = value.Body;
            var token = ProtoReader.StartSubItem(source);
            var body = Read(__typed_Body, source);
            ProtoReader.EndSubItem(token, source);
            // A nested read that returns null keeps the prior body, so partial or empty fields
            // cannot clear data already read.
            if(body is object) value.Body = body;
            break;
          case 2:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)); ProtoReader.NoteObject(value, source); }
            var __typed_Error = value.Error;
            var errorToken = ProtoReader.StartSubItem(source);
            var error = Read(__typed_Error, source);
            ProtoReader.EndSubItem(errorToken, source);
            if(error is object) value.Error = error;
            break;
          default:
            if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)); ProtoReader.NoteObject(value, source); }
            source.SkipField();
            break;
        }
      }
      // Ensures the method always returns an instance, even when the message was empty.
      if(value is null) { value = (Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)BclHelpers.GetUninitializedObject(typeof(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)); ProtoReader.NoteObject(value, source); }
      return value;
    }
    /// <summary>
    /// Writes a `SyncEntitlementsForXboxCommand` result with the same rules as the other
    /// reference-body overloads: null members are skipped, body before error.
    /// </summary>
    private static void Write(Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand> value, ProtoWriter dest)
    {
      {
        var body = value.Body;
        if(body is object) {
          ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
          var tok = ProtoWriter.StartSubItem(body, dest);
          Write(body, dest);
          ProtoWriter.EndSubItem(tok, dest);
        }
      }
      {
        // The error goes after the body, but readers process fields in arrival order, so this
        // order is not required for decoding.
        var error = value.Error;
        if(error is object) {
          ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
          var tok = ProtoWriter.StartSubItem(error, dest);
          Write(error, dest);
          ProtoWriter.EndSubItem(tok, dest);
        }
      }
    }
  }
#pragma warning restore CS0612, CS0618, CS1591, CS3021
