using System.Collections;
using FG.Common;
using FG.Common.Character;
using FG.Common.Fraggle;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// Class COMMON_SpeedArch. This class is used as both a regular and extended (x2) speed arch. Extended distance checks differ from the regular ones ONLY by the extra 3m offset added.
/// </summary>
public class COMMON_SpeedArch : FGBehaviour, IActivateable
{
	/// <summary>
	/// Radius slack in metres added to the lag allowance in CanPlayerActivate; the extended value
	/// replaces this one when _extendDistanceCheck is set.
	/// </summary>
	const float SpeedArchMaxDistanceToCharacterOffset = 3f;
	const float ExtendedSpeedArchMaxDistanceToCharacterOffset = 6f;

	#region Private Fields

	[UnityEngine.SerializeField] private ColliderEvents _colliderEvents;

	[SerializeField]
	float _boostTriggerVFXDuration = 2.0f;

	[Tooltip("If the arch is in the air, please tick this as true to avoid failed distance check")]
	[SerializeField]
	private bool _extendDistanceCheck = false;
	[UnityEngine.SerializeField] private SpeedBoostSO _movementModifier;
	[SerializeField]
	private ParticleSystem _boostTriggerPS;

	[System.Serializable]
	public struct ObjectImpulseMassThreshold
	{
		public float massThreshold;
		public float impulseForce;
	}

	[Header("Enter values in ascending values for mass")]
	[SerializeField]
	ObjectImpulseMassThreshold[] _objectImpulseMassThresholds;

	[SerializeField] float _airbornImpulseForce = 100f;
	[SerializeField]
	float _slidingImpulseForce = 500f;	

	[SerializeField]
	float _objectMaxSpeed = 50f;
	//if mass turns out to be larger (ie user had input threshold masses are invalid value) than the thresholds we have then this'll be used
	float _defaultObjectImpulseSpeed = 300f; 

	private bool _isMovingSpeedArch = false;

	#endregion

	#region Properties

	private WaitForSeconds _boostTriggerDurationWFS;
	public JointTargetDescription Identifier { get; private set; }
	private SpeedBoostData SpeedBoostData { get; set; }
	#endregion

	#region MonoBehaviour functions

	private void Awake()
	{
		_colliderEvents.OnTriggerEnterAction += OnTriggerEnter;

		if (_boostTriggerPS != null)
		{
			_boostTriggerPS.Stop();
			//Cache the wait for seconds for the VFX
			_boostTriggerDurationWFS = CoroutineUtils.WaitForSeconds.Get(_boostTriggerVFXDuration);
		}

		CreateSpeedBoostDataInstance();
		CacheNetIdentifier();

		// Uses the implicit bool conversion of UnityEngine.Object, so this is true exactly when a
		// Rigidbody sits on the same GameObject.
		_isMovingSpeedArch = GetComponent<Rigidbody>();
	}

	private void OnDestroy()
	{
		SpeedBoostData = null;
	}

	public void OnTriggerEnter(Collider other)
	{
		// No boosts or pushes are applied while the level is being edited.
		if (Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInBuildMode)
		{
			return;
		}

		if (GameState.IsForceReceptivePlayerCollider(other, out FallGuysCharacterController fgcc))
		{
			// Only the owning client applies the boost and impulses to its own character; other
			// clients only play positional audio for it.
			if (fgcc.IsControlledLocally)
			{
				// Apply the speed boost
				fgcc.SpeedBoostManager.AddSpeedBoost(SpeedBoostData, Identifier, GameState.SimulationTime);

				// Play the Boost Trigger VFX
				PlayBoostTriggerVFX(fgcc);

				//add additional instant velocity
				fgcc.ApplyInstantVelocityBoost(SpeedBoostData.InstantVelocityBoost);

				//if in the air or sliding then apply additional relative velocity force
				if (fgcc.IsTouchingGround == false || fgcc.IsSliding)
				{
					ApplyImpulseForceForPlayer(fgcc);
				}
			}
			else
			{
				//play remote 3d audio
				AudioManager.PlayOneShot(AudioManager.EventMasterData.SpeedArchesEnter3D, fgcc.CachedTransform.position);
			}
		}
		else if (other.isTrigger == false && other.IsCarryObjectCollider(out Rigidbody rb))
		{
			CarryObject co = other.GetComponentInParent<CarryObject>();
			// Objects held by a player are left alone so the arch cannot push them out of the
			// carrier's grip.
			if (co == null || co.IsBeingCarried)
			{
				return;
			}

			ApplyImpulseForceForObject(other);
		}
	}

