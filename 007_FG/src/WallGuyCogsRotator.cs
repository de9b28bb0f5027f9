/*
 * Spins the cogs at the set degrees per second, and only while the parent platform is moving.
 */
using UnityEngine;
using Levels.Obstacles;

public class WallGuyCogsRotator : MonoBehaviour
{
    [SerializeField] float _RotateXDegreesPerSec;
    [SerializeField] float _RotateYDegreesPerSec = 90f;
    [SerializeField] float _RotateZDegreesPerSec;
    [SerializeField]
    public COMMON_MovingPlatform parentPlatform;
    void Update()
    {
        if (parentPlatform.platformIsMoving)
        {
            // Apply Rotation
            Quaternion desiredRotation = transform.localRotation;
            float deltaTimeToApply = Time.deltaTime;
            // Multiplying on the left applies the step about the parent's axes. At 90 degrees per
            // second and 0.02 s per frame, the step is 1.8 degrees about Y.
            desiredRotation = Quaternion.Euler(_RotateXDegreesPerSec * deltaTimeToApply, _RotateYDegreesPerSec * deltaTimeToApply, _RotateZDegreesPerSec * deltaTimeToApply) * desiredRotation;
            transform.localRotation = desiredRotation;
        }
    }

}
