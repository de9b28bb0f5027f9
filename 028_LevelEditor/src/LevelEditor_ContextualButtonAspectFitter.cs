/*
 * Sets a LayoutElement's minimum width for a contextual button prompt, depending on whether player
 * 0's active controller is a joystick. While enabled, it listens for prompt-visibility and
 * controller-change events. It reacts only when the sibling ActiveControllerUI is bound to the
 * same Rewired action as this component. A visibility event applies _minWidth for a joystick and 0
 * otherwise, while a controller change can only clear the width to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelEditor_ContextualButtonAspectFitter : MonoBehaviour
{
    [SerializeField]
    private int _minWidth;

    [SerializeField, Rewired.ActionIdProperty(typeof(RewiredConsts.Action))]
    public int RewiredAction = 11;

    private ActiveControllerUI _activeControllerUI;
    private LayoutElement _layoutElement;

    private Events.EventSystem.Handle? _levelEditorContextualDataEventHandle = null;
    private Events.EventSystem.Handle? _activeControllerChangedEventHandler = null;

    private void Start()
    {
        _activeControllerUI = GetComponent<ActiveControllerUI>();
        _layoutElement = GetComponent<LayoutElement>();
    }

    private void OnEnable()
    {
        // The handles are kept so OnDisable can deregister exactly these listeners, and they are
        // nulled afterwards so the next OnEnable registers fresh ones.
        _levelEditorContextualDataEventHandle = Events.Broadcaster.Instance.Register<LevelEditorPromptVisibilityEvent>((LevelEditorPromptVisibilityEvent evt) => OnDataChanged());
        _activeControllerChangedEventHandler = Events.Broadcaster.Instance.Register<ActiveControllerChangedEvent>(OnControllerChange);
    }

    private void OnDisable()
    {
        Events.Broadcaster.Instance.Deregister(_levelEditorContextualDataEventHandle);
        Events.Broadcaster.Instance.Deregister(_activeControllerChangedEventHandler);

        _activeControllerChangedEventHandler = null;
        _levelEditorContextualDataEventHandle = null;
    }

    private void OnDataChanged()
    {
        // OnEnable registers before Start fetches components, so events that arrive in between see
        // a null _activeControllerUI and are ignored.
        if (_activeControllerUI == null || _activeControllerUI.RewiredAction != RewiredAction)
        {
            return;
        }

        UpdateMinWidth(IsUsingController() ? _minWidth : 0);
    }

    private void OnControllerChange(ActiveControllerChangedEvent evt)
    {
        if (_activeControllerUI == null || _activeControllerUI.RewiredAction != RewiredAction)
        {
            return;
        }

        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }

        // Switching to a joystick does not widen the button here; the wider width comes only with
        // the next prompt-visibility event.
        if (!IsUsingController())
        {
            UpdateMinWidth(0);
        }
    }


    private bool IsUsingController()
    {
        Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
        Rewired.Controller activeController = player != null ? RewiredManager.GetValidActiveController(player, null) : null;
        return RewiredManager.IsJoystick(activeController);
    }

    private void UpdateMinWidth(int width)
    {
        if (_layoutElement != null)
        {
            _layoutElement.minWidth = width;
        }
    }
}
