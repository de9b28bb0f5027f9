using UnityEngine;

/// <summary>
/// Once placed as a component of the glove parent, we can use the position of puncherRB to determine how 
/// jabbed the glove is, as well as handle the glove and the piston visual scales.
/// </summary>
[ExecuteInEditMode]
public class AnimPunchingGlove : MonoBehaviour
{
    [SerializeField]
    private Transform _pistonsTransform;
    [SerializeField]
    private Transform _gloveTransform;
    [SerializeField]
    private Transform _puncherRbTransform;

    private const float HousedPistonsScale = 0.11f;
    private const float HousedScale = 0.65f;

    [SerializeField]
    private float _housedDistance = 2.65f;
    [SerializeField]
    private float _oneScaleDistance = 3.0f;
    [SerializeField]
    private float _pistonScaleFactor = 0.1f;
    [SerializeField]
    private float _fistRootOffset = 7.5f;

    private void LateUpdate()
    {
        // Calculate how jabbed the glove is
        float rootToFist = _puncherRbTransform.localPosition.z * -1;

        // Handle the fist scaling, positioning and behaviour
        _gloveTransform.localScale = new Vector3(1f, 1f, Mathf.Lerp(HousedScale, 1, rootToFist / _oneScaleDistance));
        var localPos = _gloveTransform.localPosition;
        _gloveTransform.localPosition = localPos.ReplaceComponents(z: _housedDistance + rootToFist);

        // Handle the pistons scaling, positioning and behaviour
        var localScale = _pistonsTransform.localScale;
        // The pistons grow only past _fistRootOffset. For example, an extension of 8.5 with offset
        // 7.5 gives 1, so the scale is 0.11 + 0.1 = 0.21.
        var pistonScalePercentage = Mathf.Max(rootToFist - _fistRootOffset, 0);
        _pistonsTransform.localScale = localScale.ReplaceComponents(z: HousedPistonsScale + _pistonScaleFactor * pistonScalePercentage);
    }
}
