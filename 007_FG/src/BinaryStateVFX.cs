/*
 * Abstract base for visual effects that show one of two states.
 */
using UnityEngine;

public abstract class BinaryStateVFX : MonoBehaviour
{
    public abstract void ShowState(bool newState, bool duringGameplay);
}
