using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace BrisaRa
{
    /// <summary>
    /// One row of a settings page as the page's SettingsInputHandler drives it: it is selected,
    /// pressed, and moved left or right to change its value. A greyed-out row (ElementEnabled false)
    /// is tinted with the disabled colour and ignores presses and moves.
    /// </summary>
    public class SettingConfigurationViewModel : ViewModel, IPointerEnterHandler
    {
        [SerializeField] private UnityEvent _onMoveLeft = new UnityEvent();
        [SerializeField] private UnityEvent _onMoveRight = new UnityEvent();
        [SerializeField] private UnityEvent _onPress = new UnityEvent();
        [SerializeField] private Color _enabledColour = Color.white;
        [SerializeField] private Color _disabledColour = Color.grey;

        private SettingsInputHandler _inputHandler;
        private bool _elementEnabled = true;
        private bool _isSelected;

        public bool ElementEnabled
        {
            get => _elementEnabled;
            set
            {
                _elementEnabled = value;
                RaisePropertyChanged(nameof(ElementEnabled), value);
                RaisePropertyChanged(nameof(CurrentTintedColor), CurrentTintedColor);
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected), value);
            }
        }

        public Color CurrentTintedColor => _elementEnabled ? _enabledColour : _disabledColour;

        public void SetInputHandler(SettingsInputHandler inputHandler)
        {
            _inputHandler = inputHandler;
        }

        public void AddOnPressListener(UnityAction action)
        {
            _onPress.AddListener(action);
        }

        public void OnPress()
        {
            if (_elementEnabled)
            {
                _onPress.Invoke();
            }
        }

        public void OnMoveLeft()
        {
            if (_elementEnabled)
            {
                _onMoveLeft.Invoke();
            }
        }

        public void OnMoveRight()
        {
            if (_elementEnabled)
            {
                _onMoveRight.Invoke();
            }
        }

        /// <summary>
        /// The pointer selects the row it is over, as the controller would.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (_inputHandler != null)
            {
                _inputHandler.SelectSetting(this);
            }
        }
    }
}
