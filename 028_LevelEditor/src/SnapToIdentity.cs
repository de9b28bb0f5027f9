/*
 * Pins its transform, per enabled flag, to world origin, identity world rotation and unit local
 * scale. It does this whenever it wakes, starts, is reset or is edited in the Inspector, in edit
 * mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SnapToIdentity : MonoBehaviour
{
    public bool _freezePosition = true;
    public bool _freezeRotation = true;
    public bool _freezeScale = true;

    void Awake()
    {
        ResetTransform();
    }

    void Start()
    {
        ResetTransform();
    }

    void Reset()
    {
        ResetTransform();
    }

    void OnValidate()
    {
        ResetTransform();
    }

    private void ResetTransform()
    {
        if (_freezePosition) this.transform.position = Vector3.zero;
        if (_freezeRotation) this.transform.rotation = Quaternion.identity;
        if (_freezeScale) this.transform.localScale = Vector3.one;
    }
}
