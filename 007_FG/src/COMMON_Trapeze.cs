using System;
using System.Linq;
using System.Text;
using FG.Common;
using FG.Common.Network;
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Swinging trapeze which a player can grab and spin around the rail.
/// Has slots set to each tower guaranteed not to collide.
/// </summary>
public sealed class COMMON_Trapeze : RMIBehaviour, IPropertyChangedCallback
{
	[OnValueChanged]
	[SerializeField]
	[Header("Parameters")]
	//Amount of slots/grabbable placed on the trapeze.
	private uint _slotsAmount = 5;
	[OnValueChanged]
	[SerializeField]
	//Width of the grabbable surface. For proper clamping of the player position.
	private float _slotWidth = 2.0f;
	[OnValueChanged]
	[SerializeField]
	private float _slotSideWidthShift = 0.5f;

	[OnValueChanged]
	[SerializeField]
	private float _ropeHeightScale = 1.0f;

	[SerializeField]
	private float _alternativeSlotThreshold = 0.5f;
	[SerializeField]
	private GameObject[] _grabSlotPrefabs;

	[UnityEngine.Header("Object Hookups")]
	[SerializeField]
	[ReadOnly]
	private Collider _ledgeCollider;

	[SerializeField]
	[ReadOnly]
	private Transform _leftBeamStartTransform;

	[SerializeField]
	[ReadOnly]
	private Transform _rightBeamStartTransform;

	[SerializeField]
	[ReadOnly]
	private Transform[] _ropes;

	[SerializeField]
	[ReadOnly]
	private Transform[] _ropeBottoms;

	[SerializeField]
	[ReadOnly]
	private Transform _beam;

	[SerializeField]
	[ReadOnly]
	private Transform _grabSlotParent;


	private COMMON_NewPendulum _pendulum;
	private COMMON_LaserSwing _laserSwing;
	private Rigidbody _rigidbody;
	private MIVAREXNetID[] _slotsOccupiedByPlayers;
	private static readonly StringBuilder _builder = new StringBuilder(40);
	private static readonly MIVAREXNetID _randomPlayerNumber = new MIVAREXNetID(999);
	private int _syncOccupiedSlots;
	private const float _SimulatePeriods = 30f;
	private float _simulateOccupiedSlotsAfter = -1f;
	private const bool SimulateOccupiedTrapeze = false;
	private const bool VisualizeOccupiedTrapeze = false;
	public float currentSwingPhase;
	public float relativeSwingPhase;
	
	private Material[] _slotMaterials = null;
		
	public Collider LedgeCollider => _ledgeCollider;
	public Vector3 AngularVelocity => _rigidbody.angularVelocity;
	public float RopeHeightScale => _ropeHeightScale;

	private Vector3 LocalGrabStartPosition => _leftBeamStartTransform.InverseTransformPoint(_leftBeamStartTransform.position) + Vector3.right * _slotSideWidthShift;
	private Vector3 LocalGrabEndPosition => _leftBeamStartTransform.InverseTransformPoint(_rightBeamStartTransform.position) + Vector3.left * _slotSideWidthShift;
	/// <summary>
	/// Centre of slot index, half a slot width in from the shifted start. With a width of 2 and a
	/// shift of 0.5, slot 1 sits 3.5 right of the left beam.
	/// </summary>
	private Vector3 SlotGrabPosition(Vector3 localStartPos, int index) => _leftBeamStartTransform.TransformPoint(localStartPos + (index + 0.5f) * _slotWidth * Vector3.right);

	public Vector3 SwingForwardDirection => transform.forward;
	
	/// <summary>
	/// Reads the sign of the local x angular velocity to tell the backswing apart.
	/// </summary>
	public bool IsOnBackswing => transform.InverseTransformDirection(AngularVelocity).x > 0f;

