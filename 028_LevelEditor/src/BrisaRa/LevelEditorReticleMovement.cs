/*
 * Moves the level editor's 3D reticle, and the camera with it, from stick and up/down input each
 * time HandleReticleMovement is called. It reads input through the
 * LevelEditorInputPriorityController under the CameraNavigation class, so a blocked class yields
 * zero input. It builds movement axes from the camera, a snap socket or a moving platform. It then
 * scales the move by frame time, camera zoom and a hold-to-accelerate timer, and clamps it to the
 * map. Initialise must run first, because every public movement method returns early or zero until
 * it has. The acceleration coroutine runs on the camera controller, since this class has no update
 * loop of its own.
 */
using FG.Common;
using Framework;
using System;
using System.Collections;
using UnityEngine;
using Albenia.Framework;
using FMOD.Studio;
using Albenia.Framework.ExtensionMethods;
using Levels.Obstacles;
using LevelEditor;
using MIVAREX.Utility;

namespace BrisaRa
{
public class LevelEditorReticleMovement
{
    /// <summary>
    /// Rewired action ids. MoveX and MoveY are read together as the 2D stick, and Up and Down as
    /// the vertical pair.
    /// </summary>
    private const int MoveXAction = 100;
    private const int MoveYAction = 99;
    private const int UpAction = 106;
    private const int DownAction = 107;

    /// <summary>
    /// Set only by Initialise. HandleReticleMovement and KeepReticleInMapBounds do nothing until it
    /// is true.
    /// </summary>
    private bool _initialised = false;

	private Rewired.Player _rewiredPlayer = null;
    private GameObject _reticleGameObject = null;
    private Transform _camera;
    private LevelEditorCameraController _cameraController;
    private Bounds _selectionBounds;

    /// <summary>
    /// Last nonzero vertical step that drove the move sound. A sign change against it restarts the
    /// sound, so the up and down sounds do not overlap.
    /// </summary>
    private float _audioPrevUpdown = 0.0f;
    private EventInstance _moveUpDownAudioEvent;

    /// <summary>
    /// Seconds the current direction has been held. AccelerationValue turns it into a speed factor.
    /// It is capped at EndAccelerationTime and reset to zero when the direction breaks.
    /// </summary>
    private float _elapsedAcceleration = 0.0f;
    /// <summary>
    /// Handle to the running acceleration coroutine. It is non-null while one is started, which
    /// stops a second one being started.
    /// </summary>
    private IEnumerator _accelRoutine = null;
    private Vector2 _prevInput = Vector2.zero;
    private float _prevUpdown = 0.0f;
    
    public bool MovedThisFrame
    {
	    get; 
	    private set;
    }

    /// <summary>
    /// With no reticle object the getter returns Vector3.zero and the setter ignores the value.
    /// </summary>
    public Vector3 ReticlePosition
    {
        get
        {
            return _reticleGameObject == null ? Vector3.zero : _reticleGameObject.transform.position;
        }

        set
        {
            if (_reticleGameObject != null)
            {
                _reticleGameObject.transform.position = value;
                // Pushes the new position to a global shader vector, so materials can react to
                // where the reticle is.
                Shader.SetGlobalVector(ReticleWorldPos, _reticleGameObject.transform.position);
            }
        }
    }

    /// <summary>
    /// Clears the acceleration state and stops every coroutine on the camera controller.
    /// _accelRoutine is nulled, so the next held direction starts a fresh timer.
    /// </summary>
    public void Initialise(Rewired.Player rewiredPlayer, Transform camera, GameObject reticleGameObject, LevelEditorCameraController cameraController)
    {
	    _rewiredPlayer = rewiredPlayer;
        _camera = camera;
        _reticleGameObject = reticleGameObject;
        _cameraController = cameraController;

        _initialised = true;
	    _prevUpdown = 0;
	    _prevInput = Vector2.zero;
	    _accelRoutine = null;
	    _elapsedAcceleration = 0;
	    
        _cameraController.StopAllCoroutines();
    }

    #region Reticle Movement

