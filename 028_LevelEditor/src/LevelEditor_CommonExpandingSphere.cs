/*
 * Drives a level-editor obstacle that keeps inflating and deflating a sphere and bounces players
 * who touch it. Once any start delay has passed, FixedUpdate advances a state timer, and
 * HandleState uses that timer to start one expand or retract coroutine at a time. Each coroutine
 * animates the collider and visual scales, then calls MoveToNextState, which zeroes the timer and
 * runs HandleState again. The editor's parameter setters write the cooldown, range, power and
 * duration fields, and the state machine and collision handler read them the next time they run.
 * ResetShape stops any running animation and returns to Ready with the first expansion still
 * pending.
 */
using Cinemachine.Utility;
using FG.Common;
using FG.Common.Fraggle;
using MIVAREX.Utility;
using System.Collections;
using UnityEngine;
using Albenia.Framework;

public class LevelEditor_CommonExpandingSphere : LevelEditorActiveObjectBase, IParameterStartDelayResponder, IParameterCooldownResponder, IParameterPowerResponder, IParameterRangeResponder, IParameterPreviewResponder, IParameterRotateSpeedResponder
{
	/// <summary>
	/// Ready keeps the small shape until the cooldown runs out, and Extended keeps the inflated
	/// shape for the same cooldown before it retracts.
	/// </summary>
	public enum SphereState
	{
		Ready,
		Extended
	}


	[SerializeField]
	private Transform _visualsTransform;

	[SerializeField]
	private Transform _vfxTransform;
	[SerializeField]
	private ParticleSystemPool _vfxPool;
	
	[SerializeField]
	private SphereCollider _collider;
	
	[SerializeField]
	private Rigidbody _rigidbody;

	[Header("Placement Collider")]
	[SerializeField]
	private MeshCollider _placementCollider;
	[SerializeField]
	private Mesh _smallPlacementMesh;
	[SerializeField]
	private Mesh _mediumPlacementMesh;
	[SerializeField]
	private Mesh _largePlacementMesh;
	
	[Header("Main Values")]
	[SerializeField]
	private float _expandedSizeMultiplier;
	[SerializeField]
	private float _upVelocityMagnitude;
	/// <summary>
	/// Multiplied by _launchForce to give the sideways acceleration for contacts on the side.
	/// </summary>
	[SerializeField]
	private float _horizontalBumpForce;
	
	[SerializeField]
	private bool _showVFX = false;

	/// <summary>
	/// Base inflate and deflate durations in seconds, which the coroutines multiply by
	/// _expandSpeed.
	/// </summary>
	[SerializeField]
	private float _inflateTime = 1.0f;
	[SerializeField]
	private float _deflateTime = 1.0f;

	// Start Delay
	private float _startDelay = 0;
	/// <summary>
	/// Adds up fixed steps until it passes _startDelay; StartActiveObject(true) and SetStartDelay
	/// set it back to zero.
	/// </summary>
	private float _elapsedDelay = 0;

	// Cooldown
	private bool _randomCooldown = false;
	/// <summary>
	/// Makes the random cooldown roll only once; SetRandomCooldown clears it, so the next Ready
	/// evaluation draws a new value.
	/// </summary>
	private bool _isRandomCooldownSet = false;
	/// <summary>
	/// Serves both as the wait in Ready before expanding and as the hold time in Extended before
	/// retracting.
	/// </summary>
	private float _timeBetweenExpands = 0;
	private float _expandedTime = 0;
	private float _timeBetweenExpandsMax = 0;
	private float _timeBetweenExpandsMin = 0;

	// Range
	private float _rangeMultiplier = 1;

	// Speed
	private float _expandSpeed = 1;

	//
	// Local variables
	//
	private ColliderEvents _colliderEvents;

	/// <summary>
	/// Set from the power parameter; only the sideways push uses it, and the upward launch ignores
	/// it.
	/// </summary>
	private float _launchForce;

	private Vector3 _initialScale = Vector3.one;
	/// <summary>
	/// SetScaleMultiplier derives this from the collider's starting x scale, e.g. 1 × 2 × 1.5 = 3.
	/// </summary>
	private float _expandedLocalScaleRadius;
	
	private Vector3 _initialLocalScaleVisuals;
	private Vector3 _expandedLocalScaleVisuals;
	
	/// <summary>
	/// Seconds spent in the current state; only FixedUpdate advances it, and MoveToNextState zeroes
	/// it.
	/// </summary>
	private float _elapsedStateDuration = 0;
	private SphereState _currentSphereState = SphereState.Ready;
	
	/// <summary>
	/// While this is false, Ready expands at once whatever the cooldown; the first finished
	/// expansion sets it and ResetShape clears it.
	/// </summary>
	private bool _initialExpansionComplete = false;
	/// <summary>
	/// Handle of the running expand or retract coroutine, or null when none is running; HandleState
	/// starts a new one only when this is null.
	/// </summary>
	private Coroutine _coroutine = null;

