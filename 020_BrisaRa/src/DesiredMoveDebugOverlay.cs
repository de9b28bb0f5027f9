/*
 * Shows a movement vector as text and offsets a reticule indicator from its resting position by
 * the vector's x and z, scaled by _reticuleSize.
 */
using UnityEngine;
using TMPro;

public class DesiredMoveDebugOverlay : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _desiredMoveVectorText;
    [SerializeField]
    private TextMeshProUGUI _desiredMoveMagnitudeText;

    [SerializeField]
    private RectTransform _reticuleIndicatorRectTransform;
    [SerializeField]
    private float _reticuleSize;

    private Vector3 _initialPosition;

    private void OnEnable()
    {
        // The resting position is captured on each enable, so offsets never accumulate.
        _initialPosition = _reticuleIndicatorRectTransform.localPosition;
    }

    public void UpdateDesiredMove(Vector3 desiredMove)
    {
        _desiredMoveVectorText.text = desiredMove.ToString("F2");
        _desiredMoveMagnitudeText.text = desiredMove.magnitude.ToString("F3");

        // World z maps to screen y: (0.5, 0, -1) with size 100 gives an offset of (50, -100).
        var reticuleTranslation = new Vector3(desiredMove.x, desiredMove.z, 0);

        _reticuleIndicatorRectTransform.localPosition = _initialPosition + reticuleTranslation * _reticuleSize;
    }
}
