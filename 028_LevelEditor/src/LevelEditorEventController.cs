/*
 * Relays editor mode changes through a lazily created singleton: callers register listeners,
 * ChangeMode invokes each registered listener with the new mode, and Cleanup drops the listeners
 * and the instance so the next Instance access builds a fresh one.
 */
using UnityEngine;
using UnityEngine.Events;
using UniRx;


public class LevelEditorEventController
{
    public enum EditorModes
    {
        Build = 1,
        Explore = 2, 
        Test = 3
    }

    class ModeChangeEvent : UnityEvent<EditorModes> { }

    private ModeChangeEvent _onModeChanged = null;

    static LevelEditorEventController _instance = null;
    public static LevelEditorEventController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LevelEditorEventController();
            }
            return _instance;
        }
    }

    private LevelEditorEventController() 
    {
        _onModeChanged = new ModeChangeEvent();
    }

    public void ChangeMode(EditorModes mode)
    {
        // The mode is not stored, so a listener added later does not learn the current mode.
        _onModeChanged.Invoke(mode);
    }

    public void AddModeChangeListener(UnityAction<EditorModes> action)
    {
        _onModeChanged.AddListener(action);
    }

    public void RemoveModeChangeListener(UnityAction<EditorModes> action)
    {
        _onModeChanged.RemoveListener(action);
    }

    public void RemoveAllModeChangeListeners()
    {
        _onModeChanged.RemoveAllListeners();
    }

    public static void Cleanup()
    {
        // Returns early when no instance exists, so calling Cleanup twice does nothing.
        if (_instance == null)
        {
            return;
        }
        _instance.RemoveAllModeChangeListeners();
        _instance._onModeChanged = null;
        _instance = null;
    }
}