	/// <summary>
	/// Cached so that every coroutine step yields the same instance instead of allocating a new
	/// one.
	/// </summary>
	private WaitForFixedUpdate _waitForFixedUpdate = new WaitForFixedUpdate();
	
	private ParticleSystemPool _vfxPoolInstance;
	
	/// <summary>
	/// Tolerance passed to IsCollisionFromAbove to decide whether a contact counts as standing on
	/// top.
	/// </summary>
	private const float StandingContactAngleDeviationAllowance = 35.000f;
	
	#region Unity Messages

	protected override void Awake()
	{
		base.Awake();

		// The resting visual scale has to be cached before SetScaleMultiplier, because that method
		// derives the expanded visual scale from it.
		_initialLocalScaleVisuals = _visualsTransform.localScale;
		_initialExpansionComplete = false;

		// Falls back to a SphereCollider on this object when none is assigned.
		if (Helpers.IsNull(_collider))
		{
			_collider = GetComponent<SphereCollider>();
		}
		
		_initialScale = _collider.gameObject.transform.localScale;
		SetScaleMultiplier();
	
		// The ColliderEvents component on the collider's own object passes its collision-stay
		// callbacks on to this object.
		_colliderEvents = _collider.transform.GetComponent<ColliderEvents>();
		_colliderEvents.OnCollisionStayAction += OnCollisionStay;

		// VFX
		_vfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_vfxPool);
	}

	protected override void OnDestroy()
	{
		// Unsubscribes so that the relay stops calling into this destroyed object.
		if (_colliderEvents != null)
		{
			_colliderEvents.OnCollisionStayAction -= OnCollisionStay;
		}
		
		if (Helpers.IsNotNull(_coroutine))
		{
			StopCoroutine(_coroutine);
		}
		
		base.OnDestroy();
	}

	public void OnCollisionStay(Collision collision)
	{
		// Only player characters that accept external forces are affected.
		if (GameState.IsForceReceptivePlayerCollider(collision.collider, out FallGuysCharacterController character))
		{
			Rigidbody rb = collision.collider.attachedRigidbody;
			// Only the first contact point supplies the force position and normal.
			ContactPoint contactPoint = collision.GetContact(0);

			bool isCollisionFromAbove = collision.IsCollisionFromAbove(CachedTransform, StandingContactAngleDeviationAllowance);

			if (isCollisionFromAbove)
			{
				// Contacts on top launch the player along the sphere's up axis using
				// _upVelocityMagnitude.
				rb.SetProjectedVelocity(CachedTransform.up, _upVelocityMagnitude);

				character.ApplyExternalForceEffects(CachedTransform.up, CachedTransform.up * _upVelocityMagnitude, contactPoint.point, CachedGameObject);
			}
			else
			{
				// Invert normal.
				Vector3 nomral = (-contactPoint.normal).ProjectOntoPlane(CachedTransform.up).normalized;
				
				// E.g. a _horizontalBumpForce of 10 and a power of 2 give an acceleration of
				// magnitude 20 along that direction.
				Vector3 pushDirection = nomral * _horizontalBumpForce * _launchForce;
				
				character.ApplyExternalForce(nomral, pushDirection, contactPoint.point, CachedGameObject, false, ForceMode.Acceleration);
			}
		}
	}
	
	public void OnPlaced()
	{
		ResetShape();
	}

	public void SetScaleMultiplier()
	{
		// E.g. an initial x scale of 1, a size multiplier of 2 and a range of 1.5 give 3.
		_expandedLocalScaleRadius = _initialScale.x * _expandedSizeMultiplier * _rangeMultiplier;

		_expandedLocalScaleVisuals = _initialLocalScaleVisuals * _expandedSizeMultiplier * _rangeMultiplier;
	}

	/// <summary>
	/// Zeroes the timer and evaluates the new state straight away, so with a zero cooldown the next
	/// animation starts in the same step.
	/// </summary>
	public void MoveToNextState(SphereState newState)
	{
		_currentSphereState = newState;
		_elapsedStateDuration = 0;
		
		HandleState();
	}

#endregion Unity Messages

#region Level Editor Messages

	public override void StartActiveObject(bool newState)
	{
		base.StartActiveObject(newState);

		if (newState)
		{
			ResetDelay();
		}
	}

	public override void ResetActiveObject()
	{
		// ResetShape can go on to start a coroutine, and Unity does not allow that on an inactive
		// object.
		if (gameObject.activeInHierarchy == false)
		{
			return;
		}

		ResetShape();
	}

#endregion Level Editor Messages
	
