/*
 * Keeps a touch joystick inside the screen's safe area when a touch lands too near an edge, using
 * a small state machine. The joystick's touch-down, touch-up and stick-moved events, subscribed in
 * OnEnable, go to the current state, and Update ticks it each frame; the touch region's
 * pointer-down records the pointer data the states read, so it must fire before touch-down. Idle
 * clamps the touch into the safe area; if it moved, the joystick is relocated, the new origin is
 * broadcast, and the first stick movement switches to OutOfBoundsActive, which computes the stick
 * value itself. A touch up returns to Idle.
 */
using FG.Common;
using Rennelor.Logging;
using Rewired.ComponentControls;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace BrisaRa
{
	public class TouchJoystickBounds : MonoBehaviour
	{
		#region Binding properties
		[SerializeField] private TouchJoystick _joystick; // Better not put it from the start because we want the TouchJoystick enable the script
		[SerializeField] private TouchJoystickDirectionIndicator _directionIndicator;
		#endregion Binding properties

		/// <summary>
		/// Starts as Idle; every change goes through ChangeState.
		/// </summary>
		private TouchJoystickBoundsState _state;
		private Idle _idleState;
		/// <summary>
		/// A plain base-class instance: it reacts to nothing but touch up, leaving the joystick's
		/// own handling in charge.
		/// </summary>
		private TouchJoystickBoundsState _inBoundsState;
		private OutOfBoundsIdle _outOfBoundsIdleState;
		private OutOfBoundsActive _outOfBoundsActiveState;

		private PointerEventData _lastPointerData;
		private PointerEventData _joystickPointerData;

		/// <summary>
		/// Its x scale turns stickRange into screen pixels; the hierarchy root must be a
		/// RectTransform, or the as-cast leaves this null.
		/// </summary>
		private RectTransform _rootRect;

		private void Awake()
		{
			if (_joystick == null)
			{
				_joystick = GetComponent<TouchJoystick>();
			}

			if (_directionIndicator == null)
			{
				_directionIndicator = GetComponent<TouchJoystickDirectionIndicator>();
			}

			// Handle it ourselves because we will move it
			_joystick.animateOnMoveToTouch = false;
			_joystick.animateOnReturn = false;

			// Each state reads _joystick and its stickRange in its constructor, so the references
			// must be resolved above first.
			_idleState = new Idle(this);
			_inBoundsState = new TouchJoystickBoundsState(this);
			_outOfBoundsIdleState = new OutOfBoundsIdle(this);
			_outOfBoundsActiveState = new OutOfBoundsActive(this);

			_state = _idleState;

			_rootRect = _joystick.transform.root as RectTransform;
		}

		/// <summary>
		/// Works in screen pixels and returns true only when the position had to move. Example:
		/// safe area at (0,0) sized 1000x500, radius 100, position (50,300): x must lie in 100..900
		/// and y in 100..400, so the position becomes (100,300,0) and true is returned.
		/// </summary>
		public static bool ClampJoystickPositionToSafeArea(ref Vector3 position, float joystickRadiusInPixels)
		{
			Rect safeArea = Screen.safeArea;
			Vector2 min = safeArea.position;
			Vector2 max = safeArea.position + safeArea.size;

			// Clamp the position so it is the center of a joystick that doesn't bleed outside of the safe area
			float minValueX = min.x + joystickRadiusInPixels;
			float maxValueX = max.x - joystickRadiusInPixels;
			float minValueY = min.y + joystickRadiusInPixels;
			float maxValueY = max.y - joystickRadiusInPixels;

			// A safe area smaller than the joystick's diameter leaves no valid centre; false then
			// sends Idle down the in-bounds path.
			if (minValueX > maxValueX || minValueY > maxValueY)
			{
				MTLog.Debug.LogError(Category.None, "[Mobile][Joystick] The joystick doesn't fit in the safe area.");
				return false;
			}

			bool isXTooSmall = position.x < minValueX;
			bool isXTooBig = position.x > maxValueX;
			bool isYTooSmall = position.y < minValueY;
			bool isYTooBig = position.y > maxValueY;

			if (isXTooSmall || isXTooBig || isYTooSmall || isYTooBig)
			{
				position = new Vector3(Mathf.Clamp(position.x, minValueX, maxValueX), Mathf.Clamp(position.y, minValueY, maxValueY), 0);
				return true;
			}

			return false;
		}

		private void ChangeState(TouchJoystickBoundsState newState)
		{
			_state = newState;
		}

		private void OnTouchDown()
		{
			_state.OnTouchDown();
		}

		private void OnTouchUp()
		{
			_state.OnTouchUp();
		}

		private void OnPointerDown(PointerEventData evtData)
		{
			_lastPointerData = evtData;
		}

		private void OnStickPositionChanged(Vector2 delta)
		{
			_state.OnStickPositionChanged();
		}

		private void OnEnable()
		{
			_joystick.TouchDownEvent += OnTouchDown;
			_joystick.TouchUpEvent += OnTouchUp;
			_joystick.StickPositionChangedEvent += OnStickPositionChanged;

			_joystick.touchRegion.PointerDownEvent += OnPointerDown;
		}

		private void OnDisable()
		{
			_joystick.TouchDownEvent -= OnTouchDown;
			_joystick.TouchUpEvent -= OnTouchUp;
			_joystick.StickPositionChangedEvent -= OnStickPositionChanged;

			_joystick.touchRegion.PointerDownEvent -= OnPointerDown;
		}

		private void Update()
		{
			_state.Update();
		}

		private float GetJoystickRadiusInPixels()
		{
			// For example, stickRange 100 with a root x scale of 1.5 gives a 150-pixel radius; the
			// y scale is not read.
			return _joystick.stickRange * _rootRect.localScale.x;
		}

		private class TouchJoystickBoundsState
		{
			protected TouchJoystickBounds _touchJoystickBounds;
			protected TouchJoystick _joystick;
			protected float _joystickRange;

			protected Touch _joystickTouch;

			public TouchJoystickBoundsState(TouchJoystickBounds touchJoystickBounds)
			{
				_touchJoystickBounds = touchJoystickBounds;
				_joystick = _touchJoystickBounds._joystick;
				_joystickRange = _joystick.stickRange;
			}

			public virtual void Update()
			{
			}

			public virtual void OnTouchDown()
			{
			}

			public virtual void OnTouchUp()
			{
				_touchJoystickBounds.ChangeState(_touchJoystickBounds._idleState);
			}

			public virtual void OnStickPositionChanged()
			{
			}
		}

		private class Idle : TouchJoystickBoundsState
		{
			public Idle(TouchJoystickBounds touchJoystickBounds) : base(touchJoystickBounds)
			{
			}

			public override void OnTouchDown()
			{
				// Copies the data recorded by the pointer-down that preceded this touch.
				_touchJoystickBounds._joystickPointerData = _touchJoystickBounds._lastPointerData;

				// During the deal, the events are sent on the HUD layer that is bigger than the base screen.
				// So we are catching the down event even when the touch is not in the real useful area.
				Vector3 position = _touchJoystickBounds._joystickPointerData.position;
				if (ClampJoystickPositionToSafeArea(ref position, _touchJoystickBounds.GetJoystickRadiusInPixels()))
				{
					_joystick.transform.position = position;

					Events.Broadcaster.Instance.Broadcast(new TouchJoystickOriginModifiedEvt
					{
						NewOrigin = position
					});

					_touchJoystickBounds.ChangeState(_touchJoystickBounds._outOfBoundsIdleState);
				}
				else
				{
					_touchJoystickBounds.ChangeState(_touchJoystickBounds._inBoundsState);
				}
			}

			public override void OnTouchUp()
			{
			}
		}

		private class OutOfBoundsIdle : TouchJoystickBoundsState
		{
			public OutOfBoundsIdle(TouchJoystickBounds touchJoystickBounds) : base(touchJoystickBounds)
			{
			}

			/// <summary>
			/// The first stick movement after relocation hands control to OutOfBoundsActive.
			/// </summary>
			public override void OnStickPositionChanged()
			{
				_touchJoystickBounds.ChangeState(_touchJoystickBounds._outOfBoundsActiveState);
			}
		}

		private class OutOfBoundsActive : TouchJoystickBoundsState
		{
			private TouchJoystickDirectionIndicator _directionIndicator;

			public OutOfBoundsActive(TouchJoystickBounds touchJoystickBounds) : base(touchJoystickBounds)
			{
				_directionIndicator = _touchJoystickBounds._directionIndicator;
			}

			/// <summary>
			/// Each frame the stick value is set from the pointer relative to the relocated origin,
			/// divided by the pixel radius and capped at length 1: origin (200,200), pointer
			/// (350,200), radius 100 gives (1.5,0), clamped to (1,0).
			/// </summary>
			public override void Update()
			{
				Vector2 stickPosInPixels = _touchJoystickBounds._lastPointerData.position;
				Vector2 joystickOrigin = _joystick.transform.position;
				Vector2 direction = stickPosInPixels - joystickOrigin;
				float radius = _touchJoystickBounds.GetJoystickRadiusInPixels();

				Vector2 stickValue = Vector2.ClampMagnitude(direction / radius, 1);
				_joystick.SetRawValue(stickValue);

				if (_directionIndicator != null)
				{
					_directionIndicator.UpdateRotationAndVisibility();
				}
			}
		}
	}
}
