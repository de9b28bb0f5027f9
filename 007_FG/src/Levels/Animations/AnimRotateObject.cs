/*
 * Spins the object every frame by fixed degrees per second around X, Y and Z. Each frame's step is
 * scaled by frame time, so the speed does not depend on frame rate.
 */
using MIVAREX.Utility;
using FG.Common;
using UnityEngine;


namespace Levels.Animations
{
	/// <summary>
	/// This class continuously rotates the transform
	/// </summary>
	public class AnimRotateObject : FGBehaviour
	{
        [SerializeField] private float _RotateYDegreesPerSec = 90;
        [SerializeField] private bool _waitForRoundStart = false;
        [SerializeField] private float _RotateXDegreesPerSec = 0;
        [SerializeField] private float _RotateZDegreesPerSec = 0;


        private void Update()
        {
            var rot = CachedTransform.localRotation;

            float snippet = Time.deltaTime; // Amount to rotate
            // The step is multiplied on the left, so it turns about the parent's axes. At 90
            // degrees per second and 60 fps, each frame adds 1.5 degrees.
            rot = Quaternion.Euler(_RotateXDegreesPerSec * snippet, _RotateYDegreesPerSec * snippet, _RotateZDegreesPerSec * snippet) * rot;
            
            CachedTransform.localRotation = rot;
        }
	}
}
