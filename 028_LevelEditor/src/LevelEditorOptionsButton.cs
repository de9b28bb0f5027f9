/*
 * Makes this button the event system's selected object whenever a LevelEditorOptionsFocus event
 * arrives while its toggle is on, so focus returns to the active option. The subscription lasts
 * from Start until OnDestroy.
 */
using System;
using Events;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

public class LevelEditorOptionsButton : MonoBehaviour
{
    [SerializeField]
    private UICustomToggle _toggle;

    private Events.EventSystem.Handle? _levelEditorOptionsFocusHandle = null;

    private void Start()
    {
        _levelEditorOptionsFocusHandle = Broadcaster.Instance.Register<LevelEditorOptionsFocus>(OnFocus);
    }

    private void OnDestroy()
    {
        Broadcaster.Instance.Deregister(ref _levelEditorOptionsFocusHandle);
    }

    private void OnFocus(LevelEditorOptionsFocus evt)
    {
        if (_toggle.isOn)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(this.gameObject);
        }
    }
}