#region State Machine

	void FixedUpdate()
	{
		// The state timer runs only while the object is active, the game is playing, the editor is
		// in use and any start delay has been exceeded; with no delay the delay test always
		// passes.
		if (IsObjectCurrentlyActiveAndGamePlaying() &&
			(_startDelay <= 0 || _elapsedDelay > _startDelay) &&
			Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
		{
			_elapsedStateDuration += GameState.SimulationFixedDeltaTime;
			
			HandleState();
		}

		// Counts up the start delay separately from the state timer, and it stops once it reaches
		// the delay.
		if (_startDelay > 0 && _elapsedDelay < _startDelay)
		{
			_elapsedDelay += GameState.SimulationFixedDeltaTime;
		}
	}

	private void HandleState()
	{
		// Nothing starts while the object is inactive.
		if (IsObjectCurrentlyActive() == false)
		{
			return;
		}
		
		switch (_currentSphereState)
			{
				case SphereState.Ready:
					// A random cooldown is drawn once per call to SetRandomCooldown, not every
					// time Ready is entered.
					if (_randomCooldown && !_isRandomCooldownSet)
					{
						_timeBetweenExpands = Random.Range(_timeBetweenExpandsMin, _timeBetweenExpandsMax);
						_isRandomCooldownSet = true;
					}
					
					// Expansion starts when the cooldown has run out, or at once after a reset;
					// the null check stops a second coroutine from starting while one is still
					// animating.
					if ((_elapsedStateDuration >= _timeBetweenExpands || !_initialExpansionComplete) && Helpers.IsNull(_coroutine))
					{
						_coroutine = StartCoroutine(ExpandCoroutine());
					}
					break;

				case SphereState.Extended:

					// Keeps the inflated shape for the same cooldown before deflating.
					if (_elapsedStateDuration >= _timeBetweenExpands && Helpers.IsNull(_coroutine))
					{
						_coroutine = StartCoroutine(RetractCoroutine());
					}
					break;
			}
	}
	
	private IEnumerator ExpandCoroutine()
	{
		float timeElapsed = 0;

		float multiplier = _expandedSizeMultiplier * _rangeMultiplier;

		// The duration is _inflateTime × _expandSpeed, so a larger setting makes the animation
		// longer: 1 s × 2 = 2 s. A zero or negative product skips the loop and goes straight to
		// Extended.
		while (timeElapsed < _inflateTime * _expandSpeed)
		{
			float lerpTimeMultiplier = 1.0f / (_inflateTime * _expandSpeed);

			if (lerpTimeMultiplier != 0)
			{
				// t is the fraction of the duration that has passed, from 0 up to just under 1.
				float t = timeElapsed * lerpTimeMultiplier;

				// The collider's object is scaled evenly from 1 up to the full multiplier, e.g.
				// from 1 to 3 for a multiplier of 3, whatever _initialScale is.
				_collider.gameObject.transform.localScale = Mathf.Lerp(1, 1 * multiplier, t) * Vector3.one;

				_rigidbody.MovePosition(transform.position);

				_visualsTransform.transform.localScale = Vector3.Lerp(_initialLocalScaleVisuals, _expandedLocalScaleVisuals, t);
			}

			timeElapsed += Time.deltaTime;

			yield return _waitForFixedUpdate;
		}

		// Cleared before MoveToNextState so that its HandleState call can start the retract
		// coroutine straight away.
		_coroutine = null;

		if (!_initialExpansionComplete)
		{
			_initialExpansionComplete = true;
		}
		
		MoveToNextState(SphereState.Extended);
	}

	/// <summary>
	/// Works like ExpandCoroutine but uses _deflateTime, shrinks from the multiplier back to 1 and
	/// ends in Ready.
	/// </summary>
	private IEnumerator RetractCoroutine()
	{
		float timeElapsed = 0;

		float multiplier = _expandedSizeMultiplier * _rangeMultiplier;

		while (timeElapsed < _deflateTime * _expandSpeed)
		{
			float lerpTimeMultiplier = 1.0f / (_deflateTime * _expandSpeed);

			if (lerpTimeMultiplier != 0)
			{
				float t = timeElapsed * lerpTimeMultiplier;

				_collider.gameObject.transform.localScale = Mathf.Lerp(1 * multiplier, 1, t) * Vector3.one;

				_rigidbody.MovePosition(transform.position);

				_visualsTransform.transform.localScale = Vector3.Lerp(_expandedLocalScaleVisuals, _initialLocalScaleVisuals, t);
			}

			timeElapsed += Time.deltaTime;

			yield return _waitForFixedUpdate;
		}

		_coroutine = null;
		
		MoveToNextState(SphereState.Ready);
	}

	protected void ResetShape()
	{
		// Stops any running animation first so it cannot overwrite the restored scales.
		if (Helpers.IsNotNull(_coroutine))
		{
			StopCoroutine(_coroutine);
			_coroutine = null;
		}
		
		_collider.gameObject.transform.localScale = _initialScale;

		_rigidbody.MovePosition(transform.position);

		_visualsTransform.transform.localScale = _initialLocalScaleVisuals;
		
		// With the flag cleared, the next Ready evaluation expands without waiting for the
		// cooldown.
		_initialExpansionComplete = false;
		MoveToNextState(SphereState.Ready);
	}

#endregion State Machine
	
	
#region Interface Implementations

	private void ResetDelay()
	{
		_elapsedDelay = 0;
	}

	public void SetRangeMultiplier(float rangeMultiplier, int index)
	{
		// A new range recomputes the expanded scales and swaps the placement mesh for the given
		// size index.
		_rangeMultiplier = rangeMultiplier;
		SetScaleMultiplier();

		UpdatePlacementColliderSize(index);
	}

	public void SetStartDelay(float startDelay)
	{
		_startDelay = startDelay;
		ResetDelay();
	}

	public void SetRandomCooldown(float minCooldown, float maxCooldown)
	{
		// _timeBetweenExpands holds the minimum until HandleState draws a value between the
		// minimum and the maximum.
		_randomCooldown = true;
		_isRandomCooldownSet = false;

		_timeBetweenExpands = minCooldown;
		_timeBetweenExpandsMin = minCooldown;
		_timeBetweenExpandsMax = maxCooldown;
	}

	public void SetCooldown(float cooldown)
	{
		// For a fixed cooldown the minimum, maximum and current values all equal the given
		// cooldown.
		_randomCooldown = false;

		_timeBetweenExpands = cooldown;
		_timeBetweenExpandsMin = cooldown;
		_timeBetweenExpandsMax = cooldown;
	}

	public void SetPower(float power, ParameterVariable variable, int powerIndex)
	{
		_launchForce = power;
	}

	public void SetRotationSpeed(float multiplier)
	{
		// Stored as the duration multiplier for both animations.
		_expandSpeed = multiplier;
	}

	public void PlayBurstVFX()
	{
		// The burst is sized to the current expanded multiplier when the pooled effect has a
		// VfxSphereFrogBurstScaleDynamic.
		ParticleSystem ps = _vfxPoolInstance.Get();
		if (ps != null && ps.TryGetComponent(out VfxSphereFrogBurstScaleDynamic vfxSetScale))
		{
			vfxSetScale.SetScale(_expandedSizeMultiplier * _rangeMultiplier);
		}

		_vfxPoolInstance.PlayOneShotWithInstance(ps, true, true, 
			_vfxTransform.position, _vfxTransform.rotation, true);
	}

#endregion Interface Implementations
#region Level Editor Preview and Debug
	public override void PreviewValueChanged()
	{
		// Restarts from scratch so that a changed preview value takes effect;
		// StartActiveObject(true) also resets the start delay.
		EndActiveObject();

		ResetActiveObjectPreview();

		ResetShape();
		StartActiveObject(true);
	}

	/// <summary>
	/// Update the collider size based on the range multiplier
	/// </summary>
	private void UpdatePlacementColliderSize(int index)
	{
		// Indexes 0, 1 and 2 pick the small, medium and large meshes, and any other value uses
		// medium.
		switch (index)
		{
			default: // we shouldn't be here, but if we did deafult to medium
				_placementCollider.sharedMesh = _mediumPlacementMesh;
				break;
			case 0: // small
				_placementCollider.sharedMesh = _smallPlacementMesh;
				break;
			case 1: // medium
				_placementCollider.sharedMesh = _mediumPlacementMesh;
				break;
			case 2: // large
				_placementCollider.sharedMesh = _largePlacementMesh;
				break;
		}

		// When an editor reticle exists, the selected object is unsnapped and the placeable
		// object's collider is refreshed with the new mesh.
		if (Helpers.IsNotNull(LevelEditorManager.Instance) &&
			Helpers.IsNotNull(LevelEditorManager.Instance.GetReticleBase()))
		{
			LevelEditorManager.Instance.GetReticleBase().SelectedObjectSetUnsnapped();
			_placeableObject.ResetLEOC(_placementCollider);
		}
	}

	/// <summary>
	/// Runs as an editor-time check; at runtime Awake can still fall back to GetComponent.
	/// </summary>
	private void OnValidate()
	{
		// Make sure that the SphereCollider is assigned as this is used to interact with other
		// objects
		if (_collider == null)
		{
			Debug.LogError("[Missing Required Component][LevelEditor_CommonExpandingSphere][SphereCollider] " + gameObject.name, gameObject);
		}
	}
#endregion Level Editor Preview and Debug
}
