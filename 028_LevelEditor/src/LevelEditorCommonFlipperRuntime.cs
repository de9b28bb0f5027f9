/*
 * Runs one flipper obstacle as a timed state machine. Awake caches the child collider's events,
 * the rest and extended rotations and the direction list, and picks the first direction. Each
 * physics step, FixedUpdate adds one fixed timestep to _elapsedStateDuration and HandleState
 * advances Ready, Flipping, Extended, Returning. A flip starts from a player collision, a button
 * call or the Timed cooldown. On the server or in the level editor, the direction goes out through
 * ServerFlipRequested; a client only reacts for its own locally controlled character. Direction,
 * randomness, start delay and cooldown settings live on the shared
 * _levelEditorCommonFlipperEditor, which must be assigned before Awake.
 */
using FG.Common;
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;
using System;
using System.Collections.Generic;
using FG.Common.Fraggle;
using FG.Common.LODs;
using FG.Common.Network;
using static Levels.Obstacles.COMMON_Flipper;

/// <summary>
/// Flipper obstacle that tilts by _flipAngle toward one of four directions, runs Ready -&gt;
/// Flipping -&gt; Extended -&gt; Returning -&gt; Ready, and launches players it touches while
/// extending.
/// </summary>
public class LevelEditorCommonFlipperRuntime : RMIBehaviour, IParameterStartDelayResponder, IParameterRandomDirection, IParameterPreviewResponder
{
	[SerializeField] private Transform _orientationTransform;
	[SerializeField] private Transform _flipperTransform;
	[SerializeField] private Transform _vfxTransform;
	[SerializeField] private ParticleSystemPool _flipperVfxPool;
	[SerializeField] private ActivationCondition _activationCondition = ActivationCondition.Pressure;
	[SerializeField] private bool _hasRandomizedFlip = false;
	private ParticleSystemPool _flipperVfxPoolInstance;
	/// <summary>
	/// Players launched during the current flip. Their collisions with the flipper stay ignored
	/// until HandleExtendComplete restores them; the set keeps each player once however many
	/// launches hit them.
	/// </summary>
	private HashSet<FallGuysCharacterController> _fallGuysBeingFlipped = new HashSet<FallGuysCharacterController>();
	/// <summary>
	/// Tilt in degrees about the flipper's local Z axis, applied on top of the rest rotation.
	/// </summary>
	[SerializeField] private float _flipAngle;
	[SerializeField] private float _flipStateDuration;
	[SerializeField] private float _extendedStateDuration;
	[SerializeField] private float _returningStateDuration;
	[SerializeField] private float _launchForce;
	/// <summary>
	/// Cast to int and used directly as an index into _potentialFlipDirections by
	/// CreateFlipDirection.
	/// </summary>
	private CardinalDirection _defaultFlipDirection = CardinalDirection.North;
	private bool _isPrimedToFlip = false;
	[SerializeField] public GameObject StaticGeometryHashIDObject;
	private Quaternion _returnLocalRotation;
	private Quaternion _extendedLocalRotation;
	/// <summary>
	/// Time spent in the current state. Each transition subtracts the finished state's duration
	/// rather than zeroing it, so leftover time carries into the next state.
	/// </summary>
	private float _elapsedStateDuration;
	private FlipState _currentFlipState;
	private Collider _flipperCollider;
	private ColliderEvents _flipperColliderEvents;
	/// <summary>
	/// Which of the four blend shapes shows the bend for the current direction; set by
	/// RefreshFlipDirection.
	/// </summary>
	private int _flipDirectionBlendshapeIndex;
	private List<CardinalDirection> _potentialFlipDirections;
	private int _potentialFlipDirectionCount;
	private SkinnedMeshRenderer _skinnedMeshRenderer;
	/// <summary>
	/// Remaining start-delay countdown. FixedUpdate does not advance the flipper while a positive
	/// StartDelay is set and this is above zero.
	/// </summary>
	private float _elapsedDelay = 0f;
	private bool _inStartDelay = false;
	/// <summary>
	/// Maps a tilt angle to a blend shape weight, so 90 degrees gives weight 100 and a 45 degree
	/// flipper peaks at 50.
	/// </summary>
	private const float AngleToBlendShapeFactor = (10f / 9f);

	[SerializeField] private LevelEditorCommonFlipperEditor _levelEditorCommonFlipperEditor;