	private void ApplyImpulseForceForPlayer(FallGuysCharacterController fgcc)
	{
		// Sliding takes priority over airborne, so a sliding player gets the sliding force even
		// when off the ground.
		float forceValue = fgcc.IsSliding ? _slidingImpulseForce : _airbornImpulseForce;
		//if diving use the direction she's facing, a blend of character speed and character facing direction
		Vector3 direction = fgcc.IsDiving ? fgcc.DiveRelativeForwardDirection : fgcc.RigidBody.velocity.normalized;
		Vector3 impulse = forceValue * direction;
		fgcc.RigidBody.AddForceMT(impulse, ForceMode.Impulse);

		// Clamp the velocity so the character doesn't go too fast
		fgcc.RigidBody.velocity = Vector3.ClampMagnitude(fgcc.RigidBody.velocity, fgcc.Data.maxGravityVelocity);
	}
	
	private void ApplyImpulseForceForObject(Collider otherCollider)
	{
		Rigidbody rb = otherCollider.attachedRigidbody;
		//when for example a object is falling on the side of it (e.g. Pillow Drop board being dropped with Pillows on top as mass is so large) which receives a lateral impulse force from the speed arch on the edge of it we need to check the dot product for the object's direction with the impulse direction (horizontally given the direction of the speed arch)
		Vector3 objectHorizontalDir = rb.velocity.normalized;
		Vector3 speedArchHorizontalDir = transform.forward;
		//get dot product between both and then sign for normalising (-1 or 1) range
		float dot = Vector3.Dot(speedArchHorizontalDir, objectHorizontalDir);
		// Flips the push to match the side the object is travelling toward, so an object moving
		// backwards through the arch is pushed backwards rather than reversed.
		Vector3 correctedSpeedArchHorizomtalDir = Mathf.Sign(dot) * speedArchHorizontalDir;

		//apply relevant impulse force
		Vector3 forceToApply = GetImpulseForceForMass(rb.mass) * correctedSpeedArchHorizomtalDir;
		rb.AddForceMT(forceToApply, ForceMode.Impulse);

		//clamp max speed
		Vector3 velocity = rb.velocity;
		// Caps speed after the impulse, so heavy stacks or repeated triggers cannot launch an
		// object past _objectMaxSpeed.
		rb.velocity = Vector3.ClampMagnitude(velocity, _objectMaxSpeed);
		
	}

	
	/// <summary>
	/// Determine what impulse force value to use given mass passed in
	/// </summary>
	/// <param name="mass">Mass of a RigidBody</param>
	/// <returns>Impulse Force</returns>
	float GetImpulseForceForMass(float mass)
	{
		// This check runs before indexing, so an empty array never reaches length - 1 below.
		if (_objectImpulseMassThresholds.Length == 0) //this won't be the case but just in case
		{
			GDbg.DebugLogWarning("[SpeedArch] There are no object threshold values set on the Speed Arch!");
			return _defaultObjectImpulseSpeed;
		}

		int length = _objectImpulseMassThresholds.Length;
		// The entries must be sorted by ascending massThreshold. With thresholds 1, 5 and any, a
		// mass of 3 gets the second force and a mass of 9 gets the last. The last entry's
		// massThreshold is never read.
		for (int i = 0; i < length - 1; i++) //"- 1" as we have an extra "or more" value on the end
		{
			if (mass < _objectImpulseMassThresholds[i].massThreshold)
			{
				return _objectImpulseMassThresholds[i].impulseForce;
			}
		}
	
		return _objectImpulseMassThresholds[length - 1].impulseForce;
	}

	private void PlayBoostTriggerVFX(FallGuysCharacterController fgcc)
	{
		if (_boostTriggerPS == null) return;

		// A retrigger during playback restarts the effect. Stopping all coroutines drops the
		// pending stop timer so an older timer cannot cut the new effect short.
		if (_boostTriggerPS.isPlaying)
		{
			_boostTriggerPS.Stop();
			StopAllCoroutines();
		}

		_boostTriggerPS.Play();
		//Spawn a coroutine to stop the Boost Trigger VFX
		StartCoroutine(StopBoostTriggerPSAfterDuration());
	}

	private IEnumerator StopBoostTriggerPSAfterDuration()
	{
		//Wait for the boost trigger to complete and then stop the vfx
		yield return _boostTriggerDurationWFS;
		_boostTriggerPS.Stop();
	}

    #endregion

    #region IActivateable methods

    public string GetDebugInfo()
    {
        return $"{Identifier} {_movementModifier}";
    }

    public GameObject GetOwner()
    {
        return gameObject;
    }

    public void CacheNetIdentifier()
    {
			// This is a static obj, only changes are the hash ids, each one is unique to the other
			GeometryHashID geometryHashID = GetComponentInChildren<GeometryHashID>();
			// A GeometryHashID in the children takes priority and marks the arch as static. The
			// NetID of an MIVAREXNetObject is used only when there is no hash.
			if (geometryHashID != null)
			{
				Identifier = new JointTargetDescription(new MIVAREXNetID(geometryHashID.HashID), JointTargetObjectType.Static);

				return;
			}

			if (TryGetComponent(out MIVAREXNetObject netObj))
			{
				Identifier = new JointTargetDescription(netObj.NetID, JointTargetObjectType.Dynamic);
			}
			else
			{
				Identifier = null;
				GDbg.DebugLogError("[SpeedArch] There is no netId on this object and it will not work!");
			}
  }

