/*
 * Stretches this transform along a chosen direction in response to distance changes, keeping the
 * other axes at their starting local scale.
 */
using UnityEngine;

public class LevelEditorDistanceParameterTransformScaler : MonoBehaviour, IParameterDistanceResponder
{
    [SerializeField]
    private Vector3 _scaleDir;

    private Vector3 _defaultScale;

    private void Awake()
    {
        float maxComponent = Mathf.Max(Mathf.Abs(_scaleDir.x), Mathf.Abs(_scaleDir.y), Mathf.Abs(_scaleDir.z));
        if (maxComponent > 0f)
            _scaleDir /= maxComponent;
        _defaultScale = transform.localScale;
    }

    public void SetDistanceScale(float scale)
    {
        // The direction was normalised in Awake so its largest component is 1; e.g. start (1,1,2),
        // direction (0,0,1), scale 3 gives (0,0,6) + (1,1,0) = (1,1,6).
        transform.localScale = Vector3.Scale(_defaultScale * scale, _scaleDir) + Vector3.Scale(_defaultScale, Vector3.one - _scaleDir);
    }
}
