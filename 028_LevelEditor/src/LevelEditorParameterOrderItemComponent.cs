/*
 * Asset that names one placeable parameter kind through an enum and turns it into menu entries for
 * a given placeable object. CreateParameterEntries maps the enum to a handler component type with
 * GetHandlerType and checks that the type derives from LevelEditorPlaceableParameterHandler. It
 * then collects either the first such component or all of them, depending on _supportsMultiple,
 * and joins each handler's own entries into one array. It returns null when the type cannot be
 * mapped, is not a handler, or is missing from the object. ParameterName gives the enum member's
 * name and IsLegacy is false for this kind of item.
 */
using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

[CreateAssetMenu(fileName = "ComponentOrderItem", menuName = "Albenia/Scriptable Objects/Parameter Order Item - Component")]
public class LevelEditorParameterOrderItemComponent : LevelEditorParameterOrderItem
{
    /// <summary>
    /// Unity serializes _parameterType by the member's integer value, so inserting or reordering
    /// members changes which parameter existing assets point to; new members belong at the end and
    /// need a case in GetHandlerType.
    /// </summary>
    private enum OrderComponentTypes
    { 
        Power, Weight, CardinalDirection, TiltParameter, Scale, RotationDirection, RotationSpeed, StartDelay, Style, PrefabVariant, SwapChildren,
        ColourSwap, MeshSwap, BiDirection, Cooldown, FloorScale, Triggerable, RandomDirection, AmmoType, SequenceTime, Distance, Range, PlatformMovement,
        CircularBumperDirection, CircularBumperAmount, Accuracy, PremadeWalls, BigYeetusOccuranceChance, Respawn, Breakable, RespawnDelay, DrawbridgeTimes, CompoundPattern,
        CarryType, CarryQuantity, DisableGroundObject, StartActive, PowerupType, PowerupSpawnQuantity, PowerupUses, PowerupDuration
    }

    [SerializeField]
    private OrderComponentTypes _parameterType;

    /// <summary>
    /// True by default, meaning every matching component on the object contributes entries; false
    /// limits it to the first one.
    /// </summary>
    [SerializeField]
    private bool _supportsMultiple = true;
    public bool SupportsMultiple => _supportsMultiple;

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        Type handlerType = GetHandlerType();

        if (handlerType == null)
        {
            GDbg.DebugLogError("Cannot setup type " + _parameterType.ToString() + " for LevelEditorParameterOrderItemComponent " + this);
            // Null tells the caller this item produced no entries.
            return null;
        }

        // The flag is inverted here: single-component mode uses GetComponent, which gives only the
        // first match.
        bool multipleComponentOverride = !_supportsMultiple;
        // The type check guards the cast to LevelEditorPlaceableParameterHandler in the loop
        // below; IsSubclassOf is false for the base class itself, so only derived types pass.
        if (!handlerType.IsSubclassOf(typeof(LevelEditorPlaceableParameterHandler)))
        {
            GDbg.DebugLogError("Could not Setup Parameter for handler of type " + handlerType);
            return null;
        }
        
        Component[] parameterHandlers;

        if (multipleComponentOverride)
        {
            Component component = obj.GetComponent(handlerType);
            // An object without the component yields null, the same result as the empty check
            // below.
            if (Albenia.Framework.Helpers.IsNull(component))
            {
                return null;
            }

            parameterHandlers = new[] { component };
        }
        else
        {
            parameterHandlers = obj.GetComponents(handlerType);
        }

        // GetComponents gives an empty array when nothing matches, so both modes end here with
        // null.
        if (parameterHandlers == null || parameterHandlers.Length == 0)
        {
            return null;
        }