    public void Activate(FallGuysCharacterController fgcc, float triggerSimTime)
    {
        // The trigger sim time passed in stamps the boost; the trailing false is the difference
        // from the local AddSpeedBoost call in OnTriggerEnter.
        fgcc.SpeedBoostManager.AddSpeedBoost(SpeedBoostData, Identifier, triggerSimTime, false);
    }

        public bool CanPlayerActivate(FallGuysCharacterController fgcc, float triggerTime)
    {
        Transform charTransform = fgcc.CachedTransform;
        Vector3 charPosition = charTransform.position;
        // The character's speed scales the lag allowance, so faster players are given more
        // distance.
        float charSpeed = fgcc.RigidBody.velocity.magnitude;

        Rennelor.Strings.MTStringBuilder errMsg = Rennelor.Strings.MTString.GetBuilderFromPool();
        Collider[] spArcheCollider = GetComponentsInChildren<Collider>();
        for (int idx = 0; idx < spArcheCollider.Length; ++idx)
        {
            var collider = spArcheCollider[idx];
            // Only trigger colliders count as arch centres; solid frame colliders are skipped.
            if (!collider.isTrigger)
            {
                continue;
            }
            
            Vector3 spArchePosition = collider.transform.position;
            
            float distToSpArcheCenter = Vector3.Distance(charPosition, spArchePosition);
            float realSimTime = GameState.SimulationTime; //simTime from the server is already lag compensated
            float estRttInSeconds = realSimTime - triggerTime;
            float maxOffset = _extendDistanceCheck ? ExtendedSpeedArchMaxDistanceToCharacterOffset : SpeedArchMaxDistanceToCharacterOffset;
            // The distance the character could have covered during the lag. For example, 0.2 s of
            // lag at 15 m/s gives 3 m, plus a 3 m offset, so anything within 6 m passes.
            float maxDistErr = estRttInSeconds * charSpeed;
            float maxDist = maxDistErr + maxOffset;
            // Passing against any one trigger collider is enough; failures from each collider
            // tried are gathered into a single log line.
            if (distToSpArcheCenter <= maxDist)
            {
                return true;
            }
                
            errMsg.AppendFormat("[Server][SpeedArch] VerifyIfCharacterInRange failed. {0} is too far from the speed arch: {1} > {2}", charTransform.gameObject.name, distToSpArcheCenter, maxDist);
            errMsg.AppendFormat("chpos={0} spAPos={1}", charPosition, spArchePosition);
        }
        
        GDbg.DebugLog(errMsg.ToStringAndReturnToPool(ref errMsg));

        return false;
    }

    #endregion

    #region Misc

    private void CreateSpeedBoostDataInstance()
    {
        if (SpeedBoostData != null)
        {
            return;
        }

        if (_movementModifier == null)
        {
            GDbg.DebugLogWarning($"[{typeof(COMMON_SpeedArch)}][{nameof(CreateSpeedBoostDataInstance)}] Couldn't create {nameof(SpeedBoostData)}, {nameof(_movementModifier)} is null. Make sure it's assigned to the speed arch prefab.");
            return;
        }

        SpeedBoostData sbdSO = _movementModifier.SpeedBoostData;
        // Copies the asset's data so overrides on this arch change only this copy, not the shared
        // ScriptableObject. The multipliers start at neutral 1.
        SpeedBoostData = new SpeedBoostData(in sbdSO);
        SpeedBoostData.DurationExtraMultiplier = 1f;
        SpeedBoostData.MoveSpeedExtraMultiplierValue = 1f;
    }

    /// <summary>
    /// Override the duration multiplier of the associated speed boost buff.
    /// </summary>
    /// <param name="durationOverride"></param>
    public void SetDurationMultiplierOverride(float durationOverride)
    {
	    // Negative values are ignored. Zero is accepted. This method and the speed override need
	    // SpeedBoostData to exist, which requires _movementModifier to be assigned.
	    if (durationOverride < 0f)
	    {
		    return;
	    }

        SpeedBoostData.DurationExtraMultiplier = durationOverride;
    }

	/// <summary>
	/// Override the speed multiplier of the associated speed boost buff.
	/// </summary>
	/// <param name="speedOverride"></param>
	public void SetMoveSpeedMultiplierOverride(float speedOverride)
	{
		if (speedOverride < 0f)
		{
			return;
		}

		SpeedBoostData.MoveSpeedExtraMultiplierValue = speedOverride;
	}

	#endregion

}