	/// <summary>
	/// Called during design time to alter the model according to the parameters.
	/// </summary>
	public void OnPropertyChanged()
	{
		// Clamps the inspector values first, so the layout below never works with zero slots,
		// slots narrower than 1, or negative shifts or scales.
		_slotsAmount = Math.Max(_slotsAmount, 1U);
		_slotWidth = Math.Max(1f, _slotWidth);
		_slotSideWidthShift = Math.Max(0f, _slotSideWidthShift);
		_ropeHeightScale = Math.Max(0f, _ropeHeightScale);

		if (_laserSwing == null)
		{
			_laserSwing = GetComponent<COMMON_LaserSwing>();
		}

		// For example, 5 slots of width 2 with a side shift of 0.5 give a total width of 11.
		var totalWidth = _slotsAmount * _slotWidth + _slotSideWidthShift * 2;
		_laserSwing.SetWidth(totalWidth);
		_laserSwing.OnPropertyChanged();

		if (_grabSlotParent == null)
		{
			Debug.LogError("Grab Slot Parent is not set for trapeze", this);
		}
		else if (_grabSlotPrefabs.Length == 0)
		{
			Debug.LogError("Grab Slot Prefabs has no entries set", this);
		}
		else
		{
			var existingSlots =
				(from Transform slot in _grabSlotParent
				select slot).ToList();

			//Destroy all slots so we can respawn them, else when we e.g. go from 3 slots -> 10 slots, we would only
			//destroy the preexisting 3 slots.
			foreach (var existingSlot in existingSlots)
			{
				DestroyImmediate(existingSlot.gameObject);
			}

			var prefabsAmount = _grabSlotPrefabs.Length;

			for (var slotIndex = 0; slotIndex < _slotsAmount; slotIndex++)
			{
				// Prefabs repeat in turn when there are more slots than prefabs.
				var prefabIndex = slotIndex % prefabsAmount;

				GameObject slot = Instantiate(_grabSlotPrefabs[prefabIndex], _grabSlotParent, false);
				var slotPosition = new Vector3(_slotWidth * slotIndex, 0, 0);

				//Lay the slots out in a row.
				slot.transform.localPosition = slotPosition;
			}

			// Move the grab slot parent position so the slots are set inside of the beams properly
			var localScale = _grabSlotParent.transform.localPosition;
			// Offsets the row so its span is centred around the beam's middle. With 5 slots of
			// width 2 the offset is 1 - 5 = -4.
			var xDiffFromBeamMidPoint = _slotWidth / 2 - (_slotsAmount * _slotWidth / 2);

			_grabSlotParent.transform.localPosition = new Vector3(xDiffFromBeamMidPoint, localScale.y, localScale.z);
		}

		var ropeAmount = _ropes.Count();
		if (ropeAmount < 2)
		{
			Debug.LogError("Ropes doesn't have at least 2 entries", this);
		}
		else if (ropeAmount != _ropeBottoms.Count())
		{
			Debug.LogError("Ropes and Ropes Bottoms don't have the same number of entries", this);
		}
		else
		{
			for (int i = 0; i < _ropes.Count(); i++)
			{
				var rope = _ropes[i];

				// Set the height (Y) of the rope via scale, we move the ropes bottom inline with the new ropes
				// height, then we set the Ropes position via the bottom y so it's afixed to the beam
				rope.localScale = new Vector3(rope.localScale.x, _ropeHeightScale, rope.localScale.z);

				// Have to temporarily set the prefabs rotation to zero else the returned size of rotated prefabs
				// by x will be incorrect
				var currentRot = transform.rotation;
				// Renderer bounds are world axis-aligned, so measuring at identity rotation gives
				// the true rope height.
				transform.rotation = Quaternion.identity;
				float ropeHeight = rope.GetComponentInChildren<Renderer>().bounds.size.y;

				// Set rotation back to the correct one
				transform.rotation = currentRot;

				var ropebottom = _ropeBottoms[i];
				ropebottom.localPosition = new Vector3(
					ropebottom.localPosition.x,
					rope.localPosition.y - ropeHeight, 
					ropebottom.localPosition.z
				);
			}
		}

		//Move Beam on the mid-position from 2 ends
		if (_beam != null)
		{
			_beam.position = (_leftBeamStartTransform.position + _rightBeamStartTransform.position) / 2;
		}
		else
		{
			Debug.LogError("Beam is not set", this);
		}
	}