    /// <summary>
    /// Gives the world directions for stick Y (fwd), stick X (right) and vertical input (up). By
    /// default these are the camera axes, with fwd flattened to the ground.
    /// </summary>
    private void ComputeReticleMovementVectors(
	    LevelEditorPlaceableObject selectedObject,
	    LevelEditorStateReticle state,
	    LevelEditorStateReticleBase.ReticleMode reticleMode,
	    out Vector3 fwd,
	    out Vector3 right,
	    out Vector3 up)
    {
	    fwd = _camera.forward;
	    right = _camera.right;
	    up = Vector3.up;

	    var applied = false;
	    if(selectedObject.IsNotNull())
	    {
		    if (selectedObject.ActiveSnapSocket.IsNotNull())
		    {
			    var direction = selectedObject.ActiveSnapSocket.Direction;
			    // The socket rule is used only when the socket faces the camera and lies more than
			    // 5 degrees from every world axis. Sockets that line up with an axis fall through
			    // to the flat camera movement.
			    if (Vector3.Dot(_camera.forward, direction) < 0 &&
			        Vector3.Angle(direction, Vector3.up) > 5 && 
			        Vector3.Angle(direction, Vector3.down) > 5 &&
			        Vector3.Angle(direction, Vector3.right) > 5 &&
			        Vector3.Angle(direction, Vector3.left) > 5 &&
			        Vector3.Angle(direction, Vector3.forward) > 5 &&
			        Vector3.Angle(direction, Vector3.back) > 5)
			    {
				    // The socket direction is flipped to point upward, and right is laid into its
				    // plane. fwd is the cross product, so stick Y slides along the socket's slope.
				    // up then returns to world up for vertical input.
				    up = Mathf.Sign(direction.y) * direction;
				    right = Vector3.ProjectOnPlane(right, up);
				    right.Normalize();
				    fwd = Vector3.Cross(right, up);
				    up = Vector3.up;
				    
				    applied = true;
			    }
		    }
		    else if (reticleMode == LevelEditorStateReticleBase.ReticleMode.MovingPlatformPainter)
		    {
			    // For an XZ painting axis, stick movement follows the platform's local axes that
			    // lie closest to the camera's forward and right. For other axes, stick Y follows
			    // the platform's up, and vertical input follows the axis closest to the camera's
			    // forward.
			    if (state.CurrentMovingPlatform.paintableAxis == LevelEditorCommonMovingPlatform.MovingPlatformAxis.XZ)
			    {
				    fwd = state.GetClosestTransformDirection(selectedObject.transform, _camera.forward);
				    right = state.GetClosestTransformDirection(selectedObject.transform, _camera.right);
				    up = selectedObject.transform.up;
			    }
			    else
			    {
				    fwd = selectedObject.transform.up;
				    right = state.GetClosestTransformDirection(selectedObject.transform, _camera.right);
				    up = state.GetClosestTransformDirection(selectedObject.transform, _camera.forward);
			    }
			    applied = true;
		    }
	    }

	    if (!applied)
	    {
		    // With y removed, a camera looking straight down leaves fwd near zero. Unity's
		    // Normalize then sets it to zero, so stick Y produces no move.
		    fwd.y = 0;
		    fwd.Normalize();
	    }
    }

    /// <summary>
    /// Keeps the acceleration timer running while the stick points close to last frame's direction
    /// (dot at or above the threshold) or vertical input is nonzero. Otherwise the timer is stopped
    /// and reset.
    /// </summary>
    private void CheckDirAcceleration(Vector2 input, float updown)
    {
	    float dotInto = Vector2.Dot(_prevInput, input);
	    _prevInput = input;
	    _prevUpdown = updown;
	    if (dotInto >= _cameraController.AccelerationDotThreshold || (Mathf.Sign(_prevUpdown) == Mathf.Sign(updown) && updown != 0))
	    {
		    CheckDirAccelerationTimer();
	    }
	    else
	    {
		    StopDirAccelerationTimer();
	    }
    }
    
    public void CheckDirAccelerationTimer()
    {
	    if (_accelRoutine == null)
	    {
		    _accelRoutine = DirAccelerationRoutine();
		    _cameraController.StartCoroutine(_accelRoutine);
	    }
    }
    
    public void StopDirAccelerationTimer()
    {
	    _elapsedAcceleration = 0.0f;
	    if (_accelRoutine != null)
	    {
		    _cameraController.StopCoroutine(_accelRoutine);
		    _accelRoutine = null;
	    }
    }

    /// <summary>
    /// Adds frame time at each end of frame until EndAccelerationTime, then holds that value.
    /// _accelRoutine stays set after this, so the timer restarts only after
    /// StopDirAccelerationTimer.
    /// </summary>
    IEnumerator DirAccelerationRoutine()
    {
	    var endAccel = _cameraController.EndAccelerationTime;
	    
	    _elapsedAcceleration = 0.0f;
	    while (_elapsedAcceleration < endAccel)
	    {
		    yield return Helpers.SafeWaitForEndOfFrame();
		    _elapsedAcceleration += Time.deltaTime;
	    }
	    _elapsedAcceleration = endAccel;
    }

