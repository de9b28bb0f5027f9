using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.Store
{
    /// <summary>
    /// One bundle tile of a store section: holds its bundle data, its size and place in the
    /// section grid, and its place in the store's navigation. Highlighting follows the store's
    /// input handler; selecting opens the bundle's confirmation screen.
    /// </summary>
    public class SymphonyStoreBundleViewModel : ViewModel
    {
        [SerializeField]
        private Toggle _toggle;

        /// <summary>
        /// Width and height in grid cells.
        /// </summary>
        public Vector2Int Size;

        public Vector2Int GridPos { get; set; }

        public SymphonyStoreBundleData BundleData { get; private set; }

        public bool IsHighlighted { get; private set; }

        public UIIndexData UIIndex { get; private set; }

        public RectTransform CachedRectTransform => _cachedRectTransform ? _cachedRectTransform : _cachedRectTransform = GetComponent<RectTransform>();

        private RectTransform _cachedRectTransform;
        private SymphonyStoreInputHandler _inputHandler;

        public override void SetData(object data)
        {
            base.SetData(data);
            BundleData = data as SymphonyStoreBundleData;
            RaisePropertyChanged(nameof(BundleData));
        }

        public void SetToggleGroup(ToggleGroup toggleGroup)
        {
            if (_toggle != null)
            {
                _toggle.group = toggleGroup;
            }
        }

        public void SetUIData(SymphonyStoreInputHandler inputHandler, UIIndexData uiIndex)
        {
            _inputHandler = inputHandler;
            UIIndex = uiIndex;
        }

        public void SetHighlighted(bool highlighted)
        {
            IsHighlighted = highlighted;
            if (_toggle != null)
            {
                _toggle.isOn = highlighted;
            }
            RaisePropertyChanged(nameof(IsHighlighted));
        }

        /// <summary>
        /// A pointer on the tile moves the store's focus to it.
        /// </summary>
        public void OnPointerHighlight()
        {
            _inputHandler?.Highlight(UIIndex, focusView: false);
        }

        /// <summary>
        /// A costume set has the screen where its pieces are bought apart; any other bundle the default one.
        /// </summary>
        public void Select()
        {
            var metaData = new ScreenMetaData
            {
                Data = BundleData,
                InputHandlerType = InputHandlersManager.InputHandlerType.SymphonyStoreConfirmationScreen,
                RewiredMap = InputMap.SymphonyStoreTab,
            };
            if (BundleData.BundleType == SymphonyBundleType.CostumeSet)
            {
                UIManager.Instance.ShowScreen<SymphonyStoreCostumeSetConfirmationScreen>(metaData);
            }
            else
            {
                UIManager.Instance.ShowScreen<SymphonyStoreDefaultConfirmationScreen>(metaData);
            }
        }
    }
}
