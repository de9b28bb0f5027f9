/*
 * Waits for the first Update after each enable, then converts this RectTransform's screen position
 * into fractions of the screen size, adds offset and tweens the _OriginOffset vector of the main
 * menu manager's background circles material towards it over the set duration.
 */
using DG.Tweening;
using UnityEngine;

public class BackgroundCirclesTracker : MonoBehaviour
{
    [SerializeField] private float _backgroundAnimDuration = .25f;
    public Vector2 offset; 
    private BrisaRa.MainMenuManager _mainMenuManager;

    private void Awake()
    {
        _mainMenuManager = FG.Common.ServiceLocator.Service<BrisaRa.MainMenuManager>.Get();
    }

    private bool _updateOnce = true;
    private void OnEnable()
    {
        _updateOnce = true;
    }

    private void Update()
    {
        if (_updateOnce)
        {
            _updateOnce = false;
            UpdateCirclesPosition();
        }
    }

    private void UpdateCirclesPosition()
    {
        RectTransform rt = (RectTransform) transform;
        // Example: x 540 on a 1080-pixel-wide screen gives 0.5; y is divided by the screen height
        // the same way.
        float normalizedX = rt.position.x / Screen.width;
        float normalizedY = rt.position.y / Screen.height;
        
        _mainMenuManager.BackgeoundCirclesMaterial.DOVector(new Vector2(normalizedX, normalizedY) + offset, "_OriginOffset", _backgroundAnimDuration);
    }
}