    /// <summary>
    /// postHandleReticleMovement receives the bounds-clamped move, or zero when the selected object
    /// may not move. The reticle itself moves by that clamped move after any moving-platform
    /// painter clamp.
    /// </summary>
    public void HandleReticleMovement(ref Vector3 postHandleReticleMovement, LevelEditorStateReticleBase.ReticleMode reticleMode, LevelEditorPlaceableObject selectedObject, bool canMoveVertically = true)
    {
	    if(!_initialised)
        {
            return ;
        }

        if (Helpers.IsNotNull(selectedObject) && !selectedObject.IsActionValid(LevelEditorPlaceableObject.Action.Movement))
        {
            StopUpDownMovementAudio();
            postHandleReticleMovement = Vector3.zero;
            return;
        }
        
        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        
        var movingObject = selectedObject;
        var stateReticle = levelEditorManager.CurrentState as LevelEditorStateReticle;
        // In painter mode, the axes come from the platform being painted rather than from the
        // selection.
        if (Helpers.IsNotNull(stateReticle) && reticleMode == LevelEditorStateReticle.ReticleMode.MovingPlatformPainter)
        {
	        movingObject = stateReticle.CurrentMovingPlatform._placeableObject;
        }

        ComputeReticleMovementVectors(movingObject, stateReticle, reticleMode, out var fwd, out var right, out var up);

        var input = Vector2.zero;
        // The stick is ignored in AdvancedRotate, and in multi-select while that handler is
        // rotating, so the stick can drive rotation there.
        if ((reticleMode != LevelEditorStateReticleBase.ReticleMode.AdvancedRotate && 
             reticleMode != LevelEditorStateReticleBase.ReticleMode.MultiSelect) || 
            (reticleMode == LevelEditorStateReticleBase.ReticleMode.MultiSelect && !levelEditorManager.GetMultiselectHandler().IsInAdvancedRotate))
        {
	        input = Singleton<LevelEditorInputPriorityController>.Instance.GetAxis2D(_rewiredPlayer, MoveXAction, MoveYAction, LevelEditorInputPriorityController.Classification.CameraNavigation);
        }
        
        // Clamping to length 1 keeps diagonals as fast as straight moves. For example, (1,1)
        // becomes about (0.71,0.71).
        input = Vector2.ClampMagnitude(input, 1f);
        
        if(levelEditorManager.Camera.JoystickSensitivity != null) 
        {
        	input = levelEditorManager.Camera.JoystickSensitivity.ApplyMapping(input); 
        }

        float updown = 0.0f; 
        if(canMoveVertically)
        {
	        // A selected object moves up or down in fixed VerticalMovementStep steps on repeating
	        // presses, and holding both buttons cancels them out. A free reticle uses the analog
	        // difference Up minus Down instead.
	        if (Helpers.IsNotNull(selectedObject))
	        {
		        bool bothDown = Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, UpAction,
					        LevelEditorInputPriorityController.Classification.CameraNavigation) &&
				        Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, DownAction,
					        LevelEditorInputPriorityController.Classification.CameraNavigation);

		        if (!bothDown)
		        {
			        if (Singleton<LevelEditorInputPriorityController>.Instance.GetButtonRepeating(_rewiredPlayer, UpAction,
				            LevelEditorInputPriorityController.Classification.CameraNavigation))
			        {
				        updown = levelEditorManager.Camera.VerticalMovementStep;
			        }
			        else if (Singleton<LevelEditorInputPriorityController>.Instance.GetButtonRepeating(_rewiredPlayer, DownAction,
				            LevelEditorInputPriorityController.Classification.CameraNavigation))
			        {
				        updown = -levelEditorManager.Camera.VerticalMovementStep;
			        }
		        }
	        }
	        else
	        {
		        updown = Singleton<LevelEditorInputPriorityController>.Instance.GetAxis(_rewiredPlayer, UpAction,
			           LevelEditorInputPriorityController.Classification.CameraNavigation) -
		           Singleton<LevelEditorInputPriorityController>.Instance.GetAxis(_rewiredPlayer, DownAction,
			           LevelEditorInputPriorityController.Classification.CameraNavigation);
	        }
        }

