/*
 * Lays out a laser hurdle whenever it is enabled or an inspector-marked field changes. The
 * floating or grounded pillar sets are shown to match _isFloating, the pillars are placed half the
 * width to each side, and the beam is stretched to fit. If any of the three transforms is
 * unassigned, nothing is changed, including the pillar toggling.
 */
using FG.Common;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

public class COMMON_LaserHurdle : MonoBehaviour, IPropertyChangedCallback
{
    [OnValueChanged]
    [SerializeField]
    private bool _isFloating;

    [SerializeField]
    private List<GameObject> _floatingPillarObjects;
    [SerializeField]
    private List<GameObject> _groundedPillarObjects;

    [SerializeField]
    private Transform _leftPillar;
    [SerializeField]
    private Transform _rightPillar;
    [SerializeField]
    private Transform _laserBeam;

    [SerializeField]
    [OnValueChanged]
    private float _width = 8.2f;

    private const float BeamScaleFactor = 7.26f;

    public void OnEnable()
    {
        OnPropertyChanged();
    }

    public void OnPropertyChanged()
    {
        if (_leftPillar != null && _rightPillar != null && _laserBeam != null)
        {
            foreach (var floatingPillar in _floatingPillarObjects)
            {
                floatingPillar.SetActive(_isFloating);
            }

            foreach (var groundedPillar in _groundedPillarObjects)
            {
                groundedPillar.SetActive(!_isFloating);
            }

            var offsetIntoLaser = _width / 2f;

            _leftPillar.localPosition = _leftPillar.localPosition.ReplaceComponents(x: offsetIntoLaser);
            _rightPillar.localPosition = _rightPillar.localPosition.ReplaceComponents(x: -offsetIntoLaser);

            // Example: the default width of 8.2 puts the pillars at x = ±4.1 and gives a beam
            // scale of 7.2 / 7.26 ≈ 0.99.
            _laserBeam.localScale = new Vector3((_width - 1f) / BeamScaleFactor, 1f, 1f);
        }
    }
}
