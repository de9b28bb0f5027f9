/*
 * Invokes a configured UnityEvent whenever this UI element is clicked with the chosen pointer
 * button, which defaults to the left button. Clicks with any other button are ignored.
 */
using UnityEngine.EventSystems;
using UnityEngine.Events;

using UnityEngine;

public class LevelEditor_UIButtonClickHandler : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    public UnityEvent _functionToCall;

    [SerializeField]
    private PointerEventData.InputButton _button = PointerEventData.InputButton.Left;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == _button)
        {
            _functionToCall.Invoke();
        }
    }
}
