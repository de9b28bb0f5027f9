/*
 * Per-character holder of one powerup: its asset, remaining stacks, infinite-stack flag and
 * duration, plus a particle pool looked up from the asset's VFX. The checks and Use defer to the
 * asset; a successful use spends a stack and clears the holder when the last one is gone.
 * CopyToPowerupData writes only the network-facing fields into a PowerupState and reports whether
 * they changed.
 */
using UnityEngine;
using UnityEngine.Networking;
using MIVAREX.Utility;

namespace FG.Common.Character;
public class PowerupInstance 
{
    private ParticleSystemPool _vfxPool = null;

    private PowerupSO _powerup;
    private byte _stackCount;
    private bool _hasInfiniteStacks;
    private float _duration;


    public void Init(PowerupSO powerup, byte newStackCount, float duration, bool hasInfiniteStacks = false)
    {
        _powerup = powerup;
        _stackCount = newStackCount;
        _hasInfiniteStacks = hasInfiniteStacks;
        _duration = duration;

        // The pool is only set when the new asset has VFX, and Reset does not clear _vfxPool.
        if (powerup != null && powerup.VFX != null)
        {
            _vfxPool = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(powerup.VFX);
        }
    }

    public void Reset()
    {
        _powerup = null;
        _stackCount = 0;
        _hasInfiniteStacks = false;
        _duration = 0f;
    }

    public T GetPowerupAsType<T>() where T : PowerupSO
    {
        return _powerup as T;
    }
    
    public PowerupSO GetPowerup()
    {
        return _powerup;
    }

    /// <summary>
    /// The stored count is a byte, so it ranges from 0 to 255 and is returned widened to ushort.
    /// </summary>
    public ushort GetStackCount()
    {
        return _stackCount;
    }

    public bool HasInfiniteStacks()
    {
        return _hasInfiniteStacks;
    }

    public float GetDuration()
    {
        return _duration;
    }

    public bool IsSet()
    {
        // Set means an asset is present and either infinite or holding at least one stack; e.g. an
        // asset with 0 stacks and no infinite flag counts as unset.
        return _powerup != null && (_hasInfiniteStacks || (_stackCount > 0));
    }

    public bool IsValid(FallGuysCharacterController fgcc)
    {
        return IsSet() && _powerup.IsValid(fgcc);
    }

    public bool CanUse(FallGuysCharacterController fgcc, float simulationTime)
    {
        return IsSet() && _powerup.CanUse(fgcc, simulationTime);
    }

    // returns true if the powerup was used
    public bool Use(FallGuysCharacterController fgcc, float simulationTime, MotorFunctionPowerup.OnPowerupChangedFunction onPowerupUsed = null )
    {
        if (_powerup == null)
        {
            return false;
        }
        var success = _powerup.Use(fgcc, simulationTime, this);

        if (success)
        {
            // The callback runs before the stack is spent, so it sees the count from before this
            // use.
            onPowerupUsed?.Invoke(this, _powerup);

            if (!_hasInfiniteStacks)
            {
                // e.g. with 1 stack, a successful use drops it to 0 and Reset clears the asset;
                // infinite stacks never decrease.
                _stackCount--;
                if (_stackCount <= 0)
                {
                    Reset();
                }
            }
        }

        return success;
    }

    public ParticleSystemPool GetVFX()
    {
        return _vfxPool;
    }
    
    /// <summary>
    /// The purpose of this method is just to be able to send the minimal powerup data and nothing more so as the game grows it's clear what is being sent across the network
    /// </summary>
    /// <param name="state">The state to update</param>
    public bool CopyToPowerupData(PowerupState state)
    {
        if (_powerup == null)
        {
            // Without an asset the state is written back to the invalid ID with empty fields, and
            // a change is reported only if it held a powerup before.
            if(state.id != PowerupSO.InvalidId)
            {
                state.id = PowerupSO.InvalidId;
                state.stackCount = 0;
                state.hasInfiniteStacks = false;
                state.duration = 0;
                return true;
            }
            return false;
        }

        // Duration compares approximately, so a difference of float rounding alone leaves the
        // state as it is and returns false.
        if (state.id != _powerup.ID || state.stackCount != _stackCount
                                    || state.hasInfiniteStacks != _hasInfiniteStacks
                                    || !Mathf.Approximately(state.duration, _duration))
        {
            state.id = _powerup.ID;
            state.stackCount = _stackCount;
            state.hasInfiniteStacks = _hasInfiniteStacks;
            state.duration = _duration;
            return true;
        }

        return false;
    }

    public void CopyTo(PowerupInstance copyTo)
    {
        // Shares the same asset reference and copies the scalar fields; the VFX pool is not
        // copied.
        copyTo._powerup = _powerup;
        copyTo._stackCount = _stackCount;
        copyTo._hasInfiniteStacks = _hasInfiniteStacks;
        copyTo._duration = _duration;
    }

    public bool Equals(PowerupInstance other)
    {
        PowerupSO otherPowerup = other.GetPowerup();
        //if both don't have a powerup or don't have stacks left they are equal
        if (!other.IsSet() && !IsSet())
        {
            return true;
        }

        if (!other.IsSet() || !IsSet())
        {
            return false;
        }

        return (otherPowerup.ID == _powerup.ID && other.GetStackCount() == GetStackCount()
                && other._hasInfiniteStacks == _hasInfiniteStacks && Mathf.Approximately(other._duration, _duration)
            );
    } 
    
    public bool IsSameType(PowerupSO powerup)
    {
        return IsSameType(powerup.ID);
    }

    public bool IsSameType(uint powerupID)
    {
        // An unset instance matches only the invalid ID, so IsSameType(PowerupSO.InvalidId) asks
        // whether the slot is empty.
        return IsSet() ? _powerup.ID == powerupID : powerupID == PowerupSO.InvalidId;
    }
}
