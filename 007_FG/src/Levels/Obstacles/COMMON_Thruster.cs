/*
 * Drives an extending beam obstacle through four states: primed, tell, extending and activated.
 * The public GoTo methods change the state, start or stop the matching audio events and update the
 * VFX. DoExtending and FinishExtending grow the beam along local up by moving the Rigidbody and
 * resizing a main collider plus a push collider at the tip. Colliders are live only while the
 * logic wants physics and, on clients, only when the logical LOD level allows it, and players
 * hitting the beam are launched up from the top or pushed away at the sides.
 */
using FG.Common;
using FG.Common.LODs;
using FMOD.Studio;
using MIVAREX.Utility;
using System;
using UnityEngine;

namespace Levels.Obstacles
{
	public class COMMON_Thruster : FGBehaviour, IButtonActivatable, ILogicalLodChangedEventHandler, IAINavigationObstacle
	{
		[SerializeField]
		private LodLevelObjectConfig _lodLevelObjectConfig;

		[Header("Parameters")]
		[SerializeField] private float _beamLength;
		[SerializeField] private float _sideBumpVelocity;
		[SerializeField] private float _topBumpVelocity;
		[SerializeField] private float _topAngleThreshold = 10;
		[SerializeField] private AnimationCurve _extendCurve = default;
		[SerializeField] private float _visualScaleFactor = 1;
		[SerializeField] private float _visualScaleOffset = 1;
		[SerializeField] private float _visualScaleOffset2 = 1;
		
		[SerializeField] [Header("Buttons")]
		private bool _useButtonTriggering = false;

		[SerializeField] [Header("References")]
		private Rigidbody _rb = default;
		[SerializeField] private BoxCollider _collider = default;
		[SerializeField] private BoxCollider _pushCollider = default;
		[SerializeField] private GameObject _beamVisual = default;
		[SerializeField] private IonThrusterVFX _vfxController;
		[SerializeField] private COMMON_Sequence _sequence = default;

		[SerializeField] [ReadOnly] private State _state = State.Primed;

		[SerializeField] [ShowIf("_useButtonTriggering")] private COMMON_Button _button = default;

		private const float TellAudioMaxParamThreshold = 0.8f;

		private EventInstance _tellAudioEvent;
		private EventInstance _extendAudioEvent;

		private Vector3 _visualScale;

		/// <summary>
		/// Cosine of _topAngleThreshold, set in Awake; with the default 10 degrees it is about
		/// 0.985. A contact whose reversed normal is at least that aligned with up counts as a top
		/// hit.
		/// </summary>
		private float _dotThreshold;
		/// <summary>
		/// Upward launch speed for top hits. It is _topBumpVelocity while extending and is replaced
		/// by _sideBumpVelocity once FinishExtending runs.
		/// </summary>
		private float _currentTopBumpVelocity;

		private bool _lodLevelWantsPhysicsActive;
		private bool _logicWantsPhysicsActive;

		// The IAINavigationObstacle interface has one method, and no ref to the obstacle itself
		// So we need an event to show that something has changed, so the navigation system knows it should poll it again.
		public event System.Action<bool> AINavigationAllowed;

		#region Properties
		private State ThrusterState
		{
			get
			{
				return _state;
			}
			set
			{
				// AINavigationAllowed fires only on a real change and reports false while the
				// state is Extending or Activated.
				if (_state != value)
				{
					_state = value; //only set this once it's actually changed

					AINavigationAllowed?.Invoke(AllowsAINavigation);
				}
			}
		}
		public bool IsActivated => ThrusterState != State.Primed;
		public bool IsObstructing => ThrusterState == State.Extending || ThrusterState == State.Activated;

		public enum State
		{
			Primed,
			Tell,
			Extending,
			Activated
		}

		public bool AlwaysPulseCableOnButtonPress
        {
            get
            {
				return false;
            }
        }

		public bool AllowsAINavigation
        {
			get
            {
				return !IsObstructing;
            }
        }

		#endregion

		private void Awake()
		{
			_visualScale = _beamVisual.transform.localScale;
			_dotThreshold = Mathf.Cos(_topAngleThreshold * Mathf.Deg2Rad);
			// Places the push collider's transform half its height below the origin, for example
			// at -0.5 for a height of 1.
			_pushCollider.transform.localPosition = _pushCollider.size.y / 2 * -Vector3.up;
			GoToPrimed();
		}

		void Update()
        {
			// Audio is stopped every frame once the game has ended, whatever the state.
			if(GameState.IsGameEnded)
            {
				AudioManager.StopAudioEvent(ref _extendAudioEvent);
				AudioManager.StopAudioEvent(ref _tellAudioEvent);
			}
		}

		void OnDisable()
		{
			AudioManager.StopAudioEvent(ref _extendAudioEvent);
			AudioManager.StopAudioEvent(ref _tellAudioEvent);
		}

		private void OnCollisionEnter(Collision collision)
		{
			if (GameState.IsForceReceptivePlayerCollider(collision.collider, out FallGuysCharacterController FGCC))
			{
				// Only the first contact decides. If its reversed normal lies within
				// _topAngleThreshold of the thruster's up, the player gets _currentTopBumpVelocity
				// along up; otherwise the player gets _sideBumpVelocity straight out of the
				// surface.
				var contactNormal = collision.contacts[0].normal;
				var normalDot = Vector3.Dot(-contactNormal, transform.up);
				var bumpVelocity = normalDot >= _dotThreshold ? _currentTopBumpVelocity * transform.up : _sideBumpVelocity * -contactNormal;
				FGCC.SetVelocity(bumpVelocity, FGCC.CachedTransform.position, gameObject);

				FGCC.TemporarilyBlockCoyoteTime();
			}
		}

