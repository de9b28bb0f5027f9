/*
 * Spins its transform every frame by set degrees per second about X, Y and Z, scaled by the
 * multiplier given through UpdateMultiplier. SetEnabled pauses the spin by disabling the
 * component, which stops Update.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

public class LevelEditorAnimRotateObject : FGBehaviour, IPowerVisuals
{
    [SerializeField] float _RotateXDegreesPerSec = 0;
    [SerializeField] float _RotateYDegreesPerSec = 90;
    [SerializeField] float _RotateZDegreesPerSec = 0;
    [SerializeField] bool _waitForRoundStart = false;
    private float _fanRotMultiplier = 1;

    // Update is called once per frame
    void Update()
    {
        Quaternion rotation = CachedTransform.localRotation;

        float deltaTime = Time.deltaTime;
        // Each step scales by frame time. At 90 degrees per second and 0.02 s a frame, it turns
        // 1.8 degrees. Multiplying on the left applies the turn about the parent's axes.
        rotation = Quaternion.Euler(_RotateXDegreesPerSec * deltaTime * _fanRotMultiplier, _RotateYDegreesPerSec * deltaTime * _fanRotMultiplier, _RotateZDegreesPerSec * deltaTime * _fanRotMultiplier) * rotation;

        CachedTransform.localRotation = rotation;
    }

    public void UpdateMultiplier(float multiplier)
    {
        _fanRotMultiplier = multiplier;
    }

    public void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }
	
	public Quaternion GetRotateValues()
    {
        // The three rates are packed into x, y and z with w zero. It is a container for the
        // values, not a real rotation.
        return new Quaternion(_RotateXDegreesPerSec, _RotateYDegreesPerSec, _RotateZDegreesPerSec, 0);
    }
}
