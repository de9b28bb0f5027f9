/*
 * Exposes an IsEnabled flag to MVVM bindings, raising a change only when the value differs.
 * OnEnable applies the serialized default unless IsEnabled was assigned earlier.
 */
using Rennelor.Tools.MVVM;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLifeIconHUD : ViewModel {
    [SerializeField]
    private bool _defaultToEnabled = false;

    private bool _hasBeenSet = false;
    private bool _isEnabled;
    public bool IsEnabled {
        get => _isEnabled;
        set {
            // Any assignment, even one equal to the current value, marks the flag as set so
            // OnEnable no longer overrides it.
            _hasBeenSet = true;
            if (_isEnabled != value) {
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled), value);
            }
        }
    }

    private void OnEnable() {
        if (!_hasBeenSet) {
            IsEnabled = _defaultToEnabled;
        }
    }
}
