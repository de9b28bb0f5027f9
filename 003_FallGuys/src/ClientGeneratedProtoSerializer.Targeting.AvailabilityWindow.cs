/*
 * Serializes and deserializes an availability window DTO holding two optional timestamps, using
 * protobuf-net's low-level writer and reader. Write emits field 1 for StartsAt and field 2 for
 * EndsAt only when each has a value, and Read maps those same field numbers back onto the
 * properties. Read builds the instance lazily without running a constructor and registers it with
 * the reader, so even an empty message yields a non-null object.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Common.Targeting.Protocol;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    private static void Write(FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto value, ProtoBuf.ProtoWriter writer)
    {
        // Only the exact type is accepted: a subclass instance makes ThrowUnexpectedSubtype throw
        // instead of being written as the base type.
        if (value.GetType() != typeof(FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto), value.GetType());
        }
        System.Nullable<System.DateTime> nullable = value.StartsAt;
        // A null timestamp writes nothing, so on reading the property keeps whatever value the
        // instance already has.
        if (nullable != null)
        {
            System.DateTime dateTime = ((System.DateTime)nullable);
            // WireType.String marks the field as length-delimited, which is how
            // BclHelpers.WriteDateTime encodes the DateTime.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            BclHelpers.WriteDateTime(dateTime, writer);
        }
        nullable = value.EndsAt;
        if (nullable != null)
        {
            System.DateTime dateTime = ((System.DateTime)nullable);
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            BclHelpers.WriteDateTime(dateTime, writer);
        }
    }
    private static FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto Read(FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto value, ProtoBuf.ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the message, which ends the loop.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto obj = (FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto));
                        // NoteObject registers the new instance with the reader before any of its
                        // fields are filled.
                        ProtoReader.NoteObject(obj, reader);
                        value = obj;
                    }
                    // If field 1 appears twice, the later value overwrites the earlier one.
                    value.StartsAt = BclHelpers.ReadDateTime(reader);
                    break;
                case 2:
                    if (value == null)
                    {
                        FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto obj = (FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto));
                        ProtoReader.NoteObject(obj, reader);
                        value = obj;
                    }
                    value.EndsAt = BclHelpers.ReadDateTime(reader);
                    break;
                // Unknown field numbers are skipped rather than rejected, but they still cause the
                // instance to be created.
                default:
                    if (value == null)
                    {
                        FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto obj = (FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto));
                        ProtoReader.NoteObject(obj, reader);
                        value = obj;
                    }
                    reader.SkipField();
                    break;
            }
        }
        // A message with no fields reaches this point with value still null when the caller passed
        // null, so an empty object is returned.
        if (value == null)
        {
            FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto obj = (FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto)BclHelpers.GetUninitializedObject(typeof(FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto));
            ProtoReader.NoteObject(obj, reader);
            value = obj;
        }
        return value;
    }
}
