/*
 * Spins the attached object every frame by the serialized per-axis angles, using a transform
 * cached once in Awake.
 */
using UnityEngine;

public class Generic_Propeller : MonoBehaviour
{
    [SerializeField] private float _RotX;
    [SerializeField] private float _RotY;
    [SerializeField] private float _RotZ;

    private Transform cachedTransform;

    private void Awake()
    {
        this.cachedTransform = base.transform;
    }

    private void Update()
    {
        // Only the Y angle is scaled by Time.deltaTime, so Y turns per second while X and Z turn
        // per frame.
        this.cachedTransform.Rotate(this._RotX, this._RotY * Time.deltaTime, this._RotZ);
    }
}