	/// <summary>
	/// Cache grabbable arrays and the rigidBody.
	/// </summary>
	private void Start()
	{
		// Sized from _slotsAmount at start. Every slot begins as Invalid, which is what marks it
		// free.
		_slotsOccupiedByPlayers = new MIVAREXNetID[_slotsAmount];
		for (int i = 0; i < _slotsAmount; i++)
		{
			_slotsOccupiedByPlayers[i] = MIVAREXNetID.Invalid;
		}
		
		_rigidbody = GetComponent<Rigidbody>();
		_pendulum = GetComponent<COMMON_NewPendulum>();
		
	}

	protected override void RegisterRemoteMethods()
	{
		_syncOccupiedSlots = RegisterRemoteMethod("ClientSlotsUpdatedRequested", typeof(Action<int, uint>));
	}

	private static string GetSlotState(ref MIVAREXNetID[] slotsOccupiedByPlayers)
	{
		_builder.Clear();
		
		for (var index = 0; index < slotsOccupiedByPlayers.Length; index++)
		{
			var slot = slotsOccupiedByPlayers[index];
			_builder.Append($"{index}: {slot} ");
		}

		return _builder.ToString();
	}

	public bool IsSlotIdInvalid(int slotId)
	{
		// Valid ids run from 0 to _slotsAmount - 1.
		return slotId <= -1 || slotId >= _slotsAmount;
	}

	public bool IsSlotOccupiedByPlayer(int slotId, MIVAREXNetID characterId)
	{
		// Does not check the range; callers validate slotId first. Passing Invalid as the id asks
		// whether the slot is free.
		return _slotsOccupiedByPlayers[slotId] == characterId;
	}

	public int GetSlotOccupiedByPlayer(MIVAREXNetID characterId)
	{
		for (var index = 0; index < _slotsOccupiedByPlayers.Length; index++)
		{
			if (IsSlotOccupiedByPlayer(index, characterId))
			{
				return index;
			}
		}

		// -1 means the player holds no slot.
		return -1;
	}

	public bool TryToSetSlotState(int slotId, MIVAREXNetID characterId, bool state)
	{
		if (IsSlotIdInvalid(slotId))
		{
			GDbg.DebugLogWarning($"TryToSetSlotState {slotId} is incompatible!!!");
			return false;
		}

		// Taking a slot succeeds when it is free or already held by the same player. Only an
		// actual change is sent to all peers.
		if (state)
		{
			if (IsSlotOccupiedByPlayer(slotId, MIVAREXNetID.Invalid))
			{
				GDbg.DebugLog($"TryToSetSlotState adding player {characterId} to slot {slotId}");
				_slotsOccupiedByPlayers[slotId] = characterId;
				InvokeMethodEverywhere(_syncOccupiedSlots, slotId, (uint)characterId);

				return true;
			}

			if (IsSlotOccupiedByPlayer(slotId, characterId))
			{
				return true;
			}

			GDbg.DebugLogWarning($"TryToSetSlotState can't add {characterId} to slot {slotId} because it's occupied by {_slotsOccupiedByPlayers[slotId]}");
			return false;
		}

		// Releasing succeeds when the player held the slot or it was already free. It fails only
		// when someone else holds it.
		if (IsSlotOccupiedByPlayer(slotId, characterId))
		{
			GDbg.DebugLog($"TryToSetSlotState remove player {characterId} from slot {slotId}");
			_slotsOccupiedByPlayers[slotId] = MIVAREXNetID.Invalid;
			InvokeMethodEverywhere(_syncOccupiedSlots, slotId, (uint)MIVAREXNetID.Invalid);
			return true;
		}

		if (IsSlotOccupiedByPlayer(slotId, MIVAREXNetID.Invalid))
		{
			return true;
		}

		GDbg.DebugLogWarning($"TryToSetSlotState can't remove {characterId} from slot {slotId} because it's occupied by {_slotsOccupiedByPlayers[slotId]}");
		return false;
	}

