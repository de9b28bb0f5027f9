/*
 * View model that reports whether player 0's active controller is a joystick. OnEnable reads the
 * value from Rewired directly, and ActiveControllerChangedEvent broadcasts update it while the
 * component is active. The property raises a change notification only when the value flips,
 * whereas UpdateActiveControllerChangedEvent fires on every refresh.
 */
using System;
using Events;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using Rewired;

// MVVM VIEWMODEL
public class IsUsingControllerViewModel : ViewModel
{
    public event Action<bool> UpdateActiveControllerChangedEvent;
    
    private bool _isUsingController = false;
    private EventSystem.Handle? _activeControllerChangedEventHandler;

    public bool IsUsingController
    {
        get => _isUsingController;
        set
        {
            if (_isUsingController == value)
            {
                return;
            }

            _isUsingController = value;
            RaisePropertyChanged(nameof(IsUsingController), value);
        }
    }
    
    private void Awake()
    {
        _activeControllerChangedEventHandler = Broadcaster.Instance.Register<ActiveControllerChangedEvent>(OnActiveControllerChanged);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Broadcaster.Instance.Deregister(_activeControllerChangedEventHandler);
    }

    private void OnActiveControllerChanged(ActiveControllerChangedEvent evt)
    {
        // Broadcasts that arrive while the component is disabled or inactive are dropped; OnEnable
        // rereads the controller, so the value catches up on re-enable.
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }

        IsUsingController = RewiredManager.IsJoystick(evt.ActiveController);
        UpdateActiveControllerChangedEvent?.NullSafeInvoke(IsUsingController);
    }

    private void OnEnable()
    {
        // When Rewired is not ready the previous value is kept, but the event below still fires
        // with it.
        if (ReInput.isReady)
        {
            Player player = ReInput.players.GetPlayer(0);
            Controller activeController = player.GetActiveControllerOrAssigned();
            IsUsingController = activeController != null && activeController.type == ControllerType.Joystick;
        }
        UpdateActiveControllerChangedEvent?.NullSafeInvoke(IsUsingController);
    }
}
