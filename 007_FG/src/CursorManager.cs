/*
 * Decides each frame whether the OS cursor should be free or locked, based on the active Rewired
 * controller, the gameMode flag, an M-key toggle and any open popup. Awake claims the singleton
 * slot and subscribes to controller-change events. OnEnable starts a coroutine that waits for
 * window focus and Rewired readiness before it records the first controller. Update does nothing
 * until that setup has finished; after that it calls SetMouseLock whenever ShowCursor and
 * IsMouseLocked disagree, and SetMouseLock raises OnChangeMouseLock.
 */
using Events;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using Rennelor.Tools;
using System.Collections;
using UnityEngine;
using Rewired;

public class CursorManager : MonoBehaviour
{
    public event System.Action<bool> OnChangeMouseLock;

    public static CursorManager Instance { get; private set; }

    public bool IsMouseLocked { get; private set; }
    public bool IsUsingMouse { get; private set; }

    public bool gameMode = false;
    public bool cursorVisible = false;
    public bool hasActivePopup = false;

    private bool _usingKeyboard = false;
    private bool _isSetup = false;
    private Events.EventSystem.Handle? _activeControllerChangedEventHandler = null;

    /// <summary>
    /// True only for keyboard or mouse input, and then when out of game mode, when toggled visible,
    /// or when a popup is open; e.g. gameMode true, cursorVisible false, no popup gives false, so
    /// Update locks the cursor.
    /// </summary>
    private bool ShowCursor => _usingKeyboard && (!(gameMode && !cursorVisible) || hasActivePopup);

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;

            // DontDestroyOnLoad only accepts root objects, so a parented manager is left to its
            // scene.
            if(transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }

            _activeControllerChangedEventHandler = Broadcaster.Instance.Register<ActiveControllerChangedEvent>((ActiveControllerChangedEvent evt) =>
            {
                UpdateActiveController(evt.ActiveController);
            });
        }
        else
        {
            // Removes only this component from a duplicate; its GameObject stays.
            Destroy(this);
        }
    }

    private void Update()
    {
        if (!Application.isFocused || !_isSetup)
            return;

        if(Input.GetKeyDown(KeyCode.M))
        {
            cursorVisible = !cursorVisible;
        }

        if (ShowCursor)
        {
            if (IsMouseLocked)
            {
                SetMouseLock(false);
            }

        }
        else
        {
            if(!IsMouseLocked)
            {
                SetMouseLock(true);
            }
        }
    }

    private void OnEnable()
    {
        StartCoroutine(SetUpCoroutine());
    }

    IEnumerator SetUpCoroutine()
    {
        yield return CoroutineUtils.WaitUntil(() => Application.isFocused);
        yield return CoroutineUtils.WaitUntil(() => ReInput.isReady);

        var player = ReInput.players.GetPlayer(0);
        var controller = RewiredUtility.GetActiveControllerOrAssigned(player);
        UpdateActiveController(controller);

        // Seeding the lock state as the opposite of the wanted one makes the first Update after
        // setup disagree with ShowCursor, so it always calls SetMouseLock.
        IsMouseLocked = ShowCursor;
        _isSetup = true;
    }

    private void UpdateActiveController(Rewired.Controller controller)
    {
        _usingKeyboard = (controller != null) && (controller.type == ControllerType.Keyboard || controller.type == ControllerType.Mouse);
        IsUsingMouse = (controller != null) && (controller.type == ControllerType.Mouse);
    }

    private void OnDestroy()
    {
        Broadcaster.Instance.Deregister(_activeControllerChangedEventHandler);
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // Re-applies the stored lock state to Cursor once the window has focus again.
            SetMouseLock(IsMouseLocked);
        }
    }

    public void SetMouseLock(bool locked)
    {
        Cursor.visible = !locked;
        if (locked)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
        else
        {
            // Confined keeps the unlocked cursor inside the window; the command-line flag frees it
            // completely.
            Cursor.lockState = CursorLockMode.Confined;

            if (CommandLineUtils.HasCommandLineArg("-disable_cursor_confining"))
            {
                Cursor.lockState = CursorLockMode.None;
            }
        }

        IsMouseLocked = locked;
        OnChangeMouseLock?.Invoke(IsMouseLocked);
    }
}
