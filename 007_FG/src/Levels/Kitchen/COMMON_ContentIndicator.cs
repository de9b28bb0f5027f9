using UnityEngine;
using UnityEngine.Assertions;
using FG.Common;

namespace Levels.Kitchen
{
    /// <summary>
    /// This sets the colour of the content indicator to represent whether it's expected to be added next or not
    /// </summary>
    public class COMMON_ContentIndicator : FGBehaviour
    {
        #region SERIALIZED_PROPERTIES
        [SerializeField] private MeshRenderer _contentIndicator;
        [SerializeField] private Color _correctOrderColor;
        [SerializeField] private Color _wrongOrderColor;
        #endregion
        #region PRIVATE_PROPERTIES
        #endregion
        #region UNITY_CALLBACKS
        private void Start()
        {
            // Every indicator starts in the wrong-order colour until something marks its content
            // as the expected one.
            SetData(false);
        }

        #endregion
        #region PUBLIC_METHODS
        public void SetData(bool isExpectedContent)
        {
            // Renderer.material gives this renderer its own material instance, so recolouring one
            // indicator leaves others sharing the asset unchanged.
            _contentIndicator.material.color = isExpectedContent ? _correctOrderColor : _wrongOrderColor;
        }
        #endregion
        #region PRIVATE_METHODS
        #endregion
    }
}
