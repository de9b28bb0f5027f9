/*
 * Places a laser swing's two cables half the width to each side and scales the beam to fit,
 * whenever an inspector-marked field changes.
 */
using MIVAREX.Utility;
using UnityEngine;

public class COMMON_LaserSwing : MonoBehaviour, IPropertyChangedCallback
{
    [SerializeField]
    private Transform _leftCable;
    [SerializeField]
    private Transform _rightCable;
    [SerializeField]
    private Transform _laserBeam;

    [SerializeField]
    [OnValueChanged]
    private float _width = 7.5f;

    private const float BeamScaleFactor = 6.5f;

    public void OnPropertyChanged()
    {
        if (_leftCable != null && _rightCable != null && _laserBeam != null)
        {
            var offsetIntoLaser = _width / 2f;

            _leftCable.localPosition = _leftCable.localPosition.ReplaceComponents(x: -offsetIntoLaser);
            _rightCable.localPosition = _rightCable.localPosition.ReplaceComponents(x: offsetIntoLaser);

            // Example: the default width of 7.5 gives cables at ±3.75 and a beam scale of 6.5 /
            // 6.5 = 1.
            _laserBeam.localScale = new Vector3((_width - 1f) / BeamScaleFactor, 1f, 1f);
        }
    }

    /// <summary>
    /// Only stores the width; the layout changes on the next OnPropertyChanged call.
    /// </summary>
    public void SetWidth(float width)
    {
        _width = width;
    }
}
