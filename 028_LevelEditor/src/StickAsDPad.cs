/*
 * Turns an analog stick vector into four-way menu directions. GetDirection maps the stick angle to
 * a direction once the stick is past a dead zone. GetOnce reports a direction only when the stick
 * first leaves neutral. GetRepeating emits a held direction at once, then after an initial delay,
 * then at a steady interval taken from LevelEditorManager. Timer and latch state live in the
 * instance, so each stick needs its own instance.
 */
using FG.Common;
using UnityEngine;

// Reusable class for controlling the main menus as a DPAD, replacing an analog stick.

public class StickAsDPad
{
    public enum Direction
    {
        None,
        Left,
        Right,
        Up,
        Down
    }
    private Direction _stickDirection = Direction.None;
    private float _stickTimer;
    private bool directionOnce = false;

    public Direction GetDirection(Vector2 stickInput)
    {
        // Input with magnitude 0.3 or less counts as neutral and returns None.
        bool hasStickInput = stickInput.magnitude > 0.3f;
        // Atan2 takes x first, so the angle is measured clockwise from straight up. For example,
        // (0, 1) gives 0 for Up, (1, 0) gives 90 for Right, (0, -1) gives 180 for Down, and (-1,
        // 0) gives -90 for Left.
        float stickAngle = Mathf.Atan2(stickInput.x, stickInput.y) * Mathf.Rad2Deg;

        if (hasStickInput)
        {
            // The horizontal ranges are checked first and include their ends, so exact diagonals
            // such as 45 or -135 resolve to Right or Left.
            if (stickAngle >= -135f && stickAngle <= -45f) { return Direction.Left; }
            else if (stickAngle >= 45f && stickAngle <= 135f) { return Direction.Right; }
            else if (Mathf.Abs(stickAngle) > 135f) { return Direction.Down; }
            else if (Mathf.Abs(stickAngle) < 45f) { return Direction.Up; }
        }

        return Direction.None;
    }

    public Direction GetOnce(Vector2 stickInput)
    {
        var currentDirection = GetDirection(stickInput);

        // The latch clears only when a neutral reading arrives, so going straight from Left to Up
        // without passing through neutral reports nothing new.
        if (directionOnce && currentDirection == Direction.None)
        {
            directionOnce = false;
        }
        if(directionOnce == false && currentDirection != Direction.None)
        {
            directionOnce = true;
            return currentDirection;
        }

        return Direction.None;

    }

    public Direction GetRepeating(Direction input)
    {
        LevelEditorManager levelEditor = LevelEditorManager.Instance;

        // Any change of input, including a change to None, restarts the timer with the initial
        // delay and returns the new value immediately.
        if (input != _stickDirection)
        {
            _stickTimer = levelEditor.UIQuickNavigationTime; // Initial delay on direction change
            _stickDirection = input;
            return _stickDirection;
        }

        // The timer is decremented by the frame time on each call, so calling this more than once
        // per frame shortens the delays.
        _stickTimer -= Time.deltaTime;
        if (_stickTimer <= 0)
        {
            _stickTimer = levelEditor.UIQuickNavigationSpeed; // Navigation speed while holding in the same direction
            return _stickDirection;
        }

        return Direction.None;
    }

}