	protected override void Awake()
	{
		base.Awake();
		_flipperCollider = _flipperTransform.GetComponent<Collider>();
		_flipperColliderEvents = _flipperTransform.GetComponent<ColliderEvents>();
		// Collision callbacks come from the flipper child through ColliderEvents, not from this
		// object's own collider.
		_flipperColliderEvents.OnCollisionEnterAction += OnCollisionEnter;
		_flipperColliderEvents.OnCollisionStayAction += OnCollisionStay;

		_skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();

		_returnLocalRotation = _flipperTransform.localRotation;
		// The extended pose is the rest pose turned by _flipAngle about local Z, so both poses
		// follow any rest rotation the prefab has.
		_extendedLocalRotation = _returnLocalRotation * Quaternion.Euler(0f, 0f, _flipAngle);
		_currentFlipState = FlipState.Ready;
		_flipperVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(_flipperVfxPool);

		// The list must exist before CreateFlipDirection indexes into it.
		CreateFlipDirectionList();
		CreateFlipDirection();
	}

	/// <summary>
	/// Handle returned by RegisterRemoteMethod; InvokeMethodEverywhere uses it to broadcast
	/// ServerFlipRequested.
	/// </summary>
	private int _indexServerFlipRequested;

	protected override void RegisterRemoteMethods()
	{
		_indexServerFlipRequested = base.RegisterRemoteMethod("ServerFlipRequested", typeof(Action<int>));
	}

	/// <summary>
	/// Chooses the starting direction: a draw from the editor's FgRandom when random direction is
	/// on, otherwise the default. It stores the choice as NextFlipDirection, turns the orientation
	/// transform to match and restarts the start delay.
	/// </summary>
	public void CreateFlipDirection()
	{
		int newRandomIndex = (int)_defaultFlipDirection;

		if (_levelEditorCommonFlipperEditor.IsFlipDirectionRandom())
		{
			newRandomIndex = _levelEditorCommonFlipperEditor.FgRandom.Range(0, _potentialFlipDirectionCount);
		}

		_levelEditorCommonFlipperEditor.NextFlipDirection = _potentialFlipDirections[newRandomIndex];
		RefreshFlipDirection();
		ResetDelay();
	}

	public void StartActiveObject(bool newState)
	{
		_levelEditorCommonFlipperEditor.StartActiveObject(newState);
		if (newState)
		{
			ResetDelay();
		}
	}

	public void EnableActiveObject()
	{
		_levelEditorCommonFlipperEditor.EnableActiveObject();
		ResetDelay();
		// In ButtonOnly mode, enabling a Ready flipper starts a flip at once. Passing the whole
		// elapsed time zeroes the timer for the new state.
		if (_activationCondition == ActivationCondition.ButtonOnly && _currentFlipState == FlipState.Ready)
		{
			MoveToNextState(FlipState.Flipping, _elapsedStateDuration);
		}

	}

	public void DisableActiveObject()
	{
		_levelEditorCommonFlipperEditor.DisableActiveObject();
		// Disabling also fires a ButtonOnly flip. The list check skips this when the call arrives
		// before Awake built the directions.
		if (_potentialFlipDirections != null && _activationCondition == ActivationCondition.ButtonOnly && _currentFlipState == FlipState.Ready)
		{
			MoveToNextState(FlipState.Flipping, _elapsedStateDuration);
		}
	}

	public void ResetActiveObject()
	{
		_levelEditorCommonFlipperEditor.ResetActiveObject();

		// An object inactive in the hierarchy keeps its flipper pose; only the editor side is
		// reset.
		if (!this.gameObject.activeInHierarchy)
		{
			return;
		}

		ResetFlipper();
	}

	#region My Methods

	private void CreateFlipDirectionList()
	{
		_potentialFlipDirections = new List<CardinalDirection>();
		_potentialFlipDirections.Add(CardinalDirection.North);
		_potentialFlipDirections.Add(CardinalDirection.East);
		_potentialFlipDirections.Add(CardinalDirection.South);
		_potentialFlipDirections.Add(CardinalDirection.West);

		_potentialFlipDirectionCount = _potentialFlipDirections.Count;
	}

