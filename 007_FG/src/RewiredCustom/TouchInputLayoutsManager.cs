/*
 * Shows and hides touch input panels to follow which Rewired controller map categories are enabled
 * for one player. Each panel entry is tied to a category id. When a category's state changes, the
 * first entry with that id has its panel switched to match, unless the optional CanSetTouchPanel
 * callback refuses. Automatic syncing runs only on handheld devices: on enable every map of the
 * player is applied once, then category change events keep the panels in step until disable.
 * SetTouchPanel applies a state directly on any device.
 */
using Rewired;
using System;
using System.Linq;
using UnityEngine;
using MIVAREX.Utility;

namespace RewiredCustom
{
    public class TouchInputLayoutsManager : MonoBehaviour
    {
        [SerializeField] private int _playerId = 0;
        [SerializeField] private Rewired.ComponentControls.TouchController _touchController;
        [SerializeField] private CategoryInputPanel[] _inputPanels;
        [NonSerialized] private bool _isMobile;

        /// <summary>
        /// Called only when a panel's state would actually change; returning false leaves the panel
        /// as it is.
        /// </summary>
        public Func<CategoryInputPanel, bool, bool> CanSetTouchPanel { get; set; }

        [Serializable]
        public sealed class CategoryInputPanel
        {
            public TouchInputPanel Panel;
            public int CategoryId = -1;
        }

        private void Awake()
        {
            _isMobile = SystemInfo.deviceType == DeviceType.Handheld;
        }

        public void Init(InputManager inputManager)
        {
            GDbg.assert(inputManager != null, "Trying to init TouchInputLayoutsManager with NULL");
            _touchController.rewiredInputManager = inputManager;
        }

        public void SetTouchPanel(int categoryId, bool enabled)
        {
            OnCategoryStateChanged(_playerId, categoryId, enabled);
        }
        
        private void OnEnable()
        {
            if (!_isMobile)
                return;

            UpdateMapsCurrentState();
            RewiredManager.OnCategoryStateChanged += OnCategoryStateChanged;
        }

        private void OnDisable()
        {
            if (!_isMobile)
                return;

            RewiredManager.OnCategoryStateChanged -= OnCategoryStateChanged;
        }

        private void UpdateMapsCurrentState()
        {
            var player = ReInput.players.GetPlayer(_playerId);
            if (player == null)
                return;

            // Maps are applied one at a time, so when several maps share a category the last one's
            // state wins. For example, an enabled map followed by a disabled one leaves the panel
            // hidden.
            foreach (var controllerMap in player.controllers.maps.GetAllMaps())
            {
                OnCategoryStateChanged(_playerId, controllerMap.categoryId, controllerMap.enabled);
            }
        }

        private void OnCategoryStateChanged(int playerId, int categoryId, bool isEnabled)
        {
            Debug.Log($"OnCategoryStateChanged: playerId = {playerId}, categoryId = {categoryId}, isEnabled = {isEnabled}");
            // Events for other players are ignored; SetTouchPanel always passes this manager's
            // player.
            if (playerId != _playerId)
                return;

            var panel = _inputPanels.FirstOrDefault(p => p.CategoryId == categoryId);
            if (panel != null && panel.Panel != null && panel.Panel.IsEnabled != isEnabled)
            {
                if (CanSetTouchPanel != null)
                {
                    if (CanSetTouchPanel(panel, isEnabled))
                    {
                        panel.Panel.IsEnabled = isEnabled;
                    }
                }
                else
                {
                    panel.Panel.IsEnabled = isEnabled;
                }
            }
            
        }
    }
}
