/*
 * Serializes and deserializes store-purchase payloads with protobuf-net: item payment options,
 * no-payment options, their Message<T> envelopes and the pending PSN DLC purchases command. Each
 * Write emits only the fields that are set. Child objects are nested as length-delimited
 * sub-items, opened with StartSubItem and closed with EndSubItem. Each Read loops over field
 * headers until the reader reports none left, dispatches on the field number and skips unknown
 * numbers. Envelope methods carry the body in field 1 and hand it to the body's own Write or Read,
 * with the two option types routed through the PaymentOption overloads. Read methods create their
 * target lazily, without running constructors, and register it with the reader before filling it.
 */
using System;
using System.Linq.Expressions;
using ProtoBuf;
using ProtoBuf.Meta;

#pragma warning disable CS1591

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
  /// <summary>
  /// Writes the envelope with its body as the length-delimited field 1. A null Body writes nothing,
  /// so the envelope encodes as zero bytes and reads back with a null Body.
  /// </summary>
  private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine> _origInst_, ProtoWriter dest)
  {
    // Compares exact runtime types, so a subclass of the envelope fails here even though it is
    // assignable and goes to ThrowUnexpectedSubtype instead of having only its base members
    // written. A null _origInst_ throws NullReferenceException at GetType, so callers must pass an
    // instance.
    if(_origInst_.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>))
      ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>), _origInst_.GetType());
    FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine value; if(null != (value = _origInst_.Body))
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        // The token from StartSubItem must go back to EndSubItem after the body is written, which
        // closes the length-delimited block. Nested calls must close in the reverse order they
        // were opened.
        SubItemToken token_ = ProtoWriter.StartSubItem(value, dest);
        Write(value, dest);
        ProtoWriter.EndSubItem(token_, dest);
      }
    
  }

  /// <summary>
  /// Merges into _origInst_ when one is passed, or creates it the first time it is needed. It
  /// returns a non-null instance even when the message holds no fields.
  /// </summary>
  private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine> _origInst_, ProtoReader source)
  {
    int field;
    // ReadFieldHeader yields the next field number. A result of zero or less ends the loop at the
    // end of the current message or sub-item.
    while ((field = source.ReadFieldHeader()) > 0)
      if(field != 1)
      {
        // An unknown field still brings the instance into existence before it is skipped, so
        // payloads carrying extra field numbers stay readable.
        if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>)); ProtoReader.NoteObject(_origInst_, source); }
        source.SkipField();
      }
      else {
        // GetUninitializedObject skips the constructor, so field initializers do not run and
        // members start at their type defaults. NoteObject registers the new object with the
        // reader before its contents are read.
        if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>)); ProtoReader.NoteObject(_origInst_, source); }
        SubItemToken token_ = ProtoReader.StartSubItem(source);
        // Passing the current Body means a repeated field 1 merges into the body already read
        // instead of starting a new one.
        FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine value = Read(_origInst_.Body, source);
        ProtoReader.EndSubItem(token_, source);
        // A null result leaves any earlier Body in place.
        if(null != value) _origInst_.Body = value;
      }
      
    // Reached when the message held no fields at all. It guarantees a returned object, with Body
    // left null.
    if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>)); ProtoReader.NoteObject(_origInst_, source); }
    return _origInst_;
  }

  /// <summary>
  /// Writes fields 1 to 3 as strings when they are non-null, and each Lines entry as its own
  /// field-4 sub-item.
  /// </summary>
  private static void Write(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption _origInst_, ProtoWriter dest)
  {
    if(_origInst_.GetType() != typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption))
      ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption), _origInst_.GetType());
    string value;
    if(null != (value = _origInst_.StoreId))
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoWriter.WriteString(value, dest);
      }
    
    string value_;
    if(null != (value_ = _origInst_.StoreSectionId))
      {
        ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
        ProtoWriter.WriteString(value_, dest);
      }
    
    string value__;
    if(null != (value__ = _origInst_.StoreBundleId))
      {
        ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
        ProtoWriter.WriteString(value__, dest);
      }
    
    FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] value___;
    if(null != (value___ = _origInst_.Lines))
      {
        // Null entries are skipped. A Lines array of [a, null, b] is written as two field-4 items
        // and reads back as [a, b], with shifted indices. A null or empty array writes no field 4
        // at all.
        for (int i = 0; i < value___.Length; i++)
        {
          FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine _entry_ = value___[i];
          if(null != _entry_)
            {
              ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
              SubItemToken token_ = ProtoWriter.StartSubItem(_entry_, dest);
              Write(_entry_, dest);
              ProtoWriter.EndSubItem(token_, dest);
            }
        }
      }
    
  }

  /// <summary>
  /// Fields 1 to 3 are assigned only when the decoded string is non-null, so a value set earlier or
  /// already present on a passed-in instance survives.
  /// </summary>
  private static FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption Read(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption _origInst_, ProtoReader source)
  {
    int field;
    while ((field = source.ReadFieldHeader()) > 0)
      switch(field)
      {
        case 1:
          if(null == _origInst_) { _origInst_ = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)); ProtoReader.NoteObject(_origInst_, source); }
          string value; if(null!=(value = source.ReadString())) _origInst_.StoreId = value;
          break;
        case 2:
          if(null == _origInst_) { _origInst_ = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)); ProtoReader.NoteObject(_origInst_, source); }
          string value_; if(null!=(value_ = source.ReadString())) _origInst_.StoreSectionId = value_;
          break;
        case 3:
          if(null == _origInst_) { _origInst_ = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)); ProtoReader.NoteObject(_origInst_, source); }
          string value__; if(null!=(value__ = source.ReadString())) _origInst_.StoreBundleId = value__;
          break;
        case 4:
          if(null == _origInst_) { _origInst_ = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)); ProtoReader.NoteObject(_origInst_, source); }
          // list_ holds the Lines already on the instance, so items read here are appended after
          // them rather than replacing them.
          FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] list_ = _origInst_.Lines, value___;
          System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine> list = new System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>();
          // Captured so that TryReadFieldHeader consumes only further headers with this same
          // number, 4. Any other header ends the do-while and is left for the outer loop to read.
          int fieldNumber = source.FieldNumber;
          do
          {
            SubItemToken token_ = ProtoReader.StartSubItem(source);
            // Passing null makes each repeated element a fresh object, with no merging between
            // elements.
            FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine item = Read((FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)null, source);
            ProtoReader.EndSubItem(token_, source);
            list.Add(item);
          }
          while (source.TryReadFieldHeader(fieldNumber));
          // Builds a new array sized old length plus new count. For example, if Lines had 2
          // entries and the stream holds 3 consecutive field-4 items, oldSize is 2 and the new
          // array has 5 slots. The old entries land at 0–1 and the new ones at 2–4. A later,
          // non-consecutive field 4 re-enters this case and appends again.
          FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] arr = list_;
          int oldSize = arr == null ? 0 : arr.Length;
          // The field number is no longer needed here, so the variable is reused as the offset at
          // which the new items are copied.
          fieldNumber = oldSize;
          value___ = new FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[oldSize + list.Count];
          // Skips the copy when there were no earlier entries, which also covers list_ being null.
          if(fieldNumber != 0) list_.CopyTo(value___, 0);
          list.CopyTo(value___, fieldNumber);
          arr = value___;
          // arr is always the newly allocated array at this point, so Lines is replaced by the
          // merged copy and the old array is left untouched.
          if(null!=arr) _origInst_.Lines = arr;
          break;
        default:
          if(null == _origInst_) { _origInst_ = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)); ProtoReader.NoteObject(_origInst_, source); }
          source.SkipField();
          break;
      }
      
    
    // Empty input yields an instance whose strings and Lines are null.
    if(null == _origInst_) { _origInst_ = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)); ProtoReader.NoteObject(_origInst_, source); }
    return _origInst_;
  }

  private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption> _origInst_, ProtoWriter dest)
  {
    if(_origInst_.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>))
      ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>), _origInst_.GetType());
    FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption value; if(null != (value = _origInst_.Body))
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        SubItemToken token_ = ProtoWriter.StartSubItem(value, dest);
        // Body is written through the PaymentOption overload, not an ItemPaymentOption one, so
        // that overload decides how the subtype is laid out inside field 1.
        Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)value, dest);
        ProtoWriter.EndSubItem(token_, dest);
      }
    
  }

  /// <summary>
  /// Unwraps field 1 into an ItemPaymentOption body, skipping any other field number.
  /// </summary>
  private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption> _origInst_, ProtoReader source)
  {
    int field;
    while ((field = source.ReadFieldHeader()) > 0)
      if(field != 1)
      {
        if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>)); ProtoReader.NoteObject(_origInst_, source); }
        source.SkipField();
      }
      else {
        if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>)); ProtoReader.NoteObject(_origInst_, source); }
        SubItemToken token_ = ProtoReader.StartSubItem(source);
        // The body is read through the PaymentOption reader, with the current Body as the merge
        // target, and cast back to ItemPaymentOption. If that reader returns an object of another
        // type, the cast throws InvalidCastException.
        FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption value = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)Read((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)_origInst_.Body, source);
        ProtoReader.EndSubItem(token_, source);
        if(null != value) _origInst_.Body = value;
      }
      
    if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>)); ProtoReader.NoteObject(_origInst_, source); }
    return _origInst_;
  }

  /// <summary>
  /// Same three string fields, with the same numbers, as ItemPaymentOption fields 1 to 3, but
  /// without Lines.
  /// </summary>
  private static void Write(FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption _origInst_, ProtoWriter dest)
  {
    if(_origInst_.GetType() != typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption))
      ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption), _origInst_.GetType());
    string value;
    if(null != (value = _origInst_.StoreId))
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoWriter.WriteString(value, dest);
      }
    
    string value_;
    if(null != (value_ = _origInst_.StoreSectionId))
      {
        ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
        ProtoWriter.WriteString(value_, dest);
      }
    
    string value__;
    if(null != (value__ = _origInst_.StoreBundleId))
      {
        ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
        ProtoWriter.WriteString(value__, dest);
      }
    
  }

  /// <summary>
  /// Reads fields 1 to 3. Any other number, including 4, goes to the default branch and is skipped.
  /// </summary>
  private static FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption Read(FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption _origInst_, ProtoReader source)
  {
    int field;
    while ((field = source.ReadFieldHeader()) > 0)
      switch(field)
      {
        case 1:
          if(null == _origInst_) { _origInst_ = (FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)); ProtoReader.NoteObject(_origInst_, source); }
          // A null decoded string leaves the existing StoreId as it is. The same rule holds for
          // fields 2 and 3.
          string value; if(null!=(value = source.ReadString())) _origInst_.StoreId = value;
          break;
        case 2:
          if(null == _origInst_) { _origInst_ = (FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)); ProtoReader.NoteObject(_origInst_, source); }
          string value_; if(null!=(value_ = source.ReadString())) _origInst_.StoreSectionId = value_;
          break;
        case 3:
          if(null == _origInst_) { _origInst_ = (FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)); ProtoReader.NoteObject(_origInst_, source); }
          string value__; if(null!=(value__ = source.ReadString())) _origInst_.StoreBundleId = value__;
          break;
        default:
          if(null == _origInst_) { _origInst_ = (FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)); ProtoReader.NoteObject(_origInst_, source); }
          source.SkipField();
          break;
      }
      
    if(null == _origInst_) { _origInst_ = (FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)); ProtoReader.NoteObject(_origInst_, source); }
    return _origInst_;
  }

  private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption> _origInst_, ProtoWriter dest)
  {
    if(_origInst_.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>))
      ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>), _origInst_.GetType());
    FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption value; if(null != (value = _origInst_.Body))
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        SubItemToken token_ = ProtoWriter.StartSubItem(value, dest);
        // Like the ItemPaymentOption envelope, the body is passed with its static type widened to
        // PaymentOption before being written.
        Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)value, dest);
        ProtoWriter.EndSubItem(token_, dest);
      }
    
  }

  private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption> _origInst_, ProtoReader source)
  {
    int field;
    while ((field = source.ReadFieldHeader()) > 0)
      if(field != 1)
      {
        if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>)); ProtoReader.NoteObject(_origInst_, source); }
        source.SkipField();
      }
      else {
        if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>)); ProtoReader.NoteObject(_origInst_, source); }
        SubItemToken token_ = ProtoReader.StartSubItem(source);
        // Read goes through the PaymentOption reader, and the result is cast back to
        // NoPaymentOption. An object of any other type there throws InvalidCastException.
        FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption value = (FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)Read((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)_origInst_.Body, source);
        ProtoReader.EndSubItem(token_, source);
        // Assigns only a non-null body, keeping an earlier one otherwise.
        if(null != value) _origInst_.Body = value;
      }
      
    if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>)); ProtoReader.NoteObject(_origInst_, source); }
    return _origInst_;
  }

  /// <summary>
  /// Envelope for the PaymentOption base type. Body is passed to the same PaymentOption writer that
  /// the two subtype envelopes call.
  /// </summary>
  private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption> _origInst_, ProtoWriter dest)
  {
    if(_origInst_.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>))
      ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>), _origInst_.GetType());
    FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption value; if(null != (value = _origInst_.Body))
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        SubItemToken token_ = ProtoWriter.StartSubItem(value, dest);
        // Write is called with Body's static type, PaymentOption, whatever runtime type it holds.
        Write(value, dest);
        ProtoWriter.EndSubItem(token_, dest);
      }
    
  }

  /// <summary>
  /// Mirrors the other envelope readers: field 1 is the body and every other number is skipped.
  /// </summary>
  private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption> _origInst_, ProtoReader source)
  {
    int field;
    while ((field = source.ReadFieldHeader()) > 0)
      if(field != 1)
      {
        if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)); ProtoReader.NoteObject(_origInst_, source); }
        source.SkipField();
      }
      else {
        if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)); ProtoReader.NoteObject(_origInst_, source); }
        SubItemToken token_ = ProtoReader.StartSubItem(source);
        // The existing Body is passed as the merge target, and its result needs no cast because
        // the static types already match.
        FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption value = Read(_origInst_.Body, source);
        ProtoReader.EndSubItem(token_, source);
        if(null != value) _origInst_.Body = value;
      }
      
    if(null == _origInst_) { _origInst_ = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)); ProtoReader.NoteObject(_origInst_, source); }
    return _origInst_;
  }

  /// <summary>
  /// Writes the command's AuthCode to field 1 and ProductId to field 4 when they are non-null, and
  /// ServiceLabel and PsnEnvironment to fields 2 and 3 every time.
  /// </summary>
  private static void Write(FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand _origInst_, ProtoWriter dest)
  {
    if(_origInst_.GetType() != typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand))
      ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand), _origInst_.GetType());
    string value;
    if(null != (value = _origInst_.AuthCode))
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoWriter.WriteString(value, dest);
      }
    
    // There is no default-value check, so fields 2 and 3 are emitted even when they are zero. A
    // zero varint costs one byte after its header.
    ulong value_ = _origInst_.ServiceLabel;
    ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
    ProtoWriter.WriteUInt64(value_, dest);
    // Written with WriteInt32 as a varint. Under standard protobuf int32 encoding, a negative
    // PsnEnvironment is sign-extended and takes ten bytes.
    int value__ = _origInst_.PsnEnvironment;
    ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
    ProtoWriter.WriteInt32(value__, dest);
    // Only null is skipped. An empty ProductId still writes the field-4 header followed by a zero
    // length.
    string value___;
    if(null != (value___ = _origInst_.ProductId))
      {
        ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
        ProtoWriter.WriteString(value___, dest);
      }
    
  }
}