		#region Button handling

		/// <summary>
		/// Triggers the sequence and stops the button from resetting. GoToPrimed allows the reset
		/// again when button triggering is enabled.
		/// </summary>
		public void OnButtonPress()
		{
			_sequence.ActivateTrigger();
			_button.AllowButtonToReset(false);
		}

		#endregion

		#region Thruster functions

		public void GoToPrimed()
		{
			// Read before the state changes, so the VFX is updated only when returning from
			// Activated.
			var isActivated = ThrusterState == State.Activated;
			ThrusterState = State.Primed;
			AudioManager.StopAudioEvent(ref _extendAudioEvent, false);
			// Collapses the collider and Rigidbody to zero length without touching the visual
			// scale.
			UpdateBeamLength(0, false);
			_rb.transform.localPosition = Vector3.zero;

			_logicWantsPhysicsActive = false;
			UpdateColliderState();

			if (_useButtonTriggering)
			{
				_button.AllowButtonToReset(true);
			}

			if (isActivated)
			{
				_vfxController.UpdateState(ThrusterState);
			}
		}

		public void GoToTell()
		{
			ThrusterState = State.Tell;

			var maybeInstance = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.IonThrusterTell, transform.position);
			if (maybeInstance != null)
			{
				// The old tell event is stopped only when a new one was actually created.
				AudioManager.StopAudioEvent(ref _tellAudioEvent, false);
				_tellAudioEvent = maybeInstance.Value;

				var sequenceEventDuration = _sequence.GetSequenceCurrentEventDuration();
				// Maps the event duration onto 0..1 with 0.8 as full scale. A duration of 0.4
				// gives 0.5, and 0.8 or more gives 1.
				var continuousParam = Mathf.Clamp01(sequenceEventDuration / TellAudioMaxParamThreshold);

				_tellAudioEvent.setParameterByName(AudioManager.EventMasterData.Continuous01Prefix + "0", continuousParam);
				_tellAudioEvent.start();
			}

			_vfxController.UpdateState(ThrusterState);
		}

		public void GoToExtending()
		{
			ThrusterState = State.Extending;

			AudioManager.StopAudioEvent(ref _tellAudioEvent, false);

			var maybeInstance = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.IonThrusterExtend, transform.position);
			if (maybeInstance != null)
			{
				AudioManager.StopAudioEvent(ref _extendAudioEvent, false);
				_extendAudioEvent = maybeInstance.Value;
				_extendAudioEvent.start();
			}

			_currentTopBumpVelocity = _topBumpVelocity;

			// Physics is switched on from the start of extension so that the growing beam pushes
			// players. It stays on until GoToPrimed.
			_logicWantsPhysicsActive = true;
			UpdateColliderState();

			_vfxController.UpdateState(ThrusterState);
		}

		public void GoToActivated()
		{
			ThrusterState = State.Activated;
			_vfxController.UpdateState(ThrusterState);
		}

		public void DoExtending(float proportion)
		{
			// Example: a curve value of 0.5 at this proportion with _beamLength 8 gives a beam of
			// 4.
			var length = _extendCurve.Evaluate(proportion) * _beamLength;
			UpdateBeamLength(length);
		}

		public void FinishExtending()
		{
			_currentTopBumpVelocity = _sideBumpVelocity;

			_rb.transform.localPosition = _beamLength * Vector3.up;
			_rb.transform.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// The main collider covers the length not taken by the push collider and starts just below
		/// it. Example: length 10 with a push height of 1 gives a size of 9 centred at -5.5 along
		/// up, and any length up to 1 gives size 0.
		/// </summary>
		private void SetColliderLength(float length)
		{
			length = Mathf.Max(0, length - _pushCollider.size.y);
			_collider.size = new Vector3(_collider.size.x, length, _collider.size.z);
			_collider.center = (_pushCollider.size.y + length / 2) * -Vector3.up;
		}

		private void UpdateBeamLength(float length, bool updateVisualScale = true)
		{
			SetColliderLength(length);

			_rb.MoveToLocalPosition(length * Vector3.up);
			_rb.MoveToLocalRotation(Quaternion.identity);

			if (updateVisualScale)
			{
				// Example: length 5 with offset 1, factor 1 and second offset 1 gives a scale of
				// 3. Negative results clamp to 0.
				_visualScale.y = Mathf.Max((length - _visualScaleOffset) * _visualScaleFactor - _visualScaleOffset2, 0);
				_beamVisual.transform.localScale = _visualScale;
			}
		}

		#endregion

		public bool CanPermanentlyDisable(bool hasClient)
        {
			return false;
        }

		public void HandleLogicalLodChanged(LodLevel lodLevel)
		{
			// Any LOD level at or below the configured one keeps physics wanted.
			_lodLevelWantsPhysicsActive = lodLevel <= _lodLevelObjectConfig.LodLevel;
			UpdateColliderState();
		}

		private void UpdateColliderState()
		{
			// The server ignores LOD. In every case nothing collides unless GoToExtending has run
			// since the last GoToPrimed.
			var physicsActive = (GameState.IsGameServer || _lodLevelWantsPhysicsActive) && _logicWantsPhysicsActive;
			_rb.detectCollisions = physicsActive;
			_collider.enabled = physicsActive;
			_pushCollider.enabled = physicsActive;
		}

		/// <summary>
		/// In the editor, shows the fully extended collider and Rigidbody position whenever values
		/// change. It is skipped until the collider reference is set.
		/// </summary>
		private void OnValidate()
		{
			if (_collider == null) return;

			SetColliderLength(_beamLength);
			_rb.transform.localPosition = _beamLength * Vector3.up;
			_rb.transform.localRotation = Quaternion.identity;
		}
	}
}