	/// <summary>
	/// Random mode draws with UnityEngine.Random, not the seeded FgRandom used by
	/// CreateFlipDirection. Otherwise it returns the stored NextFlipDirection.
	/// </summary>
	private CardinalDirection SelectNextFlipDirection()
	{
		if (_levelEditorCommonFlipperEditor.IsFlipDirectionRandom())
		{
			int newRandomIndex = UnityEngine.Random.Range(0, _potentialFlipDirections.Count);
			return _potentialFlipDirections[newRandomIndex];
		}
		else
		{
			return _levelEditorCommonFlipperEditor.NextFlipDirection;
		}
	}

	public void ServerSetupInitialFlipDirection(int nextFlipDirectionAsInt)
	{
		// The int is cast straight to the enum with no range check.
		CardinalDirection nextFlipDirection = (CardinalDirection)nextFlipDirectionAsInt;
		_levelEditorCommonFlipperEditor.NextFlipDirection = nextFlipDirection;
	}

	/// <summary>
	/// Turns the orientation transform to the stored direction and picks the matching blend shape,
	/// for example West gives 180 degrees and shape 3. A value outside the four cases keeps yAngle
	/// at 0 and the previous shape index.
	/// </summary>
	private void RefreshFlipDirection()
	{
		float yAngle = 0;
		switch (_levelEditorCommonFlipperEditor.NextFlipDirection)
		{
			case CardinalDirection.East:
				yAngle = 0;
				_flipDirectionBlendshapeIndex = 2;
				break;
			case CardinalDirection.North:
				yAngle = 90f;
				_flipDirectionBlendshapeIndex = 1;
				break;
			case CardinalDirection.West:
				yAngle = 180f;
				_flipDirectionBlendshapeIndex = 3;
				break;
			case CardinalDirection.South:
				yAngle = 270f;
				_flipDirectionBlendshapeIndex = 0;
				break;
		}

		_orientationTransform.localRotation = Quaternion.Euler(0f, yAngle, 0f);
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Only a Ready flipper can be set off by contact: always in Pressure mode, and in
		// ButtonPrimed mode only once primed. Priming is used up by any collision, even when the
		// collider turns out not to be a player.
		if (_currentFlipState == FlipState.Ready)
		{
			if (_activationCondition == ActivationCondition.Pressure
				|| (_activationCondition == ActivationCondition.ButtonPrimed && _isPrimedToFlip))
			{
				HandlePressureActivatedFlipperCollision(collision);
				_isPrimedToFlip = false;
			}
		}
	}

	private void HandlePressureActivatedFlipperCollision(Collision collision)
	{
		if (GetPlayer(collision, out FallGuysCharacterController fgcc))
		{
			// The server acts with authority; a client starts the flip itself only for its own
			// character, so remote players' contacts are left to the server.
			if (GameState.IsGameServer)
			{
				ServerHandlePlayerCollision(fgcc);
			}
			else if (fgcc.IsControlledLocally)
			{
				HandlePlayerCollision(fgcc);
			}
		}
	}

	private void OnCollisionStay(Collision collision)
	{
		// Timed and ButtonOnly flippers launch anyone touching them while Flipping. In
		// ButtonPrimed mode, a player already standing on a Ready flipper when it is primed can
		// set it off here, since no new enter event will come.
		if (_activationCondition == ActivationCondition.Timed || _activationCondition == ActivationCondition.ButtonOnly)
		{
			if (_currentFlipState == FlipState.Flipping)
			{
				if (GetPlayer(collision, out FallGuysCharacterController fgcc))
				{
					ApplyForceToPlayer(fgcc);
				}
			}
		}
		else if (_currentFlipState == FlipState.Ready && _activationCondition == ActivationCondition.ButtonPrimed && _isPrimedToFlip)
		{
			HandlePressureActivatedFlipperCollision(collision);
			_isPrimedToFlip = false;
		}
	}

	private bool GetPlayer(Collision collision, out FallGuysCharacterController fgcc)
	{
		// In the level editor the character component is read off the hit object. Otherwise the
		// GameState helper resolves player or ragdoll colliders to their controller.
		if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
		{
			return collision.gameObject.TryGetComponent(out fgcc);
		}
		else
		{
			return GameState.IsPlayerOrRagdollCollider(collision.collider, out fgcc);
		}
	}

	private void ServerHandlePlayerCollision(FallGuysCharacterController fgcc)
	{
		// A Ready flipper starts its flip first, so the force check below can see the Flipping
		// state when the flip began synchronously.
		if (_currentFlipState == FlipState.Ready)
		{
			ServerStartFlip();
		}

		HandleCollisionCommon(fgcc);
	}