	public void ClientSlotsUpdatedRequested(int slotId, uint characterId)
	{
			if (IsSlotIdInvalid(slotId))
			{
				GDbg.DebugLogWarning($"ClientSlotsUpdatedRequested {slotId} is incompatible!!!");
				return;
			}

			// The server already wrote the value in TryToSetSlotState, so only clients copy the id
			// in; both sides refresh the visual.
			if (!GameState.IsGameServer)
			{
				_slotsOccupiedByPlayers[slotId] = new MIVAREXNetID(characterId);
				GDbg.DebugLog("Trapeze: Received " + GetSlotState(ref _slotsOccupiedByPlayers));
			}
			else
			{
				GDbg.DebugLog("Trapeze: Sent " + GetSlotState(ref _slotsOccupiedByPlayers));
			}

			UpdateVisualOccupiedOnTheBar(slotId, !IsSlotOccupiedByPlayer(slotId, MIVAREXNetID.Invalid));
	}

	public void FindAlternativeSlotForPlayer(MIVAREXNetID characterId, sbyte wantedSlotByPlayer, out sbyte slotIndex, out Vector3 curPosition)
	{
		slotIndex = -1;
		curPosition = Vector3.zero;
		// Tries the left neighbour first, then the right; neither is range-checked until
		// IsSlotIdInvalid is called.
		int left = wantedSlotByPlayer - 1;
		int right = wantedSlotByPlayer + 1;
		if (!IsSlotIdInvalid(left) && IsSlotOccupiedByPlayer(left, MIVAREXNetID.Invalid))
		{
			slotIndex = (sbyte)left;
		}
		else if (!IsSlotIdInvalid(right) && IsSlotOccupiedByPlayer(right, MIVAREXNetID.Invalid))
		{
			slotIndex = (sbyte)right;
		}

		if (slotIndex != -1)
		{
			curPosition = GetSlotPosition(slotIndex);
			// The chosen slot is claimed at once so another player cannot take it before this
			// player does.
			TryToSetSlotState(slotIndex, characterId, true);
		}
	}

	public Vector3 GetSlotPosition(int slotIndex)
	{
		return SlotGrabPosition(LocalGrabStartPosition, slotIndex);
	}