        List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry> nodeEntries = new List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry>();
        // The foreach casts each Component to the handler type; the subclass check above is what
        // lets that cast succeed.
        foreach (LevelEditorPlaceableParameterHandler handler in parameterHandlers)
        {
            LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] handlerNodeEntries = handler.CreateParameterEntries(obj);
            // Handlers that return null or no entries add nothing; if all of them do, the result
            // is an empty array rather than null.
            if (Albenia.Framework.Helpers.IsNotNull(handlerNodeEntries) && handlerNodeEntries.Length > 0)
            {
                nodeEntries.AddRange(handlerNodeEntries);
            }
        }

        return nodeEntries.ToArray();
    }

    /// <summary>
    /// Maps each enum member to its handler component type; a member with no case falls to the
    /// default branch, which logs and returns null, and CreateParameterEntries then logs again and
    /// returns null.
    /// </summary>
    public Type GetHandlerType()
    {
        switch(_parameterType)
        {
            // Several types differ from their member names, e.g. PlatformMovement maps to
            // LevelEditorMovablePlatformParameter and CircularBumperDirection to
            // LevelEditorCircularBumperRotationParameter, so the enum name alone does not give the
            // class.
            case OrderComponentTypes.Power:                         return typeof(LevelEditorPowerParameter);
            case OrderComponentTypes.Weight:                        return typeof(LevelEditorWeightParameter);
            case OrderComponentTypes.CardinalDirection:             return typeof(LevelEditorCardinalDirectionParameter);
            case OrderComponentTypes.TiltParameter:                 return typeof(LevelEditorTiltParameter);
            case OrderComponentTypes.Scale:                         return typeof(LevelEditorScaleParameter);
            case OrderComponentTypes.RotationDirection:             return typeof(LevelEditorRotationDirectionParameter);
            case OrderComponentTypes.RotationSpeed:                 return typeof(LevelEditorRotationSpeedParameter);
            case OrderComponentTypes.StartDelay:                    return typeof(LevelEditorStartDelayParameter);
            case OrderComponentTypes.Style:                         return typeof(LevelEditorStyleParameter);
            case OrderComponentTypes.PrefabVariant:                 return typeof(LevelEditorPrefabVariantParameter);
            case OrderComponentTypes.SwapChildren:                  return typeof(LevelEditorSwapChildrenParameter);
            case OrderComponentTypes.ColourSwap:                    return typeof(LevelEditorColourSwapParameter);
            case OrderComponentTypes.MeshSwap:                      return typeof(LevelEditorMeshSwapParameter);
            case OrderComponentTypes.BiDirection:                   return typeof(LevelEditorBiDirectionParameter);
            case OrderComponentTypes.Cooldown:                      return typeof(LevelEditorCooldownParameter);
            case OrderComponentTypes.FloorScale:                    return typeof(LevelEditorFloorScaleParameter);
            case OrderComponentTypes.Triggerable:                   return typeof(LevelEditorTriggerableParameter);
            case OrderComponentTypes.RandomDirection:               return typeof(LevelEditorRandomDirectionParameter);
            case OrderComponentTypes.AmmoType:                      return typeof(LevelEditorAmmoTypeParameter);
            case OrderComponentTypes.SequenceTime:                  return typeof(LevelEditorSequenceTimeParameter);
            case OrderComponentTypes.Distance:                      return typeof(LevelEditorDistanceParameter);
            case OrderComponentTypes.Range:                         return typeof(LevelEditorRangeParameter);
            case OrderComponentTypes.PlatformMovement:              return typeof(LevelEditorMovablePlatformParameter);
            case OrderComponentTypes.CircularBumperDirection:       return typeof(LevelEditorCircularBumperRotationParameter);
            case OrderComponentTypes.CircularBumperAmount:          return typeof(LevelEditorCircularBumperAmountParameter);
            case OrderComponentTypes.Accuracy:                      return typeof(LevelEditorAccuracyParameter);
            case OrderComponentTypes.PremadeWalls:                  return typeof(LevelEditorPremadeWallsParameter);
            case OrderComponentTypes.BigYeetusOccuranceChance:      return typeof(LevelEditorBigYeetusOccurrenceParameter);
            case OrderComponentTypes.Respawn:                       return typeof(LevelEditorRespawnParameter);
            case OrderComponentTypes.RespawnDelay:                  return typeof(LevelEditorRespawnDelayParameter);
            case OrderComponentTypes.Breakable:                     return typeof(LevelEditorBreakableParameter);
            case OrderComponentTypes.CompoundPattern:               return typeof(LevelEditorCompoundPatternParameters);
            case OrderComponentTypes.CarryType:                     return typeof(LevelEditorCarryTypeParameter);
            case OrderComponentTypes.CarryQuantity:                 return typeof(LevelEditorCarryQuantityParameter);
            case OrderComponentTypes.DisableGroundObject:           return typeof(LevelEditorDisableGroundObjectParameter);
            case OrderComponentTypes.StartActive:                   return typeof(LevelEditorStartActiveParameter);
            case OrderComponentTypes.PowerupType:                   return typeof(LevelEditorPowerupTypeParameter); 
            case OrderComponentTypes.PowerupSpawnQuantity:          return typeof(LevelEditorPowerupSpawnQuantityParameter); 
            case OrderComponentTypes.PowerupUses:                   return typeof(LevelEditorPowerupUsesParameter);
            case OrderComponentTypes.PowerupDuration:               return typeof(LevelEditorPowerupDurationParameter);
            default:
                GDbg.DebugLogError("No type for " + _parameterType.ToString() + " please add corresponding component in GetHandlerType");
                return null;
        }
    }

    public override string ParameterName()
    {
        // Gives the enum member's name, e.g. "FloorScale", so renaming a member changes this
        // string.
        return _parameterType.ToString();
    }

    public override bool IsLegacy()
    {
        return false;
    }
}