	private void ServerStartFlip()
	{
		CardinalDirection flipDirection = SelectNextFlipDirection();

		// The editor has no networking, so the request is handled directly; in a match it is
		// broadcast with the direction as an int.
		if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
		{
			ServerFlipRequested((int)flipDirection);
		}
		else
		{
			InvokeMethodEverywhere(_indexServerFlipRequested, (int)flipDirection);
		}
	}

	private void HandlePlayerCollision(FallGuysCharacterController fgcc)
	{
		if (_currentFlipState == FlipState.Ready)
		{
			StartFlip();
		}

		HandleCollisionCommon(fgcc);
	}

	private void HandleCollisionCommon(FallGuysCharacterController fgcc)
	{
		if (_currentFlipState == FlipState.Flipping)
		{
			ApplyForceToPlayer(fgcc);
		}
	}

	public void ServerFlipRequested(int nextFlipDirectionAsInt)
	{
		// Only Ready or Returning can flip again. Returning normally re-orients when it completes,
		// so an interrupted return re-orients here before the new flip.
		if (_currentFlipState == FlipState.Ready || _currentFlipState == FlipState.Returning)
		{
			if (_currentFlipState == FlipState.Returning)
			{
				RefreshFlipDirection();
			}

			StartFlip();
		}
		// The received direction is stored after StartFlip, so it takes effect at the next
		// RefreshFlipDirection, not for this flip.
		_levelEditorCommonFlipperEditor.NextFlipDirection = (CardinalDirection)nextFlipDirectionAsInt;
	}

	public void StartFlip()
	{
		AudioManager.PlayOneShot(AudioManager.EventMasterData.FlipperActivated, transform.position);
		_flipperVfxPoolInstance.PlayOneShotAndReturn(Vector3.zero, Quaternion.identity, _vfxTransform, true, true, true, LodLevel.High, false);
		// Snapping to the rest pose lets a flip that interrupts Returning start from a known
		// rotation.
		_flipperTransform.localRotation = _returnLocalRotation;
		ZeroBlendShapeWeights();

		// HACK: _elapsedStateDuration might be slightly higher than one fixed timestep - using this to overload and smooth rotation
		float timeFromCollisionToSimulationStep = _elapsedStateDuration - GameState.SimulationFixedDeltaTime;
		// MoveToNextState subtracts this from the timer, so the new state always starts with
		// exactly one fixed step counted; for example an elapsed 0.05 with a 0.02 step subtracts
		// 0.03 and leaves 0.02.
		MoveToNextState(FlipState.Flipping, timeFromCollisionToSimulationStep);
	}

	public void PrimeFlipper(bool primed)
	{
		// Priming only applies to ButtonPrimed flippers; other modes ignore it.
		if (_activationCondition == ActivationCondition.ButtonPrimed)
		{
			_isPrimedToFlip = primed;
		}
	}

	public void ZeroBlendShapeWeights()
	{
		// there are 4 of these for directional flippers
		_skinnedMeshRenderer.SetBlendShapeWeight(0, 0f);
		_skinnedMeshRenderer.SetBlendShapeWeight(1, 0f);
		_skinnedMeshRenderer.SetBlendShapeWeight(2, 0f);
		_skinnedMeshRenderer.SetBlendShapeWeight(3, 0f);
	}

	private void Update()
	{
		// The countdown uses the frame delta and runs only while a delay is set, the object is
		// active and the game is playing, and time remains.
		if (_levelEditorCommonFlipperEditor.StartDelay > 0 && _levelEditorCommonFlipperEditor.IsObjectCurrentlyActiveAndGamePlaying() && _elapsedDelay > 0f)
		{
			_elapsedDelay -= GameState.SimulationDeltaTime;
		}
	}

	private void FixedUpdate()
	{
		bool isInLevelEditor = Singleton<FraggleCommonManager>.Instance.IsInLevelEditor;

		// Runtime stepping waits for the start delay to finish, or runs at once when no delay is
		// set.
		bool updateRuntimeFlipper = _levelEditorCommonFlipperEditor.IsObjectCurrentlyActiveAndGamePlaying()
				&& (_levelEditorCommonFlipperEditor.StartDelay <= 0 || _elapsedDelay <= 0f);

		// In the editor's play state, a flip already under way keeps animating even when the
		// runtime condition is false.
		bool updateEditorFlipper = isInLevelEditor
				&& _currentFlipState != FlipState.Ready
				&& LevelEditorManager.Instance.IsInPlayState();

		if (updateRuntimeFlipper || updateEditorFlipper)
		{
			_elapsedStateDuration += GameState.SimulationFixedDeltaTime;
			HandleState();
		}
	}