        // Controls the vertical move sound. It plays only for a selected object with a nonzero
        // step, and stops when neither button is held or nothing is selected.
        if (Singleton<LevelEditorInputPriorityController>.Instance.CanFire(LevelEditorInputPriorityController.Classification.CameraNavigation))
        {
	        bool isMovingUp = Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, UpAction,
			        LevelEditorInputPriorityController.Classification.CameraNavigation) ||
	                          Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, DownAction,
		                          LevelEditorInputPriorityController.Classification.CameraNavigation);

	        if (isMovingUp)
	        {
		        if (Helpers.IsNotNull(selectedObject))
		        {
			        if (updown != 0.0f)
			        {
				        // When the step reverses, the old sound is stopped, so the branch below
				        // starts the sound for the new direction.
				        if (Mathf.Sign(updown) != Mathf.Sign(_audioPrevUpdown) && _moveUpDownAudioEvent.isValid())
				        {
					        StopUpDownMovementAudio();
				        }
				        
				        if (!_moveUpDownAudioEvent.isValid())
				        {
					        var eventInstace = AudioManager.CreateAudioEvent2D(updown > 0 ? AudioManager.EventMasterData.CreativeModeItemMoveUp : AudioManager.EventMasterData.CreativeModeItemMoveDown);
					        if (eventInstace.HasValue)
					        {
						        _moveUpDownAudioEvent = eventInstace.Value;
						        _moveUpDownAudioEvent.start();
					        }
				        }

				        _audioPrevUpdown = updown;
			        }
		        }
		        else
		        {
			        StopUpDownMovementAudio();
		        }
	        }
	        else
	        {
		        StopUpDownMovementAudio();
		        _audioPrevUpdown = updown;
	        }
        }

        // Runs before the move is built, so this frame's move already uses the updated
        // acceleration time.
        CheckDirAcceleration(input, updown);
	        
        Vector3 move = Vector3.zero;
        
        var zoomScale = 1.0f;
        if (Helpers.IsNotNull(selectedObject))
        {
	        //For selected objects, only apply this to object relative axis - object up / right / fwd
	        move = ((fwd * input.y + right * input.x) * (Time.deltaTime * 60f * GetZoomSpeedMultiplier(ref zoomScale)) + (up * updown));
        }
        else
        {
	        //For moving the reticle free-floating only
	        move = ((fwd * input.y + right * input.x + up * updown) * (Time.deltaTime * 60f * GetZoomSpeedMultiplier(ref zoomScale)));
        }
        // zoomScale was set by GetZoomSpeedMultiplier above, so acceleration also depends on
        // camera distance.
        move *= _cameraController.AccelerationValue(_elapsedAcceleration, zoomScale);

        // With neither multi-select nor a selection, _selectionBounds keeps whatever value it last
        // held.
        if (levelEditorManager.GetAdvancedConfig().MultiSelectOn)
        {
	        _selectionBounds = levelEditorManager.GetMultiselectHandler().GetSelectionBounds();
        }
        else if(Helpers.IsNotNull(selectedObject))
        {
	        _selectionBounds = selectedObject.GetWorldSpaceAxisAlignedBounds();
        }
        
		// Keep the object and reticle within the map bounds
		move = KeepReticleInMapBounds(move, reticleMode, _selectionBounds, out postHandleReticleMovement);

		if (reticleMode == LevelEditorStateReticleBase.ReticleMode.MovingPlatformPainter && move.magnitude > Mathf.Epsilon)
		{
			move = ClampReticleMovingObjectPainter(move, stateReticle, fwd, right, up);
		}
		
		// A move clamped to zero ends here, leaving the reticle, camera and walls untouched.
		MovedThisFrame = move != Vector3.zero;
		if (!MovedThisFrame)
		{
			return;
		}
		
		ReticlePosition += move; // move the reticle

        // While the camera is lerping, the lerp is cut short and its transforms applied, and the
        // camera is not also moved by this frame's step.
        if (_cameraController.IsInLerp)
        {
            _cameraController.StopLerp();
            _cameraController.ApplyTransforms();
		}
		else
		{
            LevelEditorManager.Instance.Camera.Controller.Move(move);
        }
            
	    // Connected wall pieces are refreshed after every real move of a wall item.
	    if (LevelEditorWallController.IsWallItem(selectedObject))
	    {
		    LevelEditorWallController.UpdateConnectedWallItems(selectedObject);

        }
    }
 
	public float GetZoomSpeedMultiplier()
    {
	    float scale = 1.0f;
	    return GetZoomSpeedMultiplier(ref scale);
    }
	
	/// <summary>
	/// Maps camera distance between the min and max reticle distance to 0..1, returned through
	/// zoomScale. It passes that through the speed curve, then maps the result onto the min..max
	/// speed multiplier. Without a camera controller the result and zoomScale are both 1.
	/// </summary>
	public float GetZoomSpeedMultiplier(ref float zoomScale)
	{
		if (Helpers.IsNull(_cameraController))
		{
			zoomScale = 1.0f;
			return zoomScale;
		}

		// remap the 0-1 values for the distance bounds between min and max of the vertical height of the level editor
		zoomScale = RemapExtensions.Remap(_cameraController.GetDistance(),
			_cameraController.m_minCameraReticleDist, _cameraController.m_maxCameraReticleDist, 0f, 1f);

		// calculate the skewed between 0-1 zoom scale between min/max vertical height
		var multiplier = _cameraController._cameraZoomMoveSpeedCurve.Evaluate(zoomScale);
		// rescale the 0-1 skewed values into actual speed values between min/max speed multiplier
		return RemapExtensions.Remap(multiplier, 0, 1,
			_cameraController.m_minCameraMoveSpeedMulti, _cameraController.m_maxCameraMoveSpeedMulti);
	}
	
    /// <summary>
    /// The returned value and reticleMovement are always the same vector. Before Initialise both
    /// are zero.
    /// </summary>
    public Vector3 KeepReticleInMapBounds(Vector3 move, LevelEditorStateReticleBase.ReticleMode mode, Bounds selectionBounds, out Vector3 reticleMovement, bool isPaintingFloor = false, bool recalculateBounds = true)
    {
        if(!_initialised)
        {
            reticleMovement = Vector3.zero;
            return reticleMovement;
        }

        reticleMovement = move;

        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;

        Bounds mapBounds = levelEditorManager.MapPlacementBounds;
        Vector3 maxMapBound = mapBounds.max;

        // For a selection or multi-selection, the test is made on the selection's bounds moved by
        // this frame's step, not on the reticle point.
        if(((mode == LevelEditorStateReticleBase.ReticleMode.ObjectSelected ||
            mode == LevelEditorStateReticleBase.ReticleMode.MultiSelect) && !isPaintingFloor) && recalculateBounds && selectionBounds.IsNotNull())
		{
			var postBounds = selectionBounds;
			postBounds.center += reticleMovement;
            
			if (Helpers.KeepObjectBoundsInMapBounds(mapBounds, postBounds, out var overhang))
			{
				// If, on any axis, the overhang and the movement have opposite signs, the whole
				// move is dropped rather than only that axis.
				if (overhang.x < 0 && reticleMovement.x > 0 || overhang.x > 0 && reticleMovement.x < 0 ||
				    overhang.y < 0 && reticleMovement.y > 0 || overhang.y > 0 && reticleMovement.y < 0 ||
				    overhang.z < 0 && reticleMovement.z > 0 || overhang.z > 0 && reticleMovement.z < 0)
				{
					reticleMovement = Vector3.zero;
				}
			}
			else
			{
				// When the bounds check returns false, the reticle point is clamped to the map
				// limits, unless CentreSelectOn passes the move through unchanged.
				reticleMovement = levelEditorManager.GetAdvancedConfig().CentreSelectOn
					? move
					: ClampReticle(maxMapBound, move, out _);
			}

		}
		else
		{
			reticleMovement = ClampReticle(maxMapBound, reticleMovement, out var clamped);
			// While painting floor, any clamping drops the whole move, so paint never slides along
			// the map edge.
			if (isPaintingFloor && clamped)
			{
				return reticleMovement = Vector3.zero;
			}
		}

        return reticleMovement;
	}

	/// <summary>
	/// Stops on the first world axis (x, y, then z) whose ghost offset would pass maxDistance, and
	/// returns only the move back to that limit. When the world offset is at least 99 long with
	/// every component under 100, it checks again with the ghost's local position.
	/// </summary>
	private Vector3 ClampReticleMovingObjectPainter(Vector3 move, LevelEditorStateReticle state, Vector3 moveFwd, Vector3 moveRight,
		Vector3 moveUp)
	{
		var movingPlatform = state.CurrentMovingPlatform;
		var pos = movingPlatform.transform.position;
		var ghostPos = movingPlatform.GhostMovingPlatform.transform.position;
		var offsetToGhost = new Vector3(ghostPos.x - pos.x, ghostPos.y - pos.y, ghostPos.z - pos.z);
		var offsetCheck = offsetToGhost.magnitude >= 99f && offsetToGhost.x < 100f && offsetToGhost.y < 100f && offsetToGhost.z < 100;
		if (GetAxisOffsetForClamp(offsetToGhost.x, move.x, movingPlatform.maxDistance, moveRight, out var newMove))
		{
			return newMove;
		}

		if (GetAxisOffsetForClamp(offsetToGhost.y, move.y, movingPlatform.maxDistance, moveUp, out newMove))
		{
			return newMove;
		}

		if (GetAxisOffsetForClamp(offsetToGhost.z, move.z, movingPlatform.maxDistance, moveFwd, out newMove))
		{
			return newMove;
		}

		if (offsetCheck)
		{
			// do it again, but this time using the localPositions.
			var localPos = movingPlatform.GhostMovingPlatform.transform.localPosition;
			if (GetAxisOffsetForClamp(localPos.x, move.x, movingPlatform.maxDistance, moveRight, out newMove))
			{
				return newMove;
			}

			if (GetAxisOffsetForClamp(localPos.y, move.y, movingPlatform.maxDistance, moveUp, out newMove))
			{
				return newMove;
			}

			if (GetAxisOffsetForClamp(localPos.z, move.z, movingPlatform.maxDistance, moveFwd, out newMove))
			{
				return newMove;
			}
		}

		return move;
	}

	/// <summary>
	/// Returns true when pos plus movement would pass the plus or minus maximumPos limit. The sign
	/// of pos picks which limit applies. For example, pos 3, movement 4 and a limit of 5 give 7,
	/// which is over, so offset becomes axis * 2.
	/// </summary>
	private bool GetAxisOffsetForClamp(float pos, float movement, float maximumPos, Vector3 axis, out Vector3 offset)
	{
		offset = Vector3.zero;
		if (Mathf.Abs(pos + movement) > maximumPos)
		{
			if (pos < 0)
			{
				// Equal to axis * (-maximumPos - pos); for pos -3 and a limit of 5 this gives axis
				// * -2.
				offset = axis * (-maximumPos - pos);
			}
			else
			{
				offset = axis * (maximumPos - pos);
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// The x and z limits are symmetric about the origin. With a limit of 50, a position of 48 and
	/// a move of 5, x becomes 2. Max and Min with 0 stop a reticle that is already outside from
	/// being pushed back the other way.
	/// </summary>
	private Vector3 ClampReticle(Vector3 mapLimits, Vector3 move, out bool clamped)
	{
		var unclampedMove = move;
		if ((ReticlePosition.x + move.x) > mapLimits.x && move.x > 0)
		{
			move.x = Mathf.Max(mapLimits.x - ReticlePosition.x, 0);
		}
		else if ((ReticlePosition.x + move.x) < (-mapLimits.x) && move.x < 0)
		{
			move.x = Mathf.Min((-mapLimits.x) - ReticlePosition.x, 0);
		}
		if ((ReticlePosition.y + move.y) > mapLimits.y && move.y > 0)
		{
			move.y = Mathf.Max(mapLimits.y - ReticlePosition.y, 0);
		}
		else if ((ReticlePosition.y + move.y) < -75f && move.y < 0)
		{
			move.y = Mathf.Min(-ReticlePosition.y, 0);
		}
		if ((ReticlePosition.z + move.z) > (mapLimits.z) && move.z > 0)
		{
			move.z = Mathf.Max(mapLimits.z - ReticlePosition.z, 0);
		}
		else if ((ReticlePosition.z + move.z) < (-mapLimits.z) && move.z < 0)
		{
			move.z = Mathf.Min((-mapLimits.z) - ReticlePosition.z, 0);
		}
		
		// clamped reports whether any component changed, and floor painting uses it to cancel the
		// move.
		clamped = move != unclampedMove;
		
		return move;
	}
    #endregion

    public void StopUpDownMovementAudio()
    {
        AudioManager.StopAudioEvent(ref _moveUpDownAudioEvent);
    }

    /// <summary>
    /// Looked up once, so the ReticlePosition setter avoids a string lookup on every move.
    /// </summary>
    static readonly int ReticleWorldPos = Shader.PropertyToID("_ReticleWorldPos");
}
}
