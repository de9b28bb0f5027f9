/*
 * Defines an abstract ScriptableObject base for powerups. It holds inspector-set data (id, names,
 * icon, VFX pool, audio events, spawn balloon, cooldown and duration) behind read-only properties.
 * Subclasses supply the behaviour through abstract hooks that take a FallGuysCharacterController
 * and a simulation time; Use, End and OnCancel also receive the PowerupInstance involved.
 */
using MIVAREX.Utility;
using System;
using UnityEngine;

namespace FG.Common.Character
{
	public abstract class PowerupSO : ScriptableObject, IPowerup
	{
		private const string PowerupPrefix = "pow_";

		/// <summary>
		/// Starts as InvalidId (0) and changes only when InitId assigns a real id.
		/// </summary>
		[ReadOnly] [SerializeField] private uint _id = InvalidId;
		public uint ID => _id;
		public static uint InvalidId = 0;

		[SerializeField] private string _displayName;
		public string DisplayName => _displayName;

		[SerializeField] private string _localisationKey;
		public string LocalisationKey => _localisationKey;

		[SerializeField] private Sprite _displayIcon;
		public Sprite DisplayIcon => _displayIcon;

		[SerializeField] private ParticleSystemPool _vfx;
		[SerializeField, AudioEvent] private string _audioEventOnUse;
		[SerializeField, AudioEvent] private string _audioEventOnPickUp2D;
		[SerializeField, AudioEvent] private string _audioEventOnPickUp3D;

		[SerializeField] private PowerupBalloon pickupSpawnBalloon;
		public PowerupBalloon PickupSpawnBalloon => pickupSpawnBalloon;

		/// <summary>
		/// The default of -1 means no cooldown; because HasCooldown requires a strictly positive
		/// value, a cooldown of 0 also counts as none.
		/// </summary>
		[SerializeField] private float _cooldown = -1f;
		public float Cooldown => _cooldown;

		public bool HasCooldown => _cooldown > 0;

		public ParticleSystemPool VFX => _vfx;
		public string AudioEventOnUse => _audioEventOnUse;
		public string AudioEventOnPickUp2D => _audioEventOnPickUp2D;
		public string AudioEventOnPickUp3D => _audioEventOnPickUp3D;

		[SerializeField, AudioBank] protected string _audioBankForPowerup = null;
		public string AudioBankForPowerup => _audioBankForPowerup;

		/// <summary>
		/// Internal, so only code in this assembly can assign the id.
		/// </summary>
		internal void InitId(uint id)
		{
			_id = id;
		}
		
		[SerializeField] protected float _duration = 0f;
		[SerializeField] protected bool _isDurationOverrideAllowed = false;
		/// <summary>
		/// Virtual so subclasses can derive these values instead of returning the serialized
		/// fields.
		/// </summary>
		public virtual float Duration => _duration;
		public virtual bool IsDurationOverrideAllowed => _isDurationOverrideAllowed;
		public abstract bool IsEnabled();
		public abstract bool IsValid(FallGuysCharacterController fgcc);
		public abstract bool CanUse(FallGuysCharacterController fgcc, float simulationTime);
		public abstract bool Use(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance);
		public abstract void End(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance);
		public abstract void OnCancel(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance);
		public abstract bool ShouldAutoCancelPowerupUse(FallGuysCharacterController fgcc, float simulationTime);

		public override string ToString()
		{
			return "PowerupSO " + _displayName;
		}

		public static bool IsPowerupLocKey(string potentialKey)
		{
			// Null or empty input returns false before StartsWith runs. For example, "pow_x" gives
			// true and "item_x" gives false.
			return !string.IsNullOrEmpty(potentialKey) && potentialKey.StartsWith(PowerupPrefix);
		}
	}
}