	public void FindUnoccupiedSlotForPlayer(Vector3 characterPos, out sbyte slotIndex, out Vector3 midSlotPosition)
	{
		slotIndex = -1;
		midSlotPosition = Vector3.zero;

		// To convert the slot indexes to X world values we need to take into account the position and rotation of the 
		// trapeze. We convert to local space using InverseTransformPoint with the character postion and use the result
		// to compare against the local space of the beams start and end to determine if character is within grab bounds
		// and then find the slot index of the trapeze they should be grabbing

		characterPos = _leftBeamStartTransform.InverseTransformPoint(characterPos);

		// Get local start and end positions to be used for bounds checks against the character position
		Vector3 localStartPos = LocalGrabStartPosition;
		Vector3 localEndPos = LocalGrabEndPosition;

		// Grab bounds check just checks if the server decides the client should not really be able to grab the trapeze.
		if (characterPos.x > localEndPos.x || characterPos.x < localStartPos.x)
		{
			GDbg.DebugLog($"Can't grab trapeze as the character position {localStartPos.x} > {characterPos.x} > {localEndPos.x}");
			return;
		}

		// Slot index from the local x distance past the grab start. For example, with a width of
		// 2, an offset of 4.7 gives 2.35, which truncates to slot 2.
		var fPrevSlotIndex = Mathf.Abs(localStartPos.x - characterPos.x) / _slotWidth;
		slotIndex = (sbyte)Math.Truncate(fPrevSlotIndex);
		if (IsSlotIdInvalid(slotIndex))
		{
			GDbg.DebugLogWarning($"Smth went wrong, the index is {slotIndex} ({fPrevSlotIndex}) > {_slotsAmount} {localStartPos} {characterPos}");
			slotIndex = -1;
			return;
		}

		if (!IsSlotOccupiedByPlayer(slotIndex, MIVAREXNetID.Invalid))
		{
			// Neighbours are reached only when the player stands within _alternativeSlotThreshold
			// of a slot edge. With a threshold of 0.5, 2.35 checks slot 1 but not slot 3.
			sbyte prevIdx = (sbyte)Mathf.Max(0, (int)Math.Truncate(fPrevSlotIndex - _alternativeSlotThreshold));
			sbyte nextIdx = (sbyte)Mathf.Min((int)Math.Truncate(fPrevSlotIndex + _alternativeSlotThreshold),
				_slotsAmount - 1);
			if (prevIdx != slotIndex && IsSlotOccupiedByPlayer(prevIdx, MIVAREXNetID.Invalid))
			{
				GDbg.DebugLogWarning($"The index {slotIndex} is occupied, changing it to slot on the left {prevIdx}");
				slotIndex = prevIdx;
			}
			else if (nextIdx != slotIndex && IsSlotOccupiedByPlayer(nextIdx, MIVAREXNetID.Invalid))
			{
				GDbg.DebugLogWarning($"The index {slotIndex} is occupied, changing it to the slot on the right {nextIdx}");
				slotIndex = nextIdx;
			}
			else
			{
				GDbg.DebugLogWarning($"The index {slotIndex} is occupied, no suitable slots");
				slotIndex = -1;
			}
		}

		// When no slot is free, slotIndex is -1 here, so the position is worked out from index -1
		// rather than left at zero.
		midSlotPosition = SlotGrabPosition(localStartPos, slotIndex);
	}

	public float GetPlayerRelativeSwingPhase(Vector3 playerForward)
	{
		float swingPhase = _pendulum.CurrentSwingPhase;

		// Compare local space foward directions to determine if relative swing phase is negative or positive
		Vector3 swingForwardDirLocal = transform.InverseTransformDirection(SwingForwardDirection);
		Vector3 playerForwardLocal = transform.InverseTransformDirection(playerForward);

		// The phase is negated when the player faces the same way as the swing forward, so its
		// sign is relative to the player's facing.
		if (swingForwardDirLocal.z * playerForwardLocal.z > 0)
		{
			swingPhase *= -1;
		}

		relativeSwingPhase = swingPhase;
		currentSwingPhase = _pendulum.CurrentSwingPhase;
		return swingPhase;
	}

	public string GetSlots()
	{
		return GetSlotState(ref _slotsOccupiedByPlayers);
	}

	public void LateUpdate()
	{
	}
	
	private void SimulateOccupiedSlots()
	{
		for (var index = 0; index < _slotsOccupiedByPlayers.Length; index++)
		{
			if (IsSlotOccupiedByPlayer(index, _randomPlayerNumber))
			{
				TryToSetSlotState(index, _randomPlayerNumber, false);
			}
		}

		// Fills all but one slot with the placeholder id, retrying random picks until each claim
		// succeeds.
		for (int i = _slotsOccupiedByPlayers.Length - 1; i > 0;)
		{
			var pos = Random.Range(0, _slotsOccupiedByPlayers.Length);
			if (TryToSetSlotState(pos, _randomPlayerNumber, true))
			{
				i--;
			}
		}

		for (var index = 0; index < _slotsOccupiedByPlayers.Length; index++)
		{
			UpdateVisualOccupiedOnTheBar(index, !IsSlotOccupiedByPlayer(index, MIVAREXNetID.Invalid));
		}
	}

	private void UpdateVisualOccupiedOnTheBar(int slotId, bool occupied)
	{
	}
}
