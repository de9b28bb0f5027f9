/*
 * Value holder for a pending powerup equip: which pickup, given as a joint target description, the
 * powerup state, and the time it was triggered. It gives value equality with an approximate time
 * comparison, network serialization in a fixed order, and change-tracking copies that report
 * whether anything differed.
 */
using System;
using FG.Common.Character.MotorSystem;
using SRF;
using UnityEngine.Networking;

namespace FG.Common.Character;
public class PowerupEquipTarget 
{
    /// <summary>
    /// Readonly reference; Init, Clear and Deserialize change its contents in place instead of
    /// replacing it, so holders of it see the updates.
    /// </summary>
    public readonly JointTargetDescription PickupIdentifier = new JointTargetDescription(MIVAREXNetID.Invalid, JointTargetObjectType.Undefined);
    public float TriggerTime;
    public PowerupState PowerupState = new PowerupState();

    public void Init(JointTargetDescription identifier, PowerupState powerupState, float triggerTime)
    {
        identifier.CopyChangesTo(PickupIdentifier);
        powerupState.CopyChangesTo(PowerupState);
        TriggerTime = triggerTime;
    }

    public bool Equals(PowerupEquipTarget other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        bool pickupIdEquals = PickupIdentifier.Equals(other.PickupIdentifier);
        bool powerUpsDataEquals = PowerupState.Equals(other.PowerupState);
        // Approximate comparison, so trigger times that differ only by float rounding still count
        // as equal.
        bool triggerTimeEquals = SRFFloatExtensions.Approx(TriggerTime, other.TriggerTime);

        return pickupIdEquals && powerUpsDataEquals && triggerTimeEquals;
    }

    public override bool Equals(object obj)
    {
        PowerupEquipTarget other = obj as PowerupEquipTarget;
        return Equals(other);
    }

    public override int GetHashCode()
    {
        // The hash uses only the pickup identifier; targets that Equals treats as equal have equal
        // identifiers, so they share a hash.
        return PickupIdentifier.GetHashCode();
    }

    public override string ToString()
    {
        return $"(PowerupEquipTarget) = [{PowerupState}], triggerTime = [{TriggerTime}], jtd = [{PickupIdentifier}]";
    }

    public bool IsValid()
    {
        return PickupIdentifier.IsValid() && PowerupState.IsValid();
    }

    public void Deserialize(NetworkReader reader)
    {
        // Reads in the same order Serialize writes: identifier, state, then time.
        PickupIdentifier.Deserialize(reader);
        PowerupState.Deserialize(reader);
        TriggerTime = reader.ReadSingle();
    }

    public void Serialize(NetworkWriter writer)
    {
        PickupIdentifier.Serialize(writer);
        PowerupState.Serialize(writer);
        writer.Write(TriggerTime);
    }

    public void Clear()
    {
        PickupIdentifier.Invalidate();
        PowerupState.Reset();
        TriggerTime = 0f;
    }

    public bool CopyChangesTo(PowerupEquipTarget copyTo)
    {
        // Every part is copied even after an earlier one changed, since |= on bools always
        // evaluates its right side; the result is true if any part differed.
        bool hasChanged = PickupIdentifier.CopyChangesTo(copyTo.PickupIdentifier);
        hasChanged |= PowerupState.CopyChangesTo(copyTo.PowerupState);
        if (!SRFFloatExtensions.Approx(TriggerTime, copyTo.TriggerTime))
        {
            copyTo.TriggerTime = TriggerTime;
            hasChanged = true;
        }

        return hasChanged;
    }
}