	private void HandleState()
	{
		// An inactive flipper still finishes a flip in progress, but will not begin a new one from
		// Ready.
		if (_levelEditorCommonFlipperEditor.IsObjectCurrentlyActive() || (int)_currentFlipState != (int)FlipState.Ready)
		{
			switch (_currentFlipState)
			{
				case FlipState.Ready:
					if (_activationCondition == ActivationCondition.Timed)
					{
						float currentTimeBetweenFlips = _levelEditorCommonFlipperEditor.TimeBetweenFlips;
						// The random cooldown is rolled once per wait, and the value read above is
						// kept for this step, so the new value applies from the next step until
						// the wait completes.
						if (_levelEditorCommonFlipperEditor.RandomCooldown && !_hasRandomizedFlip)
						{
							_levelEditorCommonFlipperEditor.TimeBetweenFlips = _levelEditorCommonFlipperEditor.FgRandom.Range(_levelEditorCommonFlipperEditor.TimeBetweenFlipsMin, _levelEditorCommonFlipperEditor.TimeBetweenFlipsMax);
							_hasRandomizedFlip = true;
						}

						// At this point FixedUpdate has already let the countdown reach zero or
						// below, so using it as the wait lets the first timed flip fire on the
						// next step instead of after a full cooldown.
						if (_inStartDelay)
						{
							currentTimeBetweenFlips = _elapsedDelay;
						}

						// Only the server or the editor starts timed flips; clients follow the
						// broadcast request.
						if (GameState.IsGameServer || Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
						{
							// This does not change state itself. The state changes when
							// ServerStartFlip leads to StartFlip, and until then the wait is
							// checked again every step.
							WaitForDelayThenPerformAction(currentTimeBetweenFlips, ServerStartFlip);
						}
					}
					break;
				case FlipState.Flipping:
					// Rotates from rest to extended over _flipStateDuration, then releases
					// launched players and moves to Extended.
					MoveToRotation(_returnLocalRotation, _extendedLocalRotation, _flipStateDuration, FlipState.Extended, HandleExtendComplete);
					break;
				case FlipState.Extended:
					WaitForDelayThenChangeState(_extendedStateDuration, FlipState.Returning);
					break;
				case FlipState.Returning:
					// Rotates back to rest, then re-orients to the next stored direction once
					// Ready.
					MoveToRotation(_extendedLocalRotation, _returnLocalRotation, _returningStateDuration, FlipState.Ready, RefreshFlipDirection);
					break;
			}
		}
	}

	/// <summary>
	/// Fires once the timer passes the delay, then clears the start-delay and re-roll flags so
	/// later waits use the normal, freshly rolled cooldown. The timer itself is not reduced here.
	/// </summary>
	private void WaitForDelayThenPerformAction(float delay, Action onComplete = null)
	{
		if (_elapsedStateDuration > delay)
		{
			onComplete?.Invoke();

			_inStartDelay = false;
			_hasRandomizedFlip = false;
		}
	}

	private void WaitForDelayThenChangeState(float delay, FlipState nextState, Action onComplete = null)
	{
		if (_elapsedStateDuration > delay)
		{
			onComplete?.Invoke();
			MoveToNextState(nextState, delay);
		}
	}

	/// <summary>
	/// Carries leftover time forward and re-enters HandleState, so several short states can finish
	/// in one step. For example, an elapsed 0.35 with a 0.3 flip duration enters Extended with 0.05
	/// already counted.
	/// </summary>
	private void MoveToNextState(FlipState newState, float previousStateDuration)
	{
		_currentFlipState = newState;
		_elapsedStateDuration -= previousStateDuration;
		HandleState();
	}

	private void MoveToRotation(Quaternion startRotation, Quaternion targetRotation, float moveDuration, FlipState nextState, Action onComplete = null)
	{
		// Progress is clamped to 0..1 so overshoot past the duration never rotates beyond the
		// target pose.
		float progress = Mathf.Clamp(_elapsedStateDuration / moveDuration, 0f, 1f);
		Quaternion newRotation = Quaternion.Lerp(startRotation, targetRotation, progress);
		_flipperTransform.localRotation = newRotation;

		float blendedShapeProgress = 0f;
		switch (_currentFlipState)
		{
			case FlipState.Flipping:
				// Flipping raises the bend weight as it tilts; for example a 45 degree flipper at
				// progress 0.5 gives 25. Returning lowers it the same way, and any other state
				// writes 0.
				blendedShapeProgress = progress * _flipAngle * AngleToBlendShapeFactor;
				break;
			case FlipState.Returning:
				blendedShapeProgress = (1f - progress) * _flipAngle * AngleToBlendShapeFactor;
				break;
		}
		_skinnedMeshRenderer.SetBlendShapeWeight(_flipDirectionBlendshapeIndex, blendedShapeProgress);
		// The test is strictly greater, so a state lasts at least its full duration before moving
		// on.
		if (_elapsedStateDuration > moveDuration)
		{
			onComplete?.Invoke();
			MoveToNextState(nextState, moveDuration);
		}
	}

	private void HandleExtendComplete()
	{
		// Controllers destroyed since their launch are skipped; the set is cleared either way so
		// the next flip starts empty.
		foreach (FallGuysCharacterController fgcc in _fallGuysBeingFlipped)
		{
			if (fgcc != null)
			{
				fgcc.IgnoreCollisions(_flipperCollider, false);
			}
		}

		_fallGuysBeingFlipped.Clear();
	}

	private void ApplyForceToPlayer(FallGuysCharacterController fgcc)
	{
		// The launch direction is the extended pose's up axis, turned into world space through the
		// orientation transform, so players are pushed along the flipper's face.
		Quaternion worldRotation = _orientationTransform.TransformRotation(_extendedLocalRotation);
		Vector3 launchDirection = worldRotation * Vector3.up;
		fgcc.ApplyExternalForce(launchDirection, launchDirection * _launchForce, fgcc.CachedTransform.position, base.gameObject, true, ForceMode.Impulse, false);
		// Collisions with the flipper are then ignored so the rising paddle does not catch the
		// player again until the extension finishes.
		fgcc.IgnoreCollisions(_flipperCollider, true);
		_fallGuysBeingFlipped.Add(fgcc);
	}

	public void ResetFlipper()
	{
		ZeroBlendShapeWeights();
		// Passing the whole elapsed time zeroes the timer while entering Ready; the pose is
		// snapped to rest afterwards.
		MoveToNextState(FlipState.Ready, _elapsedStateDuration);
		_flipperTransform.localRotation = _returnLocalRotation;
	}

	public void SetStartDelay(float startDelay)
	{
		// The countdown restarts from the editor's StartDelay, not from the value passed in.
		ResetDelay();
	}

	private void ResetDelay()
	{
		// Both branches set _inStartDelay, so the first timed flip after a reset waits on
		// _elapsedDelay, which is 0 when no delay is set.
		if (_levelEditorCommonFlipperEditor.StartDelay > 0)
		{
			_inStartDelay = true;
			_elapsedDelay = _levelEditorCommonFlipperEditor.StartDelay;
		}
		else
		{
			_inStartDelay = true;
			_elapsedDelay = 0f;
		}
	}

	public void SetRandomDirectionBool(bool value)
	{
		// The passed value is not read; the mode comes from the editor, choosing a fresh direction
		// in random mode or the default otherwise.
		if (_levelEditorCommonFlipperEditor.IsFlipDirectionRandom())
		{
			_levelEditorCommonFlipperEditor.NextFlipDirection = SelectNextFlipDirection();
		}
		else
		{
			_levelEditorCommonFlipperEditor.NextFlipDirection = _defaultFlipDirection;
		}

		RefreshFlipDirection();
	}

	public void SetFGRandom(FGRandom fgRandom)
	{
		_levelEditorCommonFlipperEditor.FgRandom = fgRandom;
	}

	public void Preview()
	{

	}

	public void PreviewValueChanged()
	{
		// Ends, resets, then restarts, so a changed preview value replays from a clean Ready
		// state.
		_levelEditorCommonFlipperEditor.EndActiveObject();
		ResetActiveObject();
		StartActiveObject(true);
	}

	public void EndPreview()
	{
		ResetFlipper();
	}

	#endregion

}
