/*
 * Scales a level browser tile when its sub-menu toggles. Selecting it tweens the tile from 1 up to
 * _selectedTileScale over _bounceTime with the selected ease, and deselecting tweens it back to 1.
 * Both tweens are registered through the base class's AddCurrentTweener.
 */
namespace LevelEditor.Runtime.UI.LevelBrowser
{
    using UnityEngine;
    using DG.Tweening;

    public class LevelBrowserTileTweenOnToggleSubMenu : LevelEditorTweenOnToggleSubMenu
    {
        [Header("Level Browser Tile Tween Controls")]
        [SerializeField] private float _selectedTileScale = 1.1f;
        [SerializeField] private Ease _selectedEase = Ease.OutBack;
        [SerializeField] private Ease _deselectedEase = Ease.OutSine;

        protected override void StartTweenOn()
        {
            // Snapping to the start scale first makes an interrupted tween always replay from a
            // fixed size.
            _toggleOn.localScale = Vector3.one;
            AddCurrentTweener(
                _toggleOn.DOScale(_selectedTileScale, _bounceTime)
                    .SetEase(_selectedEase)
                );
        }

        protected override void StartTweenOff()
        {
            _toggleOn.localScale = new Vector3(_selectedTileScale, _selectedTileScale, _selectedTileScale);
            AddCurrentTweener(
                _toggleOn.DOScale(1f, _bounceTime)
                    .SetEase(_deselectedEase)
                );
        }
    }
}
