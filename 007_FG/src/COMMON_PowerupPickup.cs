using System.Collections.Generic;
using FG.Common;
using FG.Common.Character;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// A power-up pickup spot and what it hands out: the pool of power-ups (one at random, or in order), how many it
/// spawns in a round, the cooldown between spawns (fixed, or rolled between a minimum and a maximum), the uses each
/// power-up gives and the duration it runs for. The level editor sets these through its parameter responder.
/// </summary>
public class COMMON_PowerupPickup : MonoBehaviour
{
	[SerializeField] private List<PowerupSO> _powerupPool = new List<PowerupSO>();
	[SerializeField] private bool _isRandomPowerup;
	[SerializeField] private float _cooldownBetweenPowerups;
	[SerializeField] private bool _useRandomCooldown;
	[SerializeField] private float _minCooldown;
	[SerializeField] private float _maxCooldown;
	[SerializeField] private int _maxPowerupsToSpawn;
	[SerializeField] private int _powerupStack;
	[SerializeField] private float _powerupDuration;

	private int _powerupsSpawned;
	private float _cooldownRemaining;

	public JointTargetDescription PowerupPickupIdentifier { get; private set; }

	/// <summary>
	/// Back to the start of a round: nothing spawned yet, and the cooldown rolled afresh.
	/// </summary>
	public void ResetPowerupPickup()
	{
		_powerupsSpawned = 0;
		_cooldownRemaining = _useRandomCooldown ? Random.Range(_minCooldown, _maxCooldown) : _cooldownBetweenPowerups;
	}

	public void UpdateCooldownBetweenPowerups(float cooldown)
	{
		_useRandomCooldown = false;
		_cooldownBetweenPowerups = cooldown;
	}

	public void UpdateRandomCooldownBetweenPowerups(float minCooldown, float maxCooldown)
	{
		_useRandomCooldown = true;
		_minCooldown = minCooldown;
		_maxCooldown = maxCooldown;
	}

	public void UpdatePowerupPool(List<PowerupSO> powerupSOs, bool isRandomPowerup)
	{
		_powerupPool = powerupSOs;
		_isRandomPowerup = isRandomPowerup;
	}

	public void UpdateMaxPowerupsToSpawn(int spawnQuantity)
	{
		_maxPowerupsToSpawn = spawnQuantity;
	}

	public void UpdatePowerupStack(int uses)
	{
		_powerupStack = uses;
	}

	public void UpdatePowerupDurationParam(float duration)
	{
		_powerupDuration = duration;
	}

	/// <summary>
	/// A GeometryHashID in the children marks the pickup as static; otherwise the NetID of its MIVAREXNetObject is used.
	/// </summary>
	public void CacheNetIdentifier()
	{
		GeometryHashID geometryHashID = GetComponentInChildren<GeometryHashID>();
		if (geometryHashID != null)
		{
			PowerupPickupIdentifier = new JointTargetDescription(new MIVAREXNetID(geometryHashID.HashID), JointTargetObjectType.Static);
			return;
		}

		if (TryGetComponent(out MIVAREXNetObject netObj))
		{
			PowerupPickupIdentifier = new JointTargetDescription(netObj.NetID, JointTargetObjectType.Dynamic);
		}
		else
		{
			PowerupPickupIdentifier = null;
			GDbg.DebugLogError("[COMMON_PowerupPickup] There is no netId on this object and it will not work!");
		}
	}
}
